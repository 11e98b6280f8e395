/*
 * Checks the vehicle picker: CarDisplay.setCar previewing a vehicle on the garage turntable or as
 * a sprite outside it, the buy, play and unlock controls it shows, the next, prev and play
 * buttons, and the per-frame garage layout. Picker builds the whole scene and fills the display,
 * shop and turntable fields, so every test calls it first. Unlocking comes from the highest cached
 * NOS count and buying from GoogleIAB purchases; each purchase is consumed right after setCar,
 * since the purchase store keeps state across tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PickerTests
{
	CarDisplay display;
	Moo_Purchase shop;
	Transform turntable;

	static GameObject Go(string name) { return new GameObject(name); }
	static UILabel Label(string name) { return Scene.Add<UILabel>(name); }

	/// <summary>Three vehicles (ids bought_car_0..2) in a garage picker; none unlocked or bought.</summary>
	void Picker(bool inGarage)
	{
		// Clears saved NOS counts and resets the static vehicle ids, so no vehicle starts unlocked
		// or preselected.
		PlayerPrefs.DeleteAll();
		GameManager.cachedVehicleID = 0;
		CarDisplay.autoLoadCarID = -1;
		Time.deltaTime = 0.1f;
		GameManager game = Scene.Add<GameManager>("game");
		game.playerInGarage = inGarage;
		IAB_Manager store = Scene.Add<IAB_Manager>("store");
		display = Scene.Add<CarDisplay>("picker");
		display.carStrings = new List<string>();
		display.carSprites = new List<UISprite>();
		display.dragButtons = new List<GameObject>();
		for (int i = 0; i < 3; i++) {
			GameObject prefab = Go("car" + i);
			// Prefabs stay inactive; setCar activates the clone and strips its ObjectHide, as the
			// first test checks.
			prefab.SetActive(false);
			prefab.AddComponent<Rigidbody>();
			prefab.AddComponent<ObjectHide>();
			prefab.AddComponent<Motorcycle_Controller>()._garageSliderSpeed = 1;
			game.availableVehicles.Add(prefab);
			// Index i ties together prefab, product id, sprite and drag button, and the car id
			// indexes all four lists.
			store.ItemDetailsList.Add(new ItemDetails { ProductID = "bought_car_" + i });
			display.carStrings.Add("bought_car_" + i);
			display.carSprites.Add(Scene.Add<UISprite>("sprite" + i));
			display.dragButtons.Add(Scene.Add<UIWidget>("button" + i).gameObject);
		}
		// The spawn point is the turntable's first child, so a preview clone becomes child 1.
		turntable = Go("named_turntable_parent").transform;
		Transform spawn = Go("named_turntable_spawnpoint").transform;
		spawn.position = new Vector3(1, 0.5f, 0);
		spawn.parent = turntable;
		Scene.Add<GarageCamera>("garage camera", new Vector3(0, 2, -10));

		// Moo_Purchase and CarDisplay refer to each other, and both links are set before Start.
		shop = display.gameObject.AddComponent<Moo_Purchase>();
		shop.carDisplay = display;
		shop.sub_cars = Go("sub_cars");
		shop.sub_cars.SetActive(false);
		display.mooPurchase = shop;
		display.btn_play = Go("play");
		display.btn_buy = Go("buy");
		display.panel_cars = Go("panel");
		display.mobile_hud = Go("hud");
		display.mobile_hud.SetActive(false);
		display.btn_buy_txt = Label("buy text");
		display.txt_bought = Label("bought");
		display.txt_unlocked = Label("unlocked");
		display.txt_locked = Label("locked");
		display.txt_locked.gameObject.SetActive(false);
		display.infoLabel = Label("info");
		display.sliderSpeed = Scene.Add<UISlider>("speed");
		display.sliderAccel = Scene.Add<UISlider>("accel");
		display.sliderClimb = Scene.Add<UISlider>("climb");
		display.buyButtonString = Scene.Add<ClickSendString>("buy string");
		display.centerComponent = Scene.Add<UICenterOnChild>("grid");
		display.SendMessage("Start");
	}

	string Shown()
	{
		string shown = "";
		// Names come out in this fixed order, so "play bought" means both are shown.
		foreach (Component c in new Component[] { display.btn_play.transform, display.btn_buy.transform, display.txt_bought, display.txt_unlocked, display.txt_locked }) {
			if (c.gameObject.activeSelf) shown += " " + c.gameObject.name;
		}
		return shown.Trim();
	}

	void Click(string button)
	{
		ClickSendString click = Scene.Add<ClickSendString>(button);
		click.myString = button;
		click.target = display.gameObject;
		click.SendMessage("OnClick");
	}

	[Fact]
	public void Garage_shows_a_preview_and_the_controls_for_unlock_and_purchase()
	{
		Picker(true);
		// Car 2 is neither unlocked nor bought, so only buy shows and the info adds the buy hint
		// to its unlock error.
		display.setCar(2);
		GameObject preview = turntable.GetChild(1).gameObject;
		Assert.Equal("car2(Clone)", preview.name);
		Assert.True(preview.activeSelf);
		Assert.Null(preview.GetComponent<ObjectHide>());
		Assert.Equal(new Vector3(1, 0.5f, 0), preview.transform.position);
		Assert.Same(display.dragButtons[2], display.centerComponent.centeredObject);
		Assert.True(shop.sub_cars.activeSelf);
		Assert.Equal("buy", Shown());
		Assert.Equal(Instructor.getErrorForCar(2) + "\n(Or buy now!)", display.infoLabel.text);
		Assert.Equal("bought_car_2", display.buyButtonString.myString);

		GoogleIAB.Instance().Purchase("bought_car_2");
		// Selecting again replaces the preview, so the turntable still has two children.
		display.setCar(2);
		GoogleIAB.Instance().Consume("bought_car_2");
		Assert.Equal(2, turntable.childCount);
		Assert.Equal("play bought", Shown());
		Assert.Equal(TT.green("Unlocked!"), display.infoLabel.text);

		// 50 NOS unlock car 2; in the garage that shows play without the unlocked label.
		CollectyCoin.setHighestNosCache(0, 50);
		display.setCar(2);
		Assert.Equal("play", Shown());
		Assert.Equal(TT.green("Unlocked!"), display.infoLabel.text);

		// Car 0 is unlocked, yet its info is its error text, unlike car 2 unlocked by NOS.
		display.setCar(0);
		Assert.Equal("play", Shown());
		Assert.Equal(Instructor.getErrorForCar(0), display.infoLabel.text);
	}

	[Fact]
	public void Outside_the_garage_only_the_vehicles_sprite_is_shown()
	{
		Picker(false);
		display.setCar(1);
		// Outside the garage only the chosen sprite is active, and no clone is added to the
		// turntable.
		Assert.Equal(new[] { false, true, false }, display.carSprites.ConvertAll(s => s.gameObject.activeSelf));
		Assert.Equal(1, turntable.childCount);
		Assert.Equal("buy", Shown());
		Assert.EndsWith("\n(Or buy now!)", display.infoLabel.text);

		// 25 NOS unlock car 1; outside the garage this shows the unlocked label, while the info
		// keeps the error text.
		CollectyCoin.setHighestNosCache(0, 25);
		display.setCar(1);
		Assert.Equal("play unlocked", Shown());
		Assert.Equal(Instructor.getErrorForCar(1), display.infoLabel.text);

		GoogleIAB.Instance().Purchase("bought_car_2");
		display.setCar(2);
		GoogleIAB.Instance().Consume("bought_car_2");
		Assert.Equal("play bought", Shown());

		display.setCar(0);
		Assert.Equal("play unlocked", Shown());
	}

	[Fact]
	public void Buttons_wrap_round_and_play_the_chosen_vehicle()
	{
		Picker(true);
		display.setCar(2);
		// Next from the last car wraps to 0, and prev from 0 wraps back to 2.
		Click("next");
		Assert.Equal(0, CarDisplay.currentCarID);
		Click("prev");
		Assert.Equal(2, CarDisplay.currentCarID);

		// Playing stores the choice in cachedVehicleID, makes the spawned clone the player and
		// leaves the garage.
		Click("playCar");
		Assert.Equal(2, GameManager.cachedVehicleID);
		Assert.Equal("car2(Clone)", Motorcycle_Controller.playerCar.name);
		Assert.Same(Motorcycle_Controller.playerCar, Motorcycle_Controller.self.gameObject);
		Assert.False(GameManager.self.playerInGarage);
	}

	[Fact]
	public void Outside_the_garage_play_replaces_the_current_vehicle()
	{
		Picker(false);
		// back_normal spawns the cached vehicle, car 0, as the current player.
		Click("back_normal");
		GameObject current = Motorcycle_Controller.playerCar;
		Assert.Equal("car0(Clone)", current.name);

		Click("next");
		Click("playCar");
		// Playing another car destroys the current one, hides the car panel and shows the mobile
		// HUD.
		Assert.True(current == null);
		Assert.False(display.panel_cars.activeSelf);
		Assert.True(display.mobile_hud.activeSelf);
		Assert.Equal("car1(Clone)", Motorcycle_Controller.playerCar.name);
		Assert.Equal(1, GameManager.cachedVehicleID);
	}

	[Fact]
	public void Each_frame_the_garage_scales_buttons_pins_the_car_and_places_the_camera()
	{
		Picker(true);
		GameManager.cachedVehicleID = 1;
		// autoLoadCarID wins on the first opening of the panel; on the second opening the picker
		// falls back to cachedVehicleID.
		CarDisplay.autoLoadCarID = 2;
		shop.setPanel(shop.sub_cars);
		Assert.Equal(2, CarDisplay.currentCarID);
		shop.sub_cars.SetActive(false);
		shop.setPanel(shop.sub_cars);
		Assert.Equal(1, CarDisplay.currentCarID);

		display.setCar(1);
		foreach (GameObject button in display.dragButtons) button.GetComponent<UIWidget>().SetAnchor(turntable);
		// LateUpdate drops the anchors the buttons were given.
		display.SendMessage("LateUpdate");
		Assert.All(display.dragButtons, b => Assert.Null(b.GetComponent<UIWidget>().anchorTarget));

		// Four frames of 0.1 s: the chosen button grows past scale 1 and the others shrink, the
		// car is pinned at local (0, 0.5, 0), keeping the spawn height but not its x offset of 1,
		// and the turntable turns.
		Scene.Steps(display.gameObject, 4, "Update");
		Assert.True(display.dragButtons[1].transform.localScale.x > 1);
		Assert.True(display.dragButtons[0].transform.localScale.x < 1);
		Transform car = turntable.GetChild(1);
		Assert.Equal(new Vector3(0, 0.5f, 0), car.localPosition);
		Assert.True(turntable.localEulerAngles.y > 0);
		Vector3 fromCar = GarageCamera.self.transform.position - car.position;
		// With the car at y 0.5, this is world height 2, the camera's starting height.
		Assert.Equal(1.5f, fromCar.y, 4);
		// From 10 units out, each frame closes a tenth of the gap to the vehicle's 5.
		Assert.Equal(5 + 5 * 0.9f * 0.9f * 0.9f * 0.9f, new Vector3(fromCar.x, 0, fromCar.z).magnitude, 1);
		Assert.InRange(display.sliderSpeed.value, 0.6f, 1);
		// Equal bounds make this assert that accel is exactly 0.5.
		Assert.InRange(display.sliderAccel.value, 0.5f, 0.5f);
	}
}
