using UnityEngine;
using System.Collections.Generic;

// if you know mesh is static, you can combine it at start
// if you know mesh can be static (it doesnt move for a long time), you can combine it when it isnt moving

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class RuntimeMeshCombiner : MonoBehaviour {
	void Awake () {
	}

	[ContextMenu ("Combine mesh")]
	void Combine()
	{
        // Child transforms are turned into this object's local space so the combined meshes line
        // up under it.
        Matrix4x4 thisWorldToLocalMatrix = transform.worldToLocalMatrix;

		// find all materials of children meshes
		Dictionary<Material, List<CombineInstance>> materialCombinersMap = new Dictionary<Material, List<CombineInstance>>();
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			foreach (Material material in meshRenderer.sharedMaterials)
			{
				// Null material slots are skipped, and each material gets one list even when
				// several renderers share it.
				if (material != null && !materialCombinersMap.ContainsKey(material))
				{
					materialCombinersMap.Add(material, new List<CombineInstance>());
				}
			}
		}

		// collect children meshes, group them by material
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter meshFilter in meshFilters)
		{
			// skip filters without a mesh or material
			if(meshFilter.sharedMesh == null || meshFilter.GetComponent<Renderer>().sharedMaterial == null) continue;

			CombineInstance combine = new CombineInstance();
			combine.mesh = meshFilter.sharedMesh;
			combine.transform = thisWorldToLocalMatrix * meshFilter.transform.localToWorldMatrix;
			// Grouping uses only the first shared material; submeshes with other materials are
			// merged under it.
			materialCombinersMap[meshFilter.GetComponent<Renderer>().sharedMaterial].Add(combine);
			// The source renderer is hidden rather than destroyed, so the originals stay in place.
			meshFilter.GetComponent<Renderer>().enabled = false;
		}

		// iterate over map - create gameobjects and add them as children
		foreach (Material material in materialCombinersMap.Keys)
		{
			GameObject go = new GameObject("Combined mesh");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			MeshFilter resultMeshFilter = go.AddComponent<MeshFilter>();
			// The second argument merges all submeshes into one, and the third applies each
			// instance's transform.
			resultMeshFilter.mesh.CombineMeshes(materialCombinersMap[material].ToArray(), true, true);
			MeshRenderer renderer = go.AddComponent<MeshRenderer>();
			renderer.material = material;
		}
	}
}
