/*
 * Plays a transition between scenes: it reads the target scene and a direction prefix from stored
 * strings, walks three character renderers in a loop, and loads the scene in the background. After
 * StartAnimEnd is called, loading begins with activation held back; once progress reaches 0.9,
 * Update fires the direction's "_End" trigger, and EndAnimEnd finally lets the scene activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class csLodingController : MonoBehaviour
{
    public csCharacterRenderer      mCharRender;
    public csCharacterRenderer      mCharRender_1;
    public csCharacterRenderer      mCharRender_2;
    public Animator                 mLodingAnim;

    private string                  mMoveScene = string.Empty;
    private string                  mMoveDir = string.Empty;
    private AsyncOperation          mAsyncLoad = null;
    bool mAnimState = true;

    void Start()
    {
        mMoveScene = csPlayerSecure.GetInstance().GetString("LodingSceneName");
        mMoveDir = csPlayerSecure.GetInstance().GetString("LodingSceneDir");

        mCharRender.InitCharData("Hero_01");
        mCharRender_1.InitCharData("Hero_02");
        mCharRender_2.InitCharData("Hero_03");

        // Invoke finds StartAnim by its name string, so renaming the method breaks the call.
        Invoke("StartAnim", 0.5f);
    }

    private void StartAnim()
    {
        mLodingAnim.SetTrigger(mMoveDir + "_Start");
        MoveChara();
    }

    private void MoveChara()
    {
        mCharRender.AnimWalk((float _seqTime) => { });
        mCharRender_1.AnimWalk((float _seqTime) => { });
        // Only the third renderer's completion callback restarts all three walks, which keeps them
        // looping.
        mCharRender_2.AnimWalk((float _seqTime) =>
        {
            MoveChara();
        });
    }

    public void StartAnimEnd()
    {
        StartCoroutine(LodingScene());
    }

    public void EndAnimEnd()
    {
        // mAsyncLoad is only set by LodingScene, so this needs StartAnimEnd to have run first.
        mAsyncLoad.allowSceneActivation = true;
    }

    private void Update()
    {
        if (mAsyncLoad != null)
        {
            // While activation is held, Unity stops progress at 0.9, so this means the load is
            // ready; mAnimState makes the end trigger fire only once.
            if (mAsyncLoad.progress >= 0.9f && mAnimState == true)
            {
                mAnimState = false;
                mLodingAnim.SetTrigger(mMoveDir + "_End");
            }
        }
    }

    System.Collections.IEnumerator LodingScene()
    {
        mAsyncLoad = SceneManager.LoadSceneAsync(mMoveScene);
        mAsyncLoad.allowSceneActivation = false;
        
        yield return mAsyncLoad;
    }
}
