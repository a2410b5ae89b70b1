using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Outfitter : MonoBehaviour {


    CharacterDemoController character;
    int oldWeaponIndex;

	// Stores mesh for different weapon slots
	[SerializeField]
	public List<WeaponSlot> weapons;

	// Use this for initialization
	void Start () {
		// WeaponState is used as an index into weapons, so it must stay below weapons.Count.
		character = GetComponentInChildren<CharacterDemoController>();

		// Update additional weapons
		for(int i = 0; i < weapons.Count; i++) {
			// Reset Weapons
			for(int j = 0; j < weapons[i].models.Count; j++) {
				// Disable Renderers
				weapons[i].models[j].enabled = false;
			}

		}

		// Activate Default Weapon Model
		for(int i = 0; i < weapons[character.WeaponState].models.Count; i++) {
			// Enable Renderers
			weapons[character.WeaponState].models[i].enabled = true;
		}
		oldWeaponIndex = character.WeaponState;
	}

	// Update is called once per frame
	void Update () {

		// Renderers are only toggled when the state changes, not every frame; the old slot is
		// hidden before the new one is shown.
		if (character.WeaponState != oldWeaponIndex)
		{
			// Disable Mesh
			for(int i = 0; i < weapons[oldWeaponIndex].models.Count; i++) {
				// Disable Renderers
				weapons[oldWeaponIndex].models[i].enabled = false;
			}
			
			// Enable Mesh
			for(int i = 0; i < weapons[character.WeaponState].models.Count; i++) {
				// Enable Renderers
				weapons[character.WeaponState].models[i].enabled = true;
			}
		// Update Variables
		oldWeaponIndex = character.WeaponState;

		}
	}



}

/**************************************************************/
// Secondary class : WeaponSlot
/**************************************************************/
[System.Serializable]
public class WeaponSlot
{
	// Stores all the Weapon Models of a weapon slot
	[SerializeField]
	public List<Renderer> models = new List<Renderer>();
}
