// The start. Unity is not here, so this does Unity's part and no more: it builds the objects that a
// scene would hold, sets their fields, sends Unity's messages, clicks buttons and enters a trigger,
// and prints what the game's scripts did.
using System;
using System.Collections.Generic;
using UnityEngine;

List<GameObject> scene = new List<GameObject>();

GameObject Go(string name, Vector3 position = default(Vector3))
{
	GameObject go = new GameObject(name);
	go.SetActive(false);
	go.transform.position = position;
	scene.Add(go);
	return go;
}
UILabel Label(string name) { return Go(name).AddComponent<UILabel>(); }
ClickSendString Button(string text, GameObject target)
{
	ClickSendString button = Go("button " + text).AddComponent<ClickSendString>();
	button.myString = text;
	button.target = target;
	return button;
}
void Frames(int count)
{
	for (int i = 0; i < count; i++) {
		Time.time += Time.deltaTime;
		Time.frameCount++;
		foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
			foreach (GameObject go in scene.ToArray())
				if (go && go.activeSelf) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}

// Game manager, store and the vehicle prefabs.
GameManager game = Go("GameManager").AddComponent<GameManager>();
game.playerInGarage = true;
IAB_Manager store = Go("IAB_Manager").AddComponent<IAB_Manager>();
for (int i = 0; i < 3; i++) {
	GameObject prefab = new GameObject("Vehicle" + i);
	prefab.SetActive(false);
	prefab.AddComponent<Rigidbody>();
	prefab.AddComponent<ObjectHide>();
	Motorcycle_Controller figures = prefab.AddComponent<Motorcycle_Controller>();
	figures._garageSliderSpeed = 0.3f * (i + 1);
	game.availableVehicles.Add(prefab);
	store.ItemDetailsList.Add(new ItemDetails { ProductID = "bought_car_" + i });
}

// The garage picker.
Transform turntable = Go("named_turntable_parent").transform;
Go("named_turntable_spawnpoint", new Vector3(0, 0.5f, 0)).transform.parent = turntable;
Go("GarageCamera", new Vector3(0, 2, -6)).AddComponent<GarageCamera>();
GameObject picker = Go("CarPicker");
CarDisplay display = picker.AddComponent<CarDisplay>();
Moo_Purchase shop = picker.AddComponent<Moo_Purchase>();
shop.carDisplay = display;
shop.sub_cars = Go("sub_cars");
display.mooPurchase = shop;
display.btn_play = Go("btn_play");
display.btn_buy = Go("btn_buy");
display.panel_cars = Go("panel_cars");
display.mobile_hud = Go("mobile_hud");
display.btn_buy_txt = Label("btn_buy_txt");
display.txt_bought = Label("txt_bought");
display.txt_unlocked = Label("txt_unlocked");
display.txt_locked = Label("txt_locked");
display.infoLabel = Label("infoLabel");
display.sliderSpeed = Go("sliderSpeed").AddComponent<UISlider>();
display.sliderAccel = Go("sliderAccel").AddComponent<UISlider>();
display.sliderClimb = Go("sliderClimb").AddComponent<UISlider>();
display.centerComponent = Go("grid").AddComponent<UICenterOnChild>();
display.dragButtons = new List<GameObject>();
for (int i = 0; i < 3; i++) display.dragButtons.Add(Go("car button " + i).AddComponent<UIWidget>().gameObject);
display.buyButtonString = Button("", store.gameObject);

// An AI vehicle and the traffic waypoints it follows.
Transform waypoints = Go("waypoints").transform;
waypoints.parent = Go("SimpleTrafficSpawner").AddComponent<SimpleTrafficSpawner>().transform;
foreach (Vector3 p in new[] { new Vector3(8, 0, 20), new Vector3(20, 0, 40), new Vector3(0, 0, 60) }) Go("waypoint", p).transform.parent = waypoints;
Go("MissionStarter").AddComponent<MissionStarter>();
GameObject aiVehicle = Go("AI vehicle");
aiVehicle.AddComponent<Rigidbody>();
AIHandler ai = aiVehicle.AddComponent<AIHandler>();
ai.NavAgent = aiVehicle.AddComponent<NavMeshAgent>();
ai.CarControlScript = aiVehicle.AddComponent<CarControl>();
ai.CarDamageScript = aiVehicle.AddComponent<CarDamage>();
GameObject otherCar = Go("other car", new Vector3(2, 0, 6));
otherCar.tag = "AIVehicle";
Collider otherCollider = otherCar.AddComponent<Collider>();

// Stunt combo, click forwarding, debug buttons and the on-screen log.
Combo_Handler combo = Go("Combo").AddComponent<Combo_Handler>();
combo.bonusText = Label("bonusText");
combo.bonusNumber = Label("bonusNumber");
Click_Handler healthButton = Go("health button").AddComponent<Click_Handler>();
healthButton.onClick.Add(new EventDelegate { methodName = "removeAllPrefabs" });
GameObject debugButtons = Go("DebugHandler");
debugButtons.AddComponent<DebugHandler>();
Go("ClearSettings").AddComponent<ClearSettings>();
DebugClear debugClear = Go("DebugClear").AddComponent<DebugClear>();
DebugLogger logger = Go("DebugLogger").AddComponent<DebugLogger>();
logger.LogLabel = Label("log label");
logger.Settings.MaxLinesVisible = 6;

// The minimap and the game camera it follows.
GameObject mainCamera = Go("Main Camera", new Vector3(0, 3, -8));
mainCamera.AddComponent<Camera>();
mainCamera.AddComponent<CamEffects>();
Go("MinimapManager").AddComponent<MinimapManager>().ZoomLevel = 2;
MinimapCamera minimap = Go("MinimapCamera").AddComponent<MinimapCamera>();
minimap.SelfCamera = minimap.gameObject.AddComponent<Camera>();

// Loading the scene: Awake as each object comes alive, then Start, then frames.
foreach (GameObject go in scene.ToArray()) go.SetActive(true);
shop.sub_cars.SetActive(false);
foreach (GameObject go in scene.ToArray()) go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
Time.deltaTime = Time.fixedDeltaTime = 0.02f;

Console.WriteLine("== Garage picker");
display.setCar(0);
Frames(30);
foreach (string text in new[] { "next", "next", "next", "prev" }) Button(text, picker).SendMessage("OnClick");
Frames(30);
Console.WriteLine("vehicle " + CarDisplay.currentCarID + ": " + display.infoLabel.text.Replace("\n", " ") + " | play " + display.btn_play.activeSelf + ", buy " + display.btn_buy.activeSelf + " (" + display.buyButtonString.myString + ")");
Console.WriteLine("speed slider " + display.sliderSpeed.value.ToString("F2") + ", garage camera at " + GarageCamera.self.transform.position);
Button("next", picker).SendMessage("OnClick");
Button("playCar", picker).SendMessage("OnClick");
Console.WriteLine("player drives " + Motorcycle_Controller.playerCar.name + ", in garage " + game.playerInGarage);

Console.WriteLine("== AI driving");
Frames(20);
ai.OnTriggerEnter(otherCollider);
Frames(20);
CarControl control = ai.CarControlScript;
Console.WriteLine("AI at " + aiVehicle.transform.position + " aims at " + ai.StoredDestination + ": steer " + control.steerInput.ToString("F2") + ", motor " + control.motorInput.ToString("F2") + ", brake " + control.brakeInput.ToString("F2") + ", obstacle in front " + ai.obstacleInFront);

Console.WriteLine("== Stunt combo");
combo.addBackFlip();
combo.addRightRoll();
combo.stuntRegister("Wheelie", 2.5f);
Frames(10);
Console.WriteLine("combo: " + combo.bonusText.text + " | score " + combo.bonusNumber.text);
combo.stuntFinish();
Frames(150);
Console.WriteLine("after 3 s: combo running " + combo.isComboRunning + ", text '" + combo.bonusText.text + "'");

Console.WriteLine("== Minimap");
Console.WriteLine("minimap camera at " + minimap.transform.position + ", size " + minimap.SelfCamera.orthographicSize);

Console.WriteLine("== Debug buttons");
healthButton.SendMessage("OnClick");
Console.WriteLine("click removed the built vehicles: " + (Motorcycle_Controller.playerCar == null));
foreach (string text in new[] { "unlock_all", "add_distance", "clear_settings" }) Button(text, debugButtons).SendMessage("OnClick");
Frames(1);
debugClear.SendMessage("OnClick");
Frames(260);
Console.WriteLine("on-screen log:\n" + logger.LogLabel.text);
Console.WriteLine("quit requested: " + Application.quitRequested);
