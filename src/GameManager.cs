using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameManager : MonoBehaviour
{
	bool gameRunning;				//Whether the game is running
	bool gameInitialising;			//Whether the game is initialising (objects moving to initial state)
	bool gamePreset;				//Whether the game is in a preset state (not yet started)
	bool gameFinished;				//Whether the game has finished

	public GameObject mainCamera;	//The main camera
	public GameObject sun;			//The sun
	public GameObject die;			//The die
	public GameObject clock;		//The clock
	public RectTransform gameEndMessage;

	CameraScript camControl;		//The camera control script
	SunScript sunControl;			//The sun control script
	ClockScript clockControl;		//The clock control script
	DieScript dieControl;			//The die control script

	public AudioSource engineSound1;//Engine sound for buses
	public AudioSource engineSound2;//Engine sound for buses
	public AudioSource quickMusic;	//Music to play before the die has been rolled
	public AudioSource mediumMusic;	//Music to play once the die has been rolled
	public AudioSource fullMusic;	//Music to play when paused/preset;
	public AudioSource bellSound;	//Sound of the clock bell
	public AudioSource blockedSound1;//Sound when attempting to move a blocked bus
	public AudioSource blockedSound2;
	public AudioSource wrongSound1;	//Sound when attempting to move a bus that cannot be moved
	public AudioSource wrongSound2;
	public AudioSource wrongSound3;
	public AudioSource roosterSound;//Sound when the watch hand points to the rooster at 06.00
	public AudioSource owlSound;	//Sound when the watch hand points to the owl at 16.00
	public AudioSource dieSound1;	//Sound for die landing
	public AudioSource dieSound2;
	public AudioSource funnySound1;	//Sound for funny part of the game
	public AudioSource funnySound2;
	public AudioSource funnySound3;
	public AudioSource funnySound4;
	public AudioSource funnySound5;

	public GameObject person0;		//The person who spins around
	public GameObject person1;		//The person who teleports
	public GameObject person2;		//The person who jumps up and down

	public GameObject[] buses = new GameObject[4];		//The 4 buses
	BusScript[] busControl = new BusScript[4];	//The 4 bus control scripts

	/// <summary>
	/// Rows pair up: bus 0 crosses bus 1 and bus 2 crosses bus 3, each pointing at the other. Bus 0
	/// is blocked at position 2 (3 - 1) while bus 1 sits at 2; bus 1 is blocked at 1 while bus 0
	/// sits at 3.
	/// </summary>
	int[,] crossroads = { {3,1}, {2,0}, {3,3}, {2,2} };		//Array showing which buses must pass under each other bus
	//Bus x must pass under bus y:					crossroads[x,1] = y;
	//Bus x must move forward this many positions:	crossroads[x,0];
	//If bus x is about to pass this position:		busControl[x].posCurrent == crossroads[x,0] - 1;
	//Check if that position is currently occupied:	busControl[crossroads[x,1]].posCurrent == crossroads[crossroads[x,1],0];

	void Awake()
	{
		fullMusic.Play();	//Start the preset music
		gameEndMessage.gameObject.SetActive(false);		//Hide the Game End message

		//Get the control components from the game objects
		sunControl = sun.GetComponent<SunScript>();
		camControl = mainCamera.GetComponent<CameraScript>();
		clockControl = clock.GetComponent<ClockScript>();
		dieControl = die.GetComponent<DieScript>();
		for (int i = 0; i < 4; i++)
		{
			busControl[i] = buses[i].GetComponent<BusScript>();
		}

		//Reset game flags
		gameRunning = false;
		gameInitialising = false;
		gamePreset = true;
		gameFinished = false;
	}

	public void StartGame(bool reset)	//Starts or resets the game
	{
		// Fresh starts, explicit resets and starts after a finished game take the full restart
		// path. Any other call just resumes a paused game.
		if (reset || gamePreset || gameFinished)	//Check to see whether game is being preset or reset (or paused)
		{
			//Show ad between games
			Debug.Log("reset " + reset);
			Debug.Log("gamePreset " + gamePreset);
			Debug.Log("gameFinished " + gameFinished);
			// No ad is shown on the very first start from the preset state, only on a reset or
			// after a game has ended.
			if (reset || gameFinished)
			{
				AdManager.AdInstance.ShowInterstitial();
			}

			//Stop playing game preset music, start playing game running music
			fullMusic.Stop();
			mediumMusic.Play();

			//Hide end game messages if they are displayed
			gameEndMessage.gameObject.SetActive(false);

			//Reset player control buttons (Stop/Start)
			gamePreset = false;
			gameRunning = false;
			gameInitialising = true;
			gameFinished = false;

			//Send movement commands to all game objects (camera, sun, 4 buses and clock)
			for (int bus = 0; bus < 4; bus++)
			{
				busControl[bus].StartGame();
			}
			camControl.StartGame();
			clockControl.StartGame();
			sunControl.StartGame();
			dieControl.StartGame();
		}
		else
		{
			if (!gameRunning)
			{
				gameRunning = true;		//Restart the game
			}
		}
	}

	/// <summary>
	/// The return value tells the caller whether the state actually changed.
	/// </summary>
	public bool PauseGame()				//Stops the game
	{
		if (gameRunning)
		{
			//Set the game flag (will be used to disable processing of mouse clicks on game pieces).
			gameRunning = false;

			return true;	//Game has paused
		}

		return false;	//Game was already paused
	}

	/// <summary>
	/// Setting gamePreset here makes the next StartGame take the full start path without an ad.
	/// </summary>
	public void Preset()				//Returns the game objects to their initial rotations and returns the player's buttons to Start/Reset
	{
		//Hide any end game messages
		gameEndMessage.gameObject.SetActive(false);

		//Reset player control buttons (Start/Reset)
		gameRunning = false;
		gameInitialising = false;
		gamePreset = true;
		gameFinished = false;

		//Send preset commands to game objects (camera, sun, buses and clock)
		for (int bus = 0; bus < 4; bus++)
		{
			busControl[bus].Preset();
		}
		camControl.Preset();
		clockControl.Preset();
		sunControl.Preset();
		dieControl.Preset();
	}

	bool GameObjectsMoving()			//Returns true if any game object is currently moving
	{
		bool busMoving = false;					//Set to true if any bus is moving

		for (int bus = 0; bus < 4; bus++)
		{
			if (busControl[bus].busMoving)
			{
				busMoving = true;
			}
		}

		//Return true if any object is moving, false otherwise
		if (!busMoving
			&& !clockControl.clockMoving
			&& !sunControl.sunMoving
			&& !camControl.cameraMoving
			&& !dieControl.dieRolling)
		{
			return false;
		}

		return true;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))	//Mouse was clicked
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit))
			{
				ProcessClick(hit);
			}

		}
		else if (Input.touchCount > 0)			//Screen was touched
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit))
				{
					ProcessClick(hit);
				}

			}
		}

		if (gameRunning)					//Only update if the game is running
		{
			//Check for a die roll
			if (dieControl.dieRolled)
			{
				dieControl.dieRolled = false;

				ProcessDieRoll(dieControl.dieRoll);
			}

			//Steps 1 and 2 complete, do steps 3 and 4
			if (sunControl.sunMoved && clockControl.clockMoved)
			{
				//First,check if the game is lost (clock finished)
				if(IsLost())
				{
					Loss();
				}
				else
				{
					sunControl.sunMoved = false;
					clockControl.clockMoved = false;
					dieControl.dieWaiting = true;	//Signal the player can now activate the die
				}
			}

			//A bus moved, do step 5
			for (int bus = 0; bus < 4; bus++)
			{
				if (busControl[bus].busMoved)
				{
					BusMoved(bus);
				}
			}
		}

		//Initialising the game (preset before start/resume)
		if (gameInitialising && !GameObjectsMoving())	//Have all game objects stopped moving
		{
			// Flags left over from before the reset are cleared only once everything has stopped,
			// so stale moves can't trigger steps in the new game.
			gameInitialising = false;

			//Reset the step control flags
			sunControl.sunMoved = false;
			clockControl.clockMoved = false;
			dieControl.dieRolled = false;
			for (int bus = 0; bus < 4; bus++)
			{
				busControl[bus].busMoved = false;
			}

			//Start playing the game
			gameRunning = true;

			//Allow the player to roll the die
			dieControl.dieWaiting = true;
		}
	}

	void ProcessClick(RaycastHit hit)
	{
		//Get clicked object
		if (gameRunning)
		{
			//Check if a bus was clicked
			int selectedBus = System.Array.IndexOf(buses, hit.collider.gameObject);

			// IndexOf returns -1 when the hit object is not a bus.
			if (selectedBus >= 0 && selectedBus <= 3)
			{
				BusSelected(selectedBus);
			}

			//Check if the die was clicked
			if (hit.collider.gameObject == die && dieControl.dieWaiting)
			{
				//Rotate the die and get the result
				dieControl.RollDie();

				//Play audio for die landing
				if (Random.value < 0.5)
				{
					dieSound1.Play();
				}
				else
				{
					dieSound2.Play();
				}
			}
		}

		//Check if an object that gets messed around with was clicked
		if (hit.collider.gameObject == person0)
		{
			StartCoroutine(QuickSpin(person0));
		}
		if (hit.collider.gameObject == person1)
		{
			Teleport(person1);
		}
		if (hit.collider.gameObject == person2)
		{
			StartCoroutine(QuickJump(person2));
		}
	}

	void ProcessDieRoll(int roll)			//Process the die roll
	{
		switch (roll)
		{
			// Face 5 advances the sun and clock, face 4 lets any movable bus go, and faces 0-3
			// name a single bus by index.
			case 5:
				bellSound.Play();
				sunControl.ChangeSunPosition(-1);	//Move the sun forward
				clockControl.ChangeClockPosition(-1);	//Move the clock forward

				//Play rooster/owl sounds
				if (clockControl.GetCurrentTime() == 6)	//Clock has just moved to 06.00, play rooster sound
				{
					roosterSound.Play();
				}
				if (clockControl.GetCurrentTime() == 16)	//Clock has just moved to 16.00, play owl sound
				{
					owlSound.Play();
				}

				break;
			case 4:	//Light up all buses that can move
				for (int bus = 0; bus < 4; bus++)
				{
					if (IsMovable(bus))
					{
						busControl[bus].busWaiting = true;
					}
				}
				break;
			case 0:	//0-3
			case 1:
			case 2:
			case 3:
				if (IsMovable(roll))
				{
					busControl[roll].busWaiting = true;
				}
				else
				{
					if (IsFinished(roll))
					{
						WrongBusSound();
						busControl[roll].BusFinished();		//Start show you can't move this bus any more
					}

					if (IsBlocked(roll))
					{
						//Play blocked bus sound
						if (Random.value < 0.5)
						{
							blockedSound1.Play();
						}
						else
						{
							blockedSound2.Play();
						}

						busControl[roll].BusBlocked();		//Start shaking this and the blocking bus to show they are unavailable
					}

					// Rolling again is allowed whenever the named bus can't move. A finished bus
					// that is also blocked gets both feedbacks.
					dieControl.dieWaiting = true;			//Signal the player can roll the die again
				}
				break;
		}
	}

	void BusSelected(int bus)	//Selects the bus for the player to move, unless it's not a valid bus to move
	{
		//Check if the bus should light up (could be a finished bus or for display when the die shows 4:any)
		if (busControl[bus].busWaiting)
		{
			//Deselect all buses
			for (int i = 0; i < 4; i++)
			{
				busControl[i].DeselectBus();
			}

			//Play random engine sound 
			if (Random.value < 0.5)
			{
				engineSound1.volume = Random.Range(0.15f, 0.4f);
				engineSound1.Play();
			}
			else
			{
				engineSound2.volume = Random.Range(0.15f, 0.4f);
				engineSound2.Play();
			}

			//Change music once Initial position bus starts moving
			if (busControl[bus].posCurrent == 4)
			{
				quickMusic.Play();
			}

			busControl[bus].MoveBus(-1);
		}
		else //Bus can't be moved (finished or unavailable)
		{
			WrongBusSound();
		}
	}

	void WrongBusSound()	//Plays a random sound when the player choses a bus that can't be moved
	{
		// The integer overload excludes the max, giving 0..2, so every case is reachable. The same
		// holds for 0..4 in PlayFunnySound.
		switch (Random.Range(0, 3))
		{
			case 0:
				wrongSound1.Play();
				break;
			case 1:
				wrongSound2.Play();
				break;
			case 2:
				wrongSound3.Play();
				break;
		}
	}

	void BusMoved(int bus)	//Update bus status
	{
		busControl[bus].busMoved = false;

		//Check for a win
		if (!IsWon())
		{
			// Only the moved bus and its crossing partner are refreshed. The table pairs buses, so
			// no other bus's blocked state can change from this move.
			busControl[bus].isBlocked = IsBlocked(bus);
			int crossingBus = crossroads[bus, 1];
			busControl[crossingBus].isBlocked = IsBlocked(crossingBus);

			dieControl.dieWaiting = true;	//Signal the player can now activate the die
		}
		else
		{
			Victory();
		}
	}

	void Victory()			//Game won
	{
		gameRunning = false;
		gameFinished = true;

		ShowEndGameMessage(true);
	}

	void Loss()				//Game lost
	{
		gameRunning = false;
		gameFinished = true;

		ShowEndGameMessage(false);
	}

	void ShowEndGameMessage(bool won)	//Show the game end message
	{
		gameEndMessage.gameObject.SetActive(true);

		Transform winMessage = gameEndMessage.Find("WinMessage");
		Transform loseMessage = gameEndMessage.Find("LoseMessage");

		winMessage.gameObject.SetActive(won);
		loseMessage.gameObject.SetActive(!won);
	}

	bool IsFinished(int bus)	//Check whether the requested bus is finished
	{
		return busControl[bus].isFinished;
	}

	bool IsBlocked(int bus)		//Check whether the requested bus is blocked
	{
		int mustPassPosition = crossroads[bus, 0];		//Get the position that this bus must pass
		int crossingBus = crossroads[bus, 1];			//Get the bus it must pass under
		int mustBePosition = crossroads[crossingBus, 0];	//Get the position that the crossing bus must be in

		// Both conditions must hold. Being one step short of the crossing is not enough unless the
		// crossing bus is parked exactly on its own crossing position.
		if (busControl[bus].posCurrent == mustPassPosition - 1 && busControl[crossingBus].posCurrent == mustBePosition)
		{
			return true;	//Bus is blocked
		}
		else
		{
			return false;	//Bus is not blocked
		}
	}

	public bool IsMovable(int bus)	//Check whether the requested bus can be moved
	{
		//Check if blocked or finished
		if (busControl[bus].isBlocked || busControl[bus].isFinished)
		{
			return false;
		}
		else
		{
			return true;
		}

	}

	bool IsWon()					//Check whether the game has been won
	{
		bool won = true;
		
		for (int bus = 0; bus < 4; bus++)
		{
			if (!busControl[bus].isFinished)
			{
				won = false;
			}
		}

		return won;
	}

	public bool IsLost()					//Check whether the game has been lost
	{
		return clockControl.isFinished;
	}

	void Teleport(GameObject obj)	//Make the specified object teleport a short random distance
	{
		PlayFunnySound();

		//Save original attributes
		Vector3 objPos = obj.transform.position;
		Quaternion objRot = obj.transform.rotation;

		//Generate a random position within a fixed area at the object's height
		Vector3 destination = new Vector3(
			Random.Range(4.0f, 7.0f),
			objPos.y,
			Random.Range(7.0f, -4.0f)
			);
		Vector3 rotation = Vector3.up * Random.Range(-179, 180);

		//Create a copy of the object at its starting position
		GameObject copy = Instantiate(obj, objPos, objRot);

		//Move the original object to its destination position
		obj.SetActive(false);
		obj.transform.position = destination;
		obj.transform.Rotate(rotation);

		StartCoroutine(TeleportJumps(obj, copy));
	}

	IEnumerator TeleportJumps(GameObject original, GameObject copy)
	{
		Vector3 startPos = copy.transform.position;
		Vector3 endPos = original.transform.position;
		Vector3 direction = endPos - startPos;

		float startRot = copy.transform.rotation.eulerAngles.y;
		float endRot = original.transform.rotation.eulerAngles.y;
		float rot = endRot - startRot;

		//Number of steps the copy object should break its journey into
		int steps = 4;

		// The copy covers the distance in 4 equal hops, 0.1 s apart, about 0.4 s in all, before
		// the original reappears.
		for (int i = 1; i <= steps; i++)
		{
			copy.transform.position = startPos + (i * direction / steps);
			copy.transform.Rotate(Vector3.up * rot / steps);
			yield return new WaitForSeconds(.1f);
		}

		Destroy(copy);
		original.SetActive(true);
	}

	IEnumerator QuickSpin(GameObject obj)
	{
		PlayFunnySound();

		float t = 0;
		float speed = Random.Range(1000, 2000);	//Initial speed of rotation
		float duration = 1;				//Duration of animation

		while (t <= duration)
		{
			//Accelerate/Decelerate rotation
			t += Time.deltaTime;
			// The initial speed is scaled by the time left, so the spin only slows. For
			// example, 1500 at t = 0.5 becomes 750.
			float spin = speed * Mathf.Max(0, duration - t);

			obj.transform.Rotate(Vector3.up * spin * Time.deltaTime);
			yield return null;
		}
	}
	
	IEnumerator QuickJump(GameObject obj)
	{
		// A mid-jump figure is off the floor, so clicking it again cannot start an overlapping
		// jump.
		if (obj.transform.position.y == 0)	//Only jump when on the floor
		{
			PlayFunnySound();

			float t = 0;
			float height = Random.Range(0.1f, 0.5f);
			float duration = 0.5f;

			while (t <= duration)
			{
				t += Time.deltaTime;
				// The offset is applied per frame, not per second. Over one full sine period the
				// upward and downward moves roughly cancel.
				float pos = height * Mathf.Sin(2 * Mathf.PI * t / duration);
				obj.transform.Translate(Vector3.up * pos);
				yield return null;

			}

			//Make sure the object hasn't been accidentally left in the floor
			obj.transform.position = new Vector3(obj.transform.position.x, 0, obj.transform.position.z);
		}
	}
	
	void PlayFunnySound()			//Play a random sound for the fun part of the game
	{
		switch(Random.Range(0, 5))
		{
			case 0:
				funnySound1.Play();
				break;
			case 1:
				funnySound2.Play();
				break;
			case 2:
				funnySound3.Play();
				break;
			case 3:
				funnySound4.Play();
				break;
			case 4:
				funnySound5.Play();
				break;
		}
	}

}
