/*
 * Holds the current score, mirrors each addition on a CountingNumber attached to the score label,
 * and makes sure a highscore key exists, starting at 0.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour
{
	internal static ScoreHandler Instance;
	
	public UILabel o_score;
	private CountingNumber o_scoreScript;

	private int i_score;
	public int Score
	{
		get { return i_score; }
		set { i_score = value; }
	}

	// CONSTANTS
	public int i_cloneScore;
	public int i_clonedCloneScore;
	public int i_clonedCloneEggScore;
	public int i_bossEggScore;
	public int i_bossScore;

	private string key;

	
	private void Awake ()
	{
		Instance = this;
		o_scoreScript = o_score.GetComponent<CountingNumber>();

		key = "highscore";

		if (!PlayerPrefs.HasKey (key))
			PlayerPrefs.SetInt (key, 0);
	}
	
	public void AddScore(int ai_value)
	{
		i_score += ai_value;
		// Setting Score directly skips this call, so the label shows only values added here.
		o_scoreScript.AddValue(ai_value);
	}

	public void Reset()
	{
		i_score = 0;
		o_scoreScript.ResetValue();
		o_score.text = "0";
	}
}
