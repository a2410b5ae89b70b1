/*
 * Persists game progress through two stores. Plain PlayerPrefs holds cloth registrations, the
 * tutorial flag, the daily bonus time and the current mission. SPlayerPrefs holds currencies,
 * boosters, max distance and the double-modifier state. Most loaders try the SPlayerPrefs entry
 * first, then a plain PlayerPrefs entry under the same key, then a hard-coded default, so values
 * stored in plain form are still read. Savers for those values write only the SPlayerPrefs form.
 * Init runs automatically at game load to register default cloth keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SaveLoadData : MonoBehaviour 
{
    /// <summary>
    /// RuntimeInitializeOnLoadMethod makes Unity call this static method once per game start,
    /// without needing any scene object.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    {
		SaveDefaultCloth ();     
    }

	private static void SaveDefaultCloth()
	{
		GameObject[] characters = Resources.LoadAll<GameObject>("Character");
		foreach(GameObject go in characters)
		{
			// The first two characters of each prefab name are dropped. For example, "01Bob" gives
			// "Bob" and the keys "Bob@0@0" through "Bob@3@0". A name shorter than two characters
			// makes Remove throw.
			string characterName = go.name.Remove (0, 2);
			RegisterCloth (characterName + "@0@0");
			RegisterCloth (characterName + "@1@0");
			RegisterCloth (characterName + "@2@0");
			RegisterCloth (characterName + "@3@0");
		}
		// Releases the character prefabs, which were loaded here only to read their names.
		Resources.UnloadUnusedAssets ();
	}
	public static void RegisterCloth(string key)
	{
        // The key is written only when it is absent, so an existing value is never overwritten
        // with 1.
        if (!PlayerPrefs.HasKey(key)) {
            PlayerPrefs.SetInt(key, 1);
        }
	}

    public static bool hasSavedDailyModiferTime
    {
    get { 
            bool has = SPlayerPrefs.HasKey("NextDoubleDailyModiferTime"); 
            return has;
        }
    }

    public static void SaveTutorial() {
        PlayerPrefs.SetInt("TUTORIAL_PASSED",1);
    }

    public static void DeletTutorial() {
        PlayerPrefs.DeleteKey("TUTORIAL_PASSED");
    }
    public static bool isTutorialPassed
    {
        get { 
            bool has = PlayerPrefs.HasKey("TUTORIAL_PASSED"); 
            return has;
        }
    }




    public static void SaveDailyBonusTime(DateTime time)
    {
        // The time is stored as plain text in a fixed invariant format. LoadDailyBonusTime parses
        // it with ParseExact and the same pattern, so changing only one side makes loading throw
        // FormatException.
        PlayerPrefs.SetString("DailyBonusTime", time.ToString("MM/dd/yyyy H:mm:ss", CultureInfo.InvariantCulture));
	}


    public static DateTime LoadDailyBonusTime()
    {
        if (PlayerPrefs.HasKey("DailyBonusTime"))
        {
            string str = PlayerPrefs.GetString("DailyBonusTime");
            Debug.Log("Loaded date " + str);
            var datetime = DateTime.ParseExact(str, "MM/dd/yyyy H:mm:ss",
                                       CultureInfo.InvariantCulture);
            return datetime;
        }
        else
        {
            // When nothing has been saved, the current local time is returned.
            return DateTime.Now;
        }


    }
   
    public static void SaveDoubleDailyModiferTime(DateTime nextDoubleCoinsTime)
    {
        SPlayerPrefs.SetString("NextDoubleDailyModiferTime", nextDoubleCoinsTime.ToString("MM/dd/yyyy H:mm:ss", CultureInfo.InvariantCulture));
    }
    public static DateTime LoadDoubleDailyModiferTime()
    {
        if (SPlayerPrefs.HasKey("NextDoubleDailyModiferTime"))
        {
            string str = SPlayerPrefs.GetString("NextDoubleDailyModiferTime");
            // The "MM/dd/yyyy H:mm:ss" text is split on '/', space and ':' into six parts: month,
            // day, year, hour, minute, second. That is why the constructor takes arr[2] first as
            // the year.
            string[] arr = str.Split(new char[] { '/',' ',':' });
            DateTime res = new DateTime(int.Parse(arr[2]), int.Parse(arr[0]), int.Parse(arr[1]), int.Parse(arr[3]), int.Parse(arr[4]), int.Parse(arr[5]));
            return res;
        }
        else
        {
            return DateTime.Now;
        }


    }

    public static void SaveDailyModifer(bool value)
    {
        // The flag is stored as 1 or 0. LoadDailyModifer treats only 1 as true and a missing key
        // as false.
        SPlayerPrefs.SetInt("DoubleDailyModifer", value==true?1:0);
    }
    public static bool LoadDailyModifer()
    {
        if (SPlayerPrefs.HasKey("DoubleDailyModifer"))
        {
            int value = SPlayerPrefs.GetInt("DoubleDailyModifer");
            return value == 1;
        }
        else
        {
            return false;
        }

    }



    public static void SaveClothConfig(string key, int[] data) 
	{
		if (data == null)
			return;
		string serialization = SerializationConfig (data);
		SPlayerPrefs.SetString (key, serialization);
	}

	public static int[] LoadClothConfig(string key){
        string serializationData = string.Empty;
        // If there is no hashed entry, the method reads a plain PlayerPrefs string under the same
        // key (empty if none) and sets the "APPLY_SECURE" marker. The plain value is not copied
        // into SPlayerPrefs here.
        if (!SPlayerPrefs.HasKey(key))
        {
            serializationData = PlayerPrefs.GetString(key);
            SPlayerPrefs.SetString("APPLY_SECURE", "APPLY_SECURE_VALUE");
        }
        else
        {
            serializationData = SPlayerPrefs.GetString(key);
        }

        // When neither store holds data, the result is four zeros.
        if (serializationData.Length == 0)
        {
            int[] data = new int[4];
            return data;
        }

        int[] res = DeserializationConfig (serializationData);
		return res;
	}



	/// <summary>
	/// Each int is written followed by '|'. For example, {2, 0, 5} becomes "2|0|5|", and an empty
	/// array gives an empty string.
	/// </summary>
	private static string SerializationConfig(int[] data)
	{
		string res = string.Empty;
		foreach (int x in data) {
			res += x.ToString () + "|";
		}
		return res;
	}

	private static int[] DeserializationConfig(string data){
		List<int> listRes = new List<int> ();
		char[] separate = new char[] {'|'};
		string[] dataStr = data.Split (separate);
		foreach (string x in dataStr) {
			// This skips the empty piece left after the trailing '|'. A non-numeric piece is added
			// as 0, because TryParse sets res to 0 on failure.
			if (x == string.Empty)
				continue;
			int res;
			int.TryParse (x, out res);
			listRes.Add (res);
		}
		return listRes.ToArray ();
	}

	public static void SaveMission(Mission mission)
	{
		// The layout is mission type code, numeric indicator, and progress rounded to the nearest
		// int. LoadMission reads the same three positions.
		int[] values = new int[3];
		values [0] = (int)mission.GetMissionType ();
		values [1] = mission.GetNumericIndicator ();
		values [2] = Mathf.RoundToInt(mission.GetProgress());
		string data = SerializationConfig (values);
		// The mission is kept in plain PlayerPrefs rather than SPlayerPrefs.
		PlayerPrefs.SetString ("mission", data);
	}
	public static Mission LoadMission()
	{
		if (PlayerPrefs.HasKey ("mission")) {
			string data = PlayerPrefs.GetString ("mission");
			int[] values = DeserializationConfig (data);
			// Type code 0 maps to Collect and 1 maps to Run. Any other code, or no saved mission
			// at all, falls through to a newly generated mission.
			if (values [0] == 0) {
				Mission mission = new Mission (MissionType.Collect, values [1], values[2]);
				return mission;
			}
			if (values [0] == 1) {
				Mission mission = new Mission (MissionType.Run, values [1], values[2]);
				return mission;
			}
		}
		return GenerateMissions.Generate ();
	}


	public static void SaveKeyCount(int count)
	{
        Debug.Log("save key cnt " + count);
		SPlayerPrefs.SetInt ("key", count);
	}

	public static int LoadKeysCount()
	{
		// The secure entry is read first, then a plain int under the same key; with neither, the
		// starting count is 3.
		if (SPlayerPrefs.HasKey ("key")) {
			int count = SPlayerPrefs.GetInt ("key");
			return count;
		} else if (PlayerPrefs.HasKey ("key")) {
			int count = PlayerPrefs.GetInt ("key");
			return count;
		}
		else
			return 3;
	}
	public static void SaveShieldCount(int count)
	{
		SPlayerPrefs.SetInt ("shield", count);
	}
	public static int LoadShieldCount()
	{
		if (SPlayerPrefs.HasKey ("shield")) {
			int count = SPlayerPrefs.GetInt ("shield");
			return count;
		} else if (PlayerPrefs.HasKey ("shield")) {
			int count = PlayerPrefs.GetInt ("shield");
			return count;
		}
		else
		return 0;
	}

	public static void SaveCoinsCount(int count)
	{
		SPlayerPrefs.SetInt ("coins", count);
	}

	public static int LoadCoinsCount()
	{
		if (SPlayerPrefs.HasKey ("coins")) {
			int count = SPlayerPrefs.GetInt ("coins");
			return count;
		} else if (PlayerPrefs.HasKey ("coins")) {
			int count = PlayerPrefs.GetInt ("coins");
			return count;
		}
		else
			return 0;
	}

    public static void SaveMaxDistance(float value)
	{
		// The distance is rounded to a whole number before saving, so LoadMaxDistance returns
		// whole values.
		SPlayerPrefs.SetFloat ("maxdistance", Mathf.Round(value));
	}

	public static float LoadMaxDistance()
	{
		if (SPlayerPrefs.HasKey ("maxdistance")) {
			float count = SPlayerPrefs.GetFloat ("maxdistance");
			Debug.Log ("Load distance " + count);
			return count;
        }
        else if (PlayerPrefs.HasKey("maxdistance"))
        {
            float count = PlayerPrefs.GetFloat("maxdistance");
            Debug.Log("Load distance " + count);
            return count;
        } else {
			Debug.Log ("Load distance 0");
			return 0f;
		}
	}

	public static void SaveCasesCount(int count)
	{
		SPlayerPrefs.SetInt ("case", count);
	}

	public static int LoadCasesCount()
	{
		if (SPlayerPrefs.HasKey ("case")) {
			int count = SPlayerPrefs.GetInt ("case");
			return count;
		} else if (PlayerPrefs.HasKey ("case")) {
			int count = PlayerPrefs.GetInt ("case");
			return count;
		}
		else
			return 0;
	}

	public static void SaveBoosters(int[] times)
	{
		// Each old entry is deleted before being rewritten. times must hold at least three values,
		// in the order magnet, modifier, shield.
		SPlayerPrefs.DeleteKey ("BMagnet");
		SPlayerPrefs.DeleteKey ("BModifier");
		SPlayerPrefs.DeleteKey ("BShield");
		SPlayerPrefs.SetInt ("BMagnet", times [0]);
		SPlayerPrefs.SetInt ("BModifier", times [1]);
		SPlayerPrefs.SetInt ("BShield", times [2]);
	}

	public static int[] LoadBoosters()
	{
		// The slots follow SaveBoosters' order, and each slot defaults to 5 when neither store has
		// a value.
		int[] times = new int[3];
		if (SPlayerPrefs.HasKey ("BMagnet")) {
			times [0] = SPlayerPrefs.GetInt ("BMagnet");
		} else if (PlayerPrefs.HasKey ("BMagnet")) {
			times [0] = PlayerPrefs.GetInt ("BMagnet");
		} else{
			times [0] = 5;
		}

		if (SPlayerPrefs.HasKey ("BModifier")) {
			times [1] = SPlayerPrefs.GetInt ("BModifier");
		} else if (PlayerPrefs.HasKey ("BModifier")) {
			times [1] = PlayerPrefs.GetInt ("BModifier");
		} else {
			times [1] = 5;
		}
		if (SPlayerPrefs.HasKey ("BShield")) {
			times [2] = SPlayerPrefs.GetInt ("BShield");
		} else if (PlayerPrefs.HasKey ("BShield")) {
			times [2] = PlayerPrefs.GetInt ("BShield");
		} else {
			times [2] = 5;
		}
		return times;
	}
}
