using UnityEngine;

/// <summary>
/// Clears every saved PlayerPrefs value, including rescues, shield levels and high score, whenever
/// this object starts.
/// </summary>
public class ResetGame : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		PlayerPrefs.DeleteAll();
	}

}
