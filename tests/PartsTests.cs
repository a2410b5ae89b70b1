/*
 * Tests the small scene components one at a time. Off builds each component on an inactive
 * GameObject, and Part writes its serialized fields through Host.SetField and then activates it,
 * so its start-up code runs with the fields already in place. Each test then advances frames with
 * Host.Step or Host.Run and reads the resulting state back. That state is often a string of 1s and
 * 0s from Bits, one digit per object in array order. Most facts start with TestScene.Launch, and
 * Field reads private instance fields by reflection where no public accessor exists.
 */
using System;
using System.Linq;
using System.Reflection;
using Localization;
using Patterns.TransformUtils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Job 23: the small parts, each set up on a scene object as a scene file would, then frames run.</summary>
public class PartsTests
{
    /// <summary>An inactive object with these components (Part sets the fields, then wakes it).</summary>
    static GameObject Off(string name, Transform parent = null, params Type[] types)
    {
        // Unity does not wake components on an inactive object, so the object is switched off
        // before components are added, and nothing runs until Part activates it. SetParent with
        // false keeps the local values, and a null parent leaves the object at the scene root.
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    static T Part<T>(GameObject go, params object[] fields) where T : Component
    {
        // Reuses the component Off already added so the fields land on the instance that will run,
        // and adds one only when the object has none.
        var part = go.GetComponent<T>() ?? go.AddComponent<T>();
        // fields is read as name/value pairs: even indices are field names and odd indices their
        // values, so ("speed", 90f) sets speed to 90.
        for (int i = 0; i < fields.Length; i += 2) Host.SetField(part, (string)fields[i], fields[i + 1]);
        // Activation comes last, after every field is written, so the component wakes with its
        // final configuration.
        go.SetActive(true);
        return part;
    }

    /// <summary>
    /// GetField returns null when the runtime type declares no non-public instance field of that
    /// name, and the GetValue call then throws.
    /// </summary>
    static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    /// <summary>
    /// One character per item in array order; for example, three renderers that are enabled,
    /// enabled and disabled give "110".
    /// </summary>
    static string Bits<T>(T[] items, Func<T, bool> on) => string.Concat(items.Select(i => on(i) ? "1" : "0"));
    /// <summary>
    /// A single triangle with three vertices at z 0 and default bone weights, so the combiner tests
    /// can read each vertex's z back as its piece's offset.
    /// </summary>
    static Mesh Tri() => new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 }, boneWeights = new BoneWeight[3] };

    [Fact]
    public void BarsAndCountdownShowTheirValues()
    {
        TestScene.Launch();
        Object.FindObjectOfType<CanvasUI>().OnGoButtonPressed(); // shows the LoadingBar: one dot lit every 0.3 s, looping
        var dots = Object.FindObjectOfType<LoadingBar>().GetComponentsInChildren<Image>();
        // Select is lazy, so the frames run only when seen.ToArray() is evaluated as the
        // assertion's argument. The samples fall at 0.15, 0.45, 0.75 and 1.05 s and expect dots 1,
        // 2 and 3 and then dot 0, so the lit dot wraps after the fourth.
        var seen = new[] { 0.15f, 0.3f, 0.3f, 0.3f }.Select(t => { Host.Run(t); return Bits(dots, d => d.sprite?.name == "LoadingOn"); });
        Assert.Equal(new[] { "0100", "0010", "0001", "1000" }, seen.ToArray());

        // The six children are parented after Segments wakes, and no frame runs between assignment
        // and check, so the asserts expect setting amount to switch the children on the spot:
        // amount 2 lights the first two of six.
        var segments = Part<SegmentProgressBarController>(Off("Segments"));
        var children = Enumerable.Range(0, 6).Select(i => new GameObject("S" + i)).ToArray();
        foreach (var c in children) c.transform.SetParent(segments.transform);
        segments.amount = 2;
        Assert.Equal("110000", Bits(children, c => c.activeSelf));
        segments.amount = 5;
        Assert.Equal("111110", Bits(children, c => c.activeSelf));

        var fill = new GameObject("Fill").AddComponent<Image>();
        var gradient = new Gradient();
        gradient.SetKeys(new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) }, new[] { new GradientAlphaKey(1f, 0f) });
        // The gradient runs from red at 0 to green at 1, so amount 0.25 is expected to give fill
        // 0.25 and colour (0.75, 0.25, 0) once one frame has run.
        Part<StatusBarController>(Off("Bar"), "statusBar", fill, "barColor", gradient).SetAmount(0.25f);
        Host.Step();
        Assert.Equal(0.25f, fill.fillAmount);
        Assert.Equal(new Color(0.75f, 0.25f, 0f), fill.color);

        var text = new GameObject("Text").AddComponent<Text>();
        var countdown = Part<CoundownController>(Off("Countdown"), "text", text);
        // 2.4 s is expected to show "2", while 0.9 s shows "Go!" instead of a number.
        countdown.SetTime(2.4f);
        Assert.Equal("2", text.text);
        countdown.SetTime(0.9f);
        Assert.Equal("Go!", text.text);
    }

    [Fact]
    public void MoversMoveTheirObjects()
    {
        TestScene.Launch();
        // The fixed seed makes any random start values in the movers repeat from run to run.
        UnityEngine.Random.InitState(5);
        // randomize and useSinMove are written as false before the coin wakes, and only its
        // rotation is checked later.
        var rotator = Part<Rotator>(Off("Coin"), "randomize", false, "useSinMove", false).transform;
        var bob = Off("Bob");
        // The position is set while the object is inactive, so SinMovement wakes with y 1 as its
        // base, and the later assert expects y = 1 + sin(5t) * 0.5.
        bob.transform.position = Vector3.up;
        Part<SinMovement>(bob);
        var nest = new GameObject("Nest").transform;
        nest.position = new Vector3(0, 2, 0);
        // The bird starts at local (3, 0, 0) under a nest at y 2, so with speed 90 the asserts
        // expect a quarter turn about the nest at radius 3 after one second.
        var bird = Off("Bird", nest);
        bird.transform.localPosition = new Vector3(3, 0, 0);
        Part<BirdTranslator>(bird, "speed", 90f);
        var water = Part<WaterAnimator>(Off("Water"), "speed", 2f).transform;
        // target is assigned after the camera wakes at the origin, so the first frame closes the
        // gap from z 0 toward 12.
        var cam = Part<CamTarget>(Off("Cam"));
        cam.target = new GameObject("Target").transform;
        cam.target.position = new Vector3(0, 0, 12);

        // One frame from z 0 toward 12 should land at 12 * 5/6 = 10, checked to one decimal.
        Host.Step();
        Assert.Equal(10f, cam.transform.position.z, 1); // 5/6 of the gap a frame
        // One second of frames: at 3 degrees a step, the 140 to 160 band allows about 50 fixed
        // steps, which is 150 degrees.
        Host.Run(1f);
        Assert.Equal(12f, cam.transform.position.z, 2);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, rotator.rotation), 140f, 160f); // 3 degrees a fixed step
        // The expected y is recomputed from Time.time, so the check holds whatever the exact
        // elapsed time is.
        Assert.Equal(1f + Mathf.Sin(Time.time * 5f) * 0.5f, bob.transform.position.y, 3);
        Vector3 away = bird.transform.position - nest.position;
        Assert.Equal(3f, new Vector2(away.x, away.z).magnitude, 2);
        Assert.InRange(Vector3.Angle(Vector3.right, new Vector3(away.x, 0, away.z)), 85f, 98f); // 90 degrees a second
        // The bird is expected to keep the nest's height while it circles.
        Assert.InRange(away.y, -0.15f, 0.15f);
        // The water's z scale is expected to follow sin(2t) * 1.5, using speed 2 from its field.
        Assert.Equal(Mathf.Sin(Time.time * 2f) * 1.5f, water.localScale.z, 3);
        Time.timeScale = 3f; // slow frames: the camera reaches its target and holds there
        cam.target.position = new Vector3(0, 0, 20);
        // With timeScale 3, two frames should end exactly on the new target z 20, not past it.
        Host.Step(2);
        Assert.Equal(20f, cam.transform.position.z, 2);

        Quaternion before = rotator.rotation;
        Time.timeScale = 0.5f; // the rotator holds still while time is slowed
        // 0.2 s at half speed is compared with the rotation captured before, and no turn at all is
        // allowed.
        Host.Run(0.2f);
        Assert.Equal(0f, Quaternion.Angle(before, rotator.rotation), 3);
    }

    [Fact]
    public void RunSceneryFollowsThePlayer()
    {
        TestScene.Launch();
        var road = Off("Road", null, typeof(MeshRenderer));
        // Reading .material gives this renderer its own material instance, which is standard Unity
        // behaviour, so the x offset read is this road's alone.
        road.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        Part<uvScroll>(road);
        Func<float> scroll = () => road.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x;
        var gidrant = Off("Gidrant", null, typeof(ParticleEmitter), typeof(AudioSource));
        var steam = gidrant.GetComponent<ParticleEmitter>();
        var steamTrigger = Off("SteamTrigger", gidrant.transform);
        gidrant.transform.position = new Vector3(2, 0, 1000); // far ahead until the test moves it
        // A 0.1 s clip is shorter than the later 0.2 s run, so playback has ended by the final
        // check.
        gidrant.GetComponent<AudioSource>().clip = new AudioClip { length = 0.1f };
        // probability 100 and a child trigger object are passed in, and the loop below then moves
        // the gidrant relative to the player.
        Part<GidrantSteam>(gidrant, "emitter", steam, "aSource", gidrant.GetComponent<AudioSource>(), "probability", 100f, "trigger", steamTrigger);
        var metro = Off("Metro");
        var metroCam = new GameObject("MetroCamera").transform;
        metroCam.SetParent(metro.transform, false);
        new GameObject("Lens").transform.SetParent(metroCam, false);
        // offset -5 makes the asserts expect the camera at the player's z minus 5 once the
        // controller is switched on.
        var metroControl = Part<MetroCameraController>(metro, "cameraObject", metroCam.gameObject, "offset", -5f);
        Host.Run(0.5f);
        Assert.Equal(0f, scroll()); // not on the launch screen
        // The camera object is expected to stay off until SetActive is called on the controller.
        Assert.False(metroCam.gameObject.activeSelf);

        var player = TestScene.Go();
        // start is read after Go. Mathf.Repeat wraps the difference into 0..1 because the offset
        // may pass 1: a start of 0.9 followed by 0.25 reads 0.15, which still gives 0.25.
        float start = scroll();
        Host.Run(0.25f);
        Assert.Equal(0.25f, Mathf.Repeat(scroll() - start, 1f), 2);

        // Steam: on within 25 ahead of the player, off for good once 3 behind.
        Assert.True(steamTrigger.activeSelf);
        // Each case moves the gidrant and steps one frame: 30 ahead expects off, 20 ahead on, and
        // 5 behind off. The on case comes before the last one, so the final case tests switching
        // off after having been on.
        foreach (var (z, on) in new[] { (30f, false), (20f, true), (-5f, false) })
        {
            gidrant.transform.position = player.position + new Vector3(2, 0, z);
            Host.Step();
            Assert.Equal(on, steam.emit);
        }
        // The hiss started during the on case is expected to be playing right after the loop.
        Assert.True(gidrant.GetComponent<AudioSource>().isPlaying);
        Host.Run(0.2f);
        Assert.False(gidrant.GetComponent<AudioSource>().isPlaying || steam.emit); // the 0.1 s hiss is not started again

        // Fog: on the player's entry, fades from the target colour back to the default one.
        var fog = Off("FogTrigger", null, typeof(BoxCollider));
        // The box sits 2 ahead and 1 up, 10 by 10 wide and 1 deep, so the running player enters it
        // within the following frames.
        fog.transform.position = player.position + new Vector3(0, 1, 2);
        fog.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        fog.GetComponent<BoxCollider>().isTrigger = true;
        // Default red and target blue, so the blue and red channels show where the fade has
        // reached.
        Part<TriggerChangeFog>(fog, "defaultFogColor", Color.red, "targetFogColor", Color.blue);
        Host.Run(0.3f);
        // 0.3 s on, the fog is expected to be mostly blue with some red already back, that is,
        // mid-fade.
        Assert.True(RenderSettings.fogColor.b > 0.5f && RenderSettings.fogColor.r > 0f);
        Host.Run(1.7f);
        // Two seconds after placement, the fog is expected to be exactly the default red again.
        Assert.Equal(Color.red, RenderSettings.fogColor);

        // Metro camera: follows the player's z by its offset, and past local z 85 only looks at him.
        metroControl.SetActive(true, player.GetComponentInChildren<Collider>().gameObject);
        Host.Step();
        Assert.Equal(player.position.z - 5f, metroCam.position.z, 2);
        // Local z 90 is past 85, so the camera is expected to stop following and keep z 90, while
        // its first child turns to aim 0.5 above the player's origin within one degree.
        metroCam.localPosition = new Vector3(0, 3, 90);
        Host.Step();
        var lens = metroCam.GetChild(0);
        Assert.InRange(Vector3.Angle(lens.rotation * Vector3.forward, player.position + Vector3.up * 0.5f - lens.position), 0f, 1f);
        Assert.Equal(90f, metroCam.localPosition.z);
    }

    [Fact]
    public void WidgetsAndAnimatorPartsDoTheirOneThing()
    {
        TestScene.Launch();
        // The "new" badge shows until pressed once, also after a restart.
        Func<Image> badge = () =>
        {
            var button = Off("ShopButton", null, typeof(Image));
            Part<NewIconAnimationController>(button, "newIconImage", button.GetComponent<Image>());
            Host.Step();
            return button.GetComponent<Image>();
        };
        // badge builds a new button and controller on every call, so the call after Restart shows
        // whether the pressed state outlived the scene.
        var icon = badge();
        Assert.True(icon.enabled);
        icon.GetComponent<NewIconAnimationController>().OnButtonPressed();
        Host.Step();
        // One frame after the press, the badge image is expected to be fully transparent.
        Assert.Equal(0f, icon.canvasAlpha);
        TestScene.Restart();
        Assert.False(badge().enabled);

        // Waking ShowFPS is expected to write its targetFramerate field straight into
        // Application.targetFrameRate.
        Part<ShowFPS>(Off("Fps"), "targetFramerate", 45);
        Assert.Equal(45, Application.targetFrameRate);

        // The list is cleared first so Single() sees only this notification, and its time must
        // fall 9 to 10.5 s from now.
        LocalPushNotification.scheduled.Clear();
        Part<CreateLocalnotifi>(Off("Notifier")).CreateNotifi();
        Assert.InRange((LocalPushNotification.scheduled.Single().Value - DateTime.Now).TotalSeconds, 9, 10.5);

        // With English strings loaded, Generate(150) is expected to write "150 stars" into the
        // amount text.
        LocalizationManager.LoadLocalization("eng");
        var amount = new GameObject("Amount").AddComponent<Text>();
        Part<DailyBonusPopupController>(Off("DailyBonus"), "amountText", amount).Generate(150);
        Assert.Equal("150 stars", amount.text);

        // The clip restarts on every enable; root motion is off inside the "Roll" state.
        var animated = Off("Animated", null, typeof(Animator));
        var animator = animated.GetComponent<Animator>();
        // The controller gets a RootMotionOff behaviour on the Roll state, and root motion is
        // switched on, so the asserts show that entering Roll clears it and playing Run restores
        // it.
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        animator.runtimeAnimatorController.AddBehaviour("Roll", new RootMotionOff());
        animator.applyRootMotion = true;
        // Activation through Part is expected to play the named clip at once, since no frame runs
        // before the state check.
        Part<ApplyAnimationOnEnable>(animated, "m_clipName", "Roll", "m_animator", animator);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Roll"));
        Assert.False(animator.applyRootMotion);
        animator.Play("Run");
        Assert.True(animator.applyRootMotion);
        // Half a second moves the clip along; disabling and re-enabling should restart Roll at
        // normalized time 0.
        Host.Run(0.5f);
        animated.SetActive(false);
        animated.SetActive(true);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Roll"));
        Assert.Equal(0f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);

        var effect = Part<ImageEffectBase>(Off("Effect"), "shader", Shader.Find("Hidden/Blur"));
        // Within one frame of waking, the effect is expected to switch itself off.
        Host.Step();
        Assert.False(effect.enabled); // no supported shader here
    }

    [Fact]
    public void MeshCombinersJoinMeshesByMaterial()
    {
        TestScene.Launch();
        // Two separate material instances from the same shader, which the asserts compare by
        // reference.
        Material brick = new Material(Shader.Find("Standard")), glass = new Material(Shader.Find("Standard"));
        var block = Off("Block", null, typeof(RuntimeMeshCombiner));
        // The block sits at world x 10 so the vertex checks can tell block space from world space.
        block.transform.position = new Vector3(10, 0, 0);
        var pieces = new[] { brick, brick, glass }.Select((m, i) =>
        {
            var go = Off("Piece", block.transform, typeof(MeshFilter), typeof(MeshRenderer));
            // The pieces are placed at local z i + 1: brick at 1 and 2, glass at 3.
            go.transform.localPosition = new Vector3(0, 0, i + 1);
            go.GetComponent<MeshFilter>().sharedMesh = Tri();
            go.GetComponent<MeshRenderer>().sharedMaterial = m;
            // The renderer already exists, so Part only activates the piece.
            return Part<MeshRenderer>(go);
        }).ToArray();
        var combiner = Part<RuntimeMeshCombiner>(block);
        // Run from its editor context menu, as the level was saved combined.
        typeof(RuntimeMeshCombiner).GetMethod("Combine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combiner, null);
        // The new children named "Combined mesh" are expected as one per material in first-seen
        // order: brick, then glass.
        var combined = block.GetComponentsInChildren<MeshRenderer>().Where(r => r.name == "Combined mesh").ToArray();
        Assert.Equal(new[] { brick, glass }, combined.Select(r => r.sharedMaterial));
        // The brick mesh holds both brick triangles, with vertex z shifted by the pieces' local z
        // of 1 and 2, and x 0 rather than the block's world 10.
        var mesh = combined[0].GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(new[] { 1f, 1f, 1f, 2f, 2f, 2f }, mesh.vertices.Select(v => v.z)); // in the block's own space
        Assert.Equal(0f, mesh.vertices[0].x);
        // All three source renderers are expected to be disabled after combining.
        Assert.Equal("000", Bits(pieces, r => r.enabled));

        // Skinned parts that share the first material become one skinned mesh over their bones.
        var body = Off("Body", null, typeof(SkinnedMeshCombiner));
        // Two brick skins on different bones and one glass skin on the spine, so only the first
        // material's skins should merge.
        Transform spine = new GameObject("Spine").transform, arm = new GameObject("Arm").transform;
        var skins = new[] { (brick, spine), (brick, arm), (glass, spine) }.Select(p =>
        {
            var skin = Off("Skin", body.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            skin.sharedMesh = Tri();
            // Each skin gets one bone, so its vertices' boneIndex0 of 0 points at that bone.
            skin.bones = new[] { p.Item2 };
            skin.sharedMaterial = p.Item1;
            return Part<SkinnedMeshRenderer>(skin.gameObject);
        }).ToArray();
        // Part set each skin active, but under the inactive body they are not active in the
        // hierarchy, so the combiner wakes only now with all three present.
        body.SetActive(true);
        Host.Step();
        var merged = body.GetComponent<SkinnedMeshRenderer>();
        // The two brick skins merge into 2 × 3 vertices. Bones are listed once each in the order
        // met, spine then arm, and each vertex's boneIndex0 is remapped to its skin's bone in that
        // list.
        Assert.Equal(6, merged.sharedMesh.vertexCount);
        Assert.Equal(new[] { spine, arm }, merged.bones);
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, merged.sharedMesh.boneWeights.Select(w => w.boneIndex0));
        Assert.Equal(brick, merged.sharedMaterial);
        // The merged brick skins are expected to be disabled and the glass one left enabled.
        Assert.Equal("001", Bits(skins, s => s.enabled));
    }

    [Fact]
    public void WeaponSlotsFollowTheirStateAndKeys()
    {
        TestScene.Launch();
        // Outfitter shows the models of the demo controller's weapon state (number keys).
        var models = Enumerable.Range(0, 4).Select(i => new GameObject("Model" + i).AddComponent<MeshRenderer>()).ToArray();
        // Slot 0 holds model 0, slot 1 models 1 and 2, and slot 2 model 3.
        var slots = new[] { new[] { 0 }, new[] { 1, 2 }, new[] { 3 } }.Select(s => new WeaponSlot { models = s.Select(i => (Renderer)models[i]).ToList() });
        // Outfitter shares an object with the demo controller, and the starting state is expected
        // to show slot 0.
        Part<Outfitter>(Off("Hero", null, typeof(CharacterDemoController)), "weapons", slots.ToList());
        Host.Step();
        Assert.Equal("1000", Bits(models, m => m.enabled));
        // Alpha2 shows only model 3 (slot 2) and Alpha1 models 1 and 2 (slot 1), so the key's
        // digit is expected to pick the slot with that index.
        foreach (var (key, shown) in new[] { (KeyCode.Alpha2, "0001"), (KeyCode.Alpha1, "0110") })
        {
            Host.PressKey(key);
            Host.Step(2);
            Assert.Equal(shown, Bits(models, m => m.enabled));
        }

        // NetSyncLogic: weapons 0 and 1 in slots 0 and 1; Q steps to the next filled slot, wrapping,
        // and the command sync every fixed step leaves each slot its own weapon.
        var net = Part<NetSyncLogic>(Off("NetPlayer"));
        // Formats currentWeaponSlot, then the ids in the weapons array with "-" for empty; the
        // expected value fixes that array at eight entries.
        Func<string> held = () => Field(net, "currentWeaponSlot") + ":" + string.Join(",", ((Weapon[])Field(net, "weapons")).Select(w => w?.id.ToString() ?? "-"));
        // Before any Q the slot is 1. Q then gives 0, since 1 is the last filled slot and the
        // choice wraps, and a second Q gives 1.
        foreach (var slot in new[] { "1", "0", "1" })
        {
            Host.Step(3);
            Assert.Equal(slot + ":0,1,-,-,-,-,-,-", held());
            Host.PressKey(KeyCode.Q);
        }
    }
}
