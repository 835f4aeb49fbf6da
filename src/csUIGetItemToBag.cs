/*
 * Flies a UI icon from a world position toward a target UI element and destroys it on arrival.
 * SetTarget must be called first. It stores the target, canvas and camera, places the icon at the
 * start point converted to canvas coordinates, and enables movement. Each LateUpdate then eases
 * the icon toward the target with growing speed. Within 0.4 units it fires the target's "bounce"
 * trigger and destroys itself.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class csUIGetItemToBag : MonoBehaviour
{

    private bool mIsInited = false;

    public Image mSpriteImage;
    public Vector3 mStartPosition = Vector3.zero;
    public GameObject mTargetObject;
    public RectTransform mCurrentCanvas;
    public Camera mInGameCamera;
    public float mSpeed = 0.1f;

    private void LateUpdate()
    {
        if (mIsInited == false)
            return;


        // Distance uses the world positions of both RectTransforms in x and y only. The 0.4
        // threshold is in those world units.
        float tDist = Vector2.Distance(gameObject.GetComponent<RectTransform>().position, mTargetObject.GetComponent<RectTransform>().position);
        

        if (tDist < 0.4f)
        {


            if (mTargetObject != null)
            {
                Animator tAnim = mTargetObject.GetComponent<Animator>();

                if (tAnim != null)
                {
                    tAnim.SetTrigger("bounce");

                }

            }

            Destroy(this.gameObject);

            return;
        }

        // Speed grows by 0.1 per frame, not per second. From 0.1 it reaches 1.1 after ten frames,
        // so at 60 fps the lerp factor is about 0.018. Vector2.Lerp clamps the factor to 1, so the
        // icon lands on the target once deltaTime × speed reaches 1.
        mSpeed += 0.1f;
        // Assigning a Vector2 sets the icon's position z to 0.
        gameObject.GetComponent<RectTransform>().position = Vector2.Lerp(this.gameObject.GetComponent<RectTransform>().position, mTargetObject.GetComponent<RectTransform>().position, Time.deltaTime * mSpeed);
    }

    public void SetImage(string _fileName)
    {
        mSpriteImage.sprite = csSpriteRESManager.GetInstance().GetSprite(_fileName);


    }
	
	
    public void SetTarget(Vector2 _startPosition, GameObject _targetObject, RectTransform _canvas, Camera _inGameCamera)
    {
        this.mTargetObject = _targetObject;
        this.mCurrentCanvas = _canvas;
        this.mInGameCamera = _inGameCamera;
        mIsInited = true;

        if (mTargetObject != null && mCurrentCanvas != null)
        {
            // The Vector2 start point becomes a Vector3 with z = 0 before it is converted to
            // canvas coordinates.
            Vector3 tStartXYZ = _startPosition;
            this.mStartPosition = tStartXYZ;
            gameObject.GetComponent<RectTransform>().anchoredPosition = csUTILLHelper.WorldToCanvasPosition(mCurrentCanvas, mInGameCamera, tStartXYZ);
            gameObject.transform.localScale = Vector3.one;
        }

    }
}
