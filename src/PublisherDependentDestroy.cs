/*
 * Destroys its object at Start depending on Global.en_publisher: KeepEverywhereElse removes it for
 * the matching publisher, KeepOnlyOnThisPlatform for any other, and other modes keep it.
 */
using UnityEngine;

public class PublisherDependentDestroy : MonoBehaviour
{
	public						PublisherType									en_publisher;
	public						DestroyMode										en_mode;
	
	
	
	
	void Start()
	{
		if(en_mode == DestroyMode.KeepEverywhereElse)
		{
			if(Global.en_publisher == en_publisher)
			{
				Destroy(gameObject);
			}
		}
		else if(en_mode == DestroyMode.KeepOnlyOnThisPlatform)
		{
			if(Global.en_publisher != en_publisher)
			{
				Destroy(gameObject);
			}
		}
	}
}
