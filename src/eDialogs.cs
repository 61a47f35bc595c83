/// <summary>
/// The end-of-level and pause dialogs that PlayerCar_Script.ShowDialog draws.
/// </summary>
public enum eDialogs
{
	Success,
	Crashed,
	TimeOver,
	Paused
}
