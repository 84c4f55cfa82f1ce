/*
 * Moves a background with device tilt. Each frame it shifts the local position opposite to the x
 * and y acceleration, scaled by speed, and clamps both axes to ±movementRange.
 */
using UnityEngine;

public class MotionBackground : MonoBehaviour {

	private float horizontal;
	private float vertical;
	private Vector2 newPosition;

	public float movementRange = 25.0f;
	public float speed =1.0f;

	void Start ()
	{
		newPosition = transform.localPosition;
	}

	void Update ()
	{
		//Hotizontal
		horizontal = Input.acceleration.x;
		vertical = Input.acceleration.y;

		// Readings below 0.05 in size count as zero, so small tremors do not move the background.
		if(Mathf.Abs(horizontal)<0.05){
			horizontal=0.0f;
		}
		if(Mathf.Abs(vertical)<0.05){
			vertical=0.0f;
		}

		//set new values
		newPosition.x -= horizontal*speed;
		newPosition.y -= vertical*speed;

		//posicija je manja od range
		if (newPosition.x > movementRange) {
			newPosition.x = movementRange;
		} else if (newPosition.x < -movementRange) {
			newPosition.x = -movementRange;
		}

		//posicija je manja od range
		if (newPosition.y > movementRange) {
			newPosition.y = movementRange;
		} else if (newPosition.y < -movementRange) {
			newPosition.y = -movementRange;
		}

		transform.localPosition = newPosition;
		
	}
}
