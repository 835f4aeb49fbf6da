/*
 * Routes pointer input to collider-based UI by raycasting from the in-game camera and then from
 * the UI camera. Each frame, Update takes the first touch, picks a began, moved or ended phase,
 * and passes all ray hits to one of three handlers. A press clicks the first VillageUi-tagged
 * button; a drag and a release call DragOn and EquipItem on the first ItemInfoUi-tagged
 * csPopupHeroInfoEquipList. The Mobile variants do the same for each active touch. Start takes any
 * camera left unassigned from the village controller.
 */
using UnityEngine;

public class csInGameTouchController : MonoBehaviour {
    public Camera mInGameCamera;
    public Camera mUICamera;
    private bool mPlayingEditor =true;
	// Use this for initialization
	void Start () {
        mPlayingEditor = false;
        // Inspector values take priority and the village controller's cameras are the fallback, so
        // that controller must exist when Start runs.
        if( mInGameCamera == null ){
            mInGameCamera = csVillageGameController.GetVillageContrller().mInGameCam;
        }
        if( mUICamera == null ){
            mUICamera = csVillageGameController.GetVillageContrller().mUiCam;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The in-game camera is checked before the UI camera each frame.
        InputCheckEditor();
        InputUICheckEditor();
	}
    public void InputCheckMobile(){
        // Each touch is handled by its own phase; Stationary and Canceled touches trigger nothing.
        for( int i = 0 ; i < Input.touchCount ; ++i ){
            Touch touch = Input.GetTouch(i);
            if( touch.phase == TouchPhase.Began ) {
                Ray touchRay = mInGameCamera.ScreenPointToRay(touch.position);
                RaycastHit[] hit = Physics.RaycastAll(touchRay);
                ObjectColliderCheckingBegan(hit);
            }else if( touch.phase == TouchPhase.Moved ){
                Ray touchRay = mInGameCamera.ScreenPointToRay(touch.position);
                RaycastHit[] hit = Physics.RaycastAll(touchRay);
                ObjectColliderCheckingMoved(hit);
            }else if( touch.phase == TouchPhase.Ended ){
                Ray touchRay = mInGameCamera.ScreenPointToRay(touch.position);
                RaycastHit[] hit = Physics.RaycastAll(touchRay);
                ObjectColliderCheckingEnd(hit);
            }
        }
    }
    public void InputUICheckMobile(){
        for( int i = 0 ; i < Input.touchCount ; ++i ){
            Touch touch = Input.GetTouch(i);
            if( touch.phase == TouchPhase.Began ) {
                Ray touchRay = mUICamera.ScreenPointToRay(touch.position);
                RaycastHit[] hit = Physics.RaycastAll(touchRay);
                ObjectColliderCheckingBegan(hit);
            }else if( touch.phase == TouchPhase.Moved ){
                Ray touchRay = mUICamera.ScreenPointToRay(touch.position);
                RaycastHit[] hit = Physics.RaycastAll(touchRay);
                ObjectColliderCheckingMoved(hit);
            }else if( touch.phase == TouchPhase.Ended ){
                Ray touchRay = mUICamera.ScreenPointToRay(touch.position);
                RaycastHit[] hit = Physics.RaycastAll(touchRay);
                ObjectColliderCheckingEnd(hit);
            }
        }
    }
    public void InputCheckEditor(){
        // Input acts only while at least one touch exists. The mouse-button checks only widen
        // which phase is chosen, and the ray always uses the first touch's position.
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch (0);
            // Press is tested before hold because GetMouseButton is also true on the press frame;
            // swapping the order would send presses to the drag handler.
            if (Input.GetMouseButtonDown (0) || touch.phase == TouchPhase.Began) {
                Ray touchRay = mInGameCamera.ScreenPointToRay (touch.position);
                RaycastHit[] hit = Physics.RaycastAll (touchRay);
                ObjectColliderCheckingBegan (hit);
            } else if (Input.GetMouseButton (0) || touch.phase == TouchPhase.Moved) {
                Ray touchRay = mInGameCamera.ScreenPointToRay (touch.position);
                RaycastHit[] hit = Physics.RaycastAll (touchRay);
                ObjectColliderCheckingMoved (hit);
            } else if (Input.GetMouseButtonUp (0) || touch.phase == TouchPhase.Ended) {
                Ray touchRay = mInGameCamera.ScreenPointToRay (touch.position);
                RaycastHit[] hit = Physics.RaycastAll (touchRay);
                ObjectColliderCheckingEnd (hit);
            }
        }
    }
    public void InputUICheckEditor(){
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch (0);
            if (Input.GetMouseButtonDown (0) || touch.phase == TouchPhase.Began) {
                Ray touchRay = mUICamera.ScreenPointToRay (touch.position);
                RaycastHit[] hit = Physics.RaycastAll (touchRay);
                ObjectColliderCheckingBegan (hit);
            } else if (Input.GetMouseButton (0) || touch.phase == TouchPhase.Moved) {
                Ray touchRay = mUICamera.ScreenPointToRay (touch.position);
                RaycastHit[] hit = Physics.RaycastAll (touchRay);
                ObjectColliderCheckingMoved (hit);
            } else if (Input.GetMouseButtonUp (0) || touch.phase == TouchPhase.Ended) {
                Ray touchRay = mUICamera.ScreenPointToRay (touch.position);
                RaycastHit[] hit = Physics.RaycastAll (touchRay);
                ObjectColliderCheckingEnd (hit);
            }
        }
    }
    public void ObjectColliderCheckingBegan(RaycastHit[] _raycastList){
        for( int i = 0 ; i < _raycastList.Length ; ++i ){
            RaycastHit hitInfo = _raycastList[i];
            // RaycastAll returns hits unsorted, so "first" means first in array order, not
            // nearest. The loop stops at the first VillageUi hit even if that hit has no
            // csBoxColliderButton.
            string getTag = hitInfo.collider.tag;
            
            if( getTag == "VillageUi" ){
                if( _raycastList[i].collider.GetComponent<csBoxColliderButton>() != null ){
                    _raycastList[i].collider.GetComponent<csBoxColliderButton>().ButtonActionClick();
                }
                return;
            }   
        }
    }
    public void ObjectColliderCheckingMoved(RaycastHit[] _raycastList){
        for( int i = 0 ; i < _raycastList.Length ; ++i ){
            RaycastHit hitInfo = _raycastList[i];
            string getTag = hitInfo.collider.tag;
            // Drags act only on ItemInfoUi hits, and the first such hit ends the search.
            if( getTag == "ItemInfoUi" ){
                csPopupHeroInfoEquipList popup = _raycastList[i].collider.GetComponent<csPopupHeroInfoEquipList>();
                if(  popup != null ){
                    popup.DragOn();
                }
                return;
            }   
        }
    }
    public void ObjectColliderCheckingEnd(RaycastHit[] _raycastList){
        for( int i = 0 ; i < _raycastList.Length ; ++i ){
            RaycastHit hitInfo = _raycastList[i];
            string getTag = hitInfo.collider.tag;
            
            // A release over an ItemInfoUi collider calls EquipItem on its popup.
            if( getTag == "ItemInfoUi" ){
                csPopupHeroInfoEquipList popup = _raycastList[i].collider.GetComponent<csPopupHeroInfoEquipList>();
                if( popup != null ){
                    popup.EquipItem();
                }
                return;
            }   
        }
    }
}
