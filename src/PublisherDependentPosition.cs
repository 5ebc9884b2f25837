/*
 * Moves the object to v_pos in Awake only when Global.en_publisher matches.
 */
using UnityEngine;

public class PublisherDependentPosition : MonoBehaviour
{
	public						PublisherType									en_publisher;
	public						Vector3											v_pos;
	
	
	
	
	
	void Awake()
	{
		if(Global.en_publisher == en_publisher)
		{
			transform.localPosition = v_pos;
		}
	}
}
