/*
 * Checks the debug tools: the reset button's clearing and delayed quit, the debug-handler buttons,
 * NOS-based unlocking through Instructor, and DebugLogger's on-screen log. Press and Scene.Logged
 * capture what a click logs, so assertions match lines of the form "Log: message". Purchases,
 * PlayerPrefs and statics such as Instructor.distanceDriven outlive a test, so tests clear them or
 * consume what they buy.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DebugTests
{
	static DebugLogger Logger(LoggerSettings settings)
	{
		GameObject go = new GameObject("log");
		// The logger is wired while inactive, so its Awake already has Settings and LogLabel.
		go.SetActive(false);
		DebugLogger logger = go.AddComponent<DebugLogger>();
		logger.Settings = settings;
		logger.LogLabel = Scene.Add<UILabel>("log label");
		go.SetActive(true);
		logger.SendMessage("Start");
		return logger;
	}

	static List<string> Press(string button, GameObject target)
	{
		ClickSendString click = Scene.Add<ClickSendString>(button);
		click.myString = button;
		click.target = target;
		return Scene.Logged(() => click.SendMessage("OnClick"));
	}

	[Fact]
	public void Reset_clears_purchases_settings_and_vehicles_then_quits_after_five_seconds()
	{
		GameManager game = Scene.Add<GameManager>("game");
		GameObject built = new GameObject("built");
		game.builtVehicles.Add(built);
		IAB_Manager store = Scene.Add<IAB_Manager>("store");
		store.ItemDetailsList.Add(new ItemDetails());
		store.ItemDetailsList.Add(new ItemDetails());
		// Three purchases against two ItemDetails: the reset clears the first two and leaves
		// bought_car_3, which the test then consumes itself.
		foreach (string id in new[] { "bought_car_1", "bought_car_2", "bought_car_3" }) GoogleIAB.Instance().Purchase(id);
		DebugLogger logger = Logger(new LoggerSettings { StartHidden = true, AllowReopen = false });
		Camera cam = Scene.Add<Camera>("camera");
		PlayerPrefs.SetInt("saved", 1);
		Application.quitRequested = false;
		Time.fixedDeltaTime = 0.02f;

		DebugClear reset = Scene.Add<DebugClear>("reset");
		List<string> log = Scene.Logged(() => reset.SendMessage("OnClick"));
		Assert.Contains("Log: The game will close momentarily.", log);
		// The reset shows the log label even though the settings start it hidden and forbid
		// reopening.
		Assert.True(logger.LogLabel.gameObject.activeSelf);
		Assert.False(cam.enabled);
		Assert.False(GoogleIAB.Instance().IsPurchased("bought_car_1") || GoogleIAB.Instance().IsPurchased("bought_car_2"));
		Assert.True(GoogleIAB.Instance().IsPurchased("bought_car_3"));
		GoogleIAB.Instance().Consume("bought_car_3");
		Assert.Equal(-1, PlayerPrefs.GetInt("saved", -1));
		Assert.True(built == null);

		// A second click leaves PlayerPrefs alone.
		PlayerPrefs.SetInt("saved", 1);
		reset.SendMessage("OnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("saved", -1));
		// With fixedDeltaTime 0.02, 245 steps are 4.9 s and no quit yet; 10 more make 5.1 s, past
		// the five seconds.
		Scene.Steps(reset.gameObject, 245);
		Assert.False(Application.quitRequested);
		Scene.Steps(reset.gameObject, 10);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void Debug_buttons_clear_settings_unlock_and_change_the_distance()
	{
		DebugHandler handler = Scene.Add<DebugHandler>("debug");
		ClearSettings settings = Scene.Add<ClearSettings>("settings");
		PlayerPrefs.DeleteAll();
		Instructor.distanceDriven = 100;

		Assert.Contains("Log: Got 150 NOS", Press("unlock_all", handler.gameObject));
		Assert.True(Instructor.carUnlocked(4) && Instructor.carUnlocked(40));

		Press("clear_settings", handler.gameObject);
		// Clearing does not act at once: car 4 stays unlocked until ClearSettings gets Update,
		// after which it is locked and forceClear is off again.
		Assert.True(Instructor.carUnlocked(4));
		settings.SendMessage("Update");
		Assert.False(Instructor.carUnlocked(4) || ClearSettings.forceClear);

		// Starting from 100, adding 5 km as 5000 gives 5100; two removals give 100 and then -4900,
		// so the distance can go negative.
		Assert.Contains("Log: Added 5km. Distance is now 5100", Press("add_distance", handler.gameObject));
		Press("sub_distance", handler.gameObject);
		Assert.Contains("Log: Removed 5km. Distance is now -4900", Press("sub_distance", handler.gameObject));
	}

	[Fact]
	public void Unlocking_needs_the_highest_NOS_count_to_reach_the_requirement()
	{
		PlayerPrefs.DeleteAll();
		// With no saved NOS, car 0 is unlocked anyway.
		Assert.True(Instructor.carUnlocked(0));
		CollectyCoin.setHighestNosCache(2, 24);
		Assert.False(Instructor.carUnlocked(1));
		// The highest cached count decides: 24 fails for car 1, and once 25 is cached beside 10,
		// car 1 unlocks while car 2, whose error names 50, stays locked.
		CollectyCoin.setHighestNosCache(1, 25);
		CollectyCoin.setHighestNosCache(3, 10);
		Assert.True(Instructor.carUnlocked(1));
		Assert.False(Instructor.carUnlocked(2));
		Assert.Contains("50", Instructor.getErrorForCar(2));
	}

	[Fact]
	public void Log_shows_the_last_lines_cuts_repeats_and_reopens_only_when_allowed()
	{
		DebugLogger logger = Logger(new LoggerSettings { StartHidden = true, AllowReopen = false, MaxLinesVisible = 2, RepeatedMessageCutOff = 2 });
		Assert.False(logger.LogLabel.gameObject.activeSelf);
		Debug.Log("a");
		Assert.False(logger.LogLabel.gameObject.activeSelf);

		// Whether a new message reopens the label depends on AllowReopen at the time of logging.
		logger.Settings.AllowReopen = true;
		Debug.Log("b");
		Assert.True(logger.LogLabel.gameObject.activeSelf);
		Assert.Equal("a\nb", logger.LogLabel.text);
		Debug.Log("c");
		Debug.Log("c");
		Debug.Log("c");
		// Only two lines show; the third "c" passes the cut-off of two repeats and is dropped, so
		// Messages holds a, b, c, c.
		Assert.Equal("c\nc", logger.LogLabel.text);
		Assert.Equal(4, logger.Messages.Count);
		logger.enabled = false;
	}
}
