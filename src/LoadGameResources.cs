using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadGameResources : MonoBehaviour {

	
	public static Dictionary<CategoryClothing, GameObject[]> LoadCloth(){ 
		Dictionary<CategoryClothing, GameObject[]> cloths = new Dictionary<CategoryClothing, GameObject[]>();
		foreach(CategoryClothing val in Enum.GetValues(typeof(CategoryClothing))){
			cloths.Add(val, Resources.LoadAll<GameObject>("Cloth/" + val.ToString()));
		}
		return cloths;
	}

	public static Dictionary<CategoryClothing, GameObject[]> LoadFemaleCloth(){ 
		Dictionary<CategoryClothing, GameObject[]> cloths = new Dictionary<CategoryClothing, GameObject[]>();
		foreach(CategoryClothing val in Enum.GetValues(typeof(CategoryClothing))){
			cloths.Add(val, Resources.LoadAll<GameObject>("FemaleCloth/" + val.ToString()));
		}
		return cloths;
	}


	public static GameObject LoadCharacter(string characterName)
	{
		GameObject character = Resources.Load<GameObject>("Character/" + characterName);
		return character;

	}
}
