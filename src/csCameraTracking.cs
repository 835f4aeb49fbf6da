using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// Battle camera rig: the ProCamera2D and its shake extension on the same object.
/// </summary>
public class csCameraTracking : MonoBehaviour
{
	public ProCamera2D mProcamera2d;
	public ProCamera2DShake mProcamera2dShake;

	private void Awake()
	{
		if (mProcamera2d == null)
		{
			mProcamera2d = GetComponent<ProCamera2D>();
			if (mProcamera2d == null)
			{
				mProcamera2d = gameObject.AddComponent<ProCamera2D>();
			}
		}
		if (mProcamera2dShake == null)
		{
			mProcamera2dShake = GetComponent<ProCamera2DShake>();
			if (mProcamera2dShake == null)
			{
				mProcamera2dShake = gameObject.AddComponent<ProCamera2DShake>();
			}
		}
	}
}
