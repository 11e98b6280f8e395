/*
 * Tracks a stunt combo and shows it as text. The add methods count discrete tricks and add 100
 * each to the running score through insertStunt. stuntRegister and stuntFinish handle a named
 * timed stunt, whose name joins runningString and whose time joins the score when it finishes.
 * While a combo runs, Update eases the label's scale and alpha, rebuilds its text from
 * getFullString, and calls comboFinish after 2.28 s with no new stunt.
 */
using UnityEngine;

public class Combo_Handler : MonoBehaviour
{
	public static Combo_Handler Instance;
	
	public UILabel bonusNumber;
	public UILabel bonusText;
	public UILabel bonusCombo;
	
	public UITweener bonusNumberTween;
	public UITweener bonusTextTween;
	public UITweener bonusComboTween;
	
	bool comboRunning;
	bool stuntRunning;
	
	float targScore;
	float followScore;
	
	float lastStuntScore;		//most recently received stunt score.
	float runningStuntScore;	//stacked up stunts that are finished.
	
	string runningString = string.Empty;
	string currentString = string.Empty;
	
	float targScale = 1;
	float outScale = 1.24f;

	float targAlpha = 1;
	float outAlpha = 1;
	
	float timeSinceLastStunt;
	
	/// <summary>
	/// Only the first instance to wake becomes Instance; later ones leave it unchanged.
	/// </summary>
	void Awake () 
	{
		if(!Instance)
		Instance = this;
	}
	
	int leftRolls;
	int rightRolls;
	int frontFlips;
	int backFlips;
	int numBoosts;
	int numHits;
	/// <summary>
	/// Counts distinct kinds of trick: each add method except addHit bumps it only on the first
	/// trick of its kind.
	/// </summary>
	int numItems;
	
	public void addLeftRoll() 
	{	
		if(leftRolls == 0) {
			numItems ++;
		}
		
		leftRolls ++;
		insertStunt();
	}
	
	public void addRightRoll() 
	{	
		if(rightRolls == 0) {
			numItems ++;
		}
		
		rightRolls ++;
		insertStunt();
	}

	public void addFrontFlip() 
	{	
		if(frontFlips == 0) {
			numItems ++;
		}
		
		frontFlips ++; 
		insertStunt();
	} 
	
	public void addBackFlip() 
	{	
		if(backFlips == 0) {
			numItems ++;
		}
		
		backFlips ++;
		insertStunt();
	}
	
	public void addBoost() 
	{	
		if(numBoosts == 0) {
			numItems ++;
		}
		numBoosts ++; 
		insertStunt();
	}
	
	public void addHit() 
	{
		numHits ++;
		insertStunt();
	}
	
	void scaleUp() {
		targScale = 1.0f;
		outScale = 1.6f;
	}
	
	void alphaUp() {
		 targAlpha = 0;
		 outAlpha = 1;
	}
	
	/// <summary>
	/// Each discrete trick is worth 100 and resets the idle timer; a new combo zeroes the score
	/// first, so a backflip then two left rolls total 300.
	/// </summary>
	void insertStunt() {

		timeSinceLastStunt = 0;
		stuntRunning = true;
		if(!comboRunning) {
			runningStuntScore = 0;
		}
		comboRunning = true;
		
		runningStuntScore += 100;
		
		scaleUp();
		alphaUp();
	}

	/// <summary>
	/// While a stunt is already running, this only replaces the name and score, so numItems counts
	/// each stunt once; stuntTime becomes the stunt's pending score.
	/// </summary>
	public void stuntRegister(string stuntName, float stuntTime = 0.0f) 
	{
		if(!comboRunning) {
			runningStuntScore = 0;
			numItems = 0;
		}
		
		if(!stuntRunning) {
			scaleUp();
			lastStuntScore = 0;
			
			numItems ++;
		}
		
		alphaUp();
		
		currentString = stuntName;
		lastStuntScore = stuntTime;
		
		timeSinceLastStunt = 0;
		
		stuntRunning = true;
		comboRunning = true;
	}
	
	public bool isComboRunning {
		get {
			return comboRunning;
		}
	}

