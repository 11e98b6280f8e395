/*
 * Checks HUD components by sending them Unity messages directly: button clicks routed to
 * GameManager, the stunt combo's text and score, the minimap camera following the main camera, and
 * marker data. Time.deltaTime, StateManager.shouldThingsTick and MinimapManager.Instance are set
 * by hand because the components read them on Update. A GameManager is added first where a
 * component reaches GameManager.self.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void Click_calls_each_named_method_on_the_game_manager()
	{
		GameManager game = Scene.Add<GameManager>("game");
		GameObject built = new GameObject("built");
		game.builtVehicles.Add(built);
		Click_Handler click = Scene.Add<Click_Handler>("button");
		// An unknown method name is skipped without any log, and the next delegate still runs.
		click.onClick.Add(new EventDelegate { methodName = "noSuchMethod" });
		click.onClick.Add(new EventDelegate { methodName = "removeAllPrefabs" });
		Assert.Empty(Scene.Logged(() => click.SendMessage("OnClick")));
		Assert.True(built == null);
	}

	[Fact]
	public void Combo_shows_its_stunts_and_score_and_ends_after_the_last_stunt()
	{
		Scene.Add<GameManager>("game");
		Combo_Handler combo = Scene.Add<Combo_Handler>("combo");
		combo.bonusText = Scene.Add<UILabel>("text");
		combo.bonusNumber = Scene.Add<UILabel>("number");
		Time.deltaTime = 0.1f;
		// Two left rolls and one front flip score 300.00, 100 each; the registered Wheelie's 1.50
		// is shown after the plus, and its name in blue.
		combo.addLeftRoll();
		combo.addLeftRoll();
		combo.addFrontFlip();
		combo.stuntRegister("Wheelie", 1.5f);
		combo.SendMessage("Update");
		Assert.Equal("FrontFlip x 1 c Left Roll x 2 h " + TT.blue("Wheelie"), combo.bonusText.text);
		Assert.Equal("300.00 + 1.50", combo.bonusNumber.text);

		// Finishing moves the Wheelie from the blue running part into the plain list.
		combo.stuntFinish();
		combo.SendMessage("Update");
		Assert.Equal("FrontFlip x 1 c Left Roll x 2 g Wheelie" + TT.blue(""), combo.bonusText.text);
		// One 2 s frame after finishing leaves the combo running; two more 0.1 s frames end it and
		// clear the text.
		Time.deltaTime = 2.0f;
		combo.SendMessage("Update");
		Assert.True(combo.isComboRunning);
		Time.deltaTime = 0.1f;
		combo.SendMessage("Update");
		combo.SendMessage("Update");
		Assert.False(combo.isComboRunning);
		Assert.Equal("", combo.bonusText.text);
		// The next combo starts its score afresh, whichever kind of stunt opens it.
		combo.addBackFlip();
		combo.stuntRegister("Jump", 2f);
		combo.SendMessage("Update");
		Assert.Equal("100.00 + 2.00", combo.bonusNumber.text);

		combo.SendMessage("healthReceiver", 42f);
		Assert.Equal(42, GameManager.self.playerHealth);
	}

	[Fact]
	public void Minimap_camera_follows_the_game_camera_from_above_on_every_other_frame()
	{
		// With no MinimapManager instance, the minimap does not move at all.
		MinimapManager.Instance = null;
		StateManager.shouldThingsTick = true;
		GameObject main = new GameObject("main");
		main.AddComponent<Camera>();
		main.AddComponent<CamEffects>();
		main.transform.position = new Vector3(10, 5, 20);
		main.transform.eulerAngles = new Vector3(20, 90, 0);
		MinimapCamera minimap = Scene.Add<MinimapCamera>("minimap");
		minimap.SelfCamera = minimap.gameObject.AddComponent<Camera>();
		minimap.SendMessage("Update");
		Assert.Equal(Vector3.zero, minimap.transform.position);

		Scene.Add<MinimapManager>("minimap manager").ZoomLevel = 1.5f;
		// Switching ticking off also freezes it, even with a manager present.
		StateManager.shouldThingsTick = false;
		minimap.SendMessage("Update");
		Assert.Equal(Vector3.zero, minimap.transform.position);

		StateManager.shouldThingsTick = true;
		minimap.SendMessage("Update");
		// It sits straight above the camera at height 200 with the camera's yaw and size 150 for
		// ZoomLevel 1.5; its own camera is off on this frame and back on the next.
		Assert.Equal(new Vector3(10, 200, 20), minimap.transform.position);
		Assert.Equal(90, minimap.transform.eulerAngles.y, 3);
		Assert.Equal(150, minimap.SelfCamera.orthographicSize);
		Assert.False(minimap.SelfCamera.enabled);
		// With DoRotate off, the yaw stays 90 though the main camera turns to 0.
		minimap.DoRotate = false;
		main.transform.eulerAngles = Vector3.zero;
		minimap.SendMessage("Update");
		Assert.True(minimap.SelfCamera.enabled);
		Assert.Equal(90, minimap.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void Marker_keeps_what_it_was_given_and_finds_its_sprite()
	{
		GameObject marker = new GameObject("marker");
		UISprite sprite = marker.AddComponent<UISprite>();
		MarkerData data = new MarkerData(marker, Vector3.one, Vector3.up, Color.white, true, false, true,
			MinimapManager.MarkerStates.OffScreen, MinimapManager.MarkerSprites.Vehicle, MinimapManager.MarkerSprites.Target);
		// The constructor stores each argument as given and starts angle at 0.
		Assert.Equal(new object[] { Vector3.one, Vector3.up, true, false, true, MinimapManager.MarkerStates.OffScreen, MinimapManager.MarkerSprites.Vehicle, MinimapManager.MarkerSprites.Target, 0f },
			new object[] { data.Location, data.Scale, data.AlwaysVisible, data.RotateAway, data.RotateAwayOffScreen, data.State, data.Sprite, data.OffScreenSprite, data.angle });
		// uiSprite is the UISprite already on the marker object.
		Assert.Same(sprite, data.uiSprite);
		Assert.Empty(new MarkerStorage().Data);
	}
}
