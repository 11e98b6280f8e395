/*
 * Runs the car selection screen. setCar either spawns a preview vehicle on a turntable (in the
 * garage) or shows a per-car sprite, then sets the play, buy and status widgets from unlock and
 * purchase state. tick needs a preview car from setCar. It scales the selection buttons by
 * distance from the current car, eases the turntable, keeps the preview centred, and eases the
 * garage camera and stat sliders toward the vehicle controller's values. setCar raises
 * pendingSelection so LateUpdate re-centres the button list and clears widget anchors on its next
 * pass, and buttonPressed routes UI strings into these methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarDisplay : MonoBehaviour {

	public Moo_Purchase mooPurchase;
		
	/// <summary>
	/// Index of the car on show; it indexes dragButtons, availableVehicles, the IAB item details,
	/// carSprites and carStrings, so those lists must line up by index.
	/// </summary>
	public static int currentCarID;
	
	public List<int> carIDs;
	public List<string> carStrings; 
	public List<UISprite> carSprites;

	public GameObject btn_play;
	public GameObject btn_buy;
	public GameObject panel_cars;
	public GameObject mobile_hud;
	public UILabel btn_buy_txt;
	public UILabel txt_bought;
	public UILabel txt_unlocked;
	public UILabel txt_locked;

	public UISlider sliderSpeed;
	public UISlider sliderAccel;
	public UISlider sliderClimb;

	public ClickSendString buyButtonString;
	public UILabel infoLabel;
	
	public Transform spawnPoint;
	public Transform turntable;
	GameObject previewCar;
	Rigidbody cachedRigidBody;
	Motorcycle_Controller cachedController;
	
	public UICenterOnChild centerComponent;
	public List<GameObject> dragButtons;

	public static int lastCarID;
	public Moo_Purchase moo_Purchase;
	
	bool tweeningTurntable;
	float turntableAngle;
	float turntableTarg;
	
	public void Start() {

		btn_buy_txt.color = Color.white;
	}
	
	float sSpeedActual = 0.5f;
	float sSpeedTarg = 0.5f;
	
	float sAccelActual = 0.5f;
	float sAccelTarg = 0.5f;
	
	float sClimbActual = 0.5f;
	float sClimbTarg = 0.5f;
	
	public float selectedButtonScale = 1.1f;
	public float adjacentButtonScale = 0.88f;
	public float middleButtonScale = 0.8f;
	public float outerButtonScale = 0.74f;
	
	static bool enableBilling = true;
	/// <summary>
	/// One-shot car request read by ManualEnable; -1 means no request.
	/// </summary>
	public static int autoLoadCarID = -1;
	
	/// <summary>
	/// Starts from GameManager.cachedVehicleID unless autoLoadCarID holds a request, which wins and
	/// is reset to -1 so it applies only once.
	/// </summary>
	public void ManualEnable() {
		Debug.Log("CarDisplay: Enabled");
		currentCarID = GameManager.cachedVehicleID;

		if(autoLoadCarID != -1)
		{
			currentCarID = autoLoadCarID;
			autoLoadCarID = -1;
		}
		
		pendingSelection = false;
	}

	public float buttonScaleSpeed = 2.0f;
	
	public void Update()
	{
	
	}
	
	/// <summary>
	/// Looks the turntable objects up by name only in the garage and only when the references are
	/// empty; GameObject.Find returns null when no object has the name, so the scene must contain
	/// both.
	/// </summary>
	private void checkConnections()
	{
		if(GameManager.Instance.playerInGarage)
		{
			if(spawnPoint == null) {
				spawnPoint = GameObject.Find("named_turntable_spawnpoint").transform;
			}
			
			if(turntable == null) {
				turntable = GameObject.Find("named_turntable_parent").transform;
			}
		}
	}

	int turntableCount = 0;
	
	/// <summary>
	/// Does nothing until setCar has spawned previewCar, because everything below relies on
	/// cachedController, cachedRigidBody and turntable set for that car.
	/// </summary>
	public void tick() {
	
		if(previewCar != null)
		{
			for(int i = 0; i < dragButtons.Count; i++) {
				
				if(dragButtons[i] == null) continue;
				
				// Target scale depends on distance from currentCarID: with currentCarID 3, button
				// 3 gets 1.1, buttons 2 and 4 get 0.88, buttons 1 and 5 get 0.8, all others 0.74.
				float oldScale = dragButtons[i].transform.localScale.x;
				float newScale = outerButtonScale;
				if(i == currentCarID) {
					newScale = selectedButtonScale;
				}
				
				if(i == currentCarID+1 || i == currentCarID-1) {
					newScale = adjacentButtonScale;
				}
				
				if(i == currentCarID+2 || i == currentCarID-2) {
					newScale = middleButtonScale;
				}
				
				// Exponential ease: at buttonScaleSpeed 2 and a 0.02 s frame, 0.74 heading to 1.1
				// becomes 0.74 + 0.36 × 0.04 = 0.7544.
				oldScale += (newScale - oldScale) * Time.deltaTime * buttonScaleSpeed;
				
				if(!Mathf.Approximately(oldScale, newScale)) {
					dragButtons[i].transform.localScale = Vector3.one * oldScale;
				}
			}
		
			checkConnections();
		
			if(tweeningTurntable)
			{
				// Unwraps the angle when it is more than 180 degrees past the target so the ease
				// turns the short way: angle 370 with target 0 becomes 10.
				if(turntableAngle - turntableTarg > 180) turntableAngle -= 360;
			
				// Eases at rate 4.28 per second and ends once within one degree; after that the
				// table spins freely at 4.28 degrees per second.
				turntableAngle += (turntableTarg - turntableAngle) * Time.deltaTime * 4.28f;
				
				if(Mathf.Abs(turntableAngle - turntableTarg) < 1)
				{
					tweeningTurntable = false;
				}
			}
			
			if(!tweeningTurntable)
			{
				turntableAngle += 4.28f * Time.deltaTime;
			}
			
			turntable.transform.localEulerAngles = Vector3.up * turntableAngle; 
			
			turntableCount++;
			bool doSpinningThing = true;
			
			// setCar resets turntableCount, so for the first two ticks after a spawn the preview
			// is left alone. From the third tick on, horizontal drift is snapped back to the local
			// origin with rotation cleared and horizontal velocity removed, while vertical
			// position and velocity are kept so physics can still settle the car.
			if(turntableCount > 2)
			{	
				if(doSpinningThing) {
					if( previewCar.transform.localPosition.x != 0 || 
						previewCar.transform.localPosition.z != 0)
					{
						previewCar.transform.localPosition = new Vector3(
							0, 
							previewCar.transform.localPosition.y, 
							0
							);
						
						previewCar.transform.localEulerAngles = Vector3.zero;
						previewCar.rigidbody.velocity = new Vector3(0, previewCar.rigidbody.velocity.y, 0);
					}
				}
				
				else {
					if( previewCar.transform.localPosition.x != 0 || 
						previewCar.transform.localPosition.z != 0)
					{
						previewCar.transform.localPosition = new Vector3(
							0, 
							previewCar.transform.localPosition.y, 
							0
							);
						
						previewCar.transform.localEulerAngles = Vector3.zero;
					}
				}
			}
			
			
			
			// Keeps the camera's flat bearing to the car but eases its flat distance toward
			// _garageCameraDistance at rate 1 per second (6 toward 4 in a 0.02 s frame gives
			// 5.96). It then lifts the camera by _garageCameraHeight; the height does not build up
			// because the position is rebuilt from the car each tick.
			Vector3 dirFromGarageCamToTargetCar = GarageCamera.self.transform.position - cachedRigidBody.transform.position;
			dirFromGarageCamToTargetCar.y = 0;
			
			float carCamOutDist = dirFromGarageCamToTargetCar.magnitude;
			float carCamTargDist = cachedController._garageCameraDistance;
			
			carCamOutDist += (carCamTargDist - carCamOutDist) * Time.deltaTime;
			
			GarageCamera.self.transform.position = cachedRigidBody.transform.position + dirFromGarageCamToTargetCar.normalized * carCamOutDist;
			GarageCamera.self.transform.position += Vector3.up * cachedController._garageCameraHeight;
			
			// Slider values ease toward the controller's garage stats at rate 2 per second, so
			// switching cars animates the bars instead of jumping.
			sSpeedTarg = cachedController._garageSliderSpeed; 
			sAccelTarg = cachedController._garageSliderAccel; 
			sClimbTarg = cachedController._garageSliderTraction; 
			
			sSpeedActual += (sSpeedTarg - sSpeedActual) * Time.deltaTime * 2;
			sAccelActual += (sAccelTarg - sAccelActual) * Time.deltaTime * 2;
			sClimbActual += (sClimbTarg - sClimbActual) * Time.deltaTime * 2;
			
			sliderSpeed.value = sSpeedActual;
			sliderAccel.value = sAccelActual;
			sliderClimb.value = sClimbActual;
			
			// LookAt only computes the target rotation; the old rotation is restored and then
			// lerped toward the target by deltaTime × 4, so the camera turns gradually.
			Quaternion oldCamRot = GarageCamera.self.transform.rotation;
			
			GarageCamera.self.transform.LookAt( spawnPoint.transform.position + (Vector3.up * cachedController._garageCameraTargHeight) );
			
			Quaternion targetCamRot = GarageCamera.self.transform.rotation;
			
			GarageCamera.self.transform.rotation = oldCamRot;
			
			GarageCamera.self.transform.rotation = Quaternion.Lerp(oldCamRot, targetCamRot, Time.deltaTime * 4);
		}
	}
	
	bool pendingSelection;
	
	/// <summary>
	/// Completes a selection made by setCar one pass later: centres the list on the current button
	/// again, then detaches and resets every button's UIWidget anchors.
	/// </summary>
	public void LateUpdate()
	{
		if(pendingSelection)
		{
			pendingSelection = false;
			
			centerComponent.CenterOn(dragButtons[currentCarID].transform);
			
			for(int i = 0; i < dragButtons.Count; i++) 
			{
				dragButtons[i].GetComponent<UIWidget>().SetAnchor((Transform)null);
				dragButtons[i].GetComponent<UIWidget>().ResetAnchors();
			}
		}
	}
	
	/// <summary>
	/// Returns at once when GameManager.self is null. In the garage it rebuilds the 3D preview;
	/// elsewhere it swaps sprites. In both paths car 0 never shows the buy button, a purchase
	/// outranks an unlock, and a car with neither gets the buy option and text added to
	/// Instructor's requirement message.
	/// </summary>
	public void setCar(int inCar)
	{
		if(GameManager.self == null) {
			return;
		}

		if(GameManager.Instance.playerInGarage)
		{
			Debug.Log("CarDisplay setting car: "+inCar);

			checkConnections();
			turntableCount = 0;
			
			mooPurchase.setPanel(mooPurchase.sub_cars);
			
			if(previewCar != null)
			{
				// The old preview is destroyed before the new one is spawned, so only one preview
				// car sits on the turntable.
				DestroyImmediate(previewCar);
			}
			
			currentCarID = inCar;

			centerComponent.CenterOn(dragButtons[currentCarID].transform);
			pendingSelection = true;

			previewCar = (GameObject)Instantiate(GameManager.self.availableVehicles[currentCarID]);
			
			// The parent is cleared first so position and rotation are set in world space from
			// spawnPoint; re-parenting under spawnPoint's parent afterwards keeps that world pose.
			previewCar.transform.parent = null;
			previewCar.transform.position = spawnPoint.position;
			previewCar.transform.localScale = Vector3.one;
			previewCar.transform.rotation = spawnPoint.transform.rotation;
			
			previewCar.transform.parent = spawnPoint.transform.parent;
			
			DestroyImmediate(previewCar.GetComponent<ObjectHide>());
			previewCar.gameObject.SetActive(true);

			cachedController = previewCar.GetComponent<Motorcycle_Controller>();
			cachedRigidBody = previewCar.GetComponent<Rigidbody>();
			
			bool unlocked = Instructor.carUnlocked(currentCarID);
			
			// In the garage the product ID comes from IAB_Manager's item list at the car index;
			// outside the garage it comes from carStrings instead.
			string productId = IAB_Manager.Instance.ItemDetailsList[currentCarID].ProductID;
				
			bool boughten = IAB_Manager.CheckPurchase(productId);

			buyButtonString.myString = productId;
			
			infoLabel.text = Instructor.getErrorForCar(currentCarID);
			
			if(unlocked || boughten)
			{
				btn_play.gameObject.SetActive(true);
			}
			
			else {
				btn_play.gameObject.SetActive(false);
			}

			if(currentCarID == 0)
			{
				btn_buy.gameObject.SetActive(false);
				txt_bought.gameObject.SetActive(false);
				txt_unlocked.gameObject.SetActive(false);
				txt_locked.gameObject.SetActive(false);
			}
			
			else {
				
				if(boughten)
				{
					btn_buy.gameObject.SetActive(false);
					txt_unlocked.gameObject.SetActive(false);
					txt_bought.gameObject.SetActive(true);
					txt_locked.gameObject.SetActive(false);
					infoLabel.text = TT.green("Unlocked!");
					
				}
				
				else if(unlocked) {
					btn_buy.gameObject.SetActive(false);
					txt_unlocked.gameObject.SetActive(false);
					txt_bought.gameObject.SetActive(false);
					txt_locked.gameObject.SetActive(false);
					infoLabel.text = TT.green("Unlocked!");
				}
				
				else {
					
					// For a locked car, enableBilling chooses between the buy button and the
					// locked label; with billing on, the info text gains "(Or buy now!)".
					txt_locked.gameObject.SetActive(!enableBilling);
					btn_buy.gameObject.SetActive(enableBilling);
					txt_unlocked.gameObject.SetActive(false);
					txt_bought.gameObject.SetActive(false);
					
					if(enableBilling) {
						infoLabel.text += "\n(Or buy now!)";
					}
				}
			}
				
			// Restarts the turntable ease toward turntableTarg for the new car.
			tweeningTurntable = true;		
			
		}
		
		else
		{
			currentCarID = inCar;
			
			// Outside the garage only the sprite for inCar stays active.
			for(int i = 0; i < carSprites.Count; i++) {
				carSprites[i].gameObject.SetActive(false);
			}
			
			carSprites[inCar].gameObject.SetActive(true);
			
			bool unlocked = Instructor.carUnlocked(currentCarID);
			
			bool boughten = IAB_Manager.CheckPurchase(carStrings[currentCarID]);
			
			buyButtonString.myString = carStrings[currentCarID];
			
			infoLabel.text = Instructor.getErrorForCar(currentCarID);
			
			if(unlocked || boughten)
			{
				btn_play.gameObject.SetActive(true);
			}
			
			else {
				btn_play.gameObject.SetActive(false);
			}
			
			
			// Car 0 shows the unlocked label and returns early, before btn_buy_txt's colour is
			// set.
			if(currentCarID == 0)
			{
				btn_buy.gameObject.SetActive(false);
				txt_bought.gameObject.SetActive(false);
				txt_unlocked.gameObject.SetActive(true);
				return;
			}
			
			
			if(boughten)
			{
				btn_buy.gameObject.SetActive(false);
				txt_unlocked.gameObject.SetActive(false);
				txt_bought.gameObject.SetActive(true);
			}
			
			else if(unlocked) {
				btn_buy.gameObject.SetActive(false);
				txt_unlocked.gameObject.SetActive(true);
				txt_bought.gameObject.SetActive(false);
			}
			
			else {
				btn_buy.gameObject.SetActive(true);
				txt_unlocked.gameObject.SetActive(false);
				txt_bought.gameObject.SetActive(false);
				infoLabel.text += "\n(Or buy now!)";
			}
			
			btn_buy_txt.color = Color.white;
		}
	}

	/// <summary>
	/// Each string check is independent, so a string runs only its own block and unknown strings do
	/// nothing.
	/// </summary>
	public void buttonPressed(string inString)
	{
		Debug.Log("CarDisplay - buttonPressed: "+inString);

		if(inString == "prev" || inString == "next")
		{
			// "next" adds 1, and "prev" adds 1 then subtracts 2; the index then wraps. With 5
			// buttons, "prev" from 0 gives -1 → 4 and "next" from 4 gives 5 → 0.
			int newCarID = currentCarID + 1;
			
			if(inString == "prev") {
				newCarID -= 2;
			}
			
			if(newCarID >= dragButtons.Count)
			{
				newCarID = 0;
			}
			
			if(newCarID < 0)
			{
				newCarID = dragButtons.Count - 1;
			}
			
			setCar(newCarID);
		}

		if(inString == "back_normal")
		{
			// Reloads the vehicle cached in GameManager, not the one being previewed.
			mooPurchase.loadCar(GameManager.cachedVehicleID, false);
		}
		
		if(inString == "playCar")
		{
			Debug.Log("CarDisplay - playCar, playerInGarage: "+GameManager.Instance.playerInGarage);
			if(GameManager.Instance.playerInGarage)
			{
				mooPurchase.loadCar(currentCarID, false);
			}
			else 
			{
				// Outside the garage the active vehicle is destroyed before the selected car
				// loads, and the car panel gives way to the mobile HUD.
				DestroyImmediate(Motorcycle_Controller.self.gameObject);
				panel_cars.gameObject.SetActive(false);
				
				mobile_hud.gameObject.SetActive(true);

				mooPurchase.loadCar(currentCarID, false); 
				mobile_hud.gameObject.SetActive(true);
			}
		}
	}
}
