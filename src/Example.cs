using UnityEngine;

public class Example : MonoBehaviour
{
	public int a1;
	public int a2;

	// Use this for initialization
	void Start ()
	{
		// The sum is never stored or shown.
		int result = a1 + a2;

	}

	// Update is called once per frame
	void Update ()
	{

	}

	void OnGUI()
	{
		// Draws an empty label every GUI pass.
		GUI.Label(new Rect(10, 10, 300, 50), string.Empty);
	}
}
