using UnityEngine;
using System.Collections;

public class BusScript : MonoBehaviour
{
	public int posCurrent = 4;		//Position along the road: 4 at the start, 0 at home
	public bool busMoving;			//Whether the bus is turning
	public bool busMoved;			//Set when the bus has finished a move
	public bool busWaiting;			//Whether the bus is lit up for the player to move
	public bool isBlocked;			//Whether the bus is blocked at its crossing
	public bool isFinished;			//Whether the bus is home

	Vector3 startRotation;			//Rotation where the scene placed the bus (position 4)
	float angle;					//Current turn from the starting rotation

	void Awake()
	{
		startRotation = transform.rotation.eulerAngles;
	}

	void Update()
	{
		if (busMoving)
		{
			// For example, position 3 gives 20 degrees and home (0) gives 80.
			float targetAngle = (4 - posCurrent) * 20;	//Each position is 20 degrees along the road
			angle = Mathf.MoveTowards(angle, targetAngle, 80 * Time.deltaTime);	//Turn at a steady speed
			transform.rotation = Quaternion.Euler(startRotation + Vector3.up * angle);
			// The exact comparison works because MoveTowards returns the target itself once within
			// one step.
			busMoving = angle != targetAngle;
			// busMoved stays true after arrival until something else clears it; this class never
			// does.
			busMoved = !busMoving;
		}
	}

	public void MoveBus(int step)	//Moves the bus step positions along its road (-1: one position towards home)
	{
		posCurrent += step;
		// Only exactly 0 counts as home; a step past 0 leaves isFinished false.
		isFinished = posCurrent == 0;
		busMoving = true;
	}

	public void DeselectBus()
	{
		busWaiting = false;
	}

	public void BusFinished()		//Shakes the bus to show it can't move any more
	{
		StartCoroutine(Shake());
	}

	public void BusBlocked()		//Shakes the bus to show it is blocked
	{
		StartCoroutine(Shake());
	}

	IEnumerator Shake()
	{
		Vector3 position = transform.position;

		for (float t = 0; t < 0.5f; t += Time.deltaTime)
		{
			// At 1/60 s a frame this is about 30 frames of a 0.1-unit side-to-side shake.
			transform.position = position + Vector3.right * 0.1f * Mathf.Sin(t * 60);
			yield return null;
		}

		transform.position = position;
	}

	public void StartGame()			//Returns the bus to the start of its road
	{
		posCurrent = 4;
		busWaiting = false;
		isBlocked = false;
		isFinished = false;
		// Setting busMoving makes Update turn the bus back to angle 0.
		busMoving = true;
	}

	public void Preset()
	{
		StartGame();
	}
}
