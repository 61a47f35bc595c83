/*
 * Shows a main menu over a car that drives back and forth as a backdrop. Start forces landscape,
 * finds the object named Car and records its starting z. Each frame, Update applies steering and
 * motor torque to the front wheels and starts moveCar, which reverses the car one unit either side
 * of that start and brakes it briefly. OnGUI shows either the button column or the About screen,
 * switched by showAbout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuScript : MonoBehaviour {
	public GUISkin newSkin;
	public Texture2D backgroundTexture;
	
	public float w = Screen.width;
	public float h = Screen.height;
	
	public GUIStyle PlayButtonStyle;
	public GUIStyle AboutButtonStyle;
	public GUIStyle MoreAppsButtonStyle;
	public GUIStyle RateButtonStyle;
	public GUIStyle ExitButtonStyle;
	
	public GameObject FerrariCar;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	
	public float carStartPosition;
	public double lastTimeCar = 0;
	/// <summary>
	/// Motor torque for the front wheels; its sign sets the travel direction, and moveCar flips it
	/// between -2 and 2.
	/// </summary>
	public int carDirection = -2;
	
	public int carSteerAngle = 15;
	
	/// <summary>
	/// Counts reversals so the steering side changes every second one: 1 becomes 2 with no change,
	/// then 2 becomes 3, is reset to 1, and carSteerAngle flips between 15 and -15.
	/// </summary>
	public int countMoves = 1;
	
	public double lastTimeLight = 0;
	public int intensity = 6;
	
	private LTRect AboutWindowRect;
	private LTRect MoreAppsButtonRect;
	private LTRect BackButtonRect;
	
	public GUIStyle MoreAppsBtnStyle;
	public GUIStyle BackButtonStyle;
	
	public Texture2D AboutTexture;
	
	private bool showAbout;
	
	// Use this for initialization
	void Start () 
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Read again after the orientation is set, so the GUI rectangles use the landscape size.
		w = Screen.width;
		h = Screen.height;
		
		FerrariCar = GameObject.Find("Car");
		carStartPosition = FerrariCar.transform.position.z;
		
		AboutWindowRect = new LTRect(0 , 0 , w , h);
		
		MoreAppsButtonRect = new LTRect(0.6f * w, 0.77f * h, 0.3f * w, 0.1f * h);
		
		BackButtonRect = new LTRect(0.03f * w, 0.928f * h, 0.07f * w, 0.05f * h);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		FrontLeftWheel.steerAngle = carSteerAngle;
		FrontRightWheel.steerAngle = carSteerAngle;
		
		FrontLeftWheel.motorTorque = carDirection;
		FrontRightWheel.motorTorque = carDirection;
		
		StartCoroutine(moveCar());
	}
	
	public IEnumerator moveCar()
	{
		// Because the nested if has no braces, this branch runs only while the car drives in the
		// negative direction and is at least one unit behind its start.
		if(carDirection == -2)
		if(FerrariCar.transform.position.z <= (carStartPosition - 1))
		{
			carDirection = 2;
			
			countMoves++;
			if(countMoves > 2)
			{
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				
				countMoves = 1;
				if(carSteerAngle == 15)
					carSteerAngle = -15;
				else
					carSteerAngle = 15;
			}
				

			// All four wheels brake for two seconds at each reversal before the brakes are
			// released; yield break then ends this run before the second check.
			FrontLeftWheel.brakeTorque = 1000;
			FrontRightWheel.brakeTorque = 1000;
			BackLeftWheel.brakeTorque = 1000;
			BackRightWheel.brakeTorque = 1000;
			
			yield return new WaitForSeconds(2);
			
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			BackLeftWheel.brakeTorque = 0;
			BackRightWheel.brakeTorque = 0;
			yield break;
		}
		
		if(carDirection == 2)
		if(FerrariCar.transform.position.z >= (carStartPosition + 1))
		{
			carDirection = -2;
			
			countMoves++;
			if(countMoves > 2)
			{
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				
				countMoves = 1;
				if(carSteerAngle == 15)
					carSteerAngle = -15;
				else
					carSteerAngle = 15;
			}
			
			FrontLeftWheel.brakeTorque = 1000;
			FrontRightWheel.brakeTorque = 1000;
			BackLeftWheel.brakeTorque = 1000;
			BackRightWheel.brakeTorque = 1000;
			
			yield return new WaitForSeconds(2);
			
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			BackLeftWheel.brakeTorque = 0;
			BackRightWheel.brakeTorque = 0;
		}
	}
	
	public void DrawMainMenu()
	{
		// Five buttons are stacked at 70% of the width, each 0.1h tall and 0.15h apart, starting
		// at 0.1h.
		if(GUI.Button(new Rect(0.7f*w, 0.1f*h, 0.2f*w, 0.1f*h),"", PlayButtonStyle))
		{
			// Loads the scene at build index 11.
			Application.LoadLevel(11);
		}
		
		if(GUI.Button(new Rect(0.7f*w, 0.25f*h, 0.2f*w, 0.1f*h),"", AboutButtonStyle))
		{
			showAbout = true;
		}
		
		if(GUI.Button(new Rect(0.7f*w, 0.4f*h, 0.2f*w, 0.1f*h),"", RateButtonStyle))
		{
			Application.OpenURL("market://details?id=com.example.carparking3d");
		}
		
		if(GUI.Button(new Rect(0.7f*w, 0.55f*h, 0.2f*w, 0.1f*h),"", MoreAppsButtonStyle))
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
		}
		
		if(GUI.Button(new Rect(0.7f*w, 0.7f*h, 0.2f*w, 0.1f*h),"", ExitButtonStyle))
		{
			Application.Quit();	
		}
	}
	
	public void OnGUI()
	{
		GUI.skin = newSkin;
		
		if(!showAbout)
			DrawMainMenu();
		
		if(showAbout)
			ShowAboutWindow();
		
	}
	
	public void ShowAboutWindow()
	{
		// The group covers the whole screen from 0,0, so the rectangles inside it are effectively
		// screen coordinates.
		GUI.BeginGroup(AboutWindowRect.rect);
		
		GUI.DrawTexture(AboutWindowRect.rect, AboutTexture);
		
		if(GUI.Button(MoreAppsButtonRect.rect, "", MoreAppsBtnStyle))
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
		}
		
		if(GUI.Button(BackButtonRect.rect, "", BackButtonStyle))
		{
			showAbout = false;
		}
		
		GUI.EndGroup();
	}
}
