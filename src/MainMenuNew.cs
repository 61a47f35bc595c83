/*
 * Draws the main menu with Unity's immediate-mode GUI while the camera orbits a target object.
 * Start loads every texture from Resources and sizes all rectangles as fractions of the screen. On
 * each GUI pass, OnGUI draws the logo, the bottom button bar and the sound toggle, and adds an
 * exit dialog once Escape sets ExitStatus. FixedUpdate turns the camera around the target, and
 * touches pause the orbit or set its direction. The sound setting lives in PlayerPrefs under
 * "sound" and is read by both Start and the toggle.
 */
using UnityEngine;

public class MainMenuNew : MonoBehaviour
{
	public Texture2D logo;
	public Texture2D bottomLine;
	
	public GUIStyle playStyle;
	public GUIStyle rateStyle;
	public GUIStyle moreStyle;
	public GUIStyle aboutStyle;
	public GUIStyle exitStyle;
	public GUIStyle soundStyle;
	
	public Rect logoPos;
	public Rect bottomLinePos;
	public Rect menuPos;
	
	public Rect playPos;
	public Rect ratePos;
	public Rect morePos;
	public Rect soundPos;
	public Rect backPos;
	
	/// <summary>
	/// Set by Escape in Update and cleared by the dialog's Cancel button; while true, OnGUI draws
	/// the exit dialog over the menu.
	/// </summary>
	public bool ExitStatus =false;
	public GUIStyle ExitDialog;
	public GUIStyle OK;
	public GUIStyle Cancel;
	public Texture2D OkNormal;
    public Texture2D OkHover;
    public Texture2D CancelNormal;
    public Texture2D CancelHover;
	public Transform target;
	public float RotationAngle = 1.0f;
	
	private Vector3 endPosition = Vector3.zero;
	private Vector3 startPosition = Vector3.zero;
	
	/// <summary>
	/// The orbit pauses between a touch beginning and ending; direction is the number of degrees
	/// turned per fixed step, and its sign is chosen by the swipe.
	/// </summary>
	private bool rotate = true;
	private float direction = -0.2f;
	private float startPosX;
	private float endPosX;
	private float deltaX;
	/// <summary>
	/// Static, so it survives scene reloads: the menu ad is requested only the first time any
	/// instance starts during a run.
	/// </summary>
	public	static bool isMenuAds = true; 
	
	public Texture2D soundOn;
	public Texture2D soundOff;
	// Use this for initialization
	
	void Start () 
	{
		if(isMenuAds)
		{
			loadDisplayAd();
			isMenuAds = false;
		}
		
		logo = Resources.Load("title") as Texture2D;
    	bottomLine = Resources.Load("frame") as Texture2D;

    	playStyle.normal.background = Resources.Load("play") as Texture2D;
    	playStyle.hover.background = Resources.Load("play_hover") as Texture2D;
    	playStyle.active.background = Resources.Load("play_hover") as Texture2D;

    	rateStyle.normal.background = Resources.Load("rate") as Texture2D;
    	rateStyle.hover.background = Resources.Load("rate_hover") as Texture2D;
    	rateStyle.active.background = Resources.Load("rate_hover") as Texture2D;

    	moreStyle.normal.background = Resources.Load("mg") as Texture2D;
    	moreStyle.hover.background = Resources.Load("more-hover") as Texture2D;
    	moreStyle.active.background = Resources.Load("more-hover") as Texture2D;
		
		// Example at 1280x720: menuPos starts at y 590.4 and is 144 high, and the play button
		// inside it is 426.24 by 131.04.
		logoPos = new Rect(0.02f * Screen.width, 0.1f * Screen.height, 0.3f * Screen.width, 0.3f * Screen.height);
    	bottomLinePos = new Rect(0, 0.816f * Screen.height, Screen.width, 0.007f * Screen.height);
    	menuPos = new Rect(0, 0.82f * Screen.height, Screen.width, 0.2f * Screen.height);

		// These three rectangles are relative to menuPos, because showGUI draws them inside
		// GUI.BeginGroup(menuPos); menuPos spans the full screen width, so x offsets given in
		// screen widths line up with widths given in menu widths.
		playPos = new Rect(0, 0, 0.333f * menuPos.width, 0.91f * menuPos.height);
		morePos = new Rect(0.333f * Screen.width, 0, 0.333f * menuPos.width, 0.91f * menuPos.height);
		ratePos = new Rect(0.666f * Screen.width, 0, 0.34f * menuPos.width, 0.91f * menuPos.height);
		
		soundPos = new Rect(Screen.width*0.9f, Screen.height*0.015f, Screen.width*0.1f, Screen.height*0.1f);
		
	    OkNormal = Resources.Load ("yes") as Texture2D;
        OkHover = Resources.Load ("yes_hover") as Texture2D;
        CancelNormal = Resources.Load ("no") as Texture2D;
        CancelHover = Resources.Load ("no_hover") as Texture2D;
        
        OK.normal.background 		= OkNormal;
        OK.hover.background		= OkHover;
        Cancel.normal.background 	= CancelNormal;
        Cancel.hover.background	= CancelHover;
        
        ExitStatus = false;
		
		soundOn = Resources.Load("sound_on") as Texture2D;
		soundOff = Resources.Load("sound_off") as Texture2D;
		
		// Any value other than 1 shows the sound-off texture, including the 0 returned when the
		// key was never saved.
		if (PlayerPrefs.GetInt("sound") == 1)
			soundStyle.normal.background = soundOn;
		else
			soundStyle.normal.background = soundOff;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Escape only opens the dialog; quitting waits for its OK button.
		if(Input.GetKeyUp(KeyCode.Escape))ExitStatus = true;
	}
	void FixedUpdate()
	{
		// Keeps the camera aimed at the target, then moves it around the target's vertical axis by
		// direction degrees per fixed step.
		transform.LookAt(target);
		
		if(rotate)transform.RotateAround(target.position,Vector3.up,direction);

		// mobile input
		if(Input.touchCount > 0)
        {
            foreach(Touch touch in Input.touches)
            {
                TouchPhase phase = touch.phase;
                switch(phase)
                {                    
                    case TouchPhase.Began:
                    	rotate = false;
                        startPosX = touch.position.x;
                        break;
                                        
                    case TouchPhase.Canceled:
                       	continue;
                                     
                    case TouchPhase.Ended:
                        rotate = true;
                        endPosX = touch.position.x;
                        // The swipe picks the orbit direction: a touch starting at x 500 and
                        // ending at 300 gives deltaX 200 and direction -0.2; a zero delta keeps
                        // the previous direction.
                        deltaX = startPosX - endPosX;
                        if(deltaX > 0)
                        	direction = -0.2f;
                        else if(deltaX < 0)
                        	direction = 0.2f;
                      
                        break;
                }
            }
        }
	}
	
