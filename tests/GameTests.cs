/*
 * Each test runs the scripts through the example's scenes and command lines and then checks the
 * scene objects, the saved preferences file or the captured console. The constructor gives every
 * test its own empty preferences file, and Dispose deletes it. Parallel runs are disabled because
 * the engine loop, the preferences path, the console and the example's fields are all static and
 * shared. Level() and Do() are the common route: build the garage, press "play", then feed lines.
 * Yaw() turns the camera's offset from its target into one horizontal angle so that tests can
 * compare orbits.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scripts through the example's scenes and lines, each from empty preferences.
/// </summary>
public class GameTests : IDisposable {
	public GameTests() {
		// GetTempFileName creates an empty file. The preferences are reloaded whenever the path
		// differs from the one last loaded, so each test starts with no keys.
		PlayerPrefs.path = Path.GetTempFileName();
		// The listener volume is a static field and keeps its value between tests. Sound tests
		// rely on starting from 1.
		AudioListener.volume = 1;
	}
	public void Dispose() => File.Delete(PlayerPrefs.path);

	/// <summary>
	/// Fails on the first line that Command rejects, and names that line in the failure message.
	/// </summary>
	static void Do(params string[] lines) {
		foreach (var line in lines) Assert.True(Example.Command(line), line);
	}
	/// <summary>
	/// Debug.Log writes through Console, so swapping the output captures log lines. The writer is
	/// not restored, so later output in the test also goes into it.
	/// </summary>
	static StringWriter Log() {
		var log = new StringWriter();
		Console.SetOut(log);
		return log;
	}
	/// <summary>
	/// The "play" line leaves the level name at "Loading", and Command then builds "Level" in its
	/// place. The assertion checks that handover.
	/// </summary>
	static void Level() {
		Example.BuildGarage();
		Do("play");
		Assert.Equal("Level", Application.loadedLevelName);
	}
	static TrainSelection Trains => Example.Trains;
	static Settings Sound => Example.Sound;
	static OrbitCamera Cam => OrbitCamera.instance;
	/// <summary>
	/// In the garage the offset is negated before Atan2. For example, an offset of (0, 0, -5)
	/// becomes (0, 0, 5), which gives 0 degrees.
	/// </summary>
	static float Yaw() {
		var d = (Cam.transform.position - Cam.target.position) * (Cam.TrainSelection ? -1 : 1);
		return MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg;
	}

	[Fact]
	public void Browse_ShowsEachTrainWithItsSpecAndALockedTrainsPrice() {
		Example.BuildGarage();
		// Building the garage alone saves train 1 as unlocked.
		Assert.Equal("true", PlayerPrefs.GetString("TrainUnlocked1"));
		Do("next");
		Assert.True(Trains.AllCars[1].activeSelf && Trains.AllSpecs[1].activeSelf);
		Assert.False(Trains.AllCars[0].activeSelf || Trains.AllSpecs[0].activeSelf);
		Assert.True(Trains.BuyButton.activeSelf && Trains.PricePatch.activeSelf);
		Assert.Equal("500", Trains.PriceText.text);
	}

	[Fact]
	public void Buy_TakesThePriceAndUnlocksInTheSavedPreferences() {
		// The file is written before anything reads it, so the new path's first load picks up 700
		// coins. Buying the 500-coin train leaves 200.
		File.WriteAllText(PlayerPrefs.path, "TotalMoney=700");
		Example.BuildGarage();
		Do("next", "buy");
		Assert.Equal("200", Trains.MoneyAvail.text);
		Assert.Contains("TotalMoney=200", File.ReadAllLines(PlayerPrefs.path));
		Assert.Contains("TrainUnlocked2=true", File.ReadAllLines(PlayerPrefs.path));
	}

	[Fact]
	public void Buy_WithTooFewCoinsShowsMenu3AndKeepsTheCoins() {
		// 400 coins is below train 2's price of 500. Only menu index 3 should show, and no key is
		// written.
		PlayerPrefs.SetInt("TotalMoney", 400);
		Example.BuildGarage();
		Do("next", "buy");
		Assert.Equal(new[] { false, false, false, true }, Array.ConvertAll(MenuManager.instance.Menus, m => m.activeSelf));
		Assert.Equal(400, PlayerPrefs.GetInt("TotalMoney"));
		Assert.Equal("", PlayerPrefs.GetString("TrainUnlocked2"));
	}

	[Fact]
	public void UnlockAll_UnlocksTrains1To5() {
		Example.BuildGarage();
		Do("unlockall");
		// The loop runs to 6 so that the boundary is checked: train 6 must still have no key.
		for (int i = 1; i <= 6; i++) Assert.Equal(i < 6 ? "true" : "", PlayerPrefs.GetString("TrainUnlocked" + i));
	}

	[Fact]
	public void Play_SavesTheUnlockedTrainAndLoadsTheLevel() {
		// The log is captured before the build because the ad call happens during the garage's
		// first frame.
		var log = Log();
		Example.BuildGarage();
		Assert.Contains("Upgrade", log.ToString());
		Do("unlockall", "next", "play");
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedTrain"));
		Assert.Equal("Level", Application.loadedLevelName);
	}

	[Fact]
	public void Play_ALockedTrainAsksThePurchaseAndStays() {
		Example.BuildGarage();
		// The log is captured after the build, so it holds only the purchase request, which the ad
		// service answers unpaid.
		var log = Log();
		Do("next", "play");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedTrain"));
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Contains("unpaid", log.ToString());
	}

	[Fact]
	public void Sound_DefaultsToFullAndTheButtonsToggle() {
		Example.BuildGarage();
		Assert.Equal(1, Sound.SoundSlider.value);
		Do("mute");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound-off", Sound.SoundButn.sprite.name);
		Do("music");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("music-on", Sound.MusicButton.sprite.name);
		Do("volume 0.25 0.75");
		// The first number goes to the music slider and the second to the sound slider. In this
		// trace the listener volume follows the first value (0.25) and "Sound" stores the second
		// (0.75).
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("Sound"));
		Assert.Equal(0.25f, AudioListener.volume);
	}

	[Fact]
	public void Sound_StartShowsStoredValuesAndMutedIcons() {
		PlayerPrefs.SetFloat("Music", 0.2f);
		PlayerPrefs.SetFloat("Sound", 0.4f);
		// A listener volume of 0 before the build is what makes both icons start in their off
		// state.
		AudioListener.volume = 0;
		Example.BuildGarage();
		Assert.Equal(0.2f, Sound.MusicSlider.value);
		Assert.Equal(0.4f, Sound.SoundSlider.value);
		Assert.Equal("sound-off music-off", Sound.SoundButn.sprite.name + " " + Sound.MusicButton.sprite.name);
	}

	[Fact]
	public void ParkingSpot_ShowsOnlyTheSelectedTrainsShape() {
		// Train numbers are 1-based, so train 7 maps to child index 6, and the loop checks every
		// other index is hidden.
		PlayerPrefs.SetInt("SelectedTrain", 7);
		PlayerPrefs.SetString("TrainUnlocked7", "true");
		Level();
		for (int i = 0; i < 20; i++) Assert.Equal(i == 6, Example.Spot.ShapesParent.GetChild(i).gameObject.activeSelf);
	}

	[Fact]
	public void Passenger_StepsInHiddenStepsOutAndRepositions() {
		Level();
		var p = Example.Passenger;
		var start = p.transform.position;
		// "wait 8" runs 240 frames of 1/30 s, enough for the walk to end at the In path's last
		// node (1, 0, 0).
		Do("stepin", "wait 8");
		Assert.Equal(new Vector3(1, 0, 0), p.transform.position);
		Assert.False(p.Child.activeSelf);
		Do("stepout");
		Assert.True(p.Child.activeSelf);
		Do("wait 7");
		// (-4, 0, -3) is the last node of the Out path.
		Assert.Equal(new Vector3(-4, 0, -3), p.transform.position);
		Do("reposition");
		Assert.Equal(start, p.transform.position);
		// Rotating forward (0, 0, 1) and getting it back unchanged shows that the rotation has
		// been reset to face +z.
		Assert.Equal(new Vector3(0, 0, 1), p.transform.rotation * new Vector3(0, 0, 1));
		Assert.True(p.Child.activeSelf);
	}

	[Fact]
	public void Patrol_WalksToPos2AndTurnsBack() {
		Level();
		Assert.Equal(1, Example.Walker.GetComponent<Animator>().GetInteger("CurAnim"));
		Do("wait 1");
		Assert.Equal(-4, Example.Walker.transform.position.x, 0.1f);
		Do("wait 8");
		Assert.Equal(0, Example.Walker.transform.position.x, 0.1f);
	}

	[Fact]
	public void Patrol_StandsStillAtCurAnim0() {
		Level();
		Example.Walker.curAnim = 0;
		var start = Example.Walker.transform.position;
		Do("wait 2");
		Assert.Equal(start, Example.Walker.transform.position);
	}

	[Fact]
	public void OrbitCamera_DriftsThenOrbitsFromDragWithin15To65AndResets() {
		Example.BuildGarage();
		Do("drag 50 0");
		// Each frame the touchpad turns a 50-pixel drag into 50 × 0.01 = 0.5 axis units.
		Assert.Equal(-15, Yaw(), 0.01f);
		Do("drag 2 0");
		Assert.Equal(0.75f, Yaw(), 0.1f);
		// The camera must sit exactly 5 units behind the target along its own forward.
		Assert.Equal(Cam.target.position, Cam.transform.position + Cam.transform.rotation * new Vector3(0, 0, 5));
		Do("drag 50 50");
		Assert.Equal(65, Yaw(), 0.01f);
		Assert.Equal(0, Cam.transform.position.y, 0.001f);
		Do("reset");
		Assert.InRange(Yaw(), -2, -1);
	}

	[Fact]
	public void OrbitCamera_AfterACrashSpinsSlowlyAndIgnoresTouch() {
		Level();
		Do("wait 1");
		GameManager.instance.Crashed = true;
		float yaw = Yaw(), height = Cam.transform.position.y;
		Do("drag 50 50");
		// The expected turn is 30 frames at 1.3125 degrees each, with the drag ignored.
		Assert.Equal(yaw - 30 * 1.3125f, Yaw(), 0.1f);
		Assert.Equal(height, Cam.transform.position.y, 0.001f);
	}

	[Fact]
	public void PinchZoom_SetsTheDistanceWithin4To30WithTheTouchpadOff() {
		Example.BuildGarage();
		// With two fingers down, the touchpad axis is 0 because it needs exactly one touch. That
		// leaves the distance to the pinch, clamped at 4.
		Do("pinch 50");
		Assert.Equal(4, Cam.distance);
		Assert.False(Example.Touchpad.isActive);
		Do("pinch -0.5");
		Assert.Equal(19, Cam.distance, 0.01f);
		// "wait 0.1" adds 3 frames with no fingers, after which the touchpad must be active again.
		Do("pinch -10", "wait 0.1");
		Assert.Equal(30, Cam.distance);
		Assert.True(Example.Touchpad.isActive);
	}
}
