// The game's two scenes, built as their scene files would be: objects with their fields set,
// before any of them wakes. Art is left out: no meshes, textures or sounds, only named clips.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Index order matters: Loading becomes scene 0, which Program.Main loads first, and Game
	/// becomes scene 1. The NGUI layer is added after Default, so NameToLayer("NGUI") gives 1.
	/// </summary>
	public static void Register ()
	{
		// A second call returns here, so the scene list never gets duplicate builders and the
		// layer list keeps a single NGUI entry.
		if (Engine.scenes.Count > 0)
			return;
		Engine.scenes.Add(Loading);
		Engine.scenes.Add(Game);
		LayerMask.layers.Add("NGUI");
		Engine.loadTime = 6f;
	}

	/// <summary>
	/// The parent is set first and the position after it, so x, y and z are world coordinates, not
	/// offsets from the parent.
	/// </summary>
	static GameObject Make (string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	static BoxCollider Box (string name, Transform parent, float x, float y, float z, float sx, float sy, float sz)
	{
		BoxCollider b = Make(name, parent, x, y, z).AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		return b;
	}

	/// <summary>
	/// A clip carries only its name, which Program.Show prints once a source has played it.
	/// </summary>
	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Each call makes a separate root. NameToLayer gives -1 here if Register has not added the
	/// NGUI layer yet.
	/// </summary>
	static Transform UIRoot ()
	{
		GameObject root = new GameObject("UI Root");
		root.tag = "NGUI";
		root.layer = LayerMask.NameToLayer("NGUI");
		return root.transform;
	}

	static void Loading ()
	{
		Transform loading = Make("Loading", UIRoot()).transform;
		Add<UILabel>("LoadingText", loading);
		PreloadController preload = Add<PreloadController>("Preload");
		preload.loadingText1 = "Loading the helicopter...";
		preload.loadingText2 = "Loading the terrain...";
		preload.loadingText3 = "Loading the missions...";
		preload.loadingText4 = "Loading the sounds...";
		preload.loadingText5 = "Almost there...";
		Add<LoadingSpinner>("Spinner", loading);
		GameObject ads = new GameObject("Ads");
		// m_debug is a private instance field, so it is set through reflection. If
		// MoreGamersListener has no such field, GetField gives null and SetValue throws.
		typeof(MoreGamersListener).GetField("m_debug", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads.AddComponent<MoreGamersListener>(), true);
		ads.AddComponent<Example>();
	}

	/// <summary>
	/// The checkpoint and landing zone are children of the level, so Missions.Update can reach them
	/// through GetChild when time runs out.
	/// </summary>
	static Mission Level (string name, float x, float z, string checkpointBrief, float checkpointY, float timeToTask, string landingBrief, float lx, float lz)
	{
		Mission level = Add<Mission>(name);
		level.transform.position = new Vector3(x, 12.2f, z);
		// The level stays inactive until Missions.SetLevel turns it on, and its children stay
		// inactive with it. SetLevel moves the helicopter to this position, which is why the start
		// height of 12.2 matches the helicopter's.
		level.gameObject.SetActive(false);
		Checkpoint checkpoint = Add<Checkpoint>("Checkpoint", level.transform);
		// Only the height differs from the level start: Mission1's checkpoint sits at y 18, which
		// is 5.8 above the start at 12.2.
		checkpoint.transform.position = new Vector3(x, checkpointY, z);
		checkpoint.checkpoint_raduis = 2.5f;
		checkpoint.operation_duration = 3f;
		checkpoint.briefText = checkpointBrief;
		checkpoint.timeToTask = timeToTask;
		checkpoint.lockColor = new Color(0f, 0.5f, 1f);
		LandingZone landing = Add<LandingZone>("LandingZone", level.transform);
		landing.transform.position = new Vector3(lx, 12f, lz);
		landing.zone_size = 4f;
		landing.operation_duration = 3f;
		landing.briefText = landingBrief;
		landing.lockColor = new Color(1f, 0.5f, 0f);
		return level;
	}

	static HUDControl Control (string type, Transform parent)
	{
		HUDControl c = Add<HUDControl>(type, parent);
		c.type = type;
		return c;
	}

	static void Game ()
	{
		Missions missions = Add<Missions>("Missions");
		// Array order sets the level numbers. Mission1 is level 1 at index 0, as SetLevel and the
		// button loop below expect.
		missions.levels = new Mission[]
		{
			Level("Mission1", 0f, 0f, "Climb to the marker and hold there", 18f, 40f, "Land back on the pad", 0f, 0f),
			Level("Mission2", 10f, 10f, "Fly to the tower's side", 20f, 60f, "Land by the fuel station", 20f, 6f),
		};

		Transform ui = UIRoot();
		Add<Camera>("UICamera", ui).gameObject.layer = LayerMask.NameToLayer("NGUI");
		// The template carries the UILabel and UISprite that TargetLock.Awake looks up on its own
		// object. Copies made by GetNewTargetLock take both along.
		TargetLock lockTemplate = Add<TargetLock>("TargetLock", ui);
		lockTemplate.gameObject.AddComponent<UILabel>();
		lockTemplate.gameObject.AddComponent<UISprite>();

		Transform hud = Make("HUD", ui).transform;
		Add<HUDInput>("HUDInput", hud);
		HUDControl power = Control("RotorPower", hud);
		power.gameObject.AddComponent<UISlider>();
		Control("TurnLeft", hud).gameObject.AddComponent<UIButton>();
		Control("TurnRight", hud).gameObject.AddComponent<UIButton>();
		Control("Wheel", hud).gameObject.AddComponent<UIJoyStick>();
		Control("EnginePower", hud);
		Dashboard dashboard = Add<Dashboard>("Dashboard", hud);
		Transform panel = dashboard.transform;
		dashboard.hspeed = Add<UILabel>("HSPD", panel);
		dashboard.speed = Add<UILabel>("SPD", panel);
		dashboard.alt = Add<UILabel>("ALT", panel);
		dashboard.gnd = Add<UILabel>("GND", panel);
		dashboard.mmts = Add<UILabel>("MMTS", panel);
		dashboard.fuel = Add<UILabel>("FUEL", panel);
		dashboard.timer = Add<UILabel>("TIMER", panel);
		dashboard.slider = power.GetComponent<UISlider>();
		GameObject cameraChange = Add<CameraChange>("CameraChange").gameObject;
		ButtonMessage cameraButton = Add<ButtonMessage>("CameraButton", hud);
		cameraButton.target = cameraChange;
		cameraButton.message = "OnClick";

		MainMenu menu = Add<MainMenu>("MainMenu", ui);
		menu.bgCamera = Add<Camera>("BgCamera").gameObject;
		missions.mainMenu = menu.gameObject;
		for (int n = 1; n <= missions.levels.Length; n++)
		{
			// Buttons are named Level1, Level2 and so on, the names a click line in the input file
			// uses.
			LevelButton button = Add<LevelButton>("Level" + n, menu.transform);
			button.gameObject.AddComponent<UIButton>();
			button.gameObject.AddComponent<UISprite>();
			button.levelNumber = n;
			button.uiNumber = Add<UILabel>("Number", button.transform);
			// These are plain objects: Program.Show reads only whether each star is active.
			button.star1 = Make("Star1", button.transform);
			button.star2 = Make("Star2", button.transform);
			button.star3 = Make("Star3", button.transform);
		}

		// Missions.Update also sends OnFail here when a task's time runs out.
		FuelStation station = Add<FuelStation>("FuelStation");
		station.transform.position = new Vector3(20f, 12f, 0f);
		station.station_size = 4f;
		station.briefText = "Fuel is low: land on the fuel station";
		station.lockColor = new Color(1f, 0f, 0.5f);

		// midPower is about hover for this mass in the air near the ground.
		Helicopter helicopter = Add<Helicopter>("Helicopter");
		GameObject body = helicopter.gameObject;
		// The body's box is 0.4 high, so at y 12.2 its bottom is at 12.0, exactly the ground's top
		// (6 + 12 / 2). The helicopter therefore starts resting on the ground without overlapping
		// it.
		body.transform.position = new Vector3(0f, 12.2f, 0f);
		Rigidbody rigidbody = body.AddComponent<Rigidbody>();
		rigidbody.mass = 8.7f;
		rigidbody.drag = 0.5f;
		body.AddComponent<BoxCollider>().size = new Vector3(1f, 0.4f, 2f);
		body.AddComponent<AudioSource>().clip = Clip("engine");
		helicopter.smallHit = Clip("smallHit");
		helicopter.largeHit = Clip("largeHit");
		// A world height of 12.55 puts the rotor box 0.35 above the body. As a child of the body,
		// it moves with it.
		BoxCollider rotorBox = Box("Rotor", body.transform, 0f, 12.55f, 0f, 3f, 0.1f, 3f);
		helicopter.rotor = rotorBox.gameObject.AddComponent<Rotor>();
		Effector effector = rotorBox.gameObject.AddComponent<Effector>();
		effector.sound = Clip("crush");
		GameObject wreck = new GameObject("Wreck");
		wreck.AddComponent<ParticleSystem>().duration = 3f;
		wreck.AddComponent<EffectDestroyer>();
		wreck.AddComponent<DeleteOnDisable>();
		// Marked as a prefab, the wreck stays out of the running scene, and its scripts run only
		// in copies of it.
		Engine.Prefab(wreck);
		effector.crush = wreck.transform;
		// Re-enabled with the helicopter at each respawn, so it names the level just started.
		Add<UILabel>("LevelLabel", body.transform).gameObject.AddComponent<LevelLabel>();

		// The ground spans x and z from -100 to 100 with its top at y 12. The lake bed covers x
		// from 100 to 200 with its top at y 4. The tower rises from the ground's top to y 28 at z
		// 38 to 42.
		Box("Ground", null, 0f, 6f, 0f, 200f, 12f, 200f);
		Box("LakeBed", null, 150f, 2f, 0f, 100f, 4f, 200f);
		Box("Tower", null, 0f, 20f, 40f, 4f, 16f, 4f);

		Enviroment enviroment = Add<Enviroment>("Enviroment");
		enviroment.densityByHeight = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(2000f, 0.5f));
		enviroment.light = new Gradient { colorKeys = new GradientColorKey[] { new GradientColorKey(new Color(0f, 0.1f, 0.2f), 0f), new GradientColorKey(new Color(0.4f, 0.6f, 0.7f), 1f) } };
		enviroment.sun = Add<Light>("Sun");
		Add<AudioSource>("MasterSound").gameObject.AddComponent<MasterSound>();

		CameraOperator cameras = Add<CameraOperator>("CameraOperator");
		cameras.target = body.transform;
		cameras.stand = Make("Stand", cameras.transform).transform;
		cameras.camA = Make("CameraA", cameras.stand, 0f, 3f, -10f).AddComponent<Camera>();
		cameras.camA.enabled = false;
		cameras.camB = Make("CameraB", cameras.stand, 0f, 1.5f, -6f).AddComponent<Camera>();
		cameras.camD = Add<Camera>("CameraD", cameras.transform);
	}
}
