/*
 * Each frame moves this object onto the target's position and, when faceForward is set, also
 * copies the target's forward direction.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour {
	
	public Transform targetTransform;
	
	public bool faceForward;
	
	private Transform thisTransform;
	
	void  Start (){
		thisTransform = transform;	
	}
	
	void  Update (){
		thisTransform.position = targetTransform.position;
		
		if( faceForward )
			thisTransform.forward = targetTransform.forward;
		
	}
}
