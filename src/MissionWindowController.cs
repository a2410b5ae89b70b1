/*
 * Rebuilds the missions list each time it is enabled. The header shows the localized passed text,
 * the passed count and a total of three times the mission count, so 10 missions give "/ 30". Old
 * rows are destroyed, then a coroutine adds one MissionItemUI per mission, 0.1 seconds apart.
 */
using Localization;
using MissionSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionWindowController : MonoBehaviour {
    [SerializeField]
    private GameObject missiosItemsPivot;
    [SerializeField]
    private GameObject missionItem;
    [SerializeField]
    private Text progressText;
	void OnEnable() {
		Fill();
    }

    public void Fill()
    {
        progressText.text = Localization.LocalizationManager.GetText("MISSION_PASSED") + " " + MissionSystem.Mission.missonsPassed + " / " + MissionSystem.Mission.missionsCount * 3;
        foreach (Transform child in missiosItemsPivot.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        StartCoroutine(FillInternal());
    }

    private IEnumerator FillInternal()
    {
        foreach (var mission in MissionSystem.Mission.missions)
        {
            GameObject go = Instantiate(missionItem, Vector3.zero, Quaternion.identity);
            // Passing false keeps the prefab's local layout values instead of its world position.
            go.transform.SetParent(missiosItemsPivot.transform, false);
            MissionItemUI item = go.GetComponent<MissionItemUI>();
            item.Setup(mission.type);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
