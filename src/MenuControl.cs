/*
 * Turns a 3D object into a menu item: it turns red on hover and back to white after, and a click
 * quits if isQuit is set or otherwise loads scene 1.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour {

	public bool isQuit;
	
	public void  OnMouseEnter () {
			GetComponent<Renderer>().material.color = Color.red;
	}

	public void  OnMouseExit () {
		GetComponent<Renderer>().material.color = Color.white;
	}

	public void OnMouseDown () {
		if (isQuit) {
			Application.Quit();
		} else {
			Application.LoadLevel(1);
		}
		
	}
}
