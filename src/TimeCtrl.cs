using UnityEngine;
using System;

// Encapsulate different time operation together 
public class TimeCtrl : MonoBehaviour 
{
	public enum GiftType
	{
		Empty,
		TimeCounter,
		PlayCounter,
	}

	const string LastGiftTimeKey = "LastGiftTimeKey";

	public const long GiftTimeSeconds = 24*3600;
	public const int HippoSpinCost = 100;
	public const int GiftPlayCount = 15; // 15 play time one gift

	const int TimeCounterBonusCoinMin = 75;
	const int TimeCounterBonusCoinMax = 135;

	const int PlayCounterBonusCoinMin = 14;
	const int PlayCounterBonusCoinMax = 19;

	// unlock flag
	private static bool unlockNewChar = false;
	private static bool isStartBattleFromTutor = false;
	private static GiftType currentGiftType; // the gift is be picked

	static int bonusCoin = 0;

	#region public method...
	public static void OnGameStart()
	{
	}
		
	/// <summary>
	/// Checks the gift.
	/// </summary>
	/// <returns><c>true</c>, if gift was checked, <c>false</c> otherwise.</returns>
	public static bool CheckGift()
	{
		bool hasGift = false;
		// Always reset here, so ConsumeGift only pays for the type found by the latest check.
		currentGiftType = GiftType.Empty;

		// see if gift by time
		if(!PlayerPrefs.HasKey(LastGiftTimeKey))
		{
			hasGift = true;
		}
		else
		{
			// Stored value is DateTime ticks as a string; a non-numeric value makes long.Parse
			// throw.
			long lastGiftTicks = long.Parse(PlayerPrefs.GetString(LastGiftTimeKey));

			long curTicks = DateTime.Now.Ticks;
			TimeSpan offsetTime = TimeSpan.FromTicks(curTicks - lastGiftTicks);
            
			if(offsetTime.TotalSeconds > GiftTimeSeconds)
			{
				hasGift = true;
			}
		}

		if(hasGift)
		{
			currentGiftType = GiftType.TimeCounter;
		}
		else // check if gift by play counter
		{
			// Needs strictly more than 15 plays, so 16 or more.
			if(Settings.GetGiftPlayCounter() > GiftPlayCount)
			{
				hasGift = true;
				currentGiftType = GiftType.PlayCounter;
			}
		}
		
		return hasGift;
	}

	public static int ConsumeGift()
	{
		// The static bonusCoin is not set here.
		int coins = 0;

		if(currentGiftType == GiftType.TimeCounter)
		{
			PlayerPrefs.SetString(LastGiftTimeKey, DateTime.Now.Ticks.ToString());
			// Random.Range with ints excludes its max, hence the + 1: 75 to 135 coins here, 14 to 19
			// below.
			coins = UnityEngine.Random.Range(TimeCounterBonusCoinMin, TimeCounterBonusCoinMax + 1);
		}
		else if(currentGiftType == GiftType.PlayCounter)
		{
			Settings.SetGiftPlayCounter(0);
			coins = UnityEngine.Random.Range(PlayCounterBonusCoinMin, PlayCounterBonusCoinMax + 1);
		}

		return coins;
	}

	/// <summary>
	/// gettime to next gift
	/// </summary>
	/// <returns>time to next gift. return -1 if no time gift was taken before</returns>
	public static long TimeToNextGift()
	{
		// make sure a time gift was taken before
		if(PlayerPrefs.HasKey(LastGiftTimeKey))
		{
            long lastGiftTicks = long.Parse(PlayerPrefs.GetString(LastGiftTimeKey));
			long curTicks = DateTime.Now.Ticks;
			TimeSpan offsetTime = TimeSpan.FromTicks(curTicks - lastGiftTicks);

			// Negative once the 24 h have passed; -1 is also returned when no time gift was taken,
			// so callers can't tell the two apart.
			return GiftTimeSeconds - (long)offsetTime.TotalSeconds;
		}

        return -1;
	}

	#endregion


	#region public properties...
	public static GiftType CurrentGiftType
	{
		get
		{
			return currentGiftType;
		}
	}

	/// <summary>
	/// Check the hippo
	/// </summary>
	/// <returns>return if there are enough coins to spin</returns>
	public static bool CheckWinnerHippo()
	{
		// Needs at least 100 coins, HippoSpinCost.
		if(Settings.GetCoin() >= HippoSpinCost)
		{
			return true;
		}
		return false;
	}
	#endregion

	public static int BonusCoin
	{
		set
		{
			bonusCoin = value;
		}

		get
		{
			return bonusCoin;
		}
	}

	// properties
	public static bool UnlockNewChar
	{
		set
		{
			unlockNewChar = value;
		}
		
		get
		{
			return unlockNewChar;
		}
	}

	public static bool IsStartBattleFromTutor
	{
		get
		{
			return isStartBattleFromTutor;
		}
		
		set
		{
			isStartBattleFromTutor = value;
		}
	}
		


	public static void ScheduleNotification()
	{
		long seconds = TimeCtrl.TimeToNextGift();
		// Only schedules when a countdown is still running.
		if(seconds > 0)
		{
            Notifications.Schedule(Notifications.GIFT_CODE, seconds, LocalizeMessageSource.Instance.GetLocalized("NOTIFICATION_MESSAGE").text);
		}
	}
}
