using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A child panel with the ID read from its name.
/// </summary>
internal class ChildPanel
{
	public string s_name;
	public int i_ID;
	public GameObject go_root;

	public ChildPanel(string name, int ID, GameObject root)
    {
        s_name = name;
        i_ID = ID;
        go_root = root;
    }
}

/// <summary>
/// Shows one child UIPanel at a time by ID, with or without a dismiss transition.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	
	/// <summary>
	/// List of the UIPanel parent objects on the ui root;
	/// </summary>
	private List<ChildPanel> l_panels;
	
	
	/// <summary>
	/// Active panel's unique ID;
	/// </summary>
	private int i_activeID = -1;
	
	// Delay time for dismissing. This is used for waiting transition animation to finish
	public float f_dismissDelay = 0.5f;
	
	/// <summary>
	/// This is called on awake
	/// All child panels with a UIPanel script are collected and set inactive
	/// </summary>
	private void Awake()
	{
		
		l_panels = new List<ChildPanel>();
		
		foreach (Transform child in transform)
        {
            if (child.GetComponent<UIPanel>() != null)
            {
                // Parse the panel's name to find its ID, then add it and its root to the list
                ChildPanel newPanel = new ChildPanel(child.gameObject.name, Convert.ToInt16(child.gameObject.name.Substring(0, 2)), child.gameObject);
                l_panels.Add(newPanel);
                // Inactivate all panels at first
                newPanel.go_root.SetActive(false);
            }
        }
		
	}
	
	/// <summary>
	/// To use, just send BringIn(panelID) message to this object.
	/// This also sends dismiss to current active panel.
	/// </summary>
	/// <param name="ID">The ID of the panel to be activated, according to the ChildPanel.i_ID</param>
	public void BringIn(int ID)
	{
		// Requesting the active panel again does nothing.
		if(i_activeID != ID)
		{
			for (int i = 0; i < l_panels.Count; i++)
			{
				if(l_panels[i].i_ID == i_activeID)
				{
					// Send dismiss msg to panel causing it to be disabled (PanelDismiss on the
					// panel root; a UITweener or other animation in the prefab may delay it).
					l_panels[i].go_root.SendMessage("Dismiss");
				}
			}
			
			// Start a delayed activation of the new panel after
			// the dismiss animation is finished.
			
			i_activeID = ID;
			
			StartCoroutine("DismissDelay");
		}
	}
	
	/// <summary>
	/// This helper method activates panels after the dismissing method has been called.
	/// </summary>
	/// <returns>The coroutine enumerator</returns>
	private IEnumerator DismissDelay()
	{
		// Waits for the dismiss animation before showing the new panel.
		yield return new WaitForSeconds(f_dismissDelay);
		
		for (int i = 0; i < l_panels.Count; i++)
		{
			if(l_panels[i].i_ID == i_activeID)
			{
				l_panels[i].go_root.SetActive(true);
			}
		}
	}


	/// <summary>
	/// To use, just send BringInImmediate(panelID) message to this object.
	/// This sets current panel inactive immediately, and sets the one with the
	/// ID active. Therefore new panel will bring up immediately with no dismiss
	/// transition animations
	/// </summary>
	/// <param name="ID">The ID of the panel, according to the ChildPanel.i_ID</param>
	public void BringInImmediate(int ID)
	{	
		if(i_activeID != ID)
		{
			for (int i = 0; i < l_panels.Count; i++)
			{
				if(l_panels[i].i_ID == i_activeID)
				{
					l_panels[i].go_root.SetActive(false);
				}
			}
			
			
			i_activeID = ID;
			
			for (int i = 0; i < l_panels.Count; i++)
			{
				if(l_panels[i].i_ID == i_activeID)
				{
					l_panels[i].go_root.SetActive(true);
				}
			}
		
		}
	}

	
	/// <summary>
	/// To use, just send Dismiss() message to this object.
	/// This sends dismiss to current active panel.
	/// </summary>
	public void Dismiss()
	{
		for (int i = 0; i < l_panels.Count; i++)
		{
			if(l_panels[i].i_ID == i_activeID)
			{
				l_panels[i].go_root.SendMessage("Dismiss");
			}
		}		

		// Clears the active ID so the dismissed panel can be brought in again.
		i_activeID = -1;
	}

	public void DismissImmediate()
	{
		for (int i = 0; i < l_panels.Count; i++)
		{
			if(l_panels[i].i_ID == i_activeID)
			{
				l_panels[i].go_root.SetActive(false);
			}
		}

		// Clears the active ID so any panel, including this one, can be brought in again.
		i_activeID = -1;
	}


	
	
}
