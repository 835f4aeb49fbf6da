/*
 * Scales the orthographic camera size once at start to fit the screen's aspect ratio.
 */
using UnityEngine;

public class csInGameCameraSizeController : MonoBehaviour
{
    private Camera mInCam;

	private void Start()
	{
		if(mInCam == null)
        {
            mInCam = gameObject.GetComponent<Camera>();
        }

        // A 1920x1080 screen gives a factor of 1 and 1024x768 about 1.33; the result is floored at
        // 5.
        float _calOrthho = mInCam.orthographicSize * (1280.0f * Screen.height / (720 * Screen.width)); ;
        if (_calOrthho < 5)
        {
            _calOrthho = 5;
        }
        mInCam.orthographicSize = _calOrthho;
    }
}
