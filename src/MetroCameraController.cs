/*
 * Drives a secondary camera that starts hidden and is switched by SetActive. While the camera's
 * local z is below 85, it slides along world Z to the target's z plus offset. From 85 on it stops
 * moving, and its first child turns to look half a unit above the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetroCameraController : MonoBehaviour {

		[SerializeField, Range(-30f, 30f)]
		float offset = 0;
		[SerializeField]
		GameObject cameraObject;
		[SerializeField]
		Transform exitCameraTransform;
		Transform target;

	void Awake(){
		cameraObject.SetActive(false);
	}

		public void SetActive(bool value, GameObject targetPlayer){
			 // The root transform is stored, so the whole player hierarchy is tracked.
			 target = targetPlayer.transform.root;
			 cameraObject.SetActive(value);
		}
		
		
    void LateUpdate () {
					if (cameraObject.activeSelf && target != null) {
						if (cameraObject.transform.localPosition.z < 85f) {
										cameraObject.transform.position = new Vector3 (cameraObject.transform.position.x, cameraObject.transform.position.y, target.position.z + offset);
						} else {
								cameraObject.transform.GetChild(0).LookAt(target.position + Vector3.up*0.5f);
						}
		}
	}

}
