/*
 * Scores collected items by type string into GlobalVars and keeps a time-limited score multiplier.
 * Each scoring pickup first raises the multiplier, then adds its points times the raised
 * multiplier to its own score and to "score"; a shield only forwards a message. The multiplier
 * lives in GlobalVars "multiplier", and Update drops it to 1 once the window since the last pickup
 * ends.
 */
using UnityEngine;

[RequireComponent(typeof(Collector))]
public class PlayerCollector : GameScript {
	
	private static string COKE_CAP_TYPE = "coke_cap";
	private static string PEARL_TYPE = "pearl";
	private static string SAND_DOLLAR_TYPE = "sand_dollar";
	private static string SHIELD_TYPE = "shield";
	private static string STARFISH_TYPE = "starfish";

	public int SandDollarMultiplier = 0;
	public int CokeCapMultiplier = 0;

	/// <summary>
	/// Local copy of GlobalVars "multiplier"; Update and IncreaseMultiplier reload it from there.
	/// </summary>
	private int curMultiplier = 1;

	private float multiplierStartTime = 0.0f;

	public int CokeCapPoints = 0;
	public int PearlPoints = 0;
	public int SandDollarPoints = 0;
	public int StarfishPoints = 0;

	public int StarfishMultiplier = 1;
	public int PearlMultiplier = 2;

	public float multiplierResetTime = 2.0f;
	public float cokeCapResetTime = 6.0f;

	void Start () {
		
	}
	
	void OnPlayerCollectItem(string type) {
		if (type == COKE_CAP_TYPE) {
			gameObject.SendMessage("OnCokeCapCollected", SendMessageOptions.DontRequireReceiver);
			
			IncreaseMultiplier(CokeCapMultiplier);
			// Runs after IncreaseMultiplier and moves the start time into the future, so with the
			// defaults the multiplier lasts 2 + 6 = 8 seconds after a cap.
			IncreaseResetTime(cokeCapResetTime);
			
			GlobalVars.SetVariable("gotCokeCap", true);
			// If currentLevel held "lvl3", this would set "lvl3CokeCap"; the achievement is
			// granted once all six level flags below are true.
			GlobalVars.SetVariable((string)GlobalVars.GetVariable("currentLevel") + "CokeCap", true);
			
			if ((bool)GlobalVars.GetVariable("lvl1CokeCap") && (bool)GlobalVars.GetVariable("lvl2CokeCap") &&
			    (bool)GlobalVars.GetVariable("lvl3CokeCap") && (bool)GlobalVars.GetVariable("lvl4CokeCap") &&
			    (bool)GlobalVars.GetVariable("lvl5CokeCap") && (bool)GlobalVars.GetVariable("lvl6CokeCap")) {
				AchievementManager.GrantAchievement(AchievementTypes.AWARD_6);
			}
			
			int currentScore = (int)GlobalVars.GetVariable("cokeCapScore");
			// Points use the multiplier already raised by this pickup: CokeCapPoints 10 with
			// curMultiplier 3 would add 30 here and 30 to "score".
			currentScore += CokeCapPoints * curMultiplier;
			GlobalVars.SetVariable("cokeCapScore", currentScore);
			
			int totalScore = (int)GlobalVars.GetVariable("score");
			totalScore += CokeCapPoints * curMultiplier;
			GlobalVars.SetVariable("score", totalScore);
			
		} else if (type == PEARL_TYPE) {
			IncreaseMultiplier(PearlMultiplier);
			
			int pearlCount = (int)GlobalVars.GetVariable("pearlCount");
			pearlCount++;
			GlobalVars.SetVariable("pearlCount", pearlCount);
			
			int currentScore = (int)GlobalVars.GetVariable("pearlScore");
			currentScore += PearlPoints * curMultiplier;
			GlobalVars.SetVariable("pearlScore", currentScore);
			
			int totalScore = (int)GlobalVars.GetVariable("score");
			totalScore += PearlPoints * curMultiplier;
			GlobalVars.SetVariable("score", totalScore);
			
		} else if (type == SAND_DOLLAR_TYPE) {
			IncreaseMultiplier(SandDollarMultiplier);
			
			int sandDollarCount = (int)GlobalVars.GetVariable("sandDollarCount");
			sandDollarCount++;
			GlobalVars.SetVariable("sandDollarCount", sandDollarCount);
			
			int currentScore = (int)GlobalVars.GetVariable("sandDollarScore");
			currentScore += SandDollarPoints * curMultiplier;
			GlobalVars.SetVariable("sandDollarScore", currentScore);
			
			int totalScore = (int)GlobalVars.GetVariable("score");
			totalScore += SandDollarPoints * curMultiplier;
			GlobalVars.SetVariable("score", totalScore);
			
		} else if (type == SHIELD_TYPE) {
			SendMessage("OnCollectShieldItem", SendMessageOptions.DontRequireReceiver);
			
		} else if (type == STARFISH_TYPE) {
			IncreaseMultiplier(StarfishMultiplier);
			
			int starfishCount = (int)GlobalVars.GetVariable("starfishCount");
			starfishCount++;
			GlobalVars.SetVariable("starfishCount", starfishCount);
			
			int currentScore = (int)GlobalVars.GetVariable("starfishScore");
			currentScore += StarfishPoints * curMultiplier;
			GlobalVars.SetVariable("starfishScore", currentScore);
			
			int totalScore = (int)GlobalVars.GetVariable("score");
			totalScore += StarfishPoints * curMultiplier;
			GlobalVars.SetVariable("score", totalScore);
		}
	}

