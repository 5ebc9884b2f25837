/*
 * Starts a run when the player swipes while the get-ready panel is active. A press records the
 * start point, and each held frame measures the straight-line distance from it. Once that distance
 * reaches the width-scaled threshold, input stops until the panel is enabled again and the menu
 * starts the game.
 */
using UnityEngine;
using System;

public class GetReady : MonoBehaviour 
{
	public						float											f_swipeTreshold = 50.0f;
	private						bool											b_enabled;
	private						bool											b_wasHit;
	private						Vector2											v_downPos;
	private						float											f_dist;
	private						float											f_screenRatio;
	
	
	
	
	
	void Start()
	{
		// Scales the threshold by screen width against a 1024-pixel reference.
		f_screenRatio = Convert.ToSingle(Screen.width) / 1024.0f;
	}
	
	
	void OnEnable()
	{
		b_enabled = true;
	}
	
	
	void Update()
	{
		if(!b_enabled)
		{
			return;
		}
		
		if(Application.isEditor)
		{
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{
				Press(Input.mousePosition);
			}
			else if(Input.GetKey(KeyCode.Mouse0))
			{
				Hold(Input.mousePosition);
			}
			else
			{
				b_wasHit = false;
			}
		}
		else
		{
			// Frames with zero or several touches leave the press state unchanged.
			if(Input.touchCount == 1)
			{
				if(Input.touches[0].phase == TouchPhase.Began)
				{
					Press(Input.touches[0].position);
				}
				else if(Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
				{
					Hold(Input.touches[0].position);
				}
				else
				{
					b_wasHit = false;
				}
			}
		}
	}
	
	void Press(Vector2 av_input)
	{
		v_downPos = av_input;
		b_wasHit = true;
	}
	
	void Hold(Vector2 av_input)
	{
		f_dist = Vector2.Distance(v_downPos, av_input);
		// Example: on a 2048-pixel-wide screen the swipe must cover 100 pixels.
		// Only a swipe that began with a press on this panel counts.
		if(b_wasHit && f_dist >= f_swipeTreshold * f_screenRatio)
		{
			Swiped();
		}
	}
	
	void Swiped()
	{
		b_enabled = false;
		b_wasHit = false;
		GameMenu.Instance.BtnReallyStartGame();
	}
}
