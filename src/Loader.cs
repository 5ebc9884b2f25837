/*
 * Pulses the tap label while waiting, then on a tap clears it and loads scene index 1 after 0.25
 * s.
 */
using UnityEngine;

public class Loader : MonoBehaviour 
{
	public						UILabel											o_tap;
	private						float											f_alphaTimer;
	
	
	
	
	void Awake()
	{
		Global.en_publisher = PublisherType.GooglePlay;
	}
	
	void Start()
	{
		f_alphaTimer = 0;
		InvokeRepeating("FadeLabel", 0.03f, 0.03f);
	}
	
	
	
	void FadeLabel()
	{
		f_alphaTimer += 0.03f;
		// Alpha swings between 0 and 1 about every 2 s.
		o_tap.alpha = 0.5f + 0.5f * Mathf.Sin(3.14f * f_alphaTimer);
	}
	
	
	public void BtnContinue()
	{
		o_tap.text = string.Empty;
		CancelInvoke("FadeLabel");
		Invoke("Proceed", 0.25f);
	}
	
	
	void Proceed()
	{
		Application.LoadLevel(1);
	}
}