	void OnGUI()
	{
    	showGUI();
		
		if(ExitStatus)
		{
			GUI.Box(new Rect (Screen.width * 0.2f , Screen.height * 0.2f , Screen.width * 0.6f , Screen.height * 0.6f), string.Empty);
			GUI.Box(new Rect (Screen.width * 0.5f , Screen.height * 0.3f , 0, 0), "Do you want to Exit? " , ExitDialog);
			
			// OK quits the application and Cancel only hides the dialog; the menu that showGUI
			// drew earlier in this pass stays underneath.
			if(GUI.Button(new Rect (Screen.width * 0.3f ,  Screen.height * 0.45f , Screen.width * 0.125f, Screen.height * (1.0f/4.8f)), string.Empty, OK))
				Application.Quit();
			
			else if(GUI.Button(new Rect (Screen.width * 0.58f ,Screen.height * 0.45f,  Screen.width * 0.125f, Screen.height * (1.0f/4.8f)), string.Empty, Cancel))
				ExitStatus = false;
		}
	}
	
	public void showGUI()
	{
		GUI.DrawTexture(logoPos, logo);
    	GUI.DrawTexture(bottomLinePos, bottomLine);

		GUI.BeginGroup(menuPos);
		if (GUI.Button(playPos, string.Empty, playStyle))
		{
			
			 Application.LoadLevel("LevelsMenu");
		}
		if(GUI.Button(ratePos, string.Empty, rateStyle))
		{
			 Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.real.parking.driver");	
		}
		if (GUI.Button(morePos, string.Empty, moreStyle))
		{
			 Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20Games&hl=en");	
		}

        GUI.EndGroup();
        if(GUI.Button(soundPos, string.Empty, soundStyle))
        {
        	// Toggles between the two saved values and keeps the texture, the stored setting and
        	// AudioListener.pause in step; if the stored value is neither 0 nor 1, the button does
        	// nothing.
        	if(PlayerPrefs.GetInt("sound") == 1)
        	{
        		soundStyle.normal.background = soundOff;
        		PlayerPrefs.SetInt("sound", 0);
        		AudioListener.pause = true;
        	}
        	else if(PlayerPrefs.GetInt("sound") == 0)
        	{
        		soundStyle.normal.background = soundOn;
        		PlayerPrefs.SetInt("sound", 1);
        		AudioListener.pause = false;
        	}
        }
	}
	
	/// <summary>
	/// Sets up the ad controller for the menu display section, then calls its cache and load
	/// methods in that order; Start calls this once per run.
	/// </summary>
	public	void loadDisplayAd(){
		AdController.initAdWithSectionId("YOUR_MENU_DISPLAY_SECTION_ID",AdController.TYPE_DISPLAY);		
		AdController.loadAdToCache();
		AdController.loadAd();
	}
}
