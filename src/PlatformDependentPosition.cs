using UnityEngine;

public class PlatformDependentPosition : MonoBehaviour
{
	public						Vector3											v_pos_iOS;
	public						Vector3											v_pos_Android;
	
	
	
	
	
	/// <summary>
	/// Always uses the Android position, then removes itself so it runs only once.
	/// </summary>
	void OnEnable()
	{
		transform.localPosition = v_pos_Android;
		Destroy(gameObject.GetComponent<PlatformDependentPosition>());
	}
}
