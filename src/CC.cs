/*
 * Builds and previews a character whose clothing is merged into one skinned mesh, one garment per
 * clothing category. Two index arrays hold the outfit: tmpconfig is what is shown and config is
 * what gets saved through SaveLoadData. OnEnable loads both and spawns a placeholder, and the
 * first Update replaces it with the full outfit. Button events go through GenerateWithChange,
 * while ApplyChangeTo and ApplyChangeAndSave are public entry points. Each of them edits the
 * arrays and then calls GenerateWithConfig, which destroys the current instance and builds a new
 * one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CC : MonoBehaviour {
    #region Fields

    /// <summary>
    /// Outfit being previewed, one prefab index per category and indexed by (int)CategoryClothing.
    /// Editing it alone saves nothing.
    /// </summary>
    private int[] tmpconfig;
    /// <summary>
    /// Outfit written to storage by SaveClothConfig. It is the one GenerateWithChange steps
    /// through.
    /// </summary>
    private int[] config;
    /// <summary>
    /// Character prefab for the selected name. Every rebuild instantiates a fresh copy of it.
    /// </summary>
    private GameObject root;
    public GameObject character;
    /// <summary>
    /// Selectable prefabs for each category. A config value is an index into the matching array.
    /// </summary>
    private Dictionary<CategoryClothing, GameObject[]> cloth;

    /// <summary>
    /// Scratch lists filled during a rebuild and cleared at its end.
    /// </summary>
    List<CombineInstance> combineInstances;
    List<BoneWeight> boneWeights;
    float rotateAngle;

    /// <summary>
    /// While true, the next Update builds the outfit from config. OnEnable sets it.
    /// </summary>
    bool start = true;

    public int[] getTmpConfig
    {
        get
        {
            return tmpconfig;
        }
    }

    public int[] getCurrentConfig
    {
        get
        {
            return config;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Handler for OnClickChangeButton. It steps config, then rebuilds from config, passing the
    /// animator's current normalized time so the new instance resumes the loop where the old one
    /// was.
    /// </summary>
    void GenerateWithChange(Changes c)
    {
        Debug.Log("Generate with changes: " + c);
        ApplayChange(c);

        GenerateWithConfig(config, false, character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    /// <summary>
    /// Previews a choice without saving it, except for the reset case. For categories 0–3, any slot
    /// still holding the value the preset branch writes (10, 24, 9, 10) is first zeroed in both
    /// arrays, and config is saved only if that happened. For category 4 or above, index 1 writes
    /// the preset into tmpconfig and any other index just rebuilds the current one. Config is then
    /// reloaded from storage.
    /// </summary>
    public void ApplyChangeTo(int category, int index)
    {
        if (category < 4)
        {
            bool saveMode = false;

            Debug.Log("Total shit");
            // Example: with tmpconfig {10,24,9,10}, calling ApplyChangeTo(1, 3) zeroes all four
            // slots and then sets slot 1. The preview shows {0,3,0,0}, and config is saved with
            // zeros in all four slots.
            if (tmpconfig[0] == 10)
            {
                tmpconfig[0] = 0;
                config[0] = 0;
                saveMode = true;
            }
            if (tmpconfig[1] == 24)
            {
                tmpconfig[1] = 0;
                config[1] = 0;
                saveMode = true;
            }
            if (tmpconfig[2] == 9)
            {
                tmpconfig[2] = 0;
                config[2] = 0;
                saveMode = true;
            }
            if (tmpconfig[3] == 10)
            {
                tmpconfig[3] = 0;
                config[3] = 0;
                saveMode = true;
            }

            tmpconfig[category] = index;
            GenerateWithConfig(tmpconfig, false, character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);

            if (saveMode)
                SaveLoadData.SaveClothConfig(character.name.Remove(character.name.Length - 7), config);
        }
        else
        {
            if (index == 1)
            {
                tmpconfig[0] = 10;
                tmpconfig[1] = 24;
                tmpconfig[2] = 9;
                tmpconfig[3] = 10;
            }

            GenerateWithConfig(tmpconfig, false, character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
            // Reloading drops in-memory edits to config so it matches storage again.
            config = SaveLoadData.LoadClothConfig(Selector.instance.GetNameSelected().Remove(Selector.instance.GetNameSelected().Length - 7));
        }
    }

    /// <summary>
    /// Same preset reset as ApplyChangeTo, but the chosen index goes into both arrays and config is
    /// always saved.
    /// </summary>
    public void ApplyChangeAndSave(int category, int index)
    {
        if (category < 4)
        {
            Debug.Log("Total shit");
            if (tmpconfig[0] == 10)
            {
                tmpconfig[0] = 0;
                config[0] = 0;
            }
            if (tmpconfig[1] == 24)
            {
                tmpconfig[1] = 0;
                config[1] = 0;
            }
            if (tmpconfig[2] == 9)
            {
                tmpconfig[2] = 0;
                config[2] = 0;
            }
            if (tmpconfig[3] == 10)
            {
                tmpconfig[3] = 0;
                config[3] = 0;
            }

            tmpconfig[category] = index;
            config[category] = index;
            GenerateWithConfig(tmpconfig, false, character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
            SaveLoadData.SaveClothConfig(character.name.Remove(character.name.Length - 7), config);
            
        }
        else
        {
            if (index == 1)
            {
                tmpconfig[0] = 10;
                tmpconfig[1] = 24;
                tmpconfig[2] = 9;
                tmpconfig[3] = 10;
            }
            // Config is assigned the tmpconfig array itself, so the save writes the previewed
            // values. Both fields are then reloaded from storage by separate calls.
            config = tmpconfig;
            GenerateWithConfig(tmpconfig, false, character.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
            SaveLoadData.SaveClothConfig(character.name.Remove(character.name.Length - 7), config);
            config = SaveLoadData.LoadClothConfig(Selector.instance.GetNameSelected().Remove(Selector.instance.GetNameSelected().Length - 7));
            tmpconfig = SaveLoadData.LoadClothConfig(Selector.instance.GetNameSelected().Remove(Selector.instance.GetNameSelected().Length - 7));
        }
    }

    #region Logic

    /// <summary>
    /// Each p case decrements and each n case increments the category's index, clamped to 0 …
    /// cloth[cat].Length - 1. For example, with 5 head prefabs and a value of 4, nHead leaves it at
    /// 4. Unmatched values leave config unchanged, and config is saved in every case.
    /// </summary>
    void ApplayChange(Changes c)
    {
        Debug.Log("Applay Change " + c);

        switch (c)
        {
            case Changes.pHead:
                if (config[(int)CategoryClothing.Head] > 0)
                    config[(int)CategoryClothing.Head]--;
                break;
            case Changes.nHead:
                if (config[(int)CategoryClothing.Head] < cloth[CategoryClothing.Head].Length - 1)
                {
                    config[(int)CategoryClothing.Head]++;
                }
                break;
            case Changes.pBody:
                if (config[(int)CategoryClothing.Body] > 0)
                    config[(int)CategoryClothing.Body]--;
                break;
            case Changes.nBody:
                if (config[(int)CategoryClothing.Body] < cloth[CategoryClothing.Body].Length - 1)
                    config[(int)CategoryClothing.Body]++;
                break;
            case Changes.pLegs:
                if (config[(int)CategoryClothing.Legs] > 0)
                    config[(int)CategoryClothing.Legs]--;
                break;
            case Changes.nLegs:
                if (config[(int)CategoryClothing.Legs] < cloth[CategoryClothing.Legs].Length - 1)
                    config[(int)CategoryClothing.Legs]++;
                break;
            case Changes.pShose:
                if (config[(int)CategoryClothing.Shose] > 0)
                    config[(int)CategoryClothing.Shose]--;
                break;
            case Changes.nShose:
                if (config[(int)CategoryClothing.Shose] < cloth[CategoryClothing.Shose].Length - 1)
                    config[(int)CategoryClothing.Shose]++;
                break;

        }

        SaveLoadData.SaveClothConfig(character.name.Remove(character.name.Length - 7), config);
    }

    /// <summary>
    /// Replaces the character with a new instance of root and rebuilds its skinned mesh from the
    /// base body plus one prefab per category chosen by _config.
    /// </summary>
    void GenerateWithConfig(int[] _config, bool firstTime, float forceNormalizedTime)
    {
        Debug.Log("Generate With Config ");
        if (character)
        {
            // A combined mesh is not an asset and goes with the character it was made for; the
            // placeholder from OnEnable still holds the prefab's own mesh, which stays.
            Mesh oldMesh = character.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
            if (oldMesh != root.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh)
                Destroy(oldMesh);
            Destroy(character);
        }

        // Character still points at the old instance here, because Destroy only takes effect at
        // frame end, so its yaw can be carried over. When firstTime is true, the yaw is fixed at
        // 180 instead.
        character = Instantiate(root, this.transform.position, Quaternion.Euler(this.transform.eulerAngles.x,firstTime==true?180:character.transform.eulerAngles.y,this.transform.eulerAngles.z));
        Animator animator = character.GetComponent<Animator>();

        // Playing the loop state from forceNormalizedTime keeps the animation phase continuous
        // across rebuilds. The first build starts at 0.
        animator.Play("LoopCellPhone", 0, forceNormalizedTime);

        SkinnedMeshRenderer smrComb = character.GetComponentInChildren<SkinnedMeshRenderer>();

        // The base renderer's bind poses and bones are reapplied after combining, so every piece
        // is skinned against the base skeleton.
        Matrix4x4[] bindPoses = smrComb.sharedMesh.bindposes;
        Transform[] bones = smrComb.bones;

        List<Material> matList = new List<Material>();

        // The base material comes first to match the base mesh, which is added first.
        matList.Add(smrComb.material);

        AddingMeshToCombineInstancesAndBoneWeights(smrComb);

        // Enum order fixes the order of submeshes and materials. An exception in one category,
        // such as an index past the end of its array, skips that category and the rest still run.
        foreach (CategoryClothing cat in Enum.GetValues(typeof(CategoryClothing)))
        {
            try
            {
                GameObject clothInstance = Instantiate(cloth[cat][_config[(int)cat]]);

                SkinnedMeshRenderer smr = clothInstance.GetComponentInChildren<SkinnedMeshRenderer>();
                // The clothing instance is only needed for its mesh and materials; the combined
                // mesh keeps the shared mesh reference. Destroy waits for the end of the frame.
                Destroy(clothInstance);

                matList.AddRange(smr.materials);
                Debug.Log("combine " + cat.ToString());
                AddingMeshToCombineInstancesAndBoneWeights(smr);
            }
            catch
            {

            }
        }

        // CombineMeshes is called with mergeSubMeshes false, which keeps one submesh per combine
        // instance so material i lines up with instance i. It is also called with useMatrices
        // false, so the stored transforms are ignored. For example, a base with 1 submesh plus
        // four single-submesh pieces gives 5 submeshes and 5 materials.
        smrComb.sharedMesh = new Mesh();
        smrComb.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
        smrComb.sharedMesh.boneWeights = boneWeights.ToArray();

        smrComb.bones = bones;
        smrComb.sharedMesh.bindposes = bindPoses;

        smrComb.materials = matList.ToArray();

        // These lists are fields shared across calls, so clearing them keeps this build's meshes
        // out of the next one.
        combineInstances.Clear();
        boneWeights.Clear();
    }

    /// <summary>
    /// Adds one CombineInstance per submesh and appends the mesh's full bone-weight array for each
    /// one. For example, a mesh with 2 submeshes and 100 vertices adds 2 instances and 200 weights.
    /// </summary>
    void AddingMeshToCombineInstancesAndBoneWeights(SkinnedMeshRenderer smr)
    {
        CombineInstance ci = new CombineInstance();
        ci.mesh = smr.sharedMesh;
        ci.transform = smr.transform.localToWorldMatrix;

        for (int subMeshIndex = 0; subMeshIndex < ci.mesh.subMeshCount; subMeshIndex++)
        {
            ci.subMeshIndex = subMeshIndex;
            combineInstances.Add(ci);
            boneWeights.AddRange(smr.sharedMesh.boneWeights);
        }
    }

    #endregion

    #region Unity Methods

    /// <summary>
    /// Subscribes to the change button and loads both arrays with separate LoadClothConfig calls.
    /// It then picks the clothing set, loads the prefab and spawns an unclothed placeholder for the
    /// first Update to replace. The scratch lists must exist before any rebuild.
    /// </summary>
    void OnEnable()
    {
        EventSystem.instance.OnClickChangeButton += GenerateWithChange;
        start = true;

        config = SaveLoadData.LoadClothConfig(Selector.instance.GetNameSelected().Remove(Selector.instance.GetNameSelected().Length - 7));
        tmpconfig = SaveLoadData.LoadClothConfig(Selector.instance.GetNameSelected().Remove(Selector.instance.GetNameSelected().Length - 7));

        Debug.Log(config.Length);

        // The female set is chosen when the selected name contains a fixed substring; otherwise
        // the default set is used.
        cloth = Selector.instance.GetNameSelected().Contains("Kristina") ? LoadGameResources.LoadFemaleCloth() : LoadGameResources.LoadCloth();
        root = LoadGameResources.LoadCharacter(Selector.instance.GetNameSelected().Remove(Selector.instance.GetNameSelected().Length - 7));

        character = Instantiate(root, this.transform.position, this.transform.rotation);

        combineInstances = new List<CombineInstance>();
        boneWeights = new List<BoneWeight>();
    }

    void OnDisable()
    {
        // The unsubscribe is skipped when no EventSystem instance exists.
        if (EventSystem.instance)
            EventSystem.instance.OnClickChangeButton -= GenerateWithChange;
        Destroy(character);
    }

    void Awake()
    {
    }

    void Start()
    {
            
    }

    void Update()
    {
        // Runs once per enable, building the saved outfit with a yaw of 180.
        if (start)
        {
            start = false;
            GenerateWithConfig(config, true,0f);
        }

        // Only a single-finger drag rotates the character, at 2.5 degrees per pixel. A 10-pixel
        // drag to the right turns it -25 degrees about the up axis. Touch y is measured from the
        // screen bottom, so drags in the lower third are ignored.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            float rotSpeed = 0.5f;

            rotSpeed = 2.5f;
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.position.y > Screen.height / 3f)
                    character.transform.Rotate(Vector3.up, -touch.deltaPosition.x * rotSpeed);
            }

        }
    }

    void OnDestroy()
    {
    }
    #endregion
    #endregion
}
