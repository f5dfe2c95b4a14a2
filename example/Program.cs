// The example, in the engine's part: builds the scenes from the real scripts, turns each line read
// into a press or touch, runs the frames and prints the state.
using System;
using System.Globalization;
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.UI;

// Sets the invariant culture so that vectors and distances print with '.' as the decimal sign
// whatever the machine's locale.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
Example.BuildGarage();
Console.WriteLine(Example.State());
// Reads until input ends and skips blank lines. Every other line prints either the new state or an
// "unknown line" message.
for (string line; (line = Console.ReadLine()) != null;)
	if (line.Trim() != "") Console.WriteLine(Example.Command(line) ? Example.State() : "unknown line: " + line);

/// <summary>
/// Holds the current scene's objects in static fields that Command, State and the tests read. Each
/// build replaces them.
/// </summary>
public static class Example {
	/// <summary>
	/// A fixed step of 1/30 s, so one second of commands is 30 frames.
	/// </summary>
	const float Frame = 1 / 30f;
	public static TrainSelection Trains;
	public static Settings Sound;
	public static ParkingSpot Spot;
	public static Passenger Passenger;
	public static Patrol Walker;
	public static TCKTouchpad Touchpad;
	static GameObject[] Shapes;

	/// <summary>
	/// The parent is set first, so the x and z offsets are local to it, with y always 0.
	/// </summary>
	static GameObject New(string name, Transform parent = null, float x = 0, float z = 0) {
		var go = new GameObject(name);
		if (parent) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}
	/// <summary>
	/// Numbers names from first. For example, Many("Car", 20) gives Car1 to Car20, and Many("Menu",
	/// 4, null, 0) gives Menu0 to Menu3.
	/// </summary>
	static GameObject[] Many(string name, int count, Transform parent = null, int first = 1) =>
		Enumerable.Range(first, count).Select(i => New(name + i, parent)).ToArray();
	/// <summary>
	/// Index 0 is the "-off" sprite and index 1 the "-on" sprite.
	/// </summary>
	static Sprite[] Sprites(string name) => new[] { new Sprite { name = name + "-off" }, new Sprite { name = name + "-on" } };
	/// <summary>
	/// Each x,z pair becomes a numbered child node. For example, Path("In", 4, -1, 1, -1, 1, 0)
	/// gives In0 at (4, -1), In1 at (1, -1) and In2 at (1, 0).
	/// </summary>
	static Transform Path(string name, params float[] xz) {
		var path = New(name).transform;
		for (int i = 0; i < xz.Length; i += 2) New(name + i / 2, path, xz[i], xz[i + 1]);
		return path;
	}

	/// <summary>The garage, as its inspector sets it; runs its first frame.</summary>
	public static void BuildGarage() {
		// Loading first drops the previous scene's behaviours and Invokes, so only the objects
		// built below run.
		Application.LoadLevel("Garage");
		New("GameManager").AddComponent<GameManager>();
		New("AdManager").AddComponent<AdManager>();
		// The assignment yields the array, so every menu starts hidden before the first frame.
		foreach (var menu in New("MenuManager").AddComponent<MenuManager>().Menus = Many("Menu", 4, null, 0)) menu.SetActive(false);
		Trains = New("TrainSelection").AddComponent<TrainSelection>();
		Trains.AllCars = Many("Car", 20);
		Trains.AllSpecs = Many("Spec", 20);
		// Prices are 0, 500, ..., 9500, so train 2 at index 1 costs 500.
		Trains.TrainPrices = Enumerable.Range(0, 20).Select(i => i * 500).ToArray();
		Trains.PricePatch = New("PricePatch");
		Trains.PriceText = New("Price").AddComponent<Text>();
		Trains.MoneyAvail = New("Coins").AddComponent<Text>();
		Trains.BuyButton = New("Buy");
		Trains.Lock = New("Lock");
		Trains.Fshare = New("Share");
		Trains.RopeObj = New("Rope");
		Sound = New("Settings").AddComponent<Settings>();
		Sound.SoundSprites = Sprites("sound");
		Sound.MusicSprites = Sprites("music");
		Sound.SoundButn = New("SoundButton").AddComponent<Image>();
		Sound.MusicButton = New("MusicButton").AddComponent<Image>();
		Sound.MusicSlider = New("MusicSlider").AddComponent<Slider>();
		Sound.SoundSlider = New("SoundSlider").AddComponent<Slider>();
		// Every field must be set before this call, because the single frame it runs is where
		// Awake and Start read them.
		BuildCamera(New("Platform").transform, true);
	}

	/// <summary>The level that the "Loading" level brings up; runs its first frame.</summary>
	public static void BuildLevel() {
		Application.LoadLevel("Level");
		New("GameManager").AddComponent<GameManager>();
		var train = New("Train").transform;
		// The shapes are children of the train, which ParkingSpot gets as ShapesParent, so child
		// index i is shape i + 1.
		Shapes = Many("Shape", 20, train);
		Spot = New("ParkingSpot").AddComponent<ParkingSpot>();
		Spot.ShapesParent = train;
		// The passenger stands at (4, 0, -3), and its In path begins at (4, -1).
		Passenger = New("Passenger", null, 4, -3).AddComponent<Passenger>();
		Passenger.PathGroup = Path("In", 4, -1, 1, -1, 1, 0);
		Passenger.outPathGroup = Path("Out", 1, 0, 1, -1, -4, -1, -4, -3);
		Passenger.Child = New("Figure", Passenger.transform);
		Passenger.Child.AddComponent<Animator>();
		Walker = New("Walker", null, -5, 10).AddComponent<Patrol>();
		Walker.gameObject.AddComponent<Animator>();
		Walker.Pos1 = New("Post1", null, -5, 10).transform;
		Walker.Pos2 = New("Post2", null, 5, 10).transform;
		Walker.curAnim = 1;
		BuildCamera(train, false);
	}

