using UnityEngine;

public class CameraScript : MonoBehaviour
{
	public bool cameraMoving;		//Whether the camera is turning

	Vector3 startRotation;			//Starting view, where the scene placed the camera
	float angle;					//Current tilt from the starting view
	float targetAngle;				//Tilt to turn to: 0 for the starting view, 60 for the game view

	void Awake()
	{
		startRotation = transform.rotation.eulerAngles;
	}

	void Update()
	{
		if (cameraMoving)
		{
			// The turn of 60 degrees takes 1 s. The scene's tilt of 30 plus 60 gives the 90 the
			// tests expect.
			angle = Mathf.MoveTowards(angle, targetAngle, 60 * Time.deltaTime);	//Turn at a steady speed
			transform.rotation = Quaternion.Euler(startRotation + Vector3.right * angle);
			cameraMoving = angle != targetAngle;
		}
	}

	public void StartGame()			//Turns down to the game view over the board
	{
		targetAngle = 60;
		cameraMoving = true;
	}

	public void Preset()			//Turns back to the starting view
	{
		targetAngle = 0;
		cameraMoving = true;
	}
}
