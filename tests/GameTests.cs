/*
 * Tests that play the game end to end through the host. Each test loads a scene with
 * Application.LoadLevel and runs the game forward with Program.Play, or frame by frame with
 * Engine.Frame. Input comes from names added to Input.buttons or from OnClick messages sent to
 * objects found by name. The assertions then read scene state: whether named objects exist, label
 * texts and colours, helicopter fuel, health and rotation, PlayerPrefs keys, and console output
 * captured by Log. The helpers build on one another: StartLevel uses Game and Click, Hold repeats
 * Place once per frame, and the constructor resets held buttons and saved stars so that no test
 * inherits them from another.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One engine runs for the whole test run, as one game does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the host's scenes and plays them, with input given as a player would.
public class GameTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so this runs before each one and zeroes all six
	/// keys from "Mission 1 1" to "Mission 2 3" that the menu reads as stars.
	/// </summary>
	public GameTests ()
	{
		Scenes.Register();
		Input.buttons.Clear();
		for (int i = 1; i <= 3; i++)
		{
			PlayerPrefs.SetInt("Mission 1 " + i, 0);
			PlayerPrefs.SetInt("Mission 2 " + i, 0);
		}
	}

	static Helicopter heli { get { return Helicopter.main; } }

	static void Game ()
	{
		// Scene 1 is the game scene, and the short play after loading lets its objects run before
		// a test looks them up.
		Application.LoadLevel(1);
		Program.Play(0.05f);
	}

	static void Click (string name)
	{
		// Sends the message a UI click would send; with DontRequireReceiver, an object that has no
		// OnClick handler ignores it instead of raising an error.
		GameObject.Find(name).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static void StartLevel ()
	{
		Game();
		Click("Level1");
		Program.Play(0.05f);
	}

	static void Place (float x, float y, float z, float vy)
	{
		heli.transform.position = new Vector3(x, y, z);
		// Only the vertical speed is set, so any sideways motion is zeroed along with it.
		heli.rigidbody.velocity = new Vector3(0f, vy, 0f);
	}

	// Keeps the helicopter at one place, as if it hovered there.
	static void Hold (float x, float y, float z, float seconds)
	{
		// Counts in frames of 1/60 s, so 0.4 seconds gives RoundToInt(24) = 24 frames. Placing the
		// helicopter before each frame stops gravity or thrust from drifting it away between
		// frames.
		for (int i = Mathf.RoundToInt(seconds * 60f); i > 0; i--)
		{
			Place(x, y, z, 0f);
			Engine.Frame(1f / 60f);
		}
	}

	static string Screen ()
	{
		// Joins the text of every enabled label with "|", so a single Contains check searches all
		// visible texts at once.
		return string.Join("|", Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().Where(l => l.enabled).Select(l => l.text));
	}

	static string Log (float seconds)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Program.Play(seconds);
		}
		finally
		{
			// Restores the console in finally, so output still reaches it if Play throws.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	static bool[] Stars (string level)
	{
		LevelButton b = GameObject.Find(level).GetComponent<LevelButton>();
		// Returns the three stars' active flags in star1, star2, star3 order.
		return new[] { b.star1.activeSelf, b.star2.activeSelf, b.star3.activeSelf };
	}

	[Fact]
	public void LoadingScreenShowsItsTextsByTimeThenLoadsTheGame ()
	{
		Application.LoadLevel(0);
		Program.Play(3.5f);
		Assert.Equal("Loading the missions...", GameObject.Find("LoadingText").GetComponent<UILabel>().text);
		Program.Play(3f);
		Assert.Null(GameObject.Find("LoadingText"));
		Assert.NotNull(GameObject.Find("Helicopter"));
	}

	[Fact]
	public void BannerResultReachesTheKeptListenerAndASecondListenerIsDestroyed ()
	{
		Application.LoadLevel(0);
		// Loading the first scene twice creates a second listener. The test then expects exactly
		// one listener left after the banner's result is logged.
		Application.LoadLevel(0);
		string log = Log(0.1f);
		Program.Play(6.5f);
		Assert.NotNull(GameObject.Find("Helicopter"));
		Assert.Contains("Banner failed to load", log);
		Assert.Single(Object.FindObjectsOfType(typeof(MoreGamersListener)));
	}

	[Fact]
	public void MenuShowsSavedStarsAndStartsOnlyOpenLevels ()
	{
		Game();
		Assert.False(GameObject.Find("Level2").GetComponent<UIButton>().enabled);
		Click("Level2");
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Equal(0, Missions.main.GetMission());

		PlayerPrefs.SetInt("Mission 1 1", 1);
		PlayerPrefs.SetInt("Mission 2 1", 1);
		PlayerPrefs.SetInt("Mission 2 2", 1);
		Game();
		// Level2 becomes enabled once the saved keys are set, whereas on an empty save it ignored
		// its click.
		Assert.Equal(new[] { false, true, false }, Stars("Level1"));
		Assert.Equal(new[] { true, false, true }, Stars("Level2"));
		Assert.True(GameObject.Find("Level2").GetComponent<UIButton>().enabled);
		PlayerPrefs.SetInt("Mission 1 2", 1);
		PlayerPrefs.SetInt("Mission 1 3", 1);
		Game();
		Assert.Equal(new[] { true, true, true }, Stars("Level1"));

		Click("Level1");
		Assert.Null(GameObject.Find("MainMenu"));
		Assert.Null(GameObject.Find("BgCamera"));
		Assert.Equal("Mission 1", GameObject.Find("LevelLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void HelicopterClimbsTurnsBurnsFuelAndStopsOnAnEmptyTank ()
	{
		StartLevel();
		Quaternion rotor = heli.rotor.transform.localRotation;
		Click("EnginePower");
		// The slider is moved only after EnginePower is clicked, so the power takes effect with
		// the engine on.
		Dashboard.main.slider.value = 0.4f;
		Program.Play(6f);
		Assert.True(heli.transform.position.y > 14f);
		Assert.True(heli.GetFuel() < 500f);
		Assert.True(Quaternion.Angle(rotor, heli.rotor.transform.localRotation) > 1f);

		float yaw = heli.transform.rotation.eulerAngles.y;
		Input.buttons.Add("X");
		Program.Play(1f);
		Input.buttons.Clear();
		float left = heli.transform.rotation.eulerAngles.y;
		// DeltaAngle gives the signed shortest turn, so wrapping past 0 does not flip the sign: a
		// yaw going from 2 to 355 gives Repeat(353, 360) = 353, which becomes -7.
		Assert.True(Mathf.DeltaAngle(yaw, left) < -5f);
		Input.buttons.Add("B");
		Program.Play(2f);
		Assert.True(Mathf.DeltaAngle(left, heli.transform.rotation.eulerAngles.y) > 5f);

		heli.SetFuel(0.01f);
		Program.Play(0.5f);
		Assert.False(heli.engine);
	}

	[Fact]
	public void DashboardReadsTheFlightRedOutOfRangeAndDashesInFreeFlight ()
	{
		Game();
		Program.Play(0.4f);
		// Before any level is started, the fuel and timer readouts show dashes.
		Assert.Equal("FUEL\n-\nL", Dashboard.main.fuel.text);
		Assert.Equal("TIMER\n-\n", Dashboard.main.timer.text);

		Click("Level1");
		heli.SetFuel(150f);
		Place(0f, 40f, 0f, -10f);
		Program.Play(0.4f);
		Assert.Equal("FUEL\n150\nL", Dashboard.main.fuel.text);
		Assert.Equal(Color.red, Dashboard.main.fuel.color);
		Assert.StartsWith("HSPD\n-2", Dashboard.main.hspeed.text);
		Assert.Equal(Color.red, Dashboard.main.hspeed.color);
		Assert.Equal(Color.white, Dashboard.main.alt.color);
		// Moving the helicopter lower while keeping it still turns the altitude readout red and
		// returns the horizontal speed readout to white.
		Hold(0f, 12.2f, 0f, 0.4f);
		Assert.Equal(Color.red, Dashboard.main.alt.color);
		Assert.Equal(Color.white, Dashboard.main.hspeed.color);

		heli.SetPower(0.7f, false);
		Assert.Equal(0.7f, Dashboard.main.slider.value);
	}

	[Fact]
	public void CamerasSwitchByButtonAndClickAndTheStandTurnsPastItsDeadZone ()
	{
		Game();
		CameraOperator op = CameraOperator.main;
		Assert.Same(op.camB, op.GetCurrentCamera());
		Input.buttons.Add("LB");
		Program.Play(0.05f);
		Assert.True(op.camA.enabled && !op.camB.enabled);
		Click("CameraButton");
		Assert.True(!op.camA.enabled && op.camB.enabled);

		// At rest the stand looks along the helicopter's right, at 90 degrees.
		op.stand.rotation = Quaternion.Euler(0f, 89f, 0f);
		Program.Play(0.05f);
		Assert.Equal(89f, op.stand.rotation.eulerAngles.y, 3);
		// 80 degrees is 10 degrees away from rest, so the stand is expected to turn back toward
		// 90, while at 89 it stays put.
		op.stand.rotation = Quaternion.Euler(0f, 80f, 0f);
		Program.Play(0.05f);
		Assert.True(op.stand.rotation.eulerAngles.y > 80.5f);
	}

	[Fact]
	public void UnderWaterTheFogDragAndSunChangeAndComeBackAbove ()
	{
		Game();
		Enviroment env = Enviroment.main;
		Camera ui = GameObject.Find("UICamera").GetComponent<Camera>();
		Camera[] world = Camera.allCameras.Where(c => c != ui).ToArray();
		Assert.True(world.Length > 1);
		float drag = heli.rigidbody.drag;
		// Holding at y 6 and then at y 20 places the helicopter on the two sides of the water
		// surface this test expects.
		Hold(150f, 6f, 0f, 0.1f);
		Assert.Equal(env.wFogDensity, RenderSettings.fogDensity);
		Assert.Equal(env.wFogColor, RenderSettings.fogColor);
		Assert.All(world, c => Assert.Equal(CameraClearFlags.SolidColor, c.clearFlags));
		Assert.All(world, c => Assert.Equal(env.wBackgroundColor, c.backgroundColor));
		Assert.NotEqual(env.wBackgroundColor, ui.backgroundColor);
		Assert.Equal(drag * 10f, heli.rigidbody.drag);
		// Under water, the sun's colour comes from the light gradient evaluated at the height as a
		// fraction of waterLevel.
		Assert.Equal(env.light.Evaluate(heli.transform.position.y / env.waterLevel), env.sun.color);

		Hold(150f, 20f, 0f, 0.1f);
		Assert.Equal(env.nFogDensity, RenderSettings.fogDensity);
		Assert.All(world, c => Assert.Equal(CameraClearFlags.Skybox, c.clearFlags));
		Assert.Equal(drag, heli.rigidbody.drag);
		Assert.Equal(env.sunLight, env.sun.color);
	}

	[Fact]
	public void LevelRunsItsTasksInOrderAndSavesItsResults ()
	{
		StartLevel();
		Assert.NotNull(GameObject.Find("Checkpoint"));
		Assert.Null(GameObject.Find("LandingZone"));
		Hold(0f, 18f, 0f, 5.5f);
		Assert.Contains("Wait ", Screen());
		// Leaving the sphere starts the count over.
		Hold(0f, 12.2f, 0f, 1f);
		Hold(0f, 18f, 0f, 2.5f);
		Assert.NotNull(GameObject.Find("Checkpoint"));
		Hold(0f, 18f, 0f, 1f);
		Assert.Null(GameObject.Find("Checkpoint"));
		Assert.NotNull(GameObject.Find("LandingZone"));

		// Hovering over the zone does not count. Meanwhile the checkpoint's lock fades out, and the
		// zone's brief hides as its lock starts to follow the zone.
		Hold(0f, 15f, 0f, 8f);
		Assert.NotNull(GameObject.Find("LandingZone"));
		Assert.DoesNotContain("Wait ", Screen());
		Assert.DoesNotContain("Land back", Screen());
		Place(0f, 12.2f, 0f, 0f);
		Program.Play(4f);
		Assert.Equal(0, Missions.main.GetMission());
		Assert.NotNull(GameObject.Find("MainMenu"));
		// Landing ends the mission and saves all three of Mission 1's keys as 1.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("Mission 1 " + i)));
	}

	[Fact]
	public void LevelCompleteSavesNoHealthPackWithTheHullAtNinetyPercentOrLess ()
	{
		StartLevel();
		// A 14 m/s drop from 14 m is meant to take more than a tenth of the hull. The two NextStep
		// calls then finish the level directly, so the result is saved without the third key.
		Place(0f, 14f, 0f, -14f);
		Program.Play(0.5f);
		Assert.True(heli.GetHealth() <= 0.9f);
		Mission level = GameObject.Find("Mission1").GetComponent<Mission>();
		level.NextStep();
		level.NextStep();
		Assert.Equal(1, PlayerPrefs.GetInt("Mission 1 1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Mission 1 3"));
	}

	[Fact]
	public void TaskTimerGoesCriticalThenFailsTheTasksAndFuelStations ()
	{
		StartLevel();
		// With 11 s set, 1.5 s of play leaves the timer showing 10, and it turns red. A further 10
		// s runs it out, which fails the open task and the fuel station.
		Missions.main.SetTimer(11f);
		Program.Play(1.5f);
		Assert.Equal("10", Missions.main.GetTimer());
		Assert.Equal(Color.red, Dashboard.main.timer.color);
		string log = Log(10f);
		Assert.Equal("-", Missions.main.GetTimer());
		Assert.Contains("Checkpoint: Failed", log);
		Assert.Contains("FuelStation: Failed", log);
		Assert.Contains("Analytics: Player / Failed", log);
		Assert.Single(Object.FindObjectsOfType(typeof(TargetLock)));

		Hold(0f, 18f, 0f, 5f);
		Assert.NotNull(GameObject.Find("Checkpoint"));
		Assert.DoesNotContain("Wait ", Screen());
	}

	[Fact]
	public void FuelStationShowsWhenFuelIsLowAndRefuelsOnItsPad ()
	{
		StartLevel();
		Program.Play(0.5f);
		Assert.DoesNotContain("Fuel is low", Screen());
		// A fuel level of 150 is low enough to show the refuelling hint, whereas the starting tank
		// is not.
		heli.SetFuel(150f);
		Program.Play(0.5f);
		Assert.Contains("Fuel is low: land on the fuel station", Screen());

		heli.SetFuel(0f);
		Place(20f, 12.2f, 0f, 0f);
		Program.Play(4.5f);
		float fuel = heli.GetFuel();
		Program.Play(2f);
		Assert.InRange(heli.GetFuel() - fuel, 95f, 105f);
		// The screen shows the tank as CeilToInt(fuel / 5) percent, so 103 litres reads 21%, and a
		// full tank of 500 would read 100%.
		Assert.Contains("The tank is filled to " + Mathf.CeilToInt(heli.GetFuel() / 5f) + "%", Screen());
	}

	[Fact]
	public void HitsOverTwoDamageTheHullAndTheRotorCrushesOnContact ()
	{
		StartLevel();
		MasterSound.main.audio.played.Clear();
		// A -1.2 m/s touch leaves health at 1, while a -5 m/s hit takes between 2.5% and 4% off.
		Place(0f, 12.25f, 0f, -1.2f);
		Program.Play(0.5f);
		Assert.Equal(1f, heli.GetHealth());
		Place(0f, 12.4f, 0f, -5f);
		Program.Play(0.5f);
		Assert.InRange(heli.GetHealth(), 0.96f, 0.975f);

		Click("EnginePower");
		// Holding at this spot with the engine on brings the rotor into contact. The expected
		// sounds are both hits from earlier, followed by the crush.
		Place(0f, 20f, 36.8f, 0f);
		Program.Play(0.1f);
		Assert.False(heli.rotor.gameObject.activeSelf);
		Assert.False(heli.engine);
		Assert.Equal(0f, heli.GetMomentums());
		Assert.Equal(new[] { "smallHit", "largeHit", "crush" }, MasterSound.main.audio.played.Select(c => c.name));
		Assert.NotNull(GameObject.Find("Wreck(Clone)"));
		Program.Play(3f);
		Assert.Null(GameObject.Find("Wreck(Clone)"));

		// A respawn removes a wreck and resets the helicopter.
		Place(0f, 20f, 36.8f, 0f);
		Program.Play(0.1f);
		// SetLevel(1) respawns the helicopter, which removes the wreck left by the second crush.
		Missions.main.SetLevel(1);
		Program.Play(0.05f);
		Assert.Null(GameObject.Find("Wreck(Clone)"));
		Assert.True(heli.rotor.gameObject.activeSelf);
		Assert.Equal(1f, heli.GetHealth());
	}

	[Fact]
	public void FreeFlightBurnsNoFuelAndTakesNoDamage ()
	{
		Game();
		Click("EnginePower");
		Dashboard.main.slider.value = 0.4f;
		Program.Play(3f);
		// No level is clicked, so the helicopter is in free flight: fuel stays at the full 500 and
		// the -8 m/s hit leaves health at 1.
		Assert.Equal(500f, heli.GetFuel());
		Place(0f, 12.5f, 0f, -8f);
		Program.Play(0.5f);
		Assert.Equal(1f, heli.GetHealth());
	}
}
