/*
 * Numbers the ButtonHandler children of this object as "category@id", counting ids up from 0 in
 * child order and skipping children without a ButtonHandler. It also rebuilds the buttons list,
 * and is run from the context menu.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ClothEventSetup : MonoBehaviour
{
    public int category = 1;


    public List<ButtonHandler> buttons = new List<ButtonHandler>();

    public void Awake()
    {
	  
    }

    [ContextMenu("Setup")]
    public void Setup()
    {
	    buttons.Clear();
	    
	    int id = 0;
	    
        foreach (Transform obj in transform)
        {

	        var button = obj.GetComponent<ButtonHandler>();
	
            if (button != null)
            {
	            button.SetInfo( category + "@" + id);
	            
	            buttons.Add(button);
				
	            id++;	            
            }
        }
    }
}
