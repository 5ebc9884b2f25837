// Stand-in for NGUI's widgets as src/ uses them: UILabel, UISprite, UIProgressBar, UISlider and
// UIPanel. Each only keeps its values; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public float alpha = 1f;
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class UIProgressBar : MonoBehaviour
{
	public float value = 1f;
}

public class UISlider : UIProgressBar
{
}

public class UIPanel : MonoBehaviour
{
}
