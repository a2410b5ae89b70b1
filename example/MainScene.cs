// The engine's part of the game (no Unity here): the blank placeholder assets of the Resources
// folder and the "Intro" and "Main" scenes, built in code as the Unity editor would have saved them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Registers the placeholder assets and the scene builders. Serialized fields are set as the scene
/// files would set them: public ones directly, private ones through Host.SetField.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Builds the game's placeholder content and its two scenes entirely in code. Register runs
    /// first: it creates one shared material and registers character, clothing, pickup, effect and
    /// sound assets with Host under Resources-style paths. It then builds the platform and
    /// mission-row prefabs, keeps them in static fields, and registers BuildIntro and BuildMain as
    /// the builders of the "Intro" and "Main" scenes, which read those fields when they run. Every
    /// object is created through Make, reached via Obj, Ui or Asset, and serialized fields are
    /// filled by Set, which passes name/value pairs to Host.SetField.
    /// </summary>
    static readonly string[] clothCategories = { "Head", "Body", "Legs", "Shose" };
    /// <summary>Pieces per category; the preset outfit of CC uses indices 10, 24, 9 and 10.</summary>
    static readonly int[] clothCounts = { 11, 25, 10, 11 };
    /// <summary>Dressing room groups by category number; 4 holds the presets.</summary>
    static readonly string[] clothGroups = { "hat", "jacket", "pants", "shoes", "looks" };

    /// <summary>
    /// Shared by every skinned mesh; Register assigns it before the first Character call because
    /// Skin reads it.
    /// </summary>
    static Material material;
    /// <summary>
    /// Read by Platform for each AddPlatformTrigger, so Register builds it before the other
    /// platforms; while the tutorial platform itself is being built this field is still unset, and
    /// that platform's trigger gets useTutor false.
    /// </summary>
    static GameObject tutorialPlatform;
    /// <summary>
    /// The three regular street pieces in the order barrier, cars, modules; Setups starts every
    /// list from this array.
    /// </summary>
    static GameObject[] platforms;
    /// <summary>
    /// Kept out of the platforms array, so it reaches the platform stack only through its own pool
    /// list.
    /// </summary>
    static GameObject metroPlatform;
    /// <summary>
    /// Row template that the mission window receives as its "missionItem" field.
    /// </summary>
    static GameObject missionItem;

    public static void Register()
    {
        material = new Material(Shader.Find("Standard"));
        Character("a_Max");
        Character("b_Kristina");
        // Both folders get the same categories and counts: 11 + 25 + 10 + 11 = 57 pieces each, 114
        // in all.
        foreach (var folder in new[] { "Cloth", "FemaleCloth" })
        {
            for (int c = 0; c < clothCategories.Length; c++)
            {
                for (int i = 0; i < clothCounts[c]; i++)
                {
                    // Path and name repeat the category and add a two-digit index, e.g. folder
                    // "Cloth", category 0, i = 3 gives "Cloth/Head/Head03", and Asset names the
                    // object "Head03".
                    var piece = Asset(folder + "/" + clothCategories[c] + "/" + clothCategories[c] + i.ToString("00"));
                    // Each clothing piece is its own bone, since no skeleton exists for it.
                    Skin(piece, piece.transform);
                }
            }
        }
        foreach (var item in new[] { "Coin", "Magnet", "Shield", "Modifier", "Key", "Chest" })
        {
            // Paths repeat the item name, e.g. "Items/Coin/Coin", and the tag is the bare name
            // that Item compares with "Coin".
            Item(Asset("Items/" + item + "/" + item), item);
        }
        foreach (var effect in new[] { "CoinHitEffect", "HitEffect", "KickEffect", "BirdEffect" })
        {
            // Effects are registered with a ParticleSystem component and nothing else.
            Asset("Effects/" + effect, typeof(ParticleSystem));
        }
        Host.RegisterAsset("Sounds/Kick", new AudioClip { name = "Kick" });

        // The tutorial platform is built first so that its prefab is already stored when the
        // regular platforms' triggers are made.
        tutorialPlatform = TutorialPlatform(Host.Prefab("TutorialPlatform"));
        platforms = new[] { BarrierPlatform(Host.Prefab("BarrierPlatform")), CarsPlatform(Host.Prefab("CarsPlatform")), ModulesPlatform(Host.Prefab("ModulesPlatform")) };
        metroPlatform = MetroPlatform(Host.Prefab("MetroPlatform"));
        missionItem = MissionItem(Host.Prefab("MissionItem"));

        // Only the builder callbacks are stored here; the scene objects are created when Host runs
        // them, after all prefabs above exist.
        Host.RegisterScene("Intro", BuildIntro);
        Host.RegisterScene("Main", BuildMain);
    }

    /// <summary>
    /// Builds the intro canvas: a logo controller and two logo images placed as children of the
    /// same canvas.
    /// </summary>
    static void BuildIntro()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        // The fade curve rises from 0 to 1 over the first quarter, holds 1 until 0.75 and falls
        // back to 0 at 1, so each logo fades in, stays and fades out.
        Set(Ui<IntroLogoController>("IntroLogo", canvas), "logoImages", new[] { Ui<Image>("StudioLogo", canvas), Ui<Image>("PublisherLogo", canvas) },
            "imageFadeCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, 1f), new Keyframe(1f, 0f)));
    }

    /// <summary>
    /// Creates the gameplay scene's managers, player, camera, platform stack and shop objects in
    /// order, then hands the pieces the UI needs to BuildCanvas.
    /// </summary>
    static void BuildMain()
    {
        // First, so its Start loads the saved counters before GameManager's Start enters the launch state.
        var game = new GameObject("GameController", typeof(TimerMagnet), typeof(TimerShield), typeof(TimerModifier), typeof(TimerConstantShield), typeof(GameController)).GetComponent<GameController>();
        // The GameManager gets its own AudioSource, assigned to its public "source" field just
        // below.
        var manager = new GameObject("GameManager", typeof(AudioSource), typeof(AudioSourceController), typeof(GameManager));
        manager.GetComponent<GameManager>().source = manager.GetComponent<AudioSource>();
        // All four timers are components on the GameController object itself, so each field points
        // at a sibling component.
        game.t_magnet = game.GetComponent<TimerMagnet>();
        game.t_shield = game.GetComponent<TimerShield>();
        game.t_modifier = game.GetComponent<TimerModifier>();
        game.t_cShield = game.GetComponent<TimerConstantShield>();
        // The scene file holds the counters at zero; Start loads the saved ones.
        foreach (var field in typeof(GameController).GetFields())
        {
            // GetFields without flags lists only public fields, so only public SecureInt and
            // SecureFloat counters are reset.
            if (field.FieldType == typeof(SecureInt) || field.FieldType == typeof(SecureFloat))
            {
                // The cast to object is needed because the two branches of the conditional have
                // different types.
                field.SetValue(game, field.FieldType == typeof(SecureInt) ? (object)new SecureInt(0) : new SecureFloat(0));
            }
        }
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("Selector", typeof(Selector));
        var omv = new GameObject("ObjectsMoveView", typeof(ObjectsMoveView));
        // The CC object stands at z = 3 and is saved inactive; UserInterface and CanvasUI both get
        // a reference to it.
        var cc = Obj("CC", null, new Vector3(0, 0, 3), typeof(CC));
        cc.SetActive(false);
        var userInterface = new GameObject("UserInterface", typeof(UserInterface)).GetComponent<UserInterface>();
        userInterface.cc = cc;
        userInterface.omv = omv;

        var camera = Obj("Main Camera", null, new Vector3(0, 3, -6), typeof(Camera), typeof(CameraFollowPlayer));
        // The "MainCamera" tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(10, 0, 0);
        // Removes the ground pieces the player has left behind.
        var destroyer = Obj("GroundDestroyer", camera.transform, new Vector3(0, 0, -24), typeof(Rigidbody), typeof(DestroyerTiledGrounds));
        // Kinematic, so the rigidbody lets its trigger box report contacts without gravity or
        // collisions moving it.
        destroyer.GetComponent<Rigidbody>().isKinematic = true;
        // A 20 by 40 by 1 trigger wall, wide and tall enough to span any ground piece passing
        // through it.
        Box(destroyer, new Vector3(20, 40, 1));

        var stack = new GameObject("PlatformSettingStack", typeof(PlatformSettingStack)).GetComponent<PlatformSettingStack>();
        // The metro comes only from the pool between settings.
        Set(stack, "settings", new[] { Set(new PlatformSetting(), "platforms", Setups()) }, "platforms", Setups(metroPlatform));
        // The start piece is an ordinary Platform with no obstacles; its trigger keeps the default
        // useTutor true.
        Platform(new GameObject("StartPlatform"));

        new GameObject("InAppPurchase", typeof(InAppPurchase));
        var caseView = new GameObject("CaseViewController", typeof(Suitecase), typeof(CaseViewController)).GetComponent<CaseViewController>();
        // The Suitecase amounts are 20000 for the jackpot and 4 each for lives and shields.
        Set(caseView.GetComponent<Suitecase>(), "amount_jackpot", 20000, "amount_hp", 4, "amount_shield", 4);
        game.caseViewController = caseView;

        BuildCanvas(cc.GetComponent<CC>(), omv, camera.GetComponent<Camera>(), caseView);
    }

    /// <summary>
    /// Builds the whole Main canvas: launch, run, pause, settings, missions, shop, dressing room
    /// and popup panels, then wires them all into CanvasUI and hides every state panel except the
    /// launch screen.
    /// </summary>
    static void BuildCanvas(CC cc, GameObject omv, Camera camera, CaseViewController caseView)
    {
        var canvasObject = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasUI));
        var root = canvasObject.transform;
        var ui = canvasObject.GetComponent<CanvasUI>();
        ui.cc = cc;
        ui.omv = omv;

        // Launch screen
        var launch = Ui("LaunchUI", root);
        // The Go event calls CanvasUI.OnGoButtonPressed, so pressing TapToPlay starts the run
        // through CanvasUI.
        var onGo = new UnityEvent();
        onGo.AddListener(ui.OnGoButtonPressed);
        Set(Ui<TapToPlayButtonController>("TapToPlay", launch), "OnGoPressed", onGo);
        var goButton = Ui("GoButton", launch, typeof(Image));
        var loadingBar = Ui<LoadingBar>("LoadingBar", launch);
        // The four dot images are created before LoadChildImages is called on the bar.
        for (int i = 0; i < 4; i++)
        {
            Ui<Image>("Dot" + i, loadingBar.transform);
        }
        loadingBar.LoadChildImages();
        Set(loadingBar, "enableSprite", Blank("LoadingOn"), "disableSprite", Blank("LoadingOff"));
        var selection = Ui<SelectionAreaUI>("SelectionArea", launch);
        // Each element uses sprites named after the character, e.g. "Max" and "MaxSelected".
        Set(selection, "elements", new[] { Mark("Max", selection.transform), Mark("Kristina", selection.transform) });
        var banner = Ui<RandomStartBanner>("Banner", launch);
        Set(banner, "image", Ui<Image>("Image", banner.transform), "banner", new[] { Blank("Banner0"), Blank("Banner1"), Blank("Banner2") });
        var missionButton = Ui<MissionButtonControl>("MissionButton", launch);
        Set(missionButton, "hasRewardsIcon", Ui("RewardsIcon", missionButton.transform));

        // Run screen
        var hud = Ui("GameUI", root);
        var notification = Ui<MissionNotification>("MissionNotification", hud);
        // The Animator is added to the notification's own object and assigned to its field "a".
        Set(notification, "a", notification.gameObject.AddComponent<Animator>(), "prizeText", Ui<Text>("Prize", notification.transform));
        var tutorialUi = Ui<TutorialUIController>("TutorialUI", hud);
        // DirectionArrow is a non-public nested type, so it is found by name and the array is
        // built with that element type, which lets the array be assigned to the "arrows" field.
        var arrowType = typeof(TutorialUIController).GetNestedType("DirectionArrow", BindingFlags.NonPublic);
        var arrows = Array.CreateInstance(arrowType, 4);
        for (int i = 0; i < arrows.Length; i++)
        {
            // Arrow i takes the enum value i, and its object name uses the enum name, e.g.
            // "Arrow_" followed by that value's name.
            var direction = (TutorialTriggerDirection)i;
            var arrowImage = Ui<Image>("Arrow_" + direction, tutorialUi.transform);
            arrowImage.enabled = false; // lit by the tutorial triggers
            // CreateInstance with true allows a non-public constructor; each arrow holds one image
            // and its direction.
            arrows.SetValue(Set(Activator.CreateInstance(arrowType, true), "images", new[] { arrowImage }, "direction", direction), i);
        }
        Set(tutorialUi, "arrows", arrows, "doubleTapHand", Ui("DoubleTapHand", tutorialUi.transform));

        // Pause: the first child is the panel hidden during the resume countdown
        var pause = Ui<MissionController>("PauseUI", root);
        // Created first so it is child 0 of the pause panel, the child hidden during the
        // countdown.
        var pauseContent = Ui("Content", pause.transform);
        var pauseSettings = Settings("PauseSettings", pause.transform);
        // Settings inside the pause panel start hidden.
        pauseSettings.gameObject.SetActive(false);
        Set(pause, "missionTitleText", Ui<Text>("MissionTitle", pauseContent), "missionTaskText", Ui<Text>("MissionTask", pauseContent),
            "missionProgressText", Ui<Text>("MissionProgress", pauseContent), "prizeText", Ui<Text>("Prize", pauseContent),
            "coundownController", Countdown(pause.transform), "pauseSettings", pauseSettings);

        var settings = Settings("SettingsUI", root);
        Filled<VersionText>("Version", settings.gameObject);
        // The language selector gets the two codes "eng" and "rus".
        Set(Ui<UI_ChangeLang>("Language", settings.transform), "lang", new[] { "eng", "rus" });
        Set(Filled<UIControls.UILocalizationText>("Title", settings.gameObject), "key", "SETTINGS");
        var langTest = Ui<UIControls.UITest>("LanguageTest", settings.transform);
        Set(langTest, "startButtonText", Ui<Text>("Start", langTest.transform), "quitButtonText", Ui<Text>("Quit", langTest.transform));

        var missions = Ui<MissionWindowController>("MissionsUI", root);
        // "missiosItemsPivot" is the parent under which rows made from the missionItem prefab are
        // placed.
        Set(missions, "missiosItemsPivot", Ui("Items", missions.transform), "missionItem", missionItem, "progressText", Ui<Text>("Passed", missions.transform));

        // Shop
        var needMoreStars = Ui<NeedMoreStarsPopupInCustomizationController>("NeedMoreStarsPopup", root);
        // The three star pack images are in the order heap, armful, bag.
        Set(needMoreStars, "shopItemText", Ui<Text>("Item", needMoreStars.transform), "buttonText", Label("Buy", needMoreStars.transform, "Buy"),
            "itemsImages", new[] { Blank("HeapOfStars"), Blank("ArmfulOfStars"), Blank("BagOfStars") }, "itemImage", Ui<Image>("ItemImage", needMoreStars.transform));
        var shop = Ui("ShopUI", root);
        Set(Ui<ShopMoneyBarController>("MoneyBar", shop), "moneyCountText", Ui<Text>("Coins", shop), "keyCounText", Ui<Text>("Keys", shop));
        var doubleCoins = Ui<ShopTimerController>("DoubleCoins", shop);
        Set(doubleCoins, "doubleCoinsButtonText", Ui<Text>("Text", doubleCoins.transform), "buttonImage", doubleCoins.gameObject.AddComponent<Image>(),
            "enabledSprite", Blank("DoubleCoinsOn"), "disabledSprite", Blank("DoubleCoinsOff"));
        Set(Ui<ShopWatchAd>("WatchAd", shop), "coinCountText", Ui<Text>("WatchAdText", shop));
        var tabs = Ui<ShopButtonSlibController>("Tabs", shop);
        // Two tabs, boosters first; firstSlib below points at the boosters tab.
        tabs.buttons = new[] { Ui<Image>("BoostersTab", tabs.transform), Ui<Image>("StarsTab", tabs.transform) };
        tabs.backGround = Ui("Background", tabs.transform).transform;
        tabs.firstSlib = tabs.buttons[0].transform;
        tabs.rootaS = tabs.transform;
        tabs.selectedColor = Color.white;
        tabs.deselectedColor = Color.gray;
        var boosters = Ui("boostersGroup", shop);
        // All three upgrade lines and the case button open the same needMoreStars popup.
        Set(Ui<ShopUpgradesController>("Upgrades", boosters),
            "shieldProgressController", Segments("ShieldLevel", boosters.transform), "magnetProgressController", Segments("MagnetLevel", boosters.transform), "modiferProgressController", Segments("ModifierLevel", boosters.transform),
            "shieldButtonText", Ui<Text>("ShieldPrice", boosters), "magnetButtonText", Ui<Text>("MagnetPrice", boosters), "modiferButtonText", Ui<Text>("ModifierPrice", boosters),
            "shieldDescription", Ui<Text>("ShieldDescription", boosters), "magnetDescription", Ui<Text>("MagnetDescription", boosters), "modiferDescription", Ui<Text>("ModifierDescription", boosters),
            "buyStartPopup", needMoreStars);
        Set(Ui<ShopOpenCase>("OpenCase", boosters), "caseView", caseView, "casebuttonText", Ui<Text>("CasePrice", boosters), "buyStartPopup", needMoreStars);
        // The count is passed as the string "6000", not a number.
        Set(Filled<UpToFix>("CaseDescription", boosters), "cnt", "6000");
        var stars = Ui("starsGroup", shop);
        // The stars group starts hidden, so the boosters group shows first.
        stars.SetActive(false);
        Set(Ui<ShopParchaseButtonsHandler>("Purchases", stars), "buttonStarterKit", Ui("StarterKitButton", stars));
        // One price text per PurchaseInventoryItems value, keyed by the enum value itself and
        // named "Price_" plus its name.
        foreach (PurchaseInventoryItems item in Enum.GetValues(typeof(PurchaseInventoryItems)))
        {
            Set(Ui<UIControls.UIPriceText>("Price_" + item, stars), "key", item);
        }
        Set(Filled<UILocalizationTextReplacer>("HeapOfStars", stars), "key", "STARS", "textToAdd", "8000");
        Set(Filled<UI_BenifitReplacer>("DoubleCoinsBenefit", stars), "textToAdd", "x2");

        // Dressing room
        var customize = Ui<CustomizeStateUIControls>("CustomizeUI", root);
        // Five price tags, numbered PriceTag0 to PriceTag4.
        var tags = new Text[5];
        for (int i = 0; i < tags.Length; i++)
        {
            tags[i] = Ui<Text>("Price", Ui("PriceTag" + i, customize.transform).transform);
        }
        var glass = Ui<GlassButton>("GlassButton", customize.transform);
        glass.toggeImge = glass.gameObject.AddComponent<Image>();
        glass.toggleOn = Blank("GlassesOn");
        glass.toggleOff = Blank("GlassesOff");
        Sprite active = Blank("ItemActive"), inactive = Blank("ItemInactive");
        Sprite owned = Blank("CheckGreen"), worn = Blank("CheckBlue"), price = Blank("PriceButton");
        Set(customize, "tags", tags, "needMoreStartPopup", needMoreStars, "buttonGlass", glass, "bgImage_active", active, "bgImage_deactive", inactive,
            "looksButton", Ui("LooksButton", customize.transform));
        foreach (CategoryClothing category in Enum.GetValues(typeof(CategoryClothing)))
        {
            // One step selector per CategoryClothing value, named "Step" plus the value's name.
            Set(Ui<TEMP_Selection>("Step" + category, customize.transform), "category", category);
        }
        var clothGroupUI = new List<GameObject>();
        // The empty suffix gives the male groups, e.g. "hatGroup", and "Female" the female ones,
        // e.g. "hatGroupFemale": ten groups in all.
        foreach (var gender in new[] { "", "Female" })
        {
            for (int c = 0; c < clothGroups.Length; c++)
            {
                var group = Ui<ClothEventSetup>(clothGroups[c] + "Group" + gender, customize.transform);
                group.category = c;
                // Categories 0 to 3 get one button per clothing piece, e.g. 25 for "jacket"; the
                // "looks" group at index 4 gets 2.
                for (int i = 0; i < (c < 4 ? clothCounts[c] : 2); i++)
                {
                    var button = Ui("Item" + i, group.transform, typeof(Image), typeof(ButtonHandler));
                    var status = Ui<Image>("StatusImage", button.transform);
                    Ui<Image>("PriceIcon", status.transform);
                    // Prices rise by 250 per item: item 0 costs 250 and item 24 of the jackets
                    // 6250.
                    Set(button.GetComponent<ButtonHandler>(), "text", Ui<Text>("Price", button.transform), "statusImage", status,
                        "checkGreen", owned, "checkBlue", worn, "defaultbutton", price, "count", 250 * (i + 1));
                }
                // Setup is called only after all of the group's buttons exist.
                group.Setup();
                // Male groups come first, so a group's index in the list is 5 times the gender (0
                // male, 1 female) plus its category.
                clothGroupUI.Add(group.gameObject);
            }
        }

        // Popups
        var saveMe = Ui<SaveMePopupController>("SaveMePopup", root);
        Ui("Background", saveMe.transform);
        var dialog = Ui("Dialog", saveMe.transform);
        var gameOver = Ui<GameOverPopupController>("GameOverPopup", root);
        // The save-me timer bar runs over 5 seconds, and this popup has its own countdown.
        Set(saveMe, "statusBarElapseTime", 5f, "statusBar", Bar("Timer", dialog.transform), "lifesCntText", Ui<Text>("Lifes", dialog.transform),
            "gameOverPopupController", gameOver, "iconUseLife", Blank("UseLife"), "iconShopLife", Blank("ShopLife"), "iconVideoLife", Blank("VideoLife"),
            "lifeImage", Ui<Image>("LifeImage", dialog.transform), "defaultButton", Ui("UseLifeButton", dialog.transform),
            "videoButtonButton", Ui("VideoButton", dialog.transform), "dialog", dialog.transform, "coundownController", Countdown(saveMe.transform));
        Set(gameOver, "description", Ui<Text>("Coins", gameOver.transform), "distance", Ui<Text>("Distance", gameOver.transform),
            "watchAdButton", Ui("WatchAdButton", gameOver.transform));
        var share = Ui<SharePopupController>("SharePopup", root);
        // A 1 by 1 texture stands in for the share image.
        share.gui = new Texture2D(1, 1);
        share.preview = Ui<Image>("Preview", share.transform);
        share.previe2 = Ui<RawImage>("Screenshot", share.transform);
        share.vkWrapper = share.gameObject.AddComponent<ControllerNew>();
        var caseViewPanel = Ui("CaseView", root);
        // The case view panel starts hidden and is handed to the CaseViewController below.
        caseViewPanel.SetActive(false);
        Set(caseView, "view", caseViewPanel, "prizeText", Ui<Text>("Prize", caseViewPanel.transform));
        var rate = Ui("RateNotification", root);
        var block = Ui<Image>("BlockPanel", root);
        var blackOut = Ui("BlackOut", root);
        blackOut.SetActive(false);
        var arrow = Ui("ChooseArrow", root);
        arrow.SetActive(false);

        // Wires CanvasUI; gameStateUIGroups maps each of seven GameState values to the panel it
        // shows.
        Set(ui, "canvas", canvasObject.GetComponent<Canvas>(), "charNameText", Ui<Text>("CharName", launch), "distanceText", Ui<Text>("Distance", hud),
            "coinsText", Ui<Text>("Coins", hud), "notificationUI", rate, "screenShotCamera", camera, "missionWindowController", missions,
            "shieldController", Bar("ShieldBar", hud.transform), "magnetController", Bar("MagnetBar", hud.transform), "modiferController", Bar("ModifierBar", hud.transform),
            "saveMePopupController", saveMe, "gameOverPopupController", gameOver, "exitGamePopupController", Ui<ExitGamePopupController>("ExitPopup", root),
            "sharePopupController", share, "shieldCountButton", Count<ShieldViewInfo>("Shields", launch.transform), "maxDistance", Count<CountButton>("BestDistance", launch.transform),
            "prizesPopupController", Ui<PrizesPopupController>("PrizesPopup", root), "caseViewController", caseView, "blockPanel", block,
            "launchStateUI", launch, "shopStateUI", shop, "missionNotification", notification, "arrowObject", arrow, "loadingBar", loadingBar,
            "goButtonText", Label("Text", goButton.transform, "GO"), "blackOutObject", blackOut, "clothGroupUI", clothGroupUI,
            "shopGroupUI", new List<GameObject> { boosters, stars },
            "gameStateUIGroups", new List<GameStateUIObject> { Group(GameState.LaunchState, launch), Group(GameState.GameState, hud),
                Group(GameState.Pause, pause.gameObject), Group(GameState.Settings, settings.gameObject), Group(GameState.Missions, missions.gameObject),
                Group(GameState.ShoppingState, shop), Group(GameState.CustomizationCharacterState, customize.gameObject) });
        // Panels of other states are saved hidden; CanvasUI hides the popups in its Awake.
        foreach (var panel in new[] { hud, pause.gameObject, settings.gameObject, missions.gameObject, shop, customize.gameObject, needMoreStars.gameObject })
        {
            // LaunchUI is not in this list, so it is the only state panel left active.
            panel.SetActive(false);
        }
    }

    // ---- assets ----

    /// <summary>A character: Animator, skinned body, "DEF-hips" and "DEF-head" bones, phone and glasses.</summary>
    static void Character(string name)
    {
        // Path "Character/" plus the name; the root carries the Animator.
        var root = Asset("Character/" + name, typeof(Animator));
        // Hips sit 1 unit above the root and the head 0.7 above the hips, so the head is at height
        // 1.7.
        var hips = Obj("DEF-hips", root.transform, new Vector3(0, 1, 0));
        var head = Obj("DEF-head", hips.transform, new Vector3(0, 0.7f, 0));
        // The body mesh is bound to the hips bone.
        Skin(Obj("Body", root.transform, Vector3.zero), hips.transform);
        var glasses = Obj("Glasses", head.transform, new Vector3(0, 0.1f, 0.1f), typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        // The glasses renderer starts disabled; AnimationEventReciever gets it together with the
        // phone object.
        glasses.enabled = false;
        Set(root.AddComponent<AnimationEventReciever>(), "phone", Obj("Phone", hips.transform, new Vector3(0.3f, 0.2f, 0.2f)), "glasses", glasses);
    }

    /// <summary>A one-triangle skinned mesh bound to one bone.</summary>
    static void Skin(GameObject go, Transform bone)
    {
        // Gives the object a SkinnedMeshRenderer with a new one-triangle mesh named after the
        // object.
        var renderer = go.AddComponent<SkinnedMeshRenderer>();
        // One bind pose for the one bone assigned below.
        renderer.sharedMesh = new Mesh { name = go.name, vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, boneWeights = new BoneWeight[3], bindposes = new[] { Matrix4x4.identity } };
        // Triangles are set after the vertices, so indices 0, 1 and 2 refer to vertices that
        // already exist.
        renderer.sharedMesh.triangles = new[] { 0, 1, 2 };
        renderer.bones = new[] { bone };
        renderer.sharedMaterial = material;
    }

    /// <summary>A pickup tagged with its kind and a unit trigger box; coins follow the magnet.</summary>
    static GameObject Item(GameObject go, string tag)
    {
        // The tag is the item kind, e.g. "Coin" or "Key".
        go.tag = tag;
        // Box makes a 1 by 1 by 1 trigger.
        Box(go, Vector3.one);
        if (tag == "Coin")
        {
            // Only coins get Magnet2; other pickups are left without it.
            go.AddComponent<Magnet2>();
        }
        return go;
    }

    /// <summary>A 25 m street piece centred on its root: ground tagged "Tiledground", the trigger that adds the next piece, a line of coins in the middle lane.</summary>
    static GameObject Platform(GameObject root, bool tutorialNext = true)
    {
        // The ground's centre at -0.1 with a 0.2 height puts its top at y = 0.
        var ground = Obj("Ground", root.transform, new Vector3(0, -0.1f, 0));
        ground.tag = "Tiledground";
        // The only solid box: Box makes triggers, so this one is switched back to a collider.
        Box(ground, new Vector3(6, 0.2f, 25)).isTrigger = false;
        // The trigger sits at the piece's centre and spans 8 by 6, wider than the 6-unit ground.
        var next = Obj("AddPlatformTrigger", root.transform, new Vector3(0, 2, 0), typeof(TriggerAddnewPlatform));
        Box(next, new Vector3(8, 6, 0.5f));
        next.GetComponent<TriggerAddnewPlatform>().useTutor = tutorialNext;
        next.GetComponent<TriggerAddnewPlatform>().tutorialPlatform = tutorialPlatform;
        // Six coins on x = 0 at z = -10, -6, -2, 2, 6 and 10, one unit above the ground.
        for (int i = 0; i < 6; i++)
        {
            Item(Obj("Coin", root.transform, new Vector3(0, 1, -10 + 4 * i)), "Coin");
        }
        return root;
    }

    /// <summary>An obstacle in a random lane and spawners for the boosters, the key and the chest.</summary>
    static GameObject BarrierPlatform(GameObject root)
    {
        // Lanes are x = -2, 0 and 2; the barrier starts in the middle lane at z = 8.
        Barrier(root.transform, 0).AddComponent<RandomLineEnemyPlacer>();
        // Booster spawners alternate between the side lanes, at z = -6 and z = 2; the chest
        // spawner is at z = 11.
        Obj("MagnetSpawn", root.transform, new Vector3(-2, 1, -6), typeof(GenerationMagnet));
        Obj("ShieldSpawn", root.transform, new Vector3(2, 1, -6), typeof(GenerationShield));
        Obj("ModifierSpawn", root.transform, new Vector3(-2, 1, 2), typeof(GenerateModifier));
        Obj("KeySpawn", root.transform, new Vector3(2, 1, 2), typeof(GenerationKey));
        Obj("ChestSpawn", root.transform, new Vector3(-2, 1, 11), typeof(GenerationChest));
        // Platform adds the ground, trigger and coins to the same root and returns it.
        return Platform(root);
    }

    /// <summary>Two obstacles in the side lanes that swap at random.</summary>
    static GameObject CarsPlatform(GameObject root)
    {
        var variant = root.AddComponent<TwoEnemyVariant>();
        // The two barriers start at x = -2 and x = 2, the same values passed as firstPosX and
        // secondPosX.
        Set(variant, "firestGo", Barrier(root.transform, -2), "secondGo", Barrier(root.transform, 2), "firstPosX", -2f, "secondPosX", 2f);
        return Platform(root);
    }

    /// <summary>One module picked at random (three barriers less one with a coin in the gap, or one barrier in a random lane) and a barrier dropped on one of three points.</summary>
    static GameObject ModulesPlatform(GameObject root)
    {
        // The gap module holds three barriers across all lanes at z = 8 and a coin at the same z
        // in the middle lane.
        var gap = Obj("GapModule", root.transform, Vector3.zero);
        Set(gap.AddComponent<EnemyRndGroup>(), "objectsToDelet", new[] { Barrier(gap.transform, -2), Barrier(gap.transform, 0), Barrier(gap.transform, 2) },
            "objectToMove", Item(Obj("Coin", gap.transform, new Vector3(0, 1, 8)), "Coin"));
        var single = Obj("SingleModule", root.transform, Vector3.zero);
        // The single module's barrier may be placed at x = -2, 0 or 2.
        Set(Barrier(single.transform, 0).AddComponent<RandomPosEnemyPlacer>(), "positions", new[] { -2f, 0f, 2f });
        // Both modules are saved inactive and passed to SelectRandomModule.
        gap.SetActive(false);
        single.SetActive(false);
        Set(root.AddComponent<SelectRandomModule>(), "modules", new[] { gap, single });
        var points = new List<Transform>();
        // Lanes -1, 0 and 1 give points at x = -2, 0 and 2, all at z = -6.
        for (int lane = -1; lane <= 1; lane++)
        {
            points.Add(Obj("BarrierPoint", root.transform, new Vector3(2 * lane, 1, -6)).transform);
        }
        // The barrier to drop is built from a separate "Barrier" prefab rather than a child of
        // this platform.
        Set(root.AddComponent<RandomBarrierPlacer>(), "points", points, "objects", new List<GameObject> { Barrier(Host.Prefab("Barrier")) });
        return Platform(root);
    }

    /// <summary>Direction hints, the double-tap hint and the trigger that marks the tutorial as passed.</summary>
    static GameObject TutorialPlatform(GameObject root)
    {
        var tutorial = root.AddComponent<TutorialController>();
        // One hint trigger per direction value; its z is -10 + 4 times the enum value, e.g. value
        // 3 gives z = 2.
        foreach (TutorialTriggerDirection direction in Enum.GetValues(typeof(TutorialTriggerDirection)))
        {
            var hint = Obj("Hint_" + direction, root.transform, new Vector3(0, 2, -10 + 4 * (int)direction), typeof(TutorialTriggerController));
            Box(hint, new Vector3(8, 6, 2));
            Set(hint.GetComponent<TutorialTriggerController>(), "direction", direction, "tutorialController", tutorial);
        }
        // The pass trigger at z = 11 is near the far end of the 25-unit piece, after every hint.
        var pass = Obj("PassTrigger", root.transform, new Vector3(0, 2, 11), typeof(TutorialPassTriggerController));
        Box(pass, new Vector3(8, 6, 0.5f));
        Set(pass.GetComponent<TutorialPassTriggerController>(), "tutorialController", tutorial);
        // False, so this piece's own trigger does not ask for the tutorial again.
        return Platform(root, false);
    }

    /// <summary>A metro tunnel: from its entry trigger to its exit trigger side movement is off and the metro camera on.</summary>
    static GameObject MetroPlatform(GameObject root)
    {
        // The metro camera stands 12 units behind the piece's centre and 3 up, with the Camera on
        // a child "Lens".
        var metroCamera = Obj("MetroCamera", root.transform, new Vector3(0, 3, -12));
        Obj("Lens", metroCamera.transform, Vector3.zero, typeof(Camera));
        // The exit camera transform is the same transform as the metro camera object.
        var controller = Set(root.AddComponent<MetroCameraController>(), "cameraObject", metroCamera, "exitCameraTransform", metroCamera.transform);
        foreach (var z in new[] { -8f, 8f })
        {
            // The trigger at z = -8 is the entry with direction true, the one at z = 8 the exit
            // with false.
            var trigger = Obj(z < 0 ? "MetroEnter" : "MetroExit", root.transform, new Vector3(0, 2, z), typeof(MetroEnterTrigger));
            Box(trigger, new Vector3(8, 6, 0.5f));
            Set(trigger.GetComponent<MetroEnterTrigger>(), "direction", z < 0, "metroCameraController", controller);
        }
        return Platform(root);
    }

    /// <summary>
    /// Creates a child barrier one unit up at z = 8 in the lane at x.
    /// </summary>
    static GameObject Barrier(Transform platform, float x)
    {
        return Barrier(Obj("Barrier", platform, new Vector3(x, 1, 8)));
    }

    /// <summary>An obstacle with a trigger box as high as the character.</summary>
    static GameObject Barrier(GameObject go)
    {
        // Adds Enemy and a 1.5 by 2 by 1 trigger box.
        go.AddComponent<Enemy>();
        Box(go, new Vector3(1.5f, 2, 1));
        return go;
    }

    /// <summary>
    /// The three regular platforms come first, then any extra, e.g. Setups(metroPlatform) gives
    /// four setups and Setups() three.
    /// </summary>
    static PlatformSetup[] Setups(params GameObject[] extra)
    {
        var all = new List<GameObject>(platforms);
        all.AddRange(extra);
        return all.ConvertAll(p => new PlatformSetup { platformObject = p }).ToArray();
    }

    /// <summary>One row of the mission window.</summary>
    static GameObject MissionItem(GameObject root)
    {
        // The row is a UI element, so its root gets a RectTransform before its children are added.
        root.AddComponent<RectTransform>();
        var t = root.transform;
        Set(root.AddComponent<MissionItemUI>(), "missionNameText", Ui<Text>("Name", t), "missionDescriptionText", Ui<Text>("Description", t),
            "missionRewardText", Ui<Text>("Reward", Ui("RewardIcon", t).transform), "statusBar", Bar("Progress", t), "statusBarProgressText", Ui<Text>("ProgressText", t),
            "progressBar", Segments("Stages", t), "getPrizeButton", Ui("GetPrizeButton", t), "group", root.AddComponent<CanvasGroup>(),
            "rewardText", Ui<Text>("RewardPopup", t), "rewardTextGradient", new Gradient());
        return root;
    }

    // ---- UI parts ----

    static SettingsController Settings(string name, Transform parent)
    {
        // Both settings panels get the same music and sound sprites and two toggle images.
        var settings = Ui<SettingsController>(name, parent);
        return Set(settings, "musicOffSprite", Blank("MusicOff"), "musicOnSprite", Blank("MusicOn"), "soundsOffSprite", Blank("SoundsOff"),
            "soundsOnSprite", Blank("SoundsOn"), "musicImage", Ui<Image>("Music", settings.transform), "soundImage", Ui<Image>("Sounds", settings.transform));
    }

    static CoundownController Countdown(Transform parent)
    {
        var countdown = Ui<CoundownController>("Countdown", parent);
        // The countdown panel starts hidden, and its own added Image is its "panel".
        countdown.gameObject.SetActive(false);
        return Set(countdown, "text", Ui<Text>("Text", countdown.transform), "panel", countdown.gameObject.AddComponent<Image>());
    }

    static StatusBarController Bar(string name, Transform parent)
    {
        var bar = Ui<StatusBarController>(name, parent);
        // Each bar fills a child "Fill" image and has a default Gradient for its colour.
        return Set(bar, "statusBar", Ui<Image>("Fill", bar.transform), "barColor", new Gradient());
    }

    static SegmentProgressBarController Segments(string name, Transform parent)
    {
        var bar = Ui<SegmentProgressBarController>(name, parent);
        // Each segmented bar has six segment images, Segment0 to Segment5.
        for (int i = 0; i < 6; i++)
        {
            Ui<Image>("Segment" + i, bar.transform);
        }
        return bar;
    }

    static T Count<T>(string name, Transform parent) where T : CountButton
    {
        var button = Ui<T>(name, parent);
        // The counter's text is a child named "Text".
        return Set(button, "text", Ui<Text>("Text", button.transform));
    }

    static SelectionAreaElement Mark(string name, Transform parent)
    {
        // The sprites are named after the element, e.g. "Kristina" and "KristinaSelected".
        return Set(new SelectionAreaElement(), "targetImage", Ui<Image>(name, parent), "baseSprite", Blank(name), "overrideSprite", Blank(name + "Selected"));
    }

    static GameStateUIObject Group(GameState state, GameObject panel)
    {
        return Set(new GameStateUIObject(), "gameState", state, "uiGameObject", panel);
    }

    /// <summary>A Text with the script that fills it.</summary>
    static T Filled<T>(string name, GameObject parent) where T : Component
    {
        // Text is added before T, in the order of the types array.
        return Ui(name, parent, typeof(Text), typeof(T)).GetComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = Ui<Text>(name, parent);
        // The label text is set directly, e.g. "GO" or "Buy".
        label.text = text;
        return label;
    }

    // ---- helpers ----

    static Sprite Blank(string name)
    {
        // A sprite with only a name and no texture.
        return new Sprite { name = name };
    }

    /// <summary>A GameObject that is an asset, found by Resources.Load under path.</summary>
    static GameObject Asset(string path, params Type[] types)
    {
        // The prefab takes the last path segment as its name, e.g. "Items/Coin/Coin" gives "Coin";
        // with no slash LastIndexOf gives -1 and the whole path is used.
        var go = Make(Host.Prefab(path.Substring(path.LastIndexOf('/') + 1)), null, Vector3.zero, types);
        Host.RegisterAsset(path, go);
        return go;
    }

    static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] types)
    {
        // A plain GameObject with a Transform, placed at the given local position.
        return Make(new GameObject(name), parent, position, types);
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // UI objects start with a RectTransform and sit at local zero.
        return Make(new GameObject(name, typeof(RectTransform)), parent, Vector3.zero, types);
    }

    static GameObject Ui(string name, GameObject parent, params Type[] types)
    {
        return Ui(name, parent.transform, types);
    }

    static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Ui(name, parent, typeof(T)).GetComponent<T>();
    }

    static T Ui<T>(string name, GameObject parent) where T : Component
    {
        return Ui<T>(name, parent.transform);
    }

    /// <summary>Parents first and adds the scripts after, so parts of an asset never get messages.</summary>
    static GameObject Make(GameObject go, Transform parent, Vector3 position, Type[] types)
    {
        // A null parent leaves the object at the root, where the position is also its world
        // position.
        if (parent != null)
        {
            // With false, the local values are kept, so the localPosition set next is relative to
            // the parent.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = position;
        // Components are added in array order.
        foreach (var type in types)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>A trigger box around the object's position.</summary>
    static BoxCollider Box(GameObject go, Vector3 size)
    {
        // Every box is a trigger unless the caller changes it, as Platform does for the ground.
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    /// <summary>Sets fields by name as a scene file would: Set(target, "field", value, "other", value...).</summary>
    static T Set<T>(T target, params object[] fieldsAndValues)
    {
        // Arguments are read in pairs: an even index is a field name, the next one its value.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            Host.SetField(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
        }
        // Returns the target so Set can be nested in other calls, as in the platform stack
        // settings.
        return target;
    }
}
