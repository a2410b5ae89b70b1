/*
 * Loads prefabs from Unity Resources folders. It builds one array of clothing prefabs per
 * CategoryClothing value, under either the "Cloth" or the "FemaleCloth" root, and loads a single
 * character prefab by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadGameResources : MonoBehaviour {

	
	public static Dictionary<CategoryClothing, GameObject[]> LoadCloth(){ 
		Dictionary<CategoryClothing, GameObject[]> cloths = new Dictionary<CategoryClothing, GameObject[]>();
		foreach(CategoryClothing category in Enum.GetValues(typeof(CategoryClothing))){
			// Each enum name is used as a subfolder name, so a category with no matching folder
			// still gets an entry, holding an empty array.
			cloths.Add(category, Resources.LoadAll<GameObject>("Cloth/" + category.ToString()));
		}
		return cloths;
	}

	public static Dictionary<CategoryClothing, GameObject[]> LoadFemaleCloth(){ 
		Dictionary<CategoryClothing, GameObject[]> cloths = new Dictionary<CategoryClothing, GameObject[]>();
		foreach(CategoryClothing category in Enum.GetValues(typeof(CategoryClothing))){
			cloths.Add(category, Resources.LoadAll<GameObject>("FemaleCloth/" + category.ToString()));
		}
		return cloths;
	}


	public static GameObject LoadCharacter(string characterName)
	{
		// Resources.Load returns null when no prefab exists at "Character/<name>".
		GameObject character = Resources.Load<GameObject>("Character/" + characterName);
		return character;

	}
}
