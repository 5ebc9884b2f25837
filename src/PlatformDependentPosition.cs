using UnityEngine;

public class PlatformDependentPosition : MonoBehaviour
{
	public						Vector3											v_pos_iOS;
	public						Vector3											v_pos_Android;
	
	
	
	
	
	/// <summary>
	/// Uses the iOS position on iOS builds and the Android one elsewhere, then removes itself so it
	/// runs only once.
	/// </summary>
	void OnEnable()
	{
#if UNITY_IPHONE
		transform.localPosition = v_pos_iOS;
#else
		transform.localPosition = v_pos_Android;
#endif
		Destroy(gameObject.GetComponent<PlatformDependentPosition>());
	}
}
