/*
 * Shows or hides a character's glasses renderer and keeps that choice in PlayerPrefs, where a key
 * ending in "GLASSES" means worn; the value stored under it is never read. Start (in GameState)
 * and OnEnable (in customization) read the key from the object's own name. ToggleGlasses and
 * SetGlasses write it under Selector's clear name, so both names must give the same prefix. The
 * component also hides the phone at startup unless enablePhone is set, and spawns a bird effect
 * that follows the head bone while the game is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationEventReciever : MonoBehaviour
{
	[SerializeField] private GameObject phone;
    [SerializeField] private Renderer glasses;
    [SerializeField] private RuntimeAnimatorController c;
    [SerializeField] private bool enablePhone;
    private GameObject birdPrefab;
    /// <summary>
    /// Loads the effect prefab from Resources on first use and reuses it afterwards; if the load
    /// fails the field stays null and the load is tried again on the next access.
    /// </summary>
    private GameObject getBirdEffectPrefab
    {
        get
        {
            if (!birdPrefab)
            {
                birdPrefab = Resources.Load("Effects/BirdEffect") as GameObject;
            }
            return birdPrefab;
        }
    }
    public bool hasGlasses
    {
        get
        {
            return glasses;
        }
    }


    private void Awake()
    {

    }

    private void Start()
    {
	    if (GameManager.instance.state == GameState.GameState)
	    {
		    // The key drops the first two characters of the object name and any "(Clone)", so an
		    // object named "abHero(Clone)" checks for "HeroGLASSES".
		    SetEnabled(PlayerPrefs.HasKey(gameObject.name.Remove(0, 2).Replace("(Clone)", string.Empty) + "GLASSES"));   
	    }
	    if (!enablePhone)
	    {
		    phone.SetActive(false);
	    }
    }

    private void OnEnable()
    {
	    if (GameManager.instance.state == GameState.CustomizationCharacterState)
	    {
		    SetEnabled(PlayerPrefs.HasKey(gameObject.name.Remove(0, 2).Replace("(Clone)", string.Empty) + "GLASSES"));
	    }
    }

    public void EnablePhoneObject()
    {
    }

    public void DisablePhoneObject()
    {
	    if (!enablePhone) return;
	    if (phone && phone.activeSelf)
	    {
		    phone.SetActive(false);
	    }
    }

    /// <summary>
    /// Enable glasses renderer
    /// </summary>
    /// <param name="value">Enabled</param>
    public void SetEnabled(bool value)
    {
        if (!glasses) return;
	    glasses.enabled = value;
    }

    /// <summary>
    /// Is Enable glasses object 
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (glasses)
            {
                return glasses.enabled;
            }
	        return false;
        }
    }

    public void CreateBirdEffect()
    {
            StartCoroutine(waitForGameNotFuckingOver(() => {}));
    }

    IEnumerator waitForGameNotFuckingOver(UnityEngine.Events.UnityAction callback)
    {
		var head = GameObject.Find("DEF-head");
        var effect = Instantiate(getBirdEffectPrefab, head.transform.position, Quaternion.identity);
        // Keeps the effect 0.3 units above the head on every frame while GameOver is true; once it
        // turns false the effect is destroyed and the callback runs.
        while (GameManager.instance.GameOver)
        {
            effect.transform.position = head.transform.position + Vector3.up * 0.3f;
            yield return null;
        }
        Destroy(effect);
		callback();
    }
    
    public void ToggleGlasses()
    {
        
        if (!glasses)
        {
            return;
        }
        
        glasses.enabled = !glasses.enabled;
        
        if (glasses.enabled)
        {
            PlayerPrefs.SetInt(Selector.instance.getClearName + "GLASSES", 0);
        }
        else
        {
            PlayerPrefs.DeleteKey(Selector.instance.getClearName + "GLASSES");
        }
        Debug.Log(glasses.enabled.ToString());
    }

    public void SetGlasses(bool value)
    {
	   if (!glasses)
	   {
		   return;
	   }
	   
	   glasses.enabled = value;
	   
	   if (glasses.enabled)
	   {
		   PlayerPrefs.SetInt(Selector.instance.getClearName + "GLASSES", 0);
	   }
	   else
	   {
		   PlayerPrefs.DeleteKey(Selector.instance.getClearName + "GLASSES");
	   }
	   Debug.Log(glasses.enabled.ToString());
    }
}
