// Stand-in for 2D Toolkit's tk2dSprite and tk2dSpriteAnimator: they keep the colour, the clip that
// plays and whether it is paused; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string CurrentClip { get; private set; }
	public bool Paused { get; private set; }

	public void Play(string name) { CurrentClip = name; Paused = false; }
	public void Pause() { Paused = true; }
	public void Resume() { Paused = false; }
}
