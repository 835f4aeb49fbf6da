/*
 * Animates a pigeon that flies back and forth between x -8 and x 8 at height 3. On start it picks
 * a black or white sprite set and a random first direction. After that, Update moves it and
 * SpriteChanger cycles its frames every 0.1 seconds. A sprite x scale of -2 or 2 mirrors it to
 * match mCurrenDirection.
 */
using UnityEngine;
using System.Collections;

public class csPigeonBase : MonoBehaviour {

    public enum Direction
    {
        Direction_Left,
        Direction_Right
    }
    
    public SpriteRenderer mSpriteRenderer;
    public Direction mCurrenDirection;
    bool mIsEnableMove = false;

    Vector2 mGoalPos = Vector2.zero;
    string pigeonKey = "pigeon_black_";
    float mSpeed = 1f;

    // Use this for initialization
    void Start () {
        InitPegeonInfo();
    }
    
    // Update is called once per frame
    void Update () {
        // Within 0.1 of the goal the pigeon turns around and heads for the opposite end. Otherwise
        // it steps toward the goal at mSpeed units per second.
        if(mIsEnableMove) {
            float delta = Vector2.Distance(transform.position, mGoalPos);
            if(delta < 0.1f) {
                if(mCurrenDirection == Direction.Direction_Right) {
                    mCurrenDirection = Direction.Direction_Left;
                    mSpriteRenderer.transform.localScale = new Vector2(-2, 2);
                    mGoalPos = new Vector2(-8,3);
                } else {
                    mCurrenDirection = Direction.Direction_Right;
                    mSpriteRenderer.transform.localScale = new Vector2(2, 2);
                    mGoalPos = new Vector2(8,3);
                }
                
            } else {
                Vector2 result = Vector2.MoveTowards(transform.position, mGoalPos, Time.deltaTime * mSpeed);
                transform.position = result;
            }
        }
    }

    public void InitPegeonInfo() {
        if(Random.Range(0,2) == 0) {
            pigeonKey = "pigeon_black_";
        } else {
            pigeonKey = "pigeon_white_";
        }

        StartCoroutine(SpriteChanger());

        if(Random.Range(0,2) == 0) {
            mCurrenDirection = Direction.Direction_Left;
            mSpriteRenderer.transform.localScale = new Vector2(-2, 2);
            mGoalPos = new Vector2(-8,3);
        } else {
            mCurrenDirection = Direction.Direction_Right;
            mSpriteRenderer.transform.localScale = new Vector2(2, 2);
            mGoalPos = new Vector2(8,3);
        }
        mIsEnableMove = true;
    }

    /// <summary>
    /// Endless frame loop. The counter gives indices 1, 2, 3, 4, 0 and so on, padded to two digits,
    /// so the first frame shown is "pigeon_black_01" or "pigeon_white_01".
    /// </summary>
    IEnumerator SpriteChanger(){
        int i= 0;
        while(true) {
            yield return new WaitForSeconds(0.1f);

            i++;
            int index = i % 5;
            string spriteKey = pigeonKey + index.ToString().PadLeft(2, '0');
            mSpriteRenderer.sprite = csSpriteRESManager.GetInstance().GetSprite(spriteKey);
        }
    }
}