	void IncreaseMultiplier(int incAmount) {
		multiplierStartTime = Time.time;

		// From 1 the multiplier jumps to incAmount instead of adding, so pearls (2) go 1, 2, 4, 6;
		// starfish's default 1 keeps a multiplier of 1 at 1, and a zero amount only restarts the
		// timer.
		if (incAmount != 0) {
			if (curMultiplier == 1 ) {
				curMultiplier = incAmount;
			} else {
				curMultiplier += incAmount;
			}
	
			GlobalVars.SetVariable("multiplier", curMultiplier);

			// Granted on each raise that ends at 200 or more.
			if (curMultiplier >= 200) {
				AchievementManager.GrantAchievement(AchievementTypes.AWARD_10);
			}
		
			// Reads the stored value back so the field matches GlobalVars.
			curMultiplier = (int)GlobalVars.GetVariable("multiplier");
		}
	}

	void IncreaseResetTime(float incAmount) {

		multiplierStartTime = Time.time;
		multiplierStartTime += incAmount;

	}

	void Update() {
		// Once multiplierResetTime passes after the start time, the stored multiplier and the field
		// drop to 1.
		curMultiplier = (int)GlobalVars.GetVariable("multiplier");
		// Pickup at t=10 with a reset time of 2 leaves the multiplier up until t=12, when it
		// returns to 1.
		if (curMultiplier != 1 && multiplierStartTime + multiplierResetTime <= Time.time) {
			GlobalVars.SetVariable("multiplier", curMultiplier = 1);
		}

	}

	public bool Reset() {
		GlobalVars.SetVariable("gotCokeCap", false);
		// Keys off the current currentLevel, so only that level's cap flag is cleared.
		GlobalVars.SetVariable((string)GlobalVars.GetVariable("currentLevel") + "CokeCap", false);
		GlobalVars.SetVariable("cokeCapScore", 0);
		GlobalVars.SetVariable("pearlCount", 0);
		GlobalVars.SetVariable("pearlScore", 0);
		GlobalVars.SetVariable("sandDollarCount", 0);
		GlobalVars.SetVariable("sandDollarScore", 0);
		GlobalVars.SetVariable("starfishCount", 0);
		GlobalVars.SetVariable("starfishScore", 0);
		GlobalVars.SetVariable("score", 0);
		GlobalVars.SetVariable("multiplier", curMultiplier = 1);
		
		multiplierStartTime = Time.time;
		return true;
	}
}
