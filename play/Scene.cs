/*
 * Builds the game's objects in code, at board positions where PlayerLoop's rays can find them, and
 * hands them to a new GameManager before PlayerLoop calls Awake. Click turns an object's name into
 * a click at that object's board position.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene	//Builds and loads what the game's Unity scene holds
{
	public static GameManager Load()
	{
		// Each GameObject adds itself to this list, so clearing it first keeps a second Load from
		// seeing the last scene's objects.
		PlayerLoop.objects.Clear();
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();

		// Every public AudioSource field gets an object named after the field, so its Play prints
		// the field's name.
		foreach (FieldInfo field in typeof(GameManager).GetFields().Where(field => field.FieldType == typeof(AudioSource)))
		{
			field.SetValue(game, new GameObject(field.Name).AddComponent<AudioSource>());
		}

		game.mainCamera = Place("Main Camera", 0, 10, -10, typeof(Camera), typeof(CameraScript));
		game.mainCamera.transform.rotation = Quaternion.Euler(new Vector3(30, 0, 0));
		game.sun = Place("sun", 0, 20, 0, typeof(SunScript));
		game.clock = Place("clock", 0, 0, 9, typeof(ClockScript));
		game.die = Place("die", 0, 0, 0, typeof(DieScript), typeof(Collider));
		for (int bus = 0; bus < 4; bus++)
		{
			// Example: bus0 (-6, -3), bus1 (-3, -3), bus2 (-6, 3), bus3 (-3, 3).
			game.buses[bus] = Place("bus" + bus, -6 + 3 * (bus % 2), 0, bus < 2 ? -3 : 3, typeof(BusScript), typeof(Collider));
		}
		game.person0 = Place("person0", -3, 0, 7, typeof(Collider));
		game.person1 = Place("person1", 5.5f, 0, 1.5f, typeof(Collider));
		game.person2 = Place("person2", -3, 0, -7, typeof(Collider));

		game.gameEndMessage = new GameObject("GameEndMessage").AddComponent<RectTransform>();
		new GameObject("WinMessage").transform.SetParent(game.gameEndMessage);
		new GameObject("LoseMessage").transform.SetParent(game.gameEndMessage);

		// This comes last, so each Awake records the positions and rotations set above, such as
		// the camera's 30 degrees.
		PlayerLoop.Load();
		return game;
	}

	public static bool Click(string name, bool touch)	//Clicks, or touches, where the clickable object of that name is; false if there is none
	{
		GameObject obj = PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.GetComponent<Collider>() != null);
		if (obj != null)
		{
			PlayerLoop.Click(new Vector2(obj.transform.position.x, obj.transform.position.z), touch);	//The camera looks straight down
		}
		return obj != null;
	}

	static GameObject Place(string name, float x, float y, float z, params System.Type[] components)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, z);
		foreach (System.Type type in components)
		{
			obj.AddComponent(type);
		}
		return obj;
	}
}
