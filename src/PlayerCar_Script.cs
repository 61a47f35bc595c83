/*
 * Runs a player car in a timed parking level and draws its touch HUD and its end-of-level dialogs.
 * Start picks the time limit from the scene index, loads textures and styles from Resources,
 * places the chase camera, and lays out every screen rectangle as a fraction of the screen width w
 * and height h. Each frame, Update turns wheel rpm into engine rpm and a gear, then applies torque
 * and steering from yAxis and xAxis. It also feeds touches to TouchTracker objects and turns the
 * on-screen steering wheel, whose angle SetWheelRotation maps to xAxis. The parking check and
 * OnCollisionEnter set the crash and completion flags. On each GUI pass, showGUI reads those flags
 * to choose what ShowDialog draws, while LeanTween slides the dialog in and chains AnimateStar
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour
{
    public float f1;
    public float f2;
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider BackLeftWheel;
    public WheelCollider BackRightWheel;
    /// <summary>
    /// Each entry scales rear wheel rpm up to engine rpm and divides EngineTorque for the front
    /// wheels. ShiftGears searches the entries from index 0 upward and from the last index
    /// downward, so the array must not be empty.
    /// </summary>
    public float[] GearRatio;
    /// <summary>
    /// Index into GearRatio. While the HUD is visible, showGUI sets it back to 0 on every GUI pass,
    /// so a gear chosen by ShiftGears lasts only until the next OnGUI.
    /// </summary>
    private int CurrentGear;
    public float EngineTorque = 800f;
    /// <summary>
    /// When EngineRPM reaches MaxEngineRPM or falls to MinEngineRPM, ShiftGears searches for
    /// another gear. MaxEngineRPM is also the divisor that turns engine rpm into sound pitch.
    /// </summary>
    private float MaxEngineRPM = 3000f;
    private float MinEngineRPM = 1000f;
    private float EngineRPM;
    public AudioClip CarAccelerationClip;
    public AudioClip CrashClip;
    /// <summary>
    /// Whole seconds left on the clock when the level is completed. AnimateStar reveals star one at
    /// 10, star two at 30 and star three at 50.
    /// </summary>
    private int score;
    /// <summary>
    /// Together with levelCompleted, timeOver and isPaused, this flag decides what showGUI draws.
    /// Start clears all four. After that, only a scene load resets them, except that the Resume
    /// button also clears isPaused.
    /// </summary>
    private bool isCrashed;
    private bool levelCompleted;
    private bool timeOver;
    public GUIStyle crashButtonsGUI;
    private bool isPaused;
    public bool ShowAds;
  
    ///more buttons
    [NonSerialized]
    public static bool isSteering = false;
    /// <summary>
    /// Start sets this to a strip on the left side of the screen, 400 pixels wide and full screen
    /// height.
    /// </summary>
    public Rect steeringArea;
    [NonSerialized]
    public static Rect movementBtnsRect;
    public Rect btnForwardRect;
    public Rect btnBackwardRect;
    public Rect btnBrakeRect;
    public Rect tglbtnParkingRect;
    public GUIStyle tglbtnStyle;
    private Texture ForwardButtonNormalText;
    private Texture ForwardButtonActiveText;
    private Texture BrakeButtonNormalText;
    private Texture BrakeButtonActiveText;
    private Texture ParkingToggleBtn;
    private Texture ReverseToggleBtn;
    /// <summary>
    /// showGUI reads these flags only to choose button textures. BrakeButtonPressed also switches
    /// the BackLights object on or off.
    /// </summary>
    public bool ForwardButtonPressed;
    public bool BackwardButtonPressed;
    public bool BrakeButtonPressed;
    /// <summary>
    /// Chooses whether the gear toggle shows the parking texture or the reverse texture.
    /// </summary>
    public bool isParkingGear = true;	
    /// <summary>
    /// Angle in degrees by which showGUI rotates the steering image around pivot. SetWheelRotation
    /// sets it.
    /// </summary>
    public float rotAngle;
	
	
	public Texture2D steeringTexture;
	private Vector2 size = new Vector2 (280,280);
    public Vector2 pos;
    [NonSerialized]
    public static Rect rect;
    /// <summary>
    /// Centre of rect. Start copies it into wheelCenter, which is the point that steering angles
    /// are measured from.
    /// </summary>
    public Vector2 pivot;
    /// <summary>
    /// Throttle multiplier for the front wheel motor torque. Update sets it back to 0 after
    /// applying it, so whatever drives the car must set it again every frame.
    /// </summary>
    public float yAxis;
    /// <summary>
    /// Steering input, equal to wheelAngle divided by 125. With the default maximumAngle of 500, a
    /// wheelAngle of 500 gives xAxis 4 and a steer angle of 60 degrees.
    /// </summary>
    public float xAxis;

    public GUIStyle textStyle;
    /// <summary>
    /// Awake seeds this from Time.time. After that, showGUI overwrites it with whole seconds since
    /// level load plus one, but only while the level is not crashed, completed or paused, so it
    /// freezes in those states.
    /// </summary>
    int startTime = 0;
    /// <summary>
    /// Time limit of the level in seconds. Start sets it per scene index, and the Resume button
    /// extends it by the length of the pause.
    /// </summary>
    double timeDuration = 90;
 
    
 
    /// <summary>
    /// Active touch trackers. trackerLookup maps each fingerId to its tracker, so each frame's
    /// touches can be matched to existing trackers.
    /// </summary>
    public ArrayList trackers = new ArrayList();
    public Hashtable trackerLookup = new Hashtable();
 
    /// <summary>
    /// Lets ShowDialog start its slide-in tweens only on the first GUI pass of the first dialog
    /// shown in this scene.
    /// </summary>
    private bool firstStart = true;
  
    /// <summary>
    /// Length in seconds of each star's fade, scale and move tween.
    /// </summary>
    private float animationTime = 0.4f;
   
    public Texture2D Star,StarActive,DialogTexture,TitleTexture,LevelFailedTexture,LevelPausedTexture;
    /// <summary>
    /// Screen size as read when the component is created. Start reads it again, and every layout
    /// rectangle is a fraction of these two values.
    /// </summary>
    float w = Screen.width, h = Screen.height;
    /// <summary>
    /// LTRect fields are animated by LeanTween. The GUI reads their current .rect on each pass, so
    /// drawn positions follow the tweens.
    /// </summary>
    LTRect Star1Rect, Star2Rect, Star3Rect, Star1ActiveRect, Star2ActiveRect,Star3ActiveRect;
    LTRect DialogBoxRect,DialogBoxFRect,DialogBoxPRect,LevelsMenuRect, LevelsMenuFRect, LevelsMenuPRect;
    LTRect RestartLevelRect, NextLevelRect, NextLevelPRect,NextLevelFRect,ResumeRect,ResumePRect; 
    LTRect GroupRect,CameraRect,PausedRect;
    public GUIStyle LevelsButtonStyle, RestartButtonStyle,ResumeButtonStyle, NextButtonStyle,CameraButtonStyle,PausedButtonStyle;
    public  Texture2D NormalViewTex;
    public  Texture2D BirdViewTex;
    public  Texture2D HudViewTex;
    [NonSerialized]
    public static bool CameraViewChanged = false;
    /// <summary>
    /// setCameraView cycles through these values in the order Normal, BirdView, Hud and back to
    /// Normal.
    /// </summary>
    enum eCameraAngles
    {
        Normal,
        BirdView,
        Hud
    };
    eCameraAngles cameraCurrentView = eCameraAngles.Normal;
    /// <summary>
    /// Seconds left, computed in OnGUI after showGUI has already written the clock text. The text
    /// therefore shows the value from the previous GUI pass.
    /// </summary>
    public int Etimer;
    /// <summary>
    /// Receives startTime when the game is paused. On resume, the time paused is measured from it.
    /// </summary>
    public int timer;
    private GameObject BrakeIndicators;
    /// <summary>
    /// Limit in degrees on the accumulated steering wheel angle, in both directions. It can exceed
    /// 360, so the wheel can turn more than once.
    /// </summary>
    public float maximumAngle = 500;
    public Vector2 deltaPivot = Vector2.zero;
    /// <summary>
    /// Speed in degrees per second at which the wheel returns to centre when no steering touch is
    /// active.
    /// </summary>
    public float wheelFreeSpeed = 300.0f;
    public float wheelAngle = 0;
    public Vector2 wheelCenter;
    /// <summary>
    /// Angle of the touch from straight up on the previous frame. The change against it becomes the
    /// wheel rotation.
    /// </summary>
    public float wheelTempAngle;
    /// <summary>
    /// Update flips y by subtracting it from Screen.height, so that it is compared in the same
    /// space as wheelCenter.
    /// </summary>
    public Vector2 touchPosition;
    public bool Pause;
    public  GUITexture Chances;
   
    public Texture three ;
    public Texture two ;
    public Texture one ;
    public Texture zero;
    /// <summary>
    /// Number of counted RedBlock hits allowed. When it reaches 0, the car counts as crashed.
    /// </summary>
    public int TotalChance = 3;
    /// <summary>
    /// Time of the last counted hit. Any hit less than 1.5 seconds after it is ignored.
    /// </summary>
    public float lastTime;
    /// <summary>
    /// Makes sure only the first of a crash, a time-out or the win trigger writes the "ad"
    /// preference in a scene.
    /// </summary>
    public bool isDeathAds = true;
    public Texture timeBar;
     public GUITexture TimeTexture;
     public GUIText Timee;

    public void Awake() {
        // Set before Start, so that startTime holds a value before showGUI first overwrites it.
        startTime = (int)Time.time;
  }
  public void Start () {
        
        // A value of 1 unpauses all audio and 0 pauses it. PlayerPrefs.GetInt returns 0 for a
        // missing key, so a fresh install starts with audio paused. Any other value leaves
        // AudioListener as it is.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;
        }
        else if (PlayerPrefs.GetInt("sound") == 0)
        {
            AudioListener.pause = true;
        }
       
        // Build index of the current scene. Indices 13, 14 and 21 to 24 get 90 seconds and the
        // other listed indices get 60. Any unlisted index keeps the field default of 90.
        int currentLevel = Application.loadedLevel; 
        if(currentLevel == 1)timeDuration=60;
        else if(currentLevel == 2)timeDuration=60;
        else if(currentLevel == 3)timeDuration=60;
        else if(currentLevel == 4)timeDuration=60;
        else if(currentLevel == 5)
        {
            timeDuration=60;
        
        }
        else if(currentLevel == 6)timeDuration=60;
        else if(currentLevel == 7)timeDuration=60;
        else if(currentLevel == 8)timeDuration=60;
        else if(currentLevel == 9)timeDuration=60;
        else if(currentLevel == 10)timeDuration=60;
        else if(currentLevel == 11)timeDuration=60;
        else if(currentLevel == 12)timeDuration=60;
        else if(currentLevel == 13)timeDuration=90;
        else if(currentLevel == 14)timeDuration=90;
        else if(currentLevel == 15)timeDuration=60;
        else if(currentLevel == 16)timeDuration=60;
        else if(currentLevel == 17)timeDuration=60;
        else if(currentLevel == 18)timeDuration=60;
        else if(currentLevel == 19)timeDuration=60;
        else if(currentLevel == 20)timeDuration=60;
        else if(currentLevel == 21)timeDuration=90;
        else if(currentLevel == 22)timeDuration=90;
        else if(currentLevel == 23)timeDuration=90;
        else if(currentLevel == 24)timeDuration=90;

        // CameraViewChanged is static, so it keeps its value across scene loads. Start resets it
        // together with the instance flags.
        firstStart = true;
        isCrashed = false;
        levelCompleted = false;
        timeOver = false;
        isPaused = false;
        CameraViewChanged = false;
        cameraCurrentView = eCameraAngles.Normal;
        ShowAds = false;
        NextButtonStyle.normal.background = (Texture2D) Resources.Load("next-off");
        NextButtonStyle.hover.background = (Texture2D) Resources.Load("next-on");
        NextButtonStyle.active.background = (Texture2D) Resources.Load("next-on");

        RestartButtonStyle.normal.background = (Texture2D) Resources.Load("restart-off");
        RestartButtonStyle.hover.background = (Texture2D) Resources.Load("restart-on");
        RestartButtonStyle.active.background = (Texture2D) Resources.Load("restart-on");

        ResumeButtonStyle.normal.background = (Texture2D) Resources.Load("resume-off");
        ResumeButtonStyle.hover.background = (Texture2D) Resources.Load("resume-on");
        ResumeButtonStyle.active.background = (Texture2D) Resources.Load("resume-on");

        LevelsButtonStyle.normal.background = (Texture2D) Resources.Load("mainmenu-off");
        LevelsButtonStyle.hover.background = (Texture2D) Resources.Load("mainmenu-on");
        LevelsButtonStyle.active.background = (Texture2D) Resources.Load("mainmenu-on");

        PausedButtonStyle.normal.background = (Texture2D) Resources.Load("pause-off");
        PausedButtonStyle.hover.background = (Texture2D) Resources.Load("pause-on");
        PausedButtonStyle.active.background = (Texture2D) Resources.Load("pause-on");

        TitleTexture = (Texture2D) Resources.Load("completed-frame");
        LevelFailedTexture = (Texture2D) Resources.Load("failed-frame");
        LevelPausedTexture = (Texture2D) Resources.Load("pause-frame");

        ParkingToggleBtn = (Texture)Resources.Load("parking");
        ReverseToggleBtn = (Texture)Resources.Load("reverse");

        BrakeButtonNormalText = (Texture)Resources.Load("brakes-off");
        BrakeButtonActiveText = (Texture)Resources.Load("brakes-on");
        ForwardButtonNormalText = (Texture)Resources.Load("accel-off");
        ForwardButtonActiveText = (Texture)Resources.Load("accel-on");

        steeringTexture = (Texture2D)Resources.Load("Steering");

        CameraButtonStyle.normal.background = (Texture2D)Resources.Load("camerapic");

        NormalViewTex = (Texture2D)Resources.Load("camerapic"); 
        BirdViewTex = (Texture2D)Resources.Load("camerapic");  
        HudViewTex = (Texture2D)Resources.Load("camerapic");  
        // Found by name here. showGUI shows it only while the brake button is pressed.
        BrakeIndicators = GameObject.Find("BackLights");

        GameObject StartEngine = GameObject.Find("StartEngineAudioSource");
        // The engine start sound plays at once. The acceleration loop on this car's own
        // AudioSource starts 2 seconds later.
        StartEngine.audio.Play();

        audio.clip = CarAccelerationClip;
        audio.PlayDelayed(2);


        CrashClip = (AudioClip)Resources.Load("Crash");

        // Places the camera on the car with the car's rotation, then turns it 180 degrees about y
        // and pitches it 21.80141 degrees. Finally it moves 10 units along the car's forward axis
        // and 4 units up. setCameraView later undoes exactly that 21.80141 pitch.
        transform.FindChild("Main Camera").transform.position = transform.position;
        transform.FindChild("Main Camera").transform.rotation = Quaternion.identity;
        transform.FindChild("Main Camera").transform.rotation = transform.rotation;
        transform.FindChild("Main Camera").transform.Rotate(new Vector3(21.80141f,180,0)); 
        transform.FindChild("Main Camera").transform.position = transform.FindChild("Main Camera").transform.position + transform.forward * 10 + transform.up * 4;


        // The mirror camera stays off until the Hud view. Scaling its projection by -1 in x
        // mirrors its image left to right.
        transform.FindChild("MirrorCamera").gameObject.SetActive(false);        
        Matrix4x4 mat = transform.FindChild("MirrorCamera").camera.projectionMatrix;
        mat *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
        transform.FindChild("MirrorCamera").camera.projectionMatrix = mat;

        // Replaces only the y of the local centre of mass with 0.2 and keeps its x and z.
        rigidbody.centerOfMass = new Vector3 (rigidbody.centerOfMass.x, 0.2f ,rigidbody.centerOfMass.z);  
        // UpdateSettings runs here with w and h as they were read at creation, before they are
        // read again below.
        UpdateSettings();
        Screen.orientation =  ScreenOrientation.LandscapeLeft;

        w = Screen.width;
        h = Screen.height;

       		
        timeBar = (Texture)Resources.Load("time");
         TimeTexture.texture = timeBar;
        // Places the time bar at 77.5% of the width and 88% of the height, using 12% of the width
        // and 9% of the height as its size.
        TimeTexture.pixelInset = new Rect (w*0.775f,h*0.88f, w*0.12f, h*0.09f);
        Timee.transform.position = new Vector3(0.95f,0.7f,1.0f);
        Timee.font = (Font)Resources.Load("francen");
        // On a 1280 by 720 screen this gives 720 / 20 = 36.
        Timee.fontSize = GetFontSize(20);


        // The three empty star slots sit at 38%, 48% and 58% of the width, each a square 6% of the
        // width on a side.
        Star1Rect = new LTRect(0.38f * w, 0.285f * h,  0.06f* w,  0.06f * w);
        Star2Rect = new LTRect(0.48f * w, 0.3f  * h, 0.06f * w,  0.06f * w);
        Star3Rect = new LTRect(0.58f * w, 0.285f * h, 0.06f * w,  0.06f * w);

        // Active stars start as squares 90% of the screen width, placed off the lower left.
        // ShowDialog hides them and repositions them, and AnimateStar shrinks each one onto its
        // slot.
        Star1ActiveRect = new LTRect(-0.4f * w, 0.99f  * h, 0.9f* w, 0.9f*w);
        Star2ActiveRect = new LTRect(-0.4f * w, 0.99f  * h, 0.9f* w, 0.9f*w);
        Star3ActiveRect = new LTRect(-0.4f * w, 0.99f   * h, 0.9f* w, 0.9f*w);
        CameraRect = new LTRect(0.9f*w, 0.13f*h, 0.09f*w, 0.09f*w);
        PausedRect = new LTRect(0 * w, 0.17f * h, 0.08f * w, 0.08f * w);

        steeringArea = new Rect (0 ,0,400, h);
        movementBtnsRect = new Rect(0.6f * w, 0.35f * h, 0.4f * w, 0.7f * h);
        btnForwardRect = new Rect(0.88f * w, 0.75f * h, 0.1f * w, 0.22f * h);
        btnBrakeRect = new Rect(0.735f * w, 0.82f * h, 0.125f * w, 0.15f * h);
        btnBackwardRect = new Rect(0.67f * w, 0.88f * h, 0.1f * w, 0.1f * h);
        tglbtnParkingRect = new Rect(0.81f * w, 0.43f * h, 0.18f * w, 0.18f * w);
        // The dialog group starts shifted right by 80% of the width, and ShowDialog tweens it to
        // 0. All dialog rectangles are relative to this group.
        GroupRect = new LTRect(0.8f * w, 0, w, h);
        // The box is centred: with w = 1280, x is 640 - 320 = 320 and the width is 640. The P and
        // F variants differ only in height.
        DialogBoxRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.8f * h), 0.5f * w, 0.8f * h);
        DialogBoxPRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.7f * h), 0.5f * w, 0.7f * h);
        DialogBoxFRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.55f * h), 0.5f * w, 0.55f * h);
        // Each button is 33% of the width wide and 7% of the width high, centred horizontally.
        NextLevelRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.44f * h, 0.33f * w, 0.07f * w);
        RestartLevelRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.59f * h, 0.33f * w, 0.07f * w);
        LevelsMenuRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.74f * h, 0.33f * w, 0.07f * w);
        ResumeRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.59f * h, 0.33f * w, 0.07f * w);

        NextLevelFRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.38f * h, 0.33f * w, 0.07f * w);
        LevelsMenuFRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.55f * h, 0.33f * w, 0.07f * w);

        // In the paused dialog, NextLevelPRect holds the Resume button and ResumePRect holds the
        // Restart button.
        NextLevelPRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.35f * h, 0.33f * w, 0.07f * w);
        ResumePRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.5f * h, 0.33f * w, 0.07f * w);
        LevelsMenuPRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.65f * h, 0.33f * w, 0.07f * w);
   
        deltaPivot = Vector2.zero;
        // pivot was computed by UpdateSettings during the call above.
        wheelCenter = pivot;

        three = Resources.Load("three") as Texture;
        two = Resources.Load("two") as Texture;
        one = Resources.Load("one") as Texture;
        zero = Resources.Load("zero") as Texture;
        TotalChance = 3;
        lastTime = Time.time;

	}
	
	
	public void Update () {
       // Drag grows with speed. At 25 units per second the drag is 0.1.
       rigidbody.drag = rigidbody.velocity.magnitude / 250;
       // Averages the rear wheel rpm and multiplies by the current ratio. For example, 100 rpm
       // with a ratio of 4 gives 400.
       EngineRPM = ((BackRightWheel.rpm + BackLeftWheel.rpm) / 2) * GearRatio[CurrentGear];
       ShiftGears();
       // Pitch is 1 plus twenty times the fraction of MaxEngineRPM, capped at 2. An EngineRPM of
       // 75 gives 1.5, and anything from 150 up gives 2.
       audio.pitch = Mathf.Abs(EngineRPM/MaxEngineRPM) * 20 + 1;
       if(audio.pitch > 2f) audio.pitch = 2f;


        GameObject Parking = GameObject.Find("ParkingAreaPlane");
        // Completes the level when the car is within 0.8 units of the parking plane's centre in
        // both x and z, and its z velocity is within 0.0003 of zero. Velocity in x is not tested.
        if(transform.position.x <= Parking.transform.position.x + 0.8f)
            if(transform.position.x >= Parking.transform.position.x - 0.8f)
                if(transform.position.z <= Parking.transform.position.z + 0.8f)
                    if(transform.position.z >= Parking.transform.position.z - 0.8f)
                        if(rigidbody.velocity.z <= 0.0003f)
                            if(rigidbody.velocity.z >= -0.0003f)
           {
               
                levelCompleted = true;
               
               }
        
        // Only the front wheels are driven. With EngineTorque 800, a ratio of 2 and yAxis 1, each
        // wheel gets 400.
        FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * yAxis;
        FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * yAxis;

        FrontLeftWheel.steerAngle = 15 * xAxis;
        FrontRightWheel.steerAngle = 15 * xAxis;
        yAxis =0;
        
       
        // All four brake torques are cleared every frame, so any braking has to be applied again
        // each frame.
        FrontLeftWheel.brakeTorque = 0;
        FrontRightWheel.brakeTorque = 0;
        BackLeftWheel.brakeTorque = 0;
        BackRightWheel.brakeTorque = 0;

        foreach (TouchTracker tracker in trackers) {
         
            // Clean runs before this frame's touches are matched, so the isDirty test below
            // reflects only this frame's updates.
            tracker.Clean();
        }
 
        // Touches are matched to trackers by fingerId. An unknown finger starts a new tracker, and
        // a touch in the Ended phase is closed in the same frame.
        for (int i = 0, end = Input.touches.Length; i < end; i++) {
            TouchTracker tracker = trackerLookup[Input.touches[i].fingerId] as TouchTracker;
            if (tracker != null) {
                tracker.Update(Input.touches[i]);
            } else {
                tracker = BeginTracking(Input.touches[i]);
            }
 
            if (Input.touches[i].phase == TouchPhase.Ended) {
                EndTracking(tracker);
            }
        }
 
        // Trackers with no updates are candidates for removal.
        // One cause of this is when started touches are canceled by the system.
        ArrayList removals = new ArrayList();
        foreach (TouchTracker tracker in trackers) {
            if (!tracker.isDirty) {
                removals.Add (tracker);
            }
        }
        foreach (TouchTracker tracker in removals) {
            EndTracking(tracker);
        }

        if (isSteering)
            {
                touchPosition = new Vector2(touchPosition.x, Screen.height - touchPosition.y);
                // Vector2.Angle is unsigned, from 0 to 180. The side of the centre the touch is on
                // supplies the direction.
                float angle = Vector2.Angle(Vector2.up, touchPosition - wheelCenter);
               
                // Touches within 20 pixels of the centre do not turn the wheel, since the angle
                // from centre changes sharply there.
                if (Vector2.Distance(touchPosition, wheelCenter) > 20.0f)
                {
                    // On the right half, an angle growing from 30 to 40 subtracts 10 from
                    // wheelAngle. On the left half the same change adds 10.
                    if (touchPosition.x > wheelCenter.x)
                        wheelAngle -= (angle - wheelTempAngle);
                    else
                        wheelAngle += (angle - wheelTempAngle);
                }
                SetWheelRotation(wheelAngle);
                if (wheelAngle > maximumAngle)
                    wheelAngle = maximumAngle;
                else if (wheelAngle < -maximumAngle)
                    wheelAngle = -maximumAngle;

                // Updated even inside the 20 pixel dead zone, so leaving the zone does not apply a
                // jump accumulated inside it.
                wheelTempAngle = angle;
            }
            else
            {
                if (!Mathf.Approximately(0, wheelAngle))
                {
                    // At 60 frames per second, 300 degrees per second is a step of 5 degrees. A
                    // remaining angle of 3 snaps to 0 rather than overshooting.
                    float deltaAngle = wheelFreeSpeed * Time.deltaTime;

                    if (Mathf.Abs(deltaAngle) > Mathf.Abs(wheelAngle))
                        wheelAngle = 0;
                    else
                    {
                        if (wheelAngle > 0)
                            wheelAngle -= deltaAngle;
                        else
                            wheelAngle += deltaAngle;
                    }
                    SetWheelRotation(wheelAngle);
                }
            }
 
	}
	
	/// <summary>
	/// Mirrors the wheel angle into rotAngle for drawing and into xAxis for steering. An angle of
	/// 125 gives xAxis 1, and Update turns that into a 15 degree steer angle.
	/// </summary>
	public void SetWheelRotation(float angle)
    {
            rotAngle = angle;
            xAxis = angle / 125;
    }

	 public void OnCollisionEnter (Collision contact){
        if (contact.gameObject.name == "RedBlock") {
           // Hits closer than 1.5 seconds apart count once. lastTime moves only on a counted hit
           // and starts at Start time, so hits at 10.0 and 11.0 count once and a third counted hit
           // ends the run.
           float dif  = Time.time - lastTime;
           if(dif >= 1.5f)
           {
                 TotalChance--;

                lastTime = Time.time;

                if(TotalChance == 0)
                {
                    isCrashed  = true;
                    if(isDeathAds)
                    {
                        PlayerPrefs.SetInt("ad",4);
                        isDeathAds = false;
                    }
                }

           }

        }
         // The win trigger marks the level complete at once. If nothing has set the "ad"
         // preference yet, it first writes 3.
         if (contact.gameObject.name == "win") {
            if(isDeathAds)
            {
             PlayerPrefs.SetInt("ad",3);
             isDeathAds = false;
            }
               levelCompleted  = true;
            }
       
	    }
	
	/// <summary>
	/// Engine rpm comes from the rear wheels, but the gear search uses the front right wheel. On an
	/// upshift it takes the lowest index that keeps the product below MaxEngineRPM; with ratios
	/// [4,3,2] and 900 rpm that is index 1. A downshift takes the highest index above MinEngineRPM.
	/// If no entry fits, the gear stays the same.
	/// </summary>
	public void ShiftGears()
    {
        int AppropriateGear;
        if (EngineRPM >= MaxEngineRPM)
        {
            AppropriateGear = CurrentGear;
            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (FrontRightWheel.rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }

        if (EngineRPM <= MinEngineRPM)
        {
            AppropriateGear = CurrentGear;
            for (int j = GearRatio.Length-1; j >= 0; j--)
            {
                if (FrontRightWheel.rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
	
    }
	
	/// <summary>
	/// With w = 1280 and h = 720, rect is at (25.6, 388.8) with a side of 320, so pivot is (185.6,
	/// 548.8).
	/// </summary>
	public void UpdateSettings(){
         pos = new Vector2(150, h-150);
		 rect = new Rect (0.02f * w, 0.54f*h,0.25f * w,0.25f * w);
		 pivot = new Vector2 (rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}
	
	
	public void OnGUI(){
        showGUI();
        // With timeDuration 60 and startTime 15 this is 45. It runs after showGUI, so the clock
        // text lags one pass.
        Etimer = (int)(timeDuration - startTime);
        }

    public void ShowDialog(eDialogs dialog) {
        // Every dialog marks the camera view as changed. Resuming from the paused dialog clears it
        // again.
        CameraViewChanged = true;
       if(dialog == eDialogs.Success)
        {
           // Drawn inside GroupRect, so every button moves with the group's slide-in tween.
           GUI.BeginGroup(GroupRect.rect);
           GUI.DrawTexture(DialogBoxRect.rect, TitleTexture);
            if(GUI.Button(LevelsMenuRect.rect, string.Empty, LevelsButtonStyle))
            {
                if(!ShowAds)
                {
                    ShowAds = true;
                }
                Application.LoadLevel("MainMenu");
            }

            if(GUI.Button(RestartLevelRect.rect, string.Empty, RestartButtonStyle)) {
                Application.LoadLevel (Application.loadedLevelName);
            }

            if(GUI.Button(NextLevelRect.rect, string.Empty, NextButtonStyle))
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }

            GUI.DrawTexture(Star1Rect.rect,Star);
            GUI.DrawTexture(Star2Rect.rect,Star);
            GUI.DrawTexture(Star3Rect.rect,Star);
            GUI.DrawTexture(Star1ActiveRect.rect,StarActive);
            GUI.DrawTexture(Star2ActiveRect.rect,StarActive);
            GUI.DrawTexture(Star3ActiveRect.rect,StarActive);
           GUI.EndGroup();
           
            if(firstStart)
            {   
                firstStart = false;
               

                // Slides the group from 80% of the width to 0 over one second with an overshoot
                // ease. When it finishes, it calls AnimateStar(1) to start the star chain.
                LeanTween.move( GroupRect,new Vector2(0*w,0*h),1.0f, new object[]{"ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1});
               
                // Zero-duration tweens hide each active star and jump it to its start point before
                // the star chain begins.
                LeanTween.alpha(Star1ActiveRect,0.0f,0.0f, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.move( Star1ActiveRect,new Vector2(0.25f*w - 0.45f*w, 0.4f*h - 0.45f*w),0.0f, new object[]{"ease", LeanTweenType.easeOutQuad});
                
                LeanTween.alpha(Star2ActiveRect,0.0f,0.0f, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.move( Star2ActiveRect,new Vector2(0.44f*w - 0.45f*w, 0.4f*h - 0.45f*w), 0.0f, new object[]{"ease", LeanTweenType.easeOutQuad});
                
                LeanTween.alpha(Star3ActiveRect,0.0f,0.0f, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.move( Star3ActiveRect,new Vector2(0.63f*w - 0.45f*w, 0.4f*h - 0.45f*w), 0.0f, new object[]{"ease", LeanTweenType.easeOutQuad});
            }

                // Restores full opacity for any GUI drawn after the dialog.
                Color c = GUI.color;
                c.a = 1.0f;
                GUI.color = c;
        }
       else if(dialog == eDialogs.Crashed)
        {
           GUI.BeginGroup(GroupRect.rect);
           GUI.DrawTexture(DialogBoxFRect.rect, LevelFailedTexture);
            if(GUI.Button(LevelsMenuFRect.rect, string.Empty, LevelsButtonStyle))
            {
                Application.LoadLevel("MainMenu");
            } 
            if(GUI.Button(NextLevelFRect.rect, string.Empty, RestartButtonStyle))
            {
                 Application.LoadLevel (Application.loadedLevelName);
            }
           
            GUI.EndGroup();

            if(firstStart)
            {
                firstStart = false;
                LeanTween.move( GroupRect,new Vector2(0*w,0*h),1.0f, new object[]{"ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1});
               
            }
        }
        else if(dialog == eDialogs.TimeOver)
        {
            GUI.BeginGroup(GroupRect.rect);
           GUI.DrawTexture(DialogBoxFRect.rect, LevelFailedTexture);
            if(GUI.Button(LevelsMenuFRect.rect, string.Empty, LevelsButtonStyle))
            {
                Application.LoadLevel("MainMenu");
            } 
            if(GUI.Button(NextLevelFRect.rect, string.Empty, RestartButtonStyle))
            {
                 Application.LoadLevel (Application.loadedLevelName);
                 
            }
           
            GUI.EndGroup();

            if(firstStart)
            {
                firstStart = false;
                LeanTween.move( GroupRect,new Vector2(0*w,0*h),1.0f, new object[]{"ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1});
               
            }
        }
        else if(dialog == eDialogs.Paused)
        {
            GUI.BeginGroup(GroupRect.rect);
           GUI.DrawTexture(DialogBoxPRect.rect, LevelPausedTexture);
            if(GUI.Button(LevelsMenuPRect.rect, string.Empty, LevelsButtonStyle))
            {
                Application.LoadLevel("MainMenu");
            } 
            if(GUI.Button(NextLevelPRect.rect, string.Empty, ResumeButtonStyle))
            {
                isPaused=false;
                CameraViewChanged = false;
                 // timer is the startTime at the moment of pausing. Paused at 21 and resumed at
                 // 30.5 seconds, the limit grows by 9.5, so the remaining time is roughly
                 // unchanged.
                 timeDuration += Time.timeSinceLevelLoad - timer; 
            }
            if(GUI.Button(ResumePRect.rect, string.Empty, RestartButtonStyle))
            {
            Application.LoadLevel (Application.loadedLevelName);
            }
           
            GUI.EndGroup();

            // firstStart is already false on a second pause, so no new tween starts and the dialog
            // simply appears at GroupRect's final position.
            if(firstStart)
            {
                firstStart = false;
                LeanTween.move( GroupRect,new Vector2(0*w,0*h),1.0f, new object[]{"ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1});
               
            }
        }
	
    }

    public void  setCameraView()
    {


            // Normal to BirdView: removes the chase pitch, moves 15 up and 10 forward in local
            // space, then pitches 90 degrees to look down.
            if (cameraCurrentView == eCameraAngles.Normal)
            {
                CameraViewChanged = true;
                CameraButtonStyle.normal.background = BirdViewTex;
                transform.FindChild("Main Camera").transform.Rotate(new Vector3(-21.80141f,0,0) );
                transform.FindChild("Main Camera").transform.Translate(new Vector3(0.0f, 15.0f, 10.0f));
                transform.FindChild("Main Camera").transform.Rotate(new Vector3(90,0,0));
                cameraCurrentView = eCameraAngles.BirdView;
            }
            else if (cameraCurrentView == eCameraAngles.BirdView)
            {
                // BirdView to Hud: pitches back 80 degrees, leaving a net 10, moves 15 down and
                // 5.4 forward, and turns on the mirror camera.
                CameraButtonStyle.normal.background = HudViewTex;
                transform.FindChild("Main Camera").transform.Rotate(new Vector3(-80,0,0) );
                transform.FindChild("Main Camera").transform.Translate(new Vector3(0.0f,-15,5.4f));
                cameraCurrentView = eCameraAngles.Hud;
                transform.FindChild("MirrorCamera").gameObject.SetActive(true); 

            }
            else if (cameraCurrentView == eCameraAngles.Hud)
            {
                CameraButtonStyle.normal.background = NormalViewTex;
                // Undoes the Hud and BirdView steps in reverse order: back 10 degrees to level, then
                // back to the starting pose.
                transform.FindChild("Main Camera").transform.Translate(new Vector3(0.0f,15,-5.4f));
                transform.FindChild("Main Camera").transform.Rotate(new Vector3(-10,0,0) );
                transform.FindChild("Main Camera").transform.Translate(new Vector3(0.0f,-15,-10));
                transform.FindChild("Main Camera").transform.Rotate(new Vector3(21.80141f,0,0) );
                cameraCurrentView = eCameraAngles.Normal;
                CameraViewChanged = false;
                transform.FindChild("MirrorCamera").gameObject.SetActive(false);      
            }


    }
    /// <summary>
    /// Each step starts the next one from its own move tween, so a star shows only if all earlier
    /// stars showed. A score of 35 reveals stars one and two.
    /// </summary>
    public void AnimateStar(int anim) {
       if(anim == 1)
       {
                if(score >= 10)
                {
                   

                 // The star fades in, shrinks to its slot's size and moves to the slot, offset by
                 // 1 left and 2.2 up.
                 LeanTween.alpha(Star1ActiveRect,1.0f,animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});
                 LeanTween.scale(Star1ActiveRect,new Vector2(Star1Rect.rect.width, Star1Rect.rect.height),animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});
                 LeanTween.move( Star1ActiveRect,new Vector2(Star1Rect.rect.x - 1, Star1Rect.rect.y - 2.2f),animationTime, new object[]{"ease", LeanTweenType.easeOutQuad, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 2});
                  
                }
        }
       else if(anim == 2)
        {
            if(score >= 30)
            {
                LeanTween.alpha(Star2ActiveRect,1.0f,animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.scale(Star2ActiveRect,new Vector2(Star2Rect.rect.width, Star2Rect.rect.height),animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.move( Star2ActiveRect,new Vector2(Star2Rect.rect.x - 1, Star2Rect.rect.y - 2.2f),animationTime, new object[]{"ease", LeanTweenType.easeOutQuad, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 3});
               
            }
        }
        else if(anim == 3 && score >= 50)
        {
                LeanTween.alpha(Star3ActiveRect,1.0f,animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.scale(Star3ActiveRect,new Vector2(Star3Rect.rect.width, Star3Rect.rect.height),animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});
                LeanTween.move( Star3ActiveRect,new Vector2(Star3Rect.rect.x - 1, Star3Rect.rect.y - 2.2f),animationTime, new object[]{"ease", LeanTweenType.easeOutQuad});

        }
    }

    public void showGUI() {
        // The pause button appears only while none of the four state flags is set. Pressing it
        // writes "ad" 1, records startTime in timer and puts the rigidbody to sleep.
        if(isCrashed == false)
            if(levelCompleted == false)
                if(isPaused == false)
                    if(timeOver == false)
                        if(GUI.Button(PausedRect.rect,string.Empty, PausedButtonStyle))
                        {
                            PlayerPrefs.SetInt("ad",1);
                            isPaused = true;
                            timer = startTime;
                            transform.rigidbody.Sleep();

                        }
        if(isCrashed == false)
            if(levelCompleted == false)
                if(isPaused == false)
                    if(timeOver == false)
                        if(GUI.Button(CameraRect.rect,string.Empty,CameraButtonStyle))
                        {
                            setCameraView();
                        }

        // The clock keeps counting while timeOver is set and stops for a crash, a completion or a
        // pause.
        if(isCrashed == false && levelCompleted == false && isPaused == false) startTime = (int)(Time.timeSinceLevelLoad + 1);
        // Etimer 45 shows "00:45" and Etimer 5 shows "00:5". Once startTime reaches timeDuration,
        // the level times out.
        if(!(startTime >= timeDuration )) Timee.text = "00:" + Etimer;
        else
        {
            timeOver = true;
            if(isDeathAds)
                {
                 PlayerPrefs.SetInt("ad",4);
                 isDeathAds = false;
                }

           
            
        }
        // The time-out, crash and pause dialogs each show only when no other ending flag is set.
        if(timeOver == true && isCrashed == false && levelCompleted == false)
        {   
            transform.rigidbody.Sleep();
            ShowDialog(eDialogs.TimeOver);
        }
        if(isCrashed == true)
        {
            if(timeOver == false && levelCompleted == false)
            {
            transform.rigidbody.Sleep();
            ShowDialog(eDialogs.Crashed);
            }
        }
        if(isPaused == true)
        {
            if(timeOver == false && levelCompleted == false && isCrashed == false)
            {
            transform.rigidbody.Sleep();
            ShowDialog(eDialogs.Paused);
            }
        }     

        // Completion takes priority: when the level is completed together with a crash or a
        // time-out, it still shows the success dialog. It stores the remaining seconds under the
        // scene name and sets "LockedLevel" plus the scene index to 1. When paused, neither branch
        // runs.
        if(levelCompleted == true)
        {

            if(isCrashed == false && timeOver == false && isPaused == false)
                    {
                        transform.rigidbody.Sleep();
                        score = (int)(timeDuration - startTime);
                        PlayerPrefs.SetInt(Application.loadedLevelName, score);
                        PlayerPrefs.SetInt("LockedLevel" + Application.loadedLevel,1);
                        PlayerPrefs.Save();
                        ShowDialog(eDialogs.Success);
                    }
            else if((isCrashed == true) || timeOver == true)
                    {
                        transform.rigidbody.Sleep();
                        score = (int)(timeDuration - startTime);
                        PlayerPrefs.SetInt(Application.loadedLevelName, score);
                      
                        PlayerPrefs.SetInt("LockedLevel" + Application.loadedLevel,1);
                        PlayerPrefs.Save();
                        ShowDialog(eDialogs.Success);
                    }
            }
        
       	
		// Recomputes rect and pivot from w and h on every GUI pass.
		UpdateSettings();
        if(levelCompleted == false && isCrashed == false && timeOver == false && isPaused == false)
        {
            if(ForwardButtonPressed )
                GUI.DrawTexture(btnForwardRect, ForwardButtonActiveText);
            else
                GUI.DrawTexture(btnForwardRect,ForwardButtonNormalText );
            if(BrakeButtonPressed)
            {  
                BrakeIndicators.SetActive(true);
                GUI.DrawTexture(btnBrakeRect,BrakeButtonActiveText);
            
            }
            else
            {
                BrakeIndicators.SetActive(false);
				GUI.DrawTexture(btnBrakeRect,BrakeButtonNormalText);
            }
            // Both branches set the gear index to 0 and differ only in the texture drawn.
            if(isParkingGear)
            {
                CurrentGear = 0;
                GUI.DrawTexture(tglbtnParkingRect, ParkingToggleBtn);
            }
            else
            {
                CurrentGear = 0;
                GUI.DrawTexture(tglbtnParkingRect, ReverseToggleBtn);
            }
			
			// Rotating the GUI matrix about pivot turns only the steering image. Restoring the
			// matrix keeps the rotation from affecting later GUI drawing.
			Matrix4x4 matrixBackup = GUI.matrix;
			GUIUtility.RotateAroundPivot (rotAngle, pivot);
			GUI.DrawTexture(rect, steeringTexture);
			GUI.matrix = matrixBackup;

        }
	
    }

    /// <summary>
    /// Registers the tracker in the list and under its fingerId, so later frames route that
    /// finger's touches to it.
    /// </summary>
    public TouchTracker BeginTracking(Touch touch) {
        
        TouchTracker tracker = new TouchTracker(touch, transform);
        trackers.Add(tracker);
        trackerLookup[touch.fingerId] = tracker;
        Debug.LogError("BeginTrack");
        return tracker;
    }
 
    public void EndTracking(TouchTracker tracker) {
        tracker.End();
        trackers.Remove(tracker);
        // Sets the entry to null instead of removing it. A later touch with the same fingerId then
        // finds null and begins a new tracker.
        trackerLookup[tracker.fingerId] = null;
    }

    /// <summary>
    /// Divides the shorter screen side by Ratio, using integer division. On 1280 by 720 with Ratio
    /// 20 this gives 36.
    /// </summary>
    public int GetFontSize(int Ratio) {
        return Mathf.Min(Screen.width, Screen.height) / Ratio;
    }

 } 
