using UnityEngine;

public class DieScript : MonoBehaviour
{
	public bool dieWaiting;			//Whether the player may click the die
	public bool dieRolling;			//Whether the die is tumbling
	public bool dieRolled;			//Set when the die has landed
	public int dieRoll;				//The face the die landed on, 0 to 5

	Vector3 startRotation;			//Rotation where the scene placed the die (face 0 up)
	float rollTime;					//Time the die has been tumbling
	/// <summary>
	/// The array is indexed by dieRoll, so it needs one entry for each of the six faces 0 to 5.
	/// </summary>
	Vector3[] faces = { Vector3.zero, new Vector3(90, 0, 0), new Vector3(180, 0, 0), new Vector3(270, 0, 0), new Vector3(0, 0, 90), new Vector3(0, 0, 270) };	//Turn from face 0 up to each face up

	void Awake()
	{
		startRotation = transform.rotation.eulerAngles;
	}

	void Update()
	{
		if (dieRolling)
		{
			rollTime += Time.deltaTime;
			transform.Rotate(new Vector3(400, 300, 200) * Time.deltaTime);	//Tumble

			// rollTime grows 1/60 each frame, so the die lands on the 60th frame.
			if (rollTime >= 1)		//Land after about a second, showing the rolled face
			{
				// This sets the rotation outright, so the tumble's angle is thrown away.
				transform.rotation = Quaternion.Euler(startRotation + faces[dieRoll]);
				dieRolling = false;
				dieRolled = true;
			}
		}
	}

	public void RollDie()
	{
		dieWaiting = false;
		// Range excludes the max, giving 0 to 5, which fits the six entries of faces.
		dieRoll = Random.Range(0, 6);
		rollTime = 0;
		dieRolling = true;
	}

	public void StartGame()			//Clears the flags and turns the die back
	{
		dieWaiting = false;
		dieRolling = false;
		dieRolled = false;
		// dieRoll is left as it was, so the last face stays readable.
		transform.rotation = Quaternion.Euler(startRotation);
	}

	public void Preset()
	{
		StartGame();
	}
}
