/*
 * Chooses the CanvasScaler match mode from the screen aspect at start, and gives a helper that
 * works out how far a value shifts when the aspect differs from 16:9.
 */
using UnityEngine;
using UnityEngine.UI;

public class csCanvasResolution : MonoBehaviour 
{
	public CanvasScaler			mCanvasScaler							= null;

	private void Start()
	{
		float			width		= Screen.width;
		float			height		= Screen.height;

		float			buffer		= height / width;

		// 0.5625 is 9/16, so screens taller than 16:9 match width (0) and the rest match height
		// (1).
		if (buffer > 0.5625f) 
		{
			mCanvasScaler.matchWidthOrHeight	= 0.0f;
		}
		else
		{
			mCanvasScaler.matchWidthOrHeight	= 1.0f;
		}

	}

	public static float MainCamOffset(float _value)
	{
		var screenScale			= 16.0f / 9.0f;		
		float			width		= Screen.width;
		float			height		= Screen.height;
		float			ratio		= width / height;
		// At 2:1 with _value 10: (2/1.778*10 - 10)/2 = 0.625; at exactly 16:9 the result is 0.
		float			offset		= ((ratio / screenScale * _value) - _value) / 2.0f;

		return offset;

	}
}