	/// <summary>
	/// Parts appear in a fixed order, each with a separator only when text already precedes it: one
	/// backflip and two left rolls give "Backflip x 1 c Left Roll x 2".
	/// </summary>
	public string getFullString()
	{
		string fullString = string.Empty;
		
		if(backFlips > 0) {
			fullString += "Backflip x "+ backFlips;
		}
		
		if(frontFlips > 0) {
			fullString += (fullString != string.Empty ? " b " : string.Empty) + "FrontFlip x " + frontFlips ;
		}
		
		if(leftRolls > 0) {
			fullString += (fullString != string.Empty ? " c " : string.Empty) + "Left Roll x "+ leftRolls;
		}
		
		if(rightRolls > 0) {
			fullString += (fullString != string.Empty ? " d " : string.Empty) + "Right Roll x "+ rightRolls;
		}
		
		if(numBoosts > 0) {
			fullString += (fullString != string.Empty ? " e " : string.Empty) + "Boost x " + numBoosts;
		}
		
		if(numHits > 0) {
			fullString += (fullString != string.Empty ? " f " : string.Empty) + "Smash x "+ numHits;
		}
		
		if(runningString != string.Empty) {
			fullString += (fullString != string.Empty ? " g " : string.Empty) + runningString ;
		}
		
		fullString += (fullString != string.Empty && currentString != string.Empty ? " h " : string.Empty) + TT.blue(currentString);
		
		return fullString;
	}
	
	
	public void stuntFinish() 
	{	
		stuntRunning = false;
		
		// Commits the current stunt: its name is appended to runningString and its pending score
		// is added to runningStuntScore.
		runningString += (runningString != string.Empty ? " y " : string.Empty) + currentString; 
		currentString = string.Empty;
		
		runningStuntScore += lastStuntScore;
		lastStuntScore = 0;
		targScore = 0;
		followScore = 0;
	}
	
	/// <summary>
	/// Clears the counters but not the strings or runningStuntScore; Update's else branch clears
	/// the strings, and the next stunt zeroes the score.
	/// </summary>
	public void comboFinish()
	{	
		comboRunning = false;
		
		timeSinceLastStunt = 0;
		
		frontFlips = 0;
		backFlips = 0;
		leftRolls = 0;
		rightRolls = 0;
		numBoosts = 0;
		numHits = 0;
		numItems = 0;
		
		targScore = 0;
		followScore = 0;
	}
	
	public void Update () 
	{
		const float stuntTimeUp = 2.28f;
		
		if(comboRunning)
		{
			// Scale eases toward 1 at 0.4 per second: 1.6 becomes 1.5952 in a 0.02 s frame; alpha
			// fades from 1 toward 0 at 0.1248 per second.
			outScale += 	(targScale - outScale) * Time.deltaTime * 0.4f;
			outAlpha += 	(targAlpha - outAlpha) * Time.deltaTime * 0.1248f;

			
			bonusText.transform.localScale = Vector3.one * outScale;
			
			timeSinceLastStunt += Time.deltaTime;
			
			// Ends the combo once 2.28 s pass with no new stunt, since every stunt resets
			// timeSinceLastStunt.
			if(timeSinceLastStunt > stuntTimeUp)
			{
				timeSinceLastStunt = 0;
				comboFinish();
			}
			
			bonusText.text = getFullString();
			bonusText.alpha = outAlpha;
		}
		
		else {
			bonusText.text = string.Empty;
			currentString = string.Empty;
			runningString = string.Empty;
		}

		targScore = lastStuntScore;
		followScore += 	(targScore - followScore) * Time.deltaTime * 1.24f;
		
		// bonusNumber changes only when both scores are positive; otherwise it keeps its last
		// text.
		if(runningStuntScore > 0 && lastStuntScore > 0)
		bonusNumber.text = runningStuntScore.ToString("F2") + " + " + lastStuntScore.ToString("F2");
	}
	
	public void submitComboScore()
	{
		
	}
	
	public void clearBonusNumber()
	{
		
	}
	
	public void clearBonusText()
	{
		
	}
	
	public void clearBonusCombo()
	{

	}
	
	public void healthReceiver(float health) {
		GameManager.Instance.updateHealth(health);
	}
	
	private int calculateReward(string stuntName, float stuntTime)
	{
		return 0;
	}
}
