/*
 * The first time the player enters this trigger, spawns the next platform section offset units
 * further along z, at x and y zero. Later entries do nothing.
 */
using UnityEngine;

public class TriggerAddnewPlatform : MonoBehaviour {

	public bool useSingle = false;
	public bool useTutor = false;

	public GameObject singlePlatform;
	public GameObject tutorialPlatform;

	private bool onTriggerEnterCall = false;

	public float offset = 25f;

	void OnTriggerEnter(Collider __col) {
		if (!onTriggerEnterCall)
		{
			if (__col.CompareTag("Player"))
			{
				
				// An assigned single platform wins. Otherwise the tutorial platform is used only
				// when useTutor is set, the tutorial is not passed and a tutorial platform is
				// assigned; every other case takes the next platform from PlatformSettingStack.
				if (useSingle && singlePlatform)
				{
					Create (singlePlatform);
					onTriggerEnterCall = true;
				}
				else if (!useTutor || SaveLoadData.isTutorialPassed || tutorialPlatform == null)
                
				{
					Create (PlatformSettingStack.GetPlatform() );
					onTriggerEnterCall = true;

				} else {
					Create (tutorialPlatform);
					onTriggerEnterCall = true;
				}
			}
		}
	}

	private GameObject Create(GameObject obj ) {
		// With offset 25 and this trigger at z 100, the new section goes to z 124.75.
		var go = Instantiate(obj, new Vector3(0, 0, transform.position.z + offset - 0.25f), Quaternion.identity) as GameObject;
		// Copies the prefab's name so the instance does not carry Unity's "(Clone)" suffix.
		go.name = obj.name;
		return go;
	}
}
