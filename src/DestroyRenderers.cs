/*
 * Editor context-menu action that immediately removes this object's mesh filter, mesh renderer and
 * animator.
 */
using UnityEngine;

public class DestroyRenderers : MonoBehaviour {
	[ContextMenu("DestroyR")]
	private void Test()
	{
		DestroyImmediate(GetComponent<MeshFilter> ());
		DestroyImmediate (GetComponent<MeshRenderer> ());
		DestroyImmediate (GetComponent<Animator> ());
	}
}
