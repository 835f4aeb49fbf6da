/*
 * Plays a one-shot animation and can be removed on demand. Start fires the "Attack" trigger on the
 * assigned animator. While a stage exists, the object subscribes to csSkillEffectCenter, so a
 * delete-all-effects event destroys it.
 */
using UnityEngine;

public class csSkill_Fireboom : MonoBehaviour {

    public Animator mSkillAnimator;

    public csSkill_Fireboom()
    {

    }

    private void Start()
    {
        // Without an assigned animator nothing plays, but the object stays until it is destroyed.
        if (mSkillAnimator != null)
        {
            mSkillAnimator.SetTrigger("Attack");
        }
    }

    private void Update()
    {
    }

    public void OnEnable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect += new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    public void OnDisable()
    {
        //게임 스테이지 존재할때만 세팅
        if (csStageController.GetInstance() != null)
            csSkillEffectCenter.GetInstance().OnDeleteAllEffect -= new csSkillEffectCenter.DeleteAllEffect(OnDeleteAllEffect);
    }

    public void OnDeleteAllEffect()
    {
        Release();
    }

    public void Release()
    {
        Destroy(gameObject);
    }
}
