using UnityEngine;

public class SunScript : MonoBehaviour
{
	public bool sunMoving;			//Whether the sun is turning
	public bool sunMoved;			//Set when the sun has finished a move

	Vector3 startRotation;			//Rotation where the scene placed the sun (sunrise)
	int steps;						//Steps taken across the sky since sunrise
	float angle;					//Current turn from sunrise

	void Awake()
	{
		startRotation = transform.rotation.eulerAngles;
	}

	void Update()
	{
		if (sunMoving)
		{
			// For example, step 12 gives 180 degrees.
			float targetAngle = steps * 15;		//12 steps of 15 degrees from sunrise to sunset
			// A 15-degree step takes 0.125 s, the same time as one clock hour.
			angle = Mathf.MoveTowards(angle, targetAngle, 120 * Time.deltaTime);	//Turn at a steady speed
			transform.rotation = Quaternion.Euler(startRotation + Vector3.forward * angle);
			sunMoving = angle != targetAngle;
			sunMoved = !sunMoving;
		}
	}

	public void ChangeSunPosition(int step)	//Moves the sun step steps back (-1: one step across the sky)
	{
		// The sign is inverted, so step -1 adds one step.
		steps -= step;
		sunMoving = true;
	}

	public void StartGame()			//Returns the sun to sunrise
	{
		steps = 0;
		sunMoving = true;
	}

	public void Preset()
	{
		StartGame();
	}
}
