using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Launch-screen carousel: every character of Resources "Character", dressed in its saved clothes,
/// stands in a row of children; the row slides so the current one is at this object's position.
/// </summary>
public class ObjectsMoveView : MonoBehaviour
{
	[SerializeField]
	private float spacing = 3f;
	[SerializeField]
	private float moveSpeed = 15f;

	private List<GameObject> characters = new List<GameObject>();
	private int currentIndex;

	private static ObjectsMoveView _instance;
	public static ObjectsMoveView instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ObjectsMoveView>();
			}
			return _instance;
		}
	}

	public int getCurrentIndex
	{
		get { return currentIndex; }
	}

	/// <summary>
	/// Starts at the saved index, so the last chosen character is selected again.
	/// </summary>
	void Start()
	{
		currentIndex = PlayerPrefs.GetInt("CURRENT_CHAR_INDEX");
		Reload();
	}

	void Update()
	{
		Slide(moveSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Rebuilds the row, e.g. after the clothes changed, and selects the current character again.
	/// </summary>
	public void Reload()
	{
		foreach (GameObject character in characters)
		{
			Destroy(character);
		}
		characters.Clear();

		GameObject[] prefabs = Resources.LoadAll<GameObject>("Character");
		for (int i = 0; i < prefabs.Length; i++)
		{
			GameObject character = BuildCharacter.BuildCharacterWithConfig(prefabs[i], SaveLoadData.LoadClothConfig(prefabs[i].name), i * spacing, !prefabs[i].name.Contains("Kristina"));
			character.transform.SetParent(transform, false);
			characters.Add(character);
		}
		MoveTo(currentIndex, false);
	}

	/// <summary>
	/// Saves the index, clamped to the row, and selects that character; animate slides the row there
	/// instead of placing it at once.
	/// </summary>
	public void MoveTo(int index, bool animate)
	{
		currentIndex = Mathf.Clamp(index, 0, characters.Count - 1);
		PlayerPrefs.SetInt("CURRENT_CHAR_INDEX", currentIndex);
		if (!animate)
		{
			Slide(float.MaxValue);
		}
		Selector.instance.Select(characters[currentIndex]);
	}

	public void MoveNext()
	{
		MoveTo(currentIndex + 1, true);
	}

	public void MovePrev()
	{
		MoveTo(currentIndex - 1, true);
	}

	/// <summary>
	/// Hides every character's phone before a run starts.
	/// </summary>
	public void HardSetRemovePhone()
	{
		foreach (AnimationEventReciever reciever in GetComponentsInChildren<AnimationEventReciever>(true))
		{
			reciever.DisablePhoneObject();
		}
	}

	private void Slide(float maxStep)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			Transform t = characters[i].transform;
			t.localPosition = Vector3.MoveTowards(t.localPosition, Vector3.right * ((i - currentIndex) * spacing), maxStep);
		}
	}
}
