/*
 * Keeps GameController's magnet flag on for a span: Begin sets it, stops any earlier countdown and
 * starts a new one, and End clears it when time runs out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimerMagnet : MonoBehaviour {

    public float time;
	public float maxTime;

    public float GetTime() {
        return time;
    }
    public void SetTime(int t) {
        time = t;
		// Only SetTime updates maxTime; Begin leaves it unchanged.
		maxTime = t;
    }

    IEnumerator StartTimer(float _time)
    {
       
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        End();
        
    }

	public void Begin(float _time)
    {
        Debug.Log("Begin Shield");

        GameController.instance.magnet = true;

        time = _time;
        StopAllCoroutines();
        StartCoroutine(StartTimer(_time));
    }

    public void End()
    {
        Debug.Log("End Shield");
        
        GameController.instance.magnet = false;
    }
}
