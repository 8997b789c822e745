/*
 * Runs the level-selection menu. It seeds default progress in PlayerPrefs and fills the panel for
 * the shown level from GameDataReader through DrawUI. Progress is kept per season and series:
 * "_LevelComp" is one past the highest unlocked level, and "_Level" is the level shown. nextLevel,
 * prevLevel and Draw move through these values and redraw. PlayGame hands the shown level's setup
 * to gameplay through PlayerPrefs and loads the scene. A daily-mission countdown runs every frame
 * and is saved on pause and quit as a timestamp plus the remaining seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Greyman;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public GameObject CanvasObject;

	public GameDataReader GameData;

	[Space(10f)]
	[Header("	 LEVEL SELECTION")]
	public Text SEASON;

	public Text SERIES;

	public Text LEVEL;

	public Text OBJECTIVE;

	public Text LEVEL_TIME;

	public Text GOLD;

	public Text CASH;

	public Text XP;

	public Text GUN;

	public Text LEVEL_STATUS;

	public Text DAILY_TIME;

	public Text CONTRACTS;

	public Image STATUS_BAR;

	[Space(20f)]
	public Image GUN_IMG;

	[Space(20f)]
	public Sprite[] GunSprites;

	public Sprite Locked;

	public Sprite Unlocked;

	/// <summary>
	/// These fields are filled by DrawUI from the shown level; PlayGame and EquipAction read them.
	/// </summary>
	public int Chiefs;
	public int Commandors;
	public int Rangers;
	public int Soldiers;
	public float GameTime;
	public string CurrentSeries;
	public string GunTypeNeed;
	public string maintarget;
	public string recommendedGun;

	public string CurrentSeason;

	[Space(20f)]
	public GameObject EquipButton;

	public AudioClip click;

	public GameController GC;

	public GunStoreUICnotroller GS;

	public GameObject LoadingObj;

	public GameObject PrimaryUIObj;

	public GameObject DailyUIObj;

	public GameObject SupportUIObj;

	private UIEffects Effects;

	public MissionsEffects[] AllEffects;

	/// <summary>
	/// Level number currently shown, counted from 1.
	/// </summary>
	private int level = 1;

	private int cash;
	private int gold;
	private int xp;

	private int total_levels;

	public DateTime CurrentTime;
	public DateTime PreviousTime;
	DateTime OldDate;
	DateTime currentDate;

	TimeSpan Difference;

	/// <summary>
	/// Seconds left in the daily-mission countdown; 86400 is one day. canPlayDailyMission is true
	/// while that countdown runs, that is, while the mission is marked Done.
	/// </summary>
	public float dailyMissionRemainingTime;
	public bool canPlayDailyMission;
	public float timer;

	private string message = string.Empty;

	private void Awake()
	{
	}

	/// <summary>
	/// Defaults are written first so every read below finds a key. GameData is looked up before
	/// DrawUI uses it.
	/// </summary>
	private void Start()
	{
		GC = FindObjectOfType<GameController>();
		GS = FindObjectOfType<GunStoreUICnotroller>();
		Effects = FindObjectOfType<UIEffects>();


		// A fresh install gets LevelComp 2, which makes level 1 both the highest unlocked level
		// and the one shown.
		if (!PlayerPrefs.HasKey("GlasgowPrimary_LevelComp")) {
			PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 2);
		}
		if (!PlayerPrefs.HasKey("GlasgowDaily_LevelComp")) {
			PlayerPrefs.SetInt("GlasgowDaily_LevelComp", 2);
		}
		if (!PlayerPrefs.HasKey("GlasgowSupport_LevelComp")) {
			PlayerPrefs.SetInt("GlasgowSupport_LevelComp", 2);
		}

		if (!PlayerPrefs.HasKey("GlasgowPrimary_Level")) {
			PlayerPrefs.SetInt("GlasgowPrimary_Level", 1);
		}
		if (!PlayerPrefs.HasKey("GlasgowDaily_Level")) {
			PlayerPrefs.SetInt("GlasgowDaily_Level", 1);
		}
		if (!PlayerPrefs.HasKey("GlasgowSupport_Level")) {
			PlayerPrefs.SetInt("GlasgowSupport_Level", 1);
		}
		if (!PlayerPrefs.HasKey("GPSeries")) {
			PlayerPrefs.SetString("GPSeries", "Primary");
		}
		if (!PlayerPrefs.HasKey("GPSeason")) {
			PlayerPrefs.SetString("GPSeason", "Glasgow");
		}
		if (!PlayerPrefs.HasKey("DailyMissionTime")) {
			// The timestamp is stored as DateTime.ToBinary text and read back with FromBinary in
			// dailyMissionSetting.
			PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.ToBinary().ToString());
		}
		if (!PlayerPrefs.HasKey("DailyMissionRemainingTime")) {
			PlayerPrefs.SetFloat("DailyMissionRemainingTime", 86400f);
		}
		dailyMissionSetting();
		// Opens on the highest unlocked level of the saved season and series; for example,
		// LevelComp 5 shows level 4.
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
		GameData = FindObjectOfType<GameDataReader>();
		DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
	}



	/// <summary>
	/// Steps forward and wraps when the level reaches LevelComp. For example, with LevelComp 5,
	/// level 4 becomes 5, which equals LevelComp, so it wraps to 1 and locked levels are skipped.
	/// </summary>
	public void nextLevel()
	{
		level++;
		if (level == PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"))
		{
			level = 1;
		}
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
		DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
	}

	/// <summary>
	/// Subscribes before starting the purchase so the handler gets the result.
	/// </summary>
	public void RemeveAds()
	{
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
			AdsManager.Instance.PurchaseProduct("remove_ads");
		}
	}

	/// <summary>
	/// For remove_ads this only sets the ad flag. unlock_all also sets LevelComp 16, unlocking
	/// levels 1 to 15 of the current season and series only, and marks gun_1 to gun_3 owned.
	/// </summary>
	private void Instance_OnItemPurchased(bool _result, string _productID)
	{
		if (_result && _productID == "remove_ads")
		{
			PlayerPrefs.SetString("RemoveAds", "true");
		}
		else if (_result && _productID == "unlock_all")
		{
			PlayerPrefs.SetString("RemoveAds", "true");
			PlayerPrefs.SetString("UnlockAll", "Secessfull");
			PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", 16);
			PlayerPrefs.SetInt("gun_1", 1);
			PlayerPrefs.SetInt("gun_2", 1);
			PlayerPrefs.SetInt("gun_3", 1);
		}
		// Runs on every result, success or not, so each subscription handles exactly one purchase
		// callback.
		AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
	}

	public void UnlockAll()
	{
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
			AdsManager.Instance.PurchaseProduct("unlock_all");
		}
	}

	/// <summary>
	/// Steps back and wraps from level 1 to the highest unlocked level; for example, with LevelComp
	/// 5, level 1 goes to 4.
	/// </summary>
	public void prevLevel()
	{
		level--;
		if (level < 1)
		{
			level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
		}
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
		DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
	}

	/// <summary>
	/// Switches the saved series, jumps to its highest unlocked level and saves that as the shown
	/// level.
	/// </summary>
	public void Draw(string series)
	{
		PlayerPrefs.SetString("GPSeries", series);
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1;
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
		print("Season : " + PlayerPrefs.GetString("GPSeason"));
		print("Series : " + series);
		print("Level : " + level);
		DrawUI(PlayerPrefs.GetString("GPSeason"), series, level);
	}

	/// <summary>
	/// A locked level gets a popup instead. The check reads the label that DrawUI wrote, so DrawUI
	/// must already have run for the shown level.
	/// </summary>
	public void PlayGame()
	{
		if (PlayerPrefs.GetString("Sounds").Equals("True"))
		{
			GetComponent<AudioSource>().PlayOneShot(click);
		}
		if (LEVEL_STATUS.text.Equals("Locked"))
		{
			GC = FindObjectOfType<GameController>();
			GameObject popup = Instantiate(GC.popup);
			popup.GetComponent<PopUp>().setPopUp("Locked", "Can't go way!", "OK", "ok");
			popup.transform.SetParent(GC.transform, false);
			return;
		}
		// These keys carry the chosen level's enemy counts, target and time to the gameplay scene.
		PlayerPrefs.SetInt("GPChiefs", Chiefs);
		PlayerPrefs.SetInt("GPCommandors", Commandors);
		PlayerPrefs.SetInt("GPRangers", Rangers);
		PlayerPrefs.SetInt("GPSoldiers", Soldiers);
		PlayerPrefs.SetString("GPTarget", maintarget);
		PlayerPrefs.SetFloat("GPTime", GameTime);

		// The cash and gold saved here already include the 25% bonus added in DrawUI.
		PlayerPrefs.SetInt("CashReward", cash);
		PlayerPrefs.SetInt("GoldReward", gold);
		PlayerPrefs.SetInt("XpReward", xp);

		if (AdsManager.Instance)
		{
			AdsManager.Instance.HideBanner();
		}
		GameObject loading = Instantiate(LoadingObj);
		loading.GetComponent<Loading>().levelName("ModernArmySniper");
		loading.transform.SetParent(GC.transform, false);
		// Adds the time spent since this scene loaded to an accumulated Timer total.
		PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
	}

	/// <summary>
	/// Opens the gun store on the gun type and model the shown level asks for.
	/// </summary>
	public void EquipAction()
	{
		GC.OpenMenu("GunStore");
		GS.getDataForGun(GunTypeNeed,recommendedGun);
	}

	/// <summary>
	/// When the mission is Done, the remaining time is the saved remainder minus the seconds since
	/// the saved timestamp; for example, 86400 saved with 3600 elapsed leaves 82800. When it is
	/// NotDone, the countdown stops and the saved remainder resets to a full day.
	/// </summary>
	void dailyMissionSetting()
	{
		if(GameConstants.getDailyMission() == "Done")
		{
			currentDate = System.DateTime.Now;
			DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DailyMissionTime")));
			Difference = currentDate.Subtract(oldDate);
			dailyMissionRemainingTime = PlayerPrefs.GetFloat("DailyMissionRemainingTime") - Convert.ToSingle(Difference.TotalSeconds);
			canPlayDailyMission = true;
		}else if (GameConstants.getDailyMission() == "NotDone")
		{
			canPlayDailyMission = false;
			dailyMissionRemainingTime = 0;
			PlayerPrefs.SetFloat("DailyMissionRemainingTime", 86400f);
			TimeSpan t = TimeSpan.FromSeconds(dailyMissionRemainingTime);
			// Remaining time is zero here, so the label reads 00h:00m:00s.
			DAILY_TIME.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s",t.Hours,t.Minutes,t.Seconds);
		}
		print(GameConstants.getDailyMission() + " Hello");
	}
	/// <summary>
	/// Saving the current time together with the remainder lets the next dailyMissionSetting
	/// subtract the time spent away.
	/// </summary>
	void OnApplicationQuit()
	{
		if(GameConstants.getDailyMission() == "Done")
		{
			PlayerPrefs.SetString("DailyMissionTime",System.DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetFloat("DailyMissionRemainingTime", dailyMissionRemainingTime);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			if (GameConstants.getDailyMission() == "Done")
			{
				PlayerPrefs.SetString("DailyMissionTime", System.DateTime.Now.ToBinary().ToString());
				PlayerPrefs.SetFloat("DailyMissionRemainingTime", dailyMissionRemainingTime);
			}
		}
		else
		{
			// On resume, the countdown is recomputed from the saved values so time spent in the
			// background counts.
			if(GameConstants.getDailyMission() == "Done")
				dailyMissionSetting();
		}

	}

	void Update()
	{
		
		// Counts down in frame time. Once the count goes below zero the mission is set to NotDone,
		// which stops the countdown and zeroes the remainder before the label is written.
		if(canPlayDailyMission)
		{
			dailyMissionRemainingTime -= Time.deltaTime;
			if(dailyMissionRemainingTime < 0)
			{
				GameConstants.setDailyMission("NotDone");
				dailyMissionSetting();
			}
			TimeSpan t = TimeSpan.FromSeconds(dailyMissionRemainingTime);
			DAILY_TIME.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s",t.Hours,t.Minutes,t.Seconds);
		}
	}

	/// <summary>
	/// Types the objective one character every 0.01 s after a 0.2 s pause. DrawUI stops any earlier
	/// run first, so two messages never mix.
	/// </summary>
	IEnumerator TypeMessage(string msg)
	{
		yield return new WaitForSeconds(0.2f);

		message = string.Empty;

		OBJECTIVE.text = string.Empty;

		for (int i = 0; i < msg.Length; i++)
		{
			message += msg[i];

			OBJECTIVE.text = message;

			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Finds the level by season name, series name and levelNo, then fills every label and field
	/// from it. If nothing matches, the UI and fields keep their previous values.
	/// </summary>
	public void DrawUI(string seasonName, string seriesName, int levelNumber)
	{
		for (int i = 0; i < GameData.AllSeason.Count; i++)
		{
			if (GameData.AllSeason[i].Name.Equals(seasonName))
			{
				for (int j = 0; j < GameData.AllSeason[i].listOfSeries.Count; j++)
				{
					if (GameData.AllSeason[i].listOfSeries[j].Name.Equals(seriesName))
					{
						for (int k = 0; k < GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count; k++)
						{
							if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo == levelNumber)
							{
								LEVEL.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo.ToString() + "/" + GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count.ToString();
								StopAllCoroutines();
								StartCoroutine(TypeMessage(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Objective.ToString()));
								total_levels = GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
								// Shows only the panel for the matched series; any other series
								// name leaves the panels as they were.
								if (seriesName == "Primary")
								{
									PrimaryUIObj.SetActive(true);
									DailyUIObj.SetActive(false);
									SupportUIObj.SetActive(false);
								}
								else if (seriesName == "Daily")
								{
									PrimaryUIObj.SetActive(false);
									DailyUIObj.SetActive(true);
									SupportUIObj.SetActive(false);
								}
								else if (seriesName == "Support")
								{
									PrimaryUIObj.SetActive(false);
									DailyUIObj.SetActive(false);
									SupportUIObj.SetActive(true);
									CONTRACTS.text = GameConstants.getGameContracts().ToString();
								}
								// minutes is whole minutes, shown within the hour, and seconds the
								// leftover; e.g. 150 s shows 00:02:30 and 3750 s 01:02:30.
								int minutes = Mathf.FloorToInt(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime / 60f);
								int hours = Mathf.FloorToInt(minutes / 60f);
								int seconds = Mathf.FloorToInt(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime - minutes * 60);
								// Each of the three fields is padded to two digits.
								LEVEL_TIME.text = string.Format("{00:00}:{01:00}:{02:00}", hours, minutes % 60, seconds);
								GameTime = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime;
								 cash = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward;
								 gold = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward;

								// Adds a 25% bonus rounded down; for example, 150 becomes 150 + 37
								// = 187.
								cash += Mathf.FloorToInt(cash * 0.25f);
								gold += Mathf.FloorToInt(gold * 0.25f);

								GOLD.text = gold.ToString();
								CASH.text = cash.ToString();
								XP.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp.ToString();
								xp = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp;
								GUN.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;
								recommendedGun = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;
								// The image changes only when a sprite is named after the level's
								// gun; otherwise it keeps its previous sprite.
								foreach (Sprite sprite in GunSprites)
								{
									if (sprite.name == GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun)
									{
										GUN_IMG.sprite = sprite;
										recommendedGun = sprite.name;
									}
								}
								Commandors = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Commandors;
								Soldiers = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Soldiers;
								Chiefs = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Chiefs;
								Rangers = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Rangers;
								maintarget = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].MainTarget;
								GunTypeNeed = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GunType;
								SEASON.text = seasonName;
								SERIES.text = seriesName;
								CurrentSeason = seasonName;
								CurrentSeries = seriesName;
								// Levels below LevelComp can be played; for example, LevelComp 5
								// unlocks 1 to 4. The bar fills as levelNo over the series size,
								// so level 4 of 16 fills 0.25.
								if (levelNumber < PlayerPrefs.GetInt(seasonName + seriesName + "_LevelComp"))
								{
									LEVEL_STATUS.text = " ";
									STATUS_BAR.fillAmount = (float)GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo / GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
								}
								else
								{
									LEVEL_STATUS.text = "Locked";
									LEVEL_STATUS.color = Color.red;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// One named entry in AllEffects, pairing a selector object with a rounder object.
	/// </summary>
	[Serializable]
	public class MissionsEffects
	{
		public string name;

		public GameObject Selector;

		public GameObject Rounder;
	}
}
