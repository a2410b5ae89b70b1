/*
 * Checks the encrypted preference store SPlayerPrefs, the SecureInt and SecureFloat value types,
 * and SaveLoadData's loaders, including their fallback to plain PlayerPrefs keys of older saves
 * and then to defaults. Hashed calls SPlayerPrefs' private static md5 through reflection, so a
 * test can read or overwrite the raw entry behind a key. A rename of that method breaks these
 * tests at run time rather than at compile time.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 24: secure storage (SPlayerPrefs, SecureInt/Float, SaveLoadData).</summary>
public class StorageTests
{
    /// <summary>The hashed PlayerPrefs key SPlayerPrefs stores a key under.</summary>
    static string Hashed(string key) =>
        (string)typeof(SPlayerPrefs).GetMethod("md5", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { key });

    [Fact]
    public void CountersSavedInPlayComeBackFromTheFileEncrypted()
    {
        TestScene.Launch();
        GameController.instance.UpdateCoins(250, false);
        GameController.instance.UpdateKeys(-1);
        Host.Restart(); // in-memory prefs written to the file and read back

        Assert.Equal(250, SaveLoadData.LoadCoinsCount());
        Assert.Equal(2, SaveLoadData.LoadKeysCount());
        // The plain key is never written. The value lives under the hashed key, and the stored
        // text does not show the number.
        Assert.False(PlayerPrefs.HasKey("coins"));
        string stored = PlayerPrefs.GetString(Hashed("coins"));
        Assert.NotEqual("", stored);
        Assert.DoesNotContain("250", stored);
    }

    [Fact]
    public void SPlayerPrefsRoundTripsAndFallsBackToDefaults()
    {
        TestScene.Fresh();
        SPlayerPrefs.SetString("s", "héllo|1");
        SPlayerPrefs.SetInt("i", -42);
        SPlayerPrefs.SetFloat("f", 2.5f);
        Assert.Equal("héllo|1", SPlayerPrefs.GetString("s"));
        Assert.Equal(-42, SPlayerPrefs.GetInt("i"));
        Assert.Equal(2.5f, SPlayerPrefs.GetFloat("f"));

        // Missing, not a number, not decryptable: the defaults.
        Assert.Equal("d", SPlayerPrefs.GetString("none", "d"));
        // "s" holds text that is not a number, so both numeric reads return their defaults.
        Assert.Equal(7, SPlayerPrefs.GetInt("s", 7));
        Assert.Equal(1.5f, SPlayerPrefs.GetFloat("s", 1.5f));
        // Replaces the stored value of "i" with text that cannot be Base64-decoded, so the read
        // falls back to its default.
        PlayerPrefs.SetString(Hashed("i"), "not base64!");
        Assert.Equal(9, SPlayerPrefs.GetInt("i", 9));
        SPlayerPrefs.DeleteKey("s");
        Assert.False(SPlayerPrefs.HasKey("s"));
    }

    [Fact]
    public void SecureNumbersKeepTheirValuesThroughTheirOperators()
    {
        UnityEngine.Random.InitState(3);
        SecureInt a = new SecureInt(7), b = new SecureInt(3);
        // Integer division: 7 / 3 gives 2.
        Assert.Equal(new[] { 10, 4, 21, 2 }, new[] { (a + b).getValue, (a - b).getValue, (a * b).getValue, (a / b).getValue });
        Assert.True(a > b && b < a && a >= b && b <= a && a != b && a == new SecureInt(7));
        a++;
        b--;
        // Concatenation goes through ToString, which prints the plain values 8 and 2.
        Assert.Equal("8 2", a + " " + b);

        SecureFloat x = new SecureFloat(1.5f), y = new SecureFloat(0.5f);
        x++;
        // x is 2.5 after the increment. Rounded to three decimals, the four results are 3, 2, 1.25
        // and 5.
        Assert.Equal(new[] { 3f, 2f, 1.25f, 5f }, new[] { x + y, x - y, x * y, x / y }.Select(v => (float)Math.Round(v.getValue, 3)));
        Assert.True(x > y && y < x && x >= y && y <= x && x != y);
        Assert.True(x != null && !(x == null) && a != null && !(null == a));
        // Fifty separate instances of 0.1f must each return exactly 0.1f.
        for (int i = 0; i < 50; i++)
            Assert.Equal(0.1f, new SecureFloat(0.1f).getValue);
    }

    [Fact]
    public void LoadsFallBackToPlainPrefsOfOlderSavesThenToDefaults()
    {
        TestScene.Fresh();
        // Defaults on empty storage: 0 coins, 3 keys, 0 shields, 0 cases.
        Assert.Equal(new[] { 0, 3, 0, 0 }, new[] { SaveLoadData.LoadCoinsCount(), SaveLoadData.LoadKeysCount(), SaveLoadData.LoadShieldCount(), SaveLoadData.LoadCasesCount() });
        Assert.Equal(0f, SaveLoadData.LoadMaxDistance());
        Assert.Equal(new[] { 5, 5, 5 }, SaveLoadData.LoadBoosters());
        Assert.False(SaveLoadData.LoadDailyModifer());

        // An older save in plain PlayerPrefs.
        PlayerPrefs.SetInt("coins", 40);
        PlayerPrefs.SetInt("key", 6);
        PlayerPrefs.SetInt("shield", 2);
        PlayerPrefs.SetInt("case", 1);
        PlayerPrefs.SetFloat("maxdistance", 88f);
        // BModifier fills the second booster slot; the other two keep 5.
        PlayerPrefs.SetInt("BModifier", 20);
        // A cloth config is stored as pipe-separated numbers with a trailing separator.
        PlayerPrefs.SetString("a_Max", "3|0|5|1|");
        PlayerPrefs.SetString("b_Kristina", "10|24|9|10|");
        Assert.Equal(new[] { 40, 6, 2, 1 }, new[] { SaveLoadData.LoadCoinsCount(), SaveLoadData.LoadKeysCount(), SaveLoadData.LoadShieldCount(), SaveLoadData.LoadCasesCount() });
        Assert.Equal(88f, SaveLoadData.LoadMaxDistance());
        Assert.Equal(new[] { 5, 20, 5 }, SaveLoadData.LoadBoosters());
        Assert.Equal(new[] { 3, 0, 5, 1 }, SaveLoadData.LoadClothConfig("a_Max"));

        // Secure values win over the plain ones; every plain cloth config still loads until saved securely.
        SaveLoadData.SaveCoinsCount(41);
        SaveLoadData.SaveMaxDistance(99.6f);
        SaveLoadData.SaveBoosters(new[] { 10, 15, 20 });
        Assert.Equal(41, SaveLoadData.LoadCoinsCount());
        // 99.6 comes back rounded to 100.
        Assert.Equal(100f, SaveLoadData.LoadMaxDistance());
        Assert.Equal(new[] { 10, 15, 20 }, SaveLoadData.LoadBoosters());
        // a_Max still loads from its plain key because it has not been saved securely yet.
        Assert.Equal(new[] { 3, 0, 5, 1 }, SaveLoadData.LoadClothConfig("a_Max"));
        Assert.Equal(new[] { 10, 24, 9, 10 }, SaveLoadData.LoadClothConfig("b_Kristina"));
        SaveLoadData.SaveClothConfig("a_Max", new[] { 2, 24, 9, 10 });
        Assert.Equal(new[] { 2, 24, 9, 10 }, SaveLoadData.LoadClothConfig("a_Max"));
    }

    [Fact]
    public void UnsavedMissionIsGeneratedAndBothDateFormatsRoundTrip()
    {
        TestScene.Fresh();
        UnityEngine.Random.InitState(1);
        // Plain keys hold the last completed targets. The generated mission is one step higher:
        // Run 2000 becomes 3000, Collect 300 becomes 400.
        PlayerPrefs.SetInt("MISSION_RUN", 2000);
        PlayerPrefs.SetInt("MISSION_COLLECT", 300);
        var generated = SaveLoadData.LoadMission(); // nothing saved: a new one after the last completed
        Assert.Equal(generated.GetMissionType() == MissionType.Run ? 3000 : 400, generated.GetNumericIndicator());
        Assert.Equal(0, generated.GetProgress());

        Assert.False(SaveLoadData.hasSavedDailyModiferTime);
        // With nothing saved, the daily bonus time comes back as roughly now.
        Assert.True((SaveLoadData.LoadDailyBonusTime() - DateTime.Now).Duration().TotalSeconds < 5);
        foreach (var time in new[] { new DateTime(2024, 3, 5, 7, 8, 9), new DateTime(2025, 12, 25, 23, 59, 1) })
        {
            SaveLoadData.SaveDailyBonusTime(time);
            SaveLoadData.SaveDoubleDailyModiferTime(time);
            Assert.Equal(time, SaveLoadData.LoadDailyBonusTime());
            Assert.Equal(time, SaveLoadData.LoadDoubleDailyModiferTime());
        }
        // One save is enough to set the flag.
        Assert.True(SaveLoadData.hasSavedDailyModiferTime);
    }
}
