using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoundownController : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private Image panel;

    private float lastTimeUpdate;
    private int cnt;
    private void Start()
    {
    }

    public void SetTime(float time)
    {
	    // Shows whole seconds while at least 1 remains, then "Go!". For example, 2.7 shows as "2".
	    text.text = time >= 1f ? Mathf.FloorToInt(time).ToString() : "Go!";
    }
}
