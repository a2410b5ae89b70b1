/*
 * Spawns a copy of a base character and rebuilds its skinned mesh from the base mesh plus one
 * clothing prefab per category, keeping the base skeleton and bind poses and appending each
 * piece's materials. The helper appends to static lists that the build method creates at its start
 * and clears before returning.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuildCharacter : MonoBehaviour
{
	static Dictionary<CategoryClothing, GameObject[]> cloth;

    static List<CombineInstance> combineInstances;
    static List<BoneWeight> boneWeights;


    /// <summary>
    /// config holds one prefab index per CategoryClothing value, instX sets the spawned copy's x
    /// position, and maleObject picks which clothing set is loaded.
    /// </summary>
    public static GameObject BuildCharacterWithConfig(GameObject root, int[] config, float instX, bool maleObject) {

		cloth = maleObject ? LoadGameResources.LoadCloth() : LoadGameResources.LoadFemaleCloth();

        combineInstances = new List<CombineInstance>();
        boneWeights = new List<BoneWeight>();

        GameObject instance = Instantiate(root, new Vector3(instX, 0, 0), Quaternion.identity);
        SkinnedMeshRenderer smr = instance.GetComponentInChildren<SkinnedMeshRenderer>();

        // Read before the shared mesh is replaced below and written back afterwards, so the
        // combined mesh keeps the base skeleton.
        Matrix4x4[] bindposes = smr.sharedMesh.bindposes;
        Transform[] bones = smr.bones;

        List<Material> mats = new List<Material>();
        mats.Add(smr.material);

        AddingMeshToCombineInstancesAndBoneWeights(smr);

        foreach(CategoryClothing category in Enum.GetValues(typeof(CategoryClothing))) {
            try {
                // An index outside the category's array or a missing category throws, and the
                // empty catch skips that category.
                GameObject clothe = Instantiate(cloth[category][config[(int)category]]);
                SkinnedMeshRenderer smrCloth = clothe.GetComponentInChildren<SkinnedMeshRenderer>();
                // The clothing copy is only needed to read its mesh and materials; Destroy waits
                // for the end of the frame, and a copy without a renderer goes too.
                Destroy(clothe);

                mats.AddRange(smrCloth.materials);
                AddingMeshToCombineInstancesAndBoneWeights(smrCloth);
            } catch (Exception) {
            }          
        }

        smr.sharedMesh = new Mesh();
        // mergeSubMeshes false keeps one submesh per queued instance; useMatrices false ignores
        // the stored transforms, so vertices stay in each mesh's own space.
        smr.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
        smr.sharedMesh.boneWeights = boneWeights.ToArray();

        smr.bones = bones;
        smr.sharedMesh.bindposes = bindposes;
        smr.materials = mats.ToArray();

        // reset
        combineInstances.Clear();
        // Emptied so the static lists hold nothing between builds.
        boneWeights.Clear();

        return instance;
    }

    private static void AddingMeshToCombineInstancesAndBoneWeights(SkinnedMeshRenderer smr) {
        CombineInstance combineInstance = new CombineInstance();
        combineInstance.mesh = smr.sharedMesh;
        combineInstance.transform = smr.transform.localToWorldMatrix;
        for (int i = 0; i < combineInstance.mesh.subMeshCount; i++) {
            combineInstance.subMeshIndex = i;
            combineInstances.Add(combineInstance);
            // Each submesh is queued as its own combine instance, and the mesh's full bone weight
            // array is appended once per instance.
            boneWeights.AddRange(smr.sharedMesh.boneWeights);
        }
    }

}
