using UnityEngine;

/// <summary>
/// Scene singleton holding the character picked on the launch carousel. Every selection raises
/// OnChangeCharNameEvent with the character's name.
/// </summary>
public class Selector : MonoBehaviour
{
	public static StringEvent OnChangeCharNameEvent = new StringEvent();

	public GameObject selectedObject;

	private static Selector _instance;
	public static Selector instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Selector>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The selected object's name, e.g. "a_Max(Clone)", or an empty string when none is selected.
	/// </summary>
	public string GetNameSelected()
	{
		return selectedObject ? selectedObject.name : string.Empty;
	}

	/// <summary>
	/// The name less its two-character prefix and "(Clone)": "a_Max(Clone)" gives "Max".
	/// </summary>
	public string getClearName
	{
		get { return GetNameSelected().Remove(0, 2).Replace("(Clone)", string.Empty); }
	}

	public void Select(GameObject target)
	{
		selectedObject = target;
		OnChangeCharNameEvent.Invoke(GetNameSelected());
	}

	public void ClearNameSelected()
	{
		selectedObject = null;
	}
}
