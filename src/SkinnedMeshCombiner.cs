/*
 * On Start, merges the enabled child skinned renderers that share the first enabled one's material
 * into one mesh on a new SkinnedMeshRenderer on this object, then disables those sources. Bones
 * are collected without duplicates, each weight's bone indexes are remapped into that combined
 * list, and bind poses come from the bones' current world matrices. Renderers with any other
 * material stay as they were.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinnedMeshCombiner : MonoBehaviour {

	Material baseMat;
	SkinnedMeshRenderer newSkin;
	List<SkinnedMeshRenderer> smRenderers;

	void Start() {

		smRenderers = new List<SkinnedMeshRenderer> ();

		List<Transform> boneslist = new List<Transform> ();
		List<BoneWeight> boneweightlist = new List<BoneWeight> ();
		List<CombineInstance> combine = new List<CombineInstance> ();

		SkinnedMeshRenderer[] smrc = GetComponentsInChildren<SkinnedMeshRenderer> ();

		print (smrc.Length);

		foreach (SkinnedMeshRenderer smr in smrc) {
			if (smr.enabled) {
				// The first enabled renderer's shared material becomes the base; only renderers
				// using that same material are merged.
				if (baseMat == null) {
					print (smr.name);
					baseMat = smr.sharedMaterial;
				}

				if (smr.sharedMaterial == baseMat) {
					print (smr.name);
					smRenderers.Add (smr);
				}
			}
		}

		int subMeshCount=0;
		foreach (SkinnedMeshRenderer smr in smRenderers) {
			subMeshCount+=smr.sharedMesh.subMeshCount;
		}

		int[] vertexCounter=new int[subMeshCount];

		// Combine mesh into single new SkinnedMeshRenderer
		for (int i = 0; i < smRenderers.Count; i++) {
			SkinnedMeshRenderer smr = smRenderers[i];
			// Add Bones
			foreach (Transform bone in smr.bones) {
				// Bones are compared by reference, so a bone shared by several renderers appears
				// once in the combined list.
				if (!boneslist.Contains (bone)) {
					boneslist.Add (bone);
				}
			}

			// Add BoneWeights
			BoneWeight[] bws = smr.sharedMesh.boneWeights;
			foreach (BoneWeight bw in bws) {
				BoneWeight bw1 = bw;
				// Turns an index into this renderer's own bones into an index into the combined
				// list; a bone at position 0 here that was first added by an earlier renderer at
				// position 5 maps to 5.
				bw1.boneIndex0 = boneslist.IndexOf (smr.bones [bw.boneIndex0]);
				bw1.boneIndex1 = boneslist.IndexOf (smr.bones [bw.boneIndex1]);
				bw1.boneIndex2 = boneslist.IndexOf (smr.bones [bw.boneIndex2]);
				bw1.boneIndex3 = boneslist.IndexOf (smr.bones [bw.boneIndex3]);
				boneweightlist.Add (bw1);
			}

			// Add CombineInstance
			CombineInstance ci;
			ci = new CombineInstance ();
			ci.transform = smr.transform.localToWorldMatrix;
			ci.mesh = smr.sharedMesh;
			vertexCounter[i]=ci.mesh.vertexCount;
			combine.Add (ci);

			// Deactivate Template
			smr.enabled = false;
		}
		
		// Process Bindposes
		List<Matrix4x4> BindPoses = new List<Matrix4x4>();
		for (int i=0; i<boneslist.Count; i++) {
			// The bind pose is the pose the bones hold at Start, matching vertices that the stored
			// local-to-world matrices put into world space.
			BindPoses.Add(boneslist[i].worldToLocalMatrix);

		}

		// Combine Mesh to Single SkinnedMeshRenderer
		newSkin = gameObject.AddComponent <SkinnedMeshRenderer>();
		newSkin.sharedMesh = new Mesh ();
		// mergeSubMeshes true collapses everything into one submesh, which is why a single
		// material is assigned; useMatrices true applies each renderer's stored matrix.
		newSkin.sharedMesh.CombineMeshes (combine.ToArray(), true, true);
		newSkin.bones = boneslist.ToArray();
		newSkin.material = baseMat;
		// Weights were gathered in renderer order, the same order in which CombineMeshes
		// concatenates the vertices.
		newSkin.sharedMesh.boneWeights = boneweightlist.ToArray ();
		newSkin.sharedMesh.bindposes = BindPoses.ToArray();
		newSkin.sharedMesh.RecalculateBounds ();
	}
}
