using UnityEngine;

/// <summary>
/// Sits on each panel root under UIPanelManager and receives its "Dismiss" message: the panel hides.
/// </summary>
public class PanelDismiss : MonoBehaviour
{
	private void Dismiss()
	{
		gameObject.SetActive(false);
	}
}
