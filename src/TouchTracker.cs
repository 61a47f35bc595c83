using UnityEngine;

/// <summary>
/// One finger on the car's touch controls. The control is picked where the finger first lands and
/// kept until End, so sliding onto another control does not press it.
/// </summary>
public class TouchTracker
{
	public int fingerId;
	public bool isDirty;

	private PlayerCar_Script car;
	private bool isSteering;
	private bool isForward;
	private bool isBrake;

	public TouchTracker(Touch touch, Transform carTransform)
	{
		fingerId = touch.fingerId;
		car = carTransform.GetComponent<PlayerCar_Script>();

		// Touch y is measured from the bottom of the screen and GUI rects from the top.
		Vector2 guiPosition = new Vector2(touch.position.x, Screen.height - touch.position.y);
		if (PlayerCar_Script.rect.Contains(guiPosition))
		{
			isSteering = true;
			// Seeded from the grab point, so the wheel does not jump when it is taken.
			car.wheelTempAngle = Vector2.Angle(Vector2.up, guiPosition - car.wheelCenter);
		}
		else if (car.btnForwardRect.Contains(guiPosition))
			isForward = true;
		else if (car.btnBrakeRect.Contains(guiPosition))
			isBrake = true;
		else if (car.tglbtnParkingRect.Contains(guiPosition))
			car.isParkingGear = !car.isParkingGear;

		Update(touch);
	}

	public void Update(Touch touch)
	{
		isDirty = true;
		if (isSteering)
		{
			PlayerCar_Script.isSteering = true;
			// The car script flips y itself.
			car.touchPosition = touch.position;
		}
		if (isForward)
		{
			car.ForwardButtonPressed = true;
			// The car clears yAxis every frame; the parking gear drives forward.
			car.yAxis = car.isParkingGear ? 1 : -1;
		}
		if (isBrake)
		{
			car.BrakeButtonPressed = true;
			car.FrontLeftWheel.brakeTorque = 1000;
			car.FrontRightWheel.brakeTorque = 1000;
			car.BackLeftWheel.brakeTorque = 1000;
			car.BackRightWheel.brakeTorque = 1000;
		}
	}

	public void Clean()
	{
		isDirty = false;
	}

	/// <summary>
	/// Lets go of what this finger held.
	/// </summary>
	public void End()
	{
		if (isSteering)
			PlayerCar_Script.isSteering = false;
		if (isForward)
			car.ForwardButtonPressed = false;
		if (isBrake)
			car.BrakeButtonPressed = false;
	}
}
