/*
 * Base for pooled objects: RestItem returns the object to its controller's pool, or destroys it
 * when no controller was assigned.
 */
using UnityEngine;

public class csPoolingObjectBase : csEventListener
{
	public csPoolingController.PoolingTag				mPoolingTag;
	public csPoolingController							mPoolingController;
	
	public virtual void RestItem()
	{
		if (mPoolingController != null) 
		{
			mPoolingController.ObjectRestState (gameObject);
		}
		else
		{
			Destroy (gameObject);
		}
	}
}
