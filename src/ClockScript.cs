using UnityEngine;

public class ClockScript : MonoBehaviour
{
	public bool clockMoving;		//Whether the hand is turning
	public bool clockMoved;			//Set when the hand has finished a move
	public bool isFinished;			//Whether the hand has reached 17.00, the end of the day

	Vector3 startRotation;			//Rotation where the scene placed the clock (hand at 05.00)
	int hour = 5;					//Hour the hand points at, 5 to 17
	float angle;					//Current turn of the hand from 05.00

	void Awake()
	{
		startRotation = transform.rotation.eulerAngles;
	}

	void Update()
	{
		if (clockMoving)
		{
			// For example, 06.00 gives 30 degrees and 17.00 gives 360.
			float targetAngle = (hour - 5) * 30;	//30 degrees an hour
			// One hour of 30 degrees takes 0.125 s.
			angle = Mathf.MoveTowards(angle, targetAngle, 240 * Time.deltaTime);	//Turn at a steady speed
			transform.rotation = Quaternion.Euler(startRotation + Vector3.up * angle);
			clockMoving = angle != targetAngle;
			clockMoved = !clockMoving;
		}
	}

	public void ChangeClockPosition(int step)	//Moves the hand step hours back (-1: one hour forward)
	{
		hour -= step;
		// The check uses >= so that a jump past 17 also ends the day.
		isFinished = hour >= 17;
		clockMoving = true;
	}

	public int GetCurrentTime()		//The hour the hand points at
	{
		return hour;
	}

	public void StartGame()			//Returns the hand to 05.00
	{
		hour = 5;
		isFinished = false;
		clockMoving = true;
	}

	public void Preset()
	{
		StartGame();
	}
}