	/// <summary>
	/// Shared by both scenes. The identifier must be set before the frame, since the touchpad
	/// registers under it in Awake.
	/// </summary>
	static void BuildCamera(Transform target, bool trainSelection) {
		Touchpad = New("Touchpad").AddComponent<TCKTouchpad>();
		Touchpad.identifier = "Touchpad";
		var zoom = Touchpad.gameObject.AddComponent<PinchZoom>();
		zoom.count = 2;
		zoom.TouchPad = Touchpad;
		var cam = New("Camera").AddComponent<OrbitCamera>();
		cam.target = target;
		cam.TrainSelection = trainSelection;
		Engine.Frame(Frame);
	}

	/// <summary>Runs the seconds' frames, with the fingers that touch gives each frame.</summary>
	static void Run(float seconds = 1, Func<int, Touch[]> touch = null) {
		// Rounds to whole frames: 1 s gives 30 frames, 0.1 s gives 3, and Run(Frame) gives 1.
		for (int f = 0; f < Math.Round(seconds / Frame); f++) {
			Input.touches = touch?.Invoke(f) ?? new Touch[0];
			Engine.Frame(Frame);
		}
		// Clears the fingers so that frames run later see no touch.
		Input.touches = new Touch[0];
	}
	static Touch Finger(float x, float dx, float dy) =>
		new Touch { position = new Vector2(x, 360), deltaPosition = new Vector2(dx, dy) };

	/// <summary>Carries out one line; false for a line it doesn't know.</summary>
	public static bool Command(string line) {
		// Main passes no blank line, so w[0] exists. A missing argument is caught below as
		// IndexOutOfRangeException.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		// Read before the command runs. The when guards make garage-only words fall to default in
		// the level, and level-only words fall to default in the garage.
		bool garage = Application.loadedLevelName == "Garage";
		try {
			switch (w[0]) {
				case "next" when garage: Trains.UpdateIndex(true); break;
				case "prev" when garage: Trains.UpdateIndex(false); break;
				case "buy" when garage: Trains.BuyTrain(); break;
				case "play" when garage: Trains.GotoLevel(); break;
				case "unlockall" when garage: Trains.UnlockAllTrains(); break;
				case "mute" when garage: Sound.Mute(); break;
				case "music" when garage: Sound.Mute1(); break;
				case "volume" when garage:
					Sound.MusicSlider.value = F(1);
					Sound.SoundSlider.value = F(2);
					Sound.UpdateAudioSettings();
					break;
				case "stepin" when !garage: Passenger.StepIn(); break;
				case "stepout" when !garage: Passenger.StepOut(); break;
				case "reposition" when !garage: Passenger.Reposition(); break;
				case "reset": OrbitCamera.instance.ResetCam(); break;
				// Returns at once, skipping the extra frame and the Loading check below.
				case "wait": Run(F(1)); return true;
				case "drag":
					float dx = F(1), dy = F(2);
					// One finger starts at x = 400 and moves dx each frame, reporting the delta
					// (dx, dy) for 30 frames.
					Run(1, f => new[] { Finger(400 + f * dx, dx, dy) });
					return true;
				case "pinch":
					// Each finger moves half the argument, so the gap changes by the full argument
					// each frame. For example, "pinch 50" spreads 400 to 450, and a negative value
					// closes it.
					float d = F(1) / 2;
					Run(1, f => new[] { Finger(440 - f * d, -d, 0), Finger(840 + f * d, d, 0) });
					return true;
				default: return false;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			return false;
		}
		// A command that left the level at "Loading" gets "Level" built in its place. Otherwise
		// one frame runs so the command's effects settle.
		if (Application.loadedLevelName == "Loading") BuildLevel();
		else Run(Frame);
		return true;
	}

	/// <summary>
	/// Lists the names of active objects, or "none" when none is active.
	/// </summary>
	static string Shown(GameObject[] all) => string.Join(" ", all.Where(g => g.activeSelf).Select(g => g.name).DefaultIfEmpty("none"));

	/// <summary>
	/// The garage and the level print different fields, and both end with the camera line.
	/// </summary>
	public static string State() {
		var cam = OrbitCamera.instance;
		string camera = $"\ncamera {cam.transform.position}, distance {cam.distance:0.##}";
		if (Application.loadedLevelName == "Garage")
			return $"car {Shown(Trains.AllCars)}, price {(Trains.PricePatch.activeSelf ? Trains.PriceText.text : "none")}, coins {Trains.MoneyAvail.text}, menu {Shown(MenuManager.instance.Menus)}, volume {AudioListener.volume}, icons {Sound.SoundButn.sprite.name} {Sound.MusicButton.sprite.name}" + camera;
		return $"train {GameManager.instance.SelTrain}, shape {Shown(Shapes)}, passenger {Passenger.transform.position} {(Passenger.Child.activeSelf ? "shown" : "hidden")}, walker {Walker.transform.position}" + camera;
	}
}
