/*
 * Reads commands from standard input until it ends, turns each into a GameManager call or a click
 * on a named object, then runs 180 frames and prints a status line. Failed or unknown commands
 * print a message and skip both.
 */
using System;
using UnityEngine;

static class Program	//The start: loads the scene, turns typed commands into button presses and clicks, runs 3 s after each
{
	static void Main(string[] args)
	{
		// A non-integer argument makes int.Parse throw before the scene loads.
		if (args.Length > 0)
		{
			UnityEngine.Random.InitState(int.Parse(args[0]));
		}
		GameManager game = Scene.Load();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Extra spaces are dropped, so a blank line gives command "" and reaches the
			// unknown-command message.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "";
			string name = words.Length > 1 ? words[1] : "";

			if (command == "start") game.StartGame(false);
			else if (command == "reset") game.StartGame(true);
			else if (command == "pause") Console.WriteLine(game.PauseGame() ? "paused" : "not paused: the game was not running");
			else if (command == "preset") game.Preset();
			else if (command == "click" || command == "tap")
			{
				if (!Scene.Click(name, command == "tap"))
				{
					Console.WriteLine("nothing to " + command + " named '" + name + "'");
					continue;
				}
			}
			else
			{
				Console.WriteLine("unknown command '" + line.Trim() + "': start, reset, pause, preset, click NAME, tap NAME");
				continue;
			}

			// At 1/60 s a frame, this is 3 s of game time; the first frame's Update sees the
			// click, and Frame then clears it, so it acts once.
			for (int frame = 0; frame < 180; frame++)
			{
				PlayerLoop.Frame();
			}
			Console.WriteLine(Status(game));
		}
	}

	static string Status(GameManager game)	//What a player would see
	{
		DieScript die = game.die.GetComponent<DieScript>();
		string status = "die " + (die.dieRolling ? "rolling" : die.dieRoll + (die.dieWaiting ? " waiting" : "")) + " | clock " + game.clock.GetComponent<ClockScript>().GetCurrentTime() + " |";
		for (int i = 0; i < 4; i++)
		{
			BusScript bus = game.buses[i].GetComponent<BusScript>();
			status += " bus" + i + " " + bus.posCurrent + (bus.busWaiting ? " lit" : "") + (bus.isBlocked ? " blocked" : "") + (bus.isFinished ? " finished" : "") + ",";
		}
		Transform message = game.gameEndMessage;
		// The message is none while GameEndMessage is inactive, won if its WinMessage child is
		// active, otherwise lost.
		return status.TrimEnd(',') + " | person0 turned " + game.person0.transform.rotation.eulerAngles.y.ToString("0") + " | person1 at "
			+ game.person1.transform.position.x.ToString("0.0") + ", " + game.person1.transform.position.z.ToString("0.0") + " | person2 height " + game.person2.transform.position.y.ToString("0.00")
			+ " | message " + (!message.gameObject.activeSelf ? "none" : message.Find("WinMessage").gameObject.activeSelf ? "won" : "lost");
	}
}
