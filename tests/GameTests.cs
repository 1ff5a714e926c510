/*
 * xUnit tests that load the scene anew for each test and capture console output. They drive the
 * game by calling GameManager, clicking objects and running frames, then check buses, clock, die
 * flags, sounds, ads and end messages. Roll sets a landed die face directly, Move rolls a bus's
 * number and then clicks that bus, and Said returns and clears the captured lines. Ads are counted
 * relative to the shared static ad counter.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]	//The engine stand-in keeps static state

public class GameTests	//Each test builds play's scene and drives it as the host does
{
	StringWriter output = new StringWriter();	//Sound, Debug.Log and ad lines
	GameManager game = Scene.Load();
	/// <summary>
	/// AdInstance is static and kept across tests, so each test counts ads from this starting
	/// value.
	/// </summary>
	int adsBefore = AdManager.AdInstance.interstitialsShown;

	public GameTests()
	{
		System.Console.SetOut(output);
		// Seeding after Load makes rolls from a real die click repeat from run to run.
		UnityEngine.Random.InitState(1);
	}

	DieScript Die => game.die.GetComponent<DieScript>();
	ClockScript Clock => game.clock.GetComponent<ClockScript>();
	BusScript Bus(int bus) => game.buses[bus].GetComponent<BusScript>();
	int Ads => AdManager.AdInstance.interstitialsShown - adsBefore;
	bool Shows(string message) => game.gameEndMessage.gameObject.activeSelf && game.gameEndMessage.Find(message).gameObject.activeSelf;

	void Run(float seconds = 3)
	{
		// Example: the default 3 s gives 180 frames, and 0.5 s gives 30.
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			PlayerLoop.Frame();
		}
	}

	void Start() { game.StartGame(false); Run(); }
	void Click(string name, bool touch = false) { Scene.Click(name, touch); Run(); }
	/// <summary>
	/// Setting dieRolled skips the tumble and the random face.
	/// </summary>
	void Roll(int face) { Die.dieWaiting = false; Die.dieRoll = face; Die.dieRolled = true; Run(); }	//As a click on the die does, with the face chosen
	void Move(int bus) { Roll(bus); Click("bus" + bus); }

	string Said()	//What was printed since the last call
	{
		string said = output.ToString();
		output.GetStringBuilder().Clear();
		return said;
	}

	[Fact]
	public void StartFromPresetTurnsObjectsIntoPlaceThenTheDieWaits()
	{
		game.StartGame(false);
		// After half a second the die is not yet waiting; after three more seconds it is, and a
		// first start shows no ad.
		Run(0.5f);
		Assert.False(Die.dieWaiting);
		Run();
		Assert.True(Die.dieWaiting);
		Assert.Equal(0, Ads);
	}

	[Fact]
	public void PauseIgnoresTheDieUntilStartResumes()
	{
		Start();
		Assert.True(game.PauseGame());
		// A second pause returns false, as the game is no longer running.
		Assert.False(game.PauseGame());
		Said();
		Click("die");
		Assert.DoesNotContain("dieSound", Said());
		game.StartGame(false);
		Click("die");
		Assert.Contains("dieSound", Said());
	}

	[Fact]
	public void ResetAndStartAfterAFinishedGameShowAnAdAndPutEverythingBack()
	{
		Start();
		Move(0);
		game.StartGame(true);
		Run();
		Assert.Equal(1, Ads);
		Assert.Equal(4, Bus(0).posCurrent);
		// Face 5 rings a bell; twelve bells take the clock from 5 to 17 and end the game.
		for (int bell = 0; bell < 12; bell++) Roll(5);
		Assert.True(game.gameEndMessage.gameObject.activeSelf);
		Start();
		Assert.Equal(2, Ads);
		Assert.Equal(5, Clock.GetCurrentTime());
		Assert.False(game.gameEndMessage.gameObject.activeSelf);
		Assert.True(Die.dieWaiting);
	}

	[Fact]
	public void PresetPutsEverythingBackAndTheNextStartShowsNoAd()
	{
		Start();
		Move(0);
		Roll(5);
		game.Preset();
		Run();
		Assert.Equal(4, Bus(0).posCurrent);
		Assert.Equal(5, Clock.GetCurrentTime());
		// Preset turns the camera back to the 30 degrees Scene.Load set; Start adds the 60 of the
		// game view.
		Assert.Equal(30, game.mainCamera.transform.rotation.eulerAngles.x);
		Start();
		Assert.Equal(90, game.mainCamera.transform.rotation.eulerAngles.x);	//Turned down to the game view
		Assert.Equal(0, Ads);
	}

	[Fact]
	public void ClickOrTapRollsTheDieAndItsFaceIsActedOn()
	{
		foreach (bool touch in new[] { false, true })
		{
			game.StartGame(true);
			Run();
			Said();
			Click("die", touch);
			Assert.Contains("dieSound", Said());
			// Face 5 must move the clock to 6; any other face must light bus face % 4.
			Assert.True(Die.dieRoll == 5 ? Clock.GetCurrentTime() == 6 : Bus(Die.dieRoll % 4).busWaiting);
		}
	}

	[Fact]
	public void BellsMoveTheClockAndTheTwelfthLosesTheGame()
	{
		Start();
		Roll(5);
		Assert.Equal(6, Clock.GetCurrentTime());
		string said = Said();
		Assert.Contains("bellSound", said);
		Assert.Contains("roosterSound", said);
		Assert.True(Die.dieWaiting);
		for (int bell = 1; bell < 12; bell++)
		{
			Assert.False(Shows("LoseMessage"));
			Roll(5);
		}
		Assert.Contains("owlSound", Said());
		Assert.True(Shows("LoseMessage"));
		Assert.False(Shows("WinMessage"));
	}

	[Fact]
	public void TheDieLightsABusAndAClickMovesOnlyALitOne()
	{
		Start();
		Roll(2);
		Assert.True(Bus(2).busWaiting);
		Said();
		Click("bus1");
		Assert.Contains("wrongSound", Said());
		Assert.Equal(4, Bus(1).posCurrent);
		Click("bus2");
		Assert.Equal(3, Bus(2).posCurrent);
		Assert.True(Die.dieWaiting);
		Roll(4);
		Click("bus1");
		Assert.Equal(3, Bus(1).posCurrent);
		Assert.False(Bus(0).busWaiting);
	}

	[Fact]
	public void EveryBusHomeWins()
	{
		Start();
		for (int bus = 0; bus < 4; bus++)
		{
			Assert.False(Shows("WinMessage"));
			// Four moves take a bus from 4 to 0, home.
			for (int step = 0; step < 4; step++) Move(bus);
		}
		Assert.True(Shows("WinMessage"));
		Assert.False(Shows("LoseMessage"));
	}

	[Fact]
	public void ClickedFiguresSpinTeleportAndJump()
	{
		Vector3 place = game.person1.transform.position;
		Click("person0");
		Assert.NotEqual(0, game.person0.transform.rotation.eulerAngles.y);
		Scene.Click("person1", false);
		Run(0.5f);
		Assert.NotEqual(place, game.person1.transform.position);
		Assert.True(game.person1.activeSelf);
		// No copy with Instantiate's "(Clone)" suffix may remain.
		Assert.DoesNotContain(PlayerLoop.objects, obj => obj.name == "person1(Clone)");
		Scene.Click("person2", false);
		Run(0.1f);
		// Partway through the jump person2 is above the board, and it lands back at 0 within 3 s.
		Assert.True(game.person2.transform.position.y > 0);
		Run();
		Assert.Equal(0, game.person2.transform.position.y);
	}

	[Fact]
	public void ABusAtItsCrossingIsBlockedUntilItsPartnerMovesOn()
	{
		Start();
		for (int step = 0; step < 3; step++) Move(1);
		Move(0);
		Said();
		Roll(1);	//Bus 1 at 1 while bus 0 sits at 3
		Assert.False(Bus(1).busWaiting);
		Assert.Contains("blockedSound", Said());
		Assert.True(Die.dieWaiting);
		// Once bus 0 moves on to 2, bus 1 can take its last step home.
		Move(0);
		Move(1);
		Assert.Equal(0, Bus(1).posCurrent);
	}

	[Fact]
	public void FinishedAndBlockedBusesStayDarkAndTheDieWaitsAgain()
	{
		Start();
		// Bus 2 goes home, then buses 0 and 1 each reach 2.
		for (int step = 0; step < 4; step++) Move(2);
		Move(0);
		Move(0);
		Move(1);
		Move(1);
		Said();
		Roll(2);	//Finished
		Assert.False(Bus(2).busWaiting);
		Assert.Contains("wrongSound", Said());
		Assert.True(Die.dieWaiting);
		Roll(0);	//Bus 0 at 2 while bus 1 sits at 2
		Assert.False(Bus(0).busWaiting);
		Assert.Contains("blockedSound", Said());
		Assert.True(Die.dieWaiting);
		Roll(4);
		// After face 4, only buses 1 and 3 may be lit.
		Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(bus => Bus(bus).busWaiting));
	}
}
