/*
 * Picks the current season and applies a change of season to the brick material, clouds, trees,
 * background colour and music. Start builds the unlocked seasons from a stored digit sequence and
 * the number of unlocked characters, then sets the first season. Later changes come from
 * OnAddEnemy after a random number of enemies: clouds, trees and the brick texture switch at once,
 * while the background colour and music wait until the hero is within 15 units of the last enemy
 * recorded at the change. Update also moves the brick blend band with the hero while playing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SeasonController : MonoBehaviour {

	/// <summary>
	/// Remaining z distance to the recorded last enemy at which the background colour and music
	/// switch.
	/// </summary>
	const float HeroDzToChangeBgColor = 15;
	const int MinChangeSeasonBrickValue = 60;
	const int MaxChangeSeasonBrickValue = 80;
	/// <summary>
	/// PlayerPrefs key for the unlock order, a four-digit string of Season values beginning with 1.
	/// </summary>
	const string PrefKeyUnlockSeason = "UnlockSeasonSeqs";

	public Material brickMat;
	public SeasonData[] seasonDataArray;

	private Season currentSeason;
	private Season oldSeason;
	private CloudController cloudController;
	private TreesController treeController;
	private AudioController audioCtrl;
	private ColorBackground colorBackground;
	private bool isChangeBgColorPending;
	/// <summary>
	/// Set by ChangeSeason to the last enemy's z minus the hero's z, then reduced by HeroDz each
	/// playing frame.
	/// </summary>
	private float heroDzToLastOldBrick;
	private float changeSeasonCounter;
	private int changeSeasonBrickValue;
	private List<Season> unlockedSeasons;

	void Start () {
		currentSeason = Season.Invalid;

		//Get controllers
		cloudController = GetComponent<CloudController>();
		treeController = GetComponent<TreesController>();
		colorBackground = Camera.main.GetComponent<ColorBackground> ();
		audioCtrl = GameObject.Find("Audio").GetComponent<AudioController>();

		unlockedSeasons = new List<Season>();
		Season seasonToChange = Season.Invalid;
		int unlockedCharNumber = Array.FindAll(Characters.characters, cc => cc.unlocked == true).Length;
		if (!PlayerPrefs.HasKey (PrefKeyUnlockSeason)) {
			// A fixed 1 is followed by 2, 3 and 4 in shuffled order, e.g. "1342"; it is saved
			// once, so the order is the same on later runs.
			int[] remainSeasons = MathUtils.Shuffle (new[] {2, 3, 4});
			string seasonSeqs = "1" + remainSeasons[0] + remainSeasons[1] + remainSeasons[2];
			PlayerPrefs.SetString (PrefKeyUnlockSeason, seasonSeqs);
		}
		string unlockedSeasonsStr = PlayerPrefs.GetString (PrefKeyUnlockSeason);
		// One season per unlocked character, capped at four; with 2 characters and "1342" the list
		// holds seasons 1 and 3.
		for (int i = 0; i < Mathf.Min (unlockedCharNumber, 4); i++) {
			// Each character is turned into a string, parsed, and cast to Season.
			Season season = (Season) (int.Parse(unlockedSeasonsStr [i] + ""));
			unlockedSeasons.Add (season);
		}

		//Check if a new hero is unlocked 
		if (TimeCtrl.UnlockNewChar) {
			// A newly unlocked character starts the run in the last unlocked season; the flag is
			// cleared only while fewer than 5 characters are unlocked.
			if (unlockedCharNumber < 5) {
				TimeCtrl.UnlockNewChar = false;
				seasonToChange = unlockedSeasons [unlockedSeasons.Count-1];
				Debug.Log ("New Season Unlocked : " + seasonToChange);
			}
		}
		// currentSeason is Invalid here, so ChangeSeason takes its first-season branch; an Invalid
		// argument picks a random unlocked season.
		ChangeSeason (seasonToChange);
	}
		
	void Update() {
		if (BattleController.Instance.GetState () == BattleController.State.PLAYING) {
			//When hero gets close to the next season, we need to change the background color
			if (isChangeBgColorPending) {
				// Example: 40 units left and HeroDz 0.5 reach below 15 after 51 playing frames.
				heroDzToLastOldBrick -= BattleController.Instance.HeroDz;
				if (heroDzToLastOldBrick < HeroDzToChangeBgColor) {
					ChangeBgColor ();
					isChangeBgColorPending = false;
				}
			}

			float heroDz = BattleController.Instance.HeroDz;
			// Both ends shift by the same HeroDz, so the band keeps its width and follows the
			// hero's movement.
			float oldStart = brickMat.GetFloat ("_ZBlendStart");
			float oldEnd = brickMat.GetFloat ("_ZBlendEnd");
			brickMat.SetFloat ("_ZBlendStart", oldStart - heroDz);
			brickMat.SetFloat ("_ZBlendEnd", oldEnd - heroDz);
		}
	}

	//
	// ----------- Private Methods -----------
	//

	private Color GetBgColor(Season season) {
		// Takes the first SeasonData entry whose season matches.
		return Array.Find (seasonDataArray, ss => ss.season == season).bgColor;
	}

	private void ChangeBgColor() {
		// currentSeason already holds the new season, set by ChangeSeason when the change began.
		Color bgColor = GetBgColor (currentSeason);
		colorBackground.ChangeColor (bgColor);
		cloudController.OnStartChangeBackgroundColor ();
		audioCtrl.OnChangeBgColor (currentSeason);
	}

	private void ChangeSeason(Season toSeason = Season.Invalid) {
		oldSeason = currentSeason;
		if (currentSeason == Season.Invalid) {
			// An Invalid toSeason means pick a random unlocked season.
			currentSeason = (toSeason == Season.Invalid) ? MathUtils.GetRandomItem<Season> (unlockedSeasons) : toSeason;
			Color bgColor = GetBgColor (currentSeason);
			colorBackground.SetStartColor (bgColor);
			isChangeBgColorPending = false;
			audioCtrl.StartSeason (currentSeason);
		} else {
			// The current season is removed when another exists, so a random pick never repeats
			// it; with one unlocked season it repeats.
			List<Season> newSeasons = new List<Season> ();
			for (int i = 0; i < unlockedSeasons.Count; i++) {
				newSeasons.Add (unlockedSeasons [i]);
			}
			if (newSeasons.Count > 1) {
				newSeasons.Remove (currentSeason);
			}
			currentSeason = (toSeason == Season.Invalid) ? MathUtils.GetRandomItem<Season> (newSeasons) : toSeason;
			isChangeBgColorPending = true;
			// Without a recorded distance Update's countdown would start from a stale value.
			heroDzToLastOldBrick = BattleController.Instance.LastEnemyPosZ - BattleController.Instance.HeroPosZ;
		}
		Color cloudColor = Array.Find (seasonDataArray, ss => ss.season == currentSeason).cloudColor;
		cloudController.ChangeSeason (cloudColor);
		treeController.ChangeSeason (currentSeason);
		OnSeasonChanged (oldSeason, currentSeason);
		// The int Range excludes the maximum, so the value is 60 to 79.
		changeSeasonBrickValue = UnityEngine.Random.Range (MinChangeSeasonBrickValue, MaxChangeSeasonBrickValue);
	}

	//
	// ----------- Public Methods -----------
	//

	public void OnSeasonChanged(Season oldSeason, Season season) {
		Texture oldBrickTex = brickMat.GetTexture ("_BlendTex");
		Texture brickTexture = Array.Find (seasonDataArray, ss => ss.season == season).brickTexture;
		brickMat.SetTexture ("_BlendTex", brickTexture);
		//Setup the Blend texture in Start()
		if (oldSeason == Season.Invalid) {
			brickMat.SetFloat ("_ZBlendStart", -7);
			brickMat.SetFloat ("_ZBlendEnd", 0);
		//Corresponding with the drawn brick chunk
		} else {
			// The outgoing texture becomes the main one, and the band is re-centred on the last
			// enemy with its width kept: start -7, end 0 and LastEnemyPosZ 40 give 36.5 to 43.5.
			brickMat.SetTexture ("_MainTex", oldBrickTex);
			float oldStart = brickMat.GetFloat ("_ZBlendStart");
			float oldEnd = brickMat.GetFloat ("_ZBlendEnd");
			brickMat.SetFloat ("_ZBlendStart", BattleController.Instance.LastEnemyPosZ - (oldEnd - oldStart) / 2);
			brickMat.SetFloat ("_ZBlendEnd", BattleController.Instance.LastEnemyPosZ + (oldEnd - oldStart) / 2);
		}
	}

	public void OnAddEnemy() {
		// The pre-increment makes the change fire on the call after the counter passes the value,
		// e.g. the 61st enemy for 60.
		if (++changeSeasonCounter > changeSeasonBrickValue) {
			changeSeasonCounter = 0;
			ChangeSeason ();
		}
	}

	public Season GetCurrentSeason() {
		return this.currentSeason;
	}

}
