/*
 * Drives the dressing room through its UI handlers and checks character configs, prices, ownership
 * marks, coins and what is saved. Each test but the last starts with Enter, which launches the
 * scene, can mark items as owned in PlayerPrefs, picks a carousel slot and opens customization,
 * stepping Host frames so its controls exist. The helpers find controls by path under CustomizeUI,
 * so the assertions depend on those object names. A config holds four ints, one per clothing
 * category (0 to 3), and category 4 picks a looks preset that sets all four. Ownership is a
 * PlayerPrefs key of character name, category and item joined by "@", and coins are read from
 * GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Types = MissionSystem.Types;

public class DressingRoomTests
{
    /// <summary>
    /// These are set by each Enter and read by the helpers below, so every test that uses them
    /// calls Enter first.
    /// </summary>
    static CanvasUI ui;
    static CustomizeStateUIControls cus;
    static CC cc => ui.cc;

    /// <summary>Launch, items owned, carousel at index, dressing room entered and its first frames run.</summary>
    static void Enter(int index, params string[] owned)
    {
        // The ownership keys are written after Launch, so they are in place when the dressing
        // room's buttons are set up on entering.
        TestScene.Launch();
        foreach (var key in owned)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        ui = Object.FindObjectOfType<CanvasUI>();
        // The carousel slot decides who is dressed: in these tests 0 gives Max and 1 gives
        // Kristina.
        ui.OnSelectCharButtonPressed(index);
        ui.OnCustomButtonPressed();
        // Two frames let the state change and the customization UI start before its controls are
        // looked up.
        Host.Step(2);
        cus = Object.FindObjectOfType<CustomizeStateUIControls>();
    }

    /// <summary>
    /// For example, Item("jacketGroup", 5) finds CustomizeUI/jacketGroup/Item5.
    /// </summary>
    static Transform Find(string path) => ui.transform.Find("CustomizeUI/" + path);
    static ButtonHandler Item(string group, int i) => Find(group + "/Item" + i).GetComponent<ButtonHandler>();
    static string Price(ButtonHandler b) => b.transform.Find("Price").GetComponent<Text>().text;
    static string Status(ButtonHandler b) => b.transform.Find("StatusImage").GetComponent<Image>().sprite.name;
    /// <summary>
    /// Tags are numbered by category: tag 1 follows jacket previews, tag 4 looks presets.
    /// </summary>
    static bool TagShown(int c) => Find("PriceTag" + c).gameObject.activeSelf;
    /// <summary>
    /// Progress of the GetDress mission, which a purchase raises by one.
    /// </summary>
    static int Dress => MissionSystem.Mission.GetMission(Types.GetDress).progress;
    static int Coins => GameController.instance.coins.getValue;

    /// <summary>
    /// One moved touch at height y, 10 units sideways, for one frame; calling SetTouches with
    /// nothing afterwards ends it, so later steps see no drag.
    /// </summary>
    static void Drag(float y)
    {
        Host.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(500, y), deltaPosition = new Vector2(10, 0) });
        Host.Step();
        Host.SetTouches();
    }

    [Fact]
    public void DressingRoomJob()
    {
        Enter(0);
        Assert.Equal(GameState.CustomizationCharacterState, GameManager.instance.state);
        Assert.Equal("a_Max(Clone)", cc.character.name);
        Assert.False(ui.omv.activeSelf);
        Assert.True(Find("jacketGroup").gameObject.activeSelf);
        Assert.Equal("GlassesOff", Find("GlassButton").GetComponent<GlassButton>().toggeImge.sprite.name);

        // A drag in the bottom third is ignored, higher up it turns the model.
        float yaw = cc.character.transform.eulerAngles.y;
        Drag(500);
        Assert.Equal(yaw, cc.character.transform.eulerAngles.y, 3);
        // The 10-unit move at y 1500 turns the model by -25 degrees, compared to 3 decimals.
        Drag(1500);
        Assert.Equal(yaw - 25, cc.character.transform.eulerAngles.y, 3);

        // Unowned jackets 5 (1500 coins) and 3 (1000): previewed with their price tag, not saved.
        Item("jacketGroup", 5).OnPointerClick(null);
        // 1500 is shown as "1.5K"; below, 1000 is shown as "1K", with no ".0".
        Assert.Equal("1.5K", Find("PriceTag1/Price").GetComponent<Text>().text);
        Item("jacketGroup", 3).OnPointerClick(null);
        // Only slot 1, the jackets, of the temporary config changes; the saved config stays all
        // zeros because previews are not stored.
        Assert.Equal(new[] { 0, 3, 0, 0 }, cc.getTmpConfig);
        Assert.Equal(5, cc.character.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.subMeshCount); // body and 4 clothes
        Assert.True(TagShown(1));
        Assert.Equal("1K", Find("PriceTag1/Price").GetComponent<Text>().text);
        Assert.Equal(new int[4], SaveLoadData.LoadClothConfig("a_Max"));

        // 1500 coins cover jacket 3 at 1000, leaving 500.
        GameController.instance.UpdateCoins(1500, false);
        int dress = Dress;
        // Buying the previewed category-1 item charges its price, writes the Max@1@3 key, hides
        // tag 1, raises the mission and saves the config.
        cus.OnApplyClothButtonPressed(1);
        Assert.Equal(500, Coins);
        Assert.True(PlayerPrefs.HasKey("Max@1@3"));
        Assert.False(TagShown(1));
        Assert.Equal(dress + 1, Dress);
        Assert.Equal(new[] { 0, 3, 0, 0 }, SaveLoadData.LoadClothConfig("a_Max"));

        // Back rebuilds the carousel (from the saved config) and returns to launch.
        var shown = Selector.instance.selectedObject;
        ui.OnBackButtonPressed();
        Host.Step(2);
        Assert.Equal(GameState.LaunchState, GameManager.instance.state);
        Assert.True(ui.omv.activeSelf);
        Assert.False(cc.gameObject.activeSelf);
        Assert.NotSame(shown, Selector.instance.selectedObject);
        Assert.Equal("a_Max(Clone)", Selector.instance.GetNameSelected());
    }

    [Fact]
    public void FemaleGroupsGlassesPresetAndPurchase()
    {
        Enter(1);
        Assert.True(Find("jacketGroupFemale").gameObject.activeSelf);
        Assert.False(Find("jacketGroup").gameObject.activeSelf);

        // Glasses: toggled on and saved for this character only, hidden for the looks category.
        var glass = Find("GlassButton").gameObject;
        // The glasses state is read from the character's AnimationEventReciever.isEnabled, which
        // starts off here.
        Assert.False(cc.character.GetComponent<AnimationEventReciever>().isEnabled);
        cus.HandleGlassButton();
        Assert.True(cc.character.GetComponent<AnimationEventReciever>().isEnabled);
        Assert.True(PlayerPrefs.HasKey("KristinaGLASSES"));
        Assert.False(PlayerPrefs.HasKey("MaxGLASSES"));
        cus.OnSelectLooksCategory(true);
        Assert.False(glass.activeSelf);
        cus.OnSelectLooksCategory(false);
        Assert.True(glass.activeSelf);
        // Leaving and entering again shows the glasses choice is restored from its saved key.
        ui.OnBackButtonPressed();
        Host.Step();
        ui.OnCustomButtonPressed();
        Host.Step(2);
        Assert.True(cc.character.GetComponent<AnimationEventReciever>().isEnabled);

        // Preset 4@1 (500 coins, unowned): previewed, glasses taken off, tag 4 shown.
        ui.OnSelectCategoryButtonPressed("looks");
        Item("looksGroupFemale", 1).OnPointerClick(null);
        // The preset sets all four slots at once, while the current config stays zeros until it is
        // bought; previewing it also removes the glasses key.
        Assert.Equal(new[] { 10, 24, 9, 10 }, cc.getTmpConfig);
        Assert.Equal(new int[4], cc.getCurrentConfig);
        Assert.True(TagShown(4));
        Assert.False(PlayerPrefs.HasKey("KristinaGLASSES"));

        // No coins: the popup offers the pack that covers the 500 short.
        cus.OnApplyClothButtonPressed(4);
        var popup = Object.FindObjectOfType<NeedMoreStarsPopupInCustomizationController>();
        Assert.NotNull(popup);
        Assert.Contains("8000", popup.transform.Find("Item").GetComponent<Text>().text);
        Assert.False(PlayerPrefs.HasKey("Kristina@4@1"));

        // 700 coins minus the 500 preset leaves 200.
        GameController.instance.UpdateCoins(700, false);
        cus.OnApplyClothButtonPressed(4);
        Assert.Equal(200, Coins);
        Assert.True(PlayerPrefs.HasKey("Kristina@4@1"));
        Assert.False(TagShown(4));
        Assert.Equal(new[] { 10, 24, 9, 10 }, SaveLoadData.LoadClothConfig("b_Kristina"));
        cus.OnApplyClothButtonPressed(4); // owned: no second charge
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void ApplyChangeToAndAndSaveWithAndWithoutPreset()
    {
        Enter(0);
        int[] Saved() => SaveLoadData.LoadClothConfig("a_Max");
        cc.ApplyChangeTo(2, 5); // preview only
        Assert.Equal(new[] { 0, 0, 5, 0 }, cc.getTmpConfig);
        Assert.Equal(new int[4], Saved());
        // Saving writes only this change onto the stored config: slot 1 becomes 4, while the
        // previewed 5 in slot 2 stays in the temporary config.
        cc.ApplyChangeAndSave(1, 4);
        Assert.Equal(new[] { 0, 4, 5, 0 }, cc.getTmpConfig);
        Assert.Equal(new[] { 0, 4, 0, 0 }, cc.getCurrentConfig);
        Assert.Equal(new[] { 0, 4, 0, 0 }, Saved());
        cc.ApplyChangeTo(4, 0); // not the preset: nothing changes
        Assert.Equal(new[] { 0, 4, 5, 0 }, cc.getTmpConfig);
        cc.ApplyChangeTo(4, 1); // preset previewed, config back from storage
        Assert.Equal(new[] { 10, 24, 9, 10 }, cc.getTmpConfig);
        Assert.Equal(new[] { 0, 4, 0, 0 }, cc.getCurrentConfig);
        cc.ApplyChangeTo(3, 2); // leaving the preset zeroes all four and saves
        // Slot 3 keeps its new 2 after the others are zeroed, yet the saved config is all zeros.
        Assert.Equal(new[] { 0, 0, 0, 2 }, cc.getTmpConfig);
        Assert.Equal(new int[4], Saved());
        cc.ApplyChangeAndSave(4, 1);
        Assert.Equal(new[] { 10, 24, 9, 10 }, Saved());
        // Separate arrays, so later previews cannot change the saved copy.
        Assert.NotSame(cc.getTmpConfig, cc.getCurrentConfig);
        cc.ApplyChangeAndSave(0, 3); // leaving the saved preset
        Assert.Equal(new[] { 3, 0, 0, 0 }, cc.getTmpConfig);
        Assert.Equal(new[] { 3, 0, 0, 0 }, Saved());
    }

    [Fact]
    public void ButtonsShowOwnedPriceAndActiveMark()
    {
        Enter(0, "Max@1@2", "Kristina@1@1"); // Kristina's key is not Max's
        // Max owns jacket 2; jacket 0 is the one worn at the start.
        ButtonHandler b0 = Item("jacketGroup", 0), b1 = Item("jacketGroup", 1), b2 = Item("jacketGroup", 2), b9 = Item("jacketGroup", 9);
        Assert.Equal("Owned", Price(b2));
        Assert.Equal("CheckGreen", Status(b2));
        Assert.Equal("500", Price(b1));
        Assert.Equal("PriceButton", Status(b1));
        // 2500 is shown as "2.5K"; owned items show "Owned" with CheckGreen, unowned ones
        // PriceButton and the worn one CheckBlue.
        Assert.Equal("2.5K", Price(b9));
        Assert.True(b0.CheckIsActive());
        Assert.Equal("CheckBlue", Status(b0));
        cc.ApplyChangeTo(1, 2);
        Assert.True(b2.CheckIsActive());
        Assert.False(b0.CheckIsActive());
        // Jacket 0 loses the active mark but keeps the green check, so the starting item counts as
        // owned.
        Assert.Equal("CheckGreen", Status(b0));

        ButtonHandler preset = Item("looksGroup", 1), other = Item("looksGroup", 0);
        Assert.False(preset.CheckIsActive());
        cc.ApplyChangeTo(4, 1);
        Assert.True(preset.CheckIsActive());
        Assert.False(other.CheckIsActive());
    }

    [Fact]
    public void StepButtonsClampToItemCountsAndSave()
    {
        Enter(0);
        var head = Find("StepHead").GetComponent<TEMP_Selection>();
        // Previous at 0 stays at 0.
        head.OnPreButton();
        Assert.Equal(new int[4], cc.getCurrentConfig);
        // Twelve steps forward from 0 stop at 10, the last head item.
        for (int i = 0; i < 12; i++)
        {
            head.OnNextButton();
        }
        // StepShose moves slot 3 to 1; StepLegs forward and back leaves its slot at 0.
        Find("StepShose").GetComponent<TEMP_Selection>().OnNextButton();
        Find("StepLegs").GetComponent<TEMP_Selection>().OnNextButton();
        Find("StepLegs").GetComponent<TEMP_Selection>().OnPreButton();
        Assert.Equal(new[] { 10, 0, 0, 1 }, cc.getCurrentConfig);
        // Each step saves at once, with no apply button.
        Assert.Equal(new[] { 10, 0, 0, 1 }, SaveLoadData.LoadClothConfig("a_Max"));
    }

    [Fact]
    public void ClothConfigStorageAndFirstLoadMigration()
    {
        // Only SaveLoadData is used, so Fresh is enough and no scene is launched.
        TestScene.Fresh();
        // The first load after the update reads the old plain entry.
        PlayerPrefs.SetString("a_Max", "1|2|3|4|");
        // The old entry lists the four values, each followed by "|".
        Assert.Equal(new[] { 1, 2, 3, 4 }, SaveLoadData.LoadClothConfig("a_Max"));
        SaveLoadData.SaveClothConfig("b_Kristina", new[] { 5, 6, 7, 8 });
        Assert.False(PlayerPrefs.HasKey("b_Kristina")); // stored under a hashed key
        Assert.Equal(new[] { 5, 6, 7, 8 }, SaveLoadData.LoadClothConfig("b_Kristina"));
        // A character with no entry loads four zeros.
        Assert.Equal(new int[4], SaveLoadData.LoadClothConfig("c_Nobody"));
    }
}
