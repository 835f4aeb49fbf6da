/*
 * Shows one currency amount (gold, honor or gem) in a UI Text and keeps it current. Start reads
 * the amount once from the csCashItemInfoManager singleton and draws it. While the component is
 * enabled, the manager's OnRefreshCashState event calls RefreshText. An mCashType that is neither
 * gem nor honor is treated as gold in both paths.
 */
using UnityEngine;
using UnityEngine.UI;

public class csCashTextComponent : MonoBehaviour
{
    public csCashItemInfoManager.CashStateType mCashType;

    public Text mCashText = null;

    // Use this for initialization
    void Start()
    {
        // Replaces any Text assigned in the inspector with the Text on this same GameObject, so
        // the component has to sit on the label itself.
        mCashText = this.gameObject.GetComponent<Text>();

        if (mCashType == csCashItemInfoManager.CashStateType.CashStateType_GEM)
        {
            // Each branch passes the amount straight to RefreshText, so the first draw goes
            // through the same type filter as later events.
            BigInteger cash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GEM, false);
            RefreshText(csCashItemInfoManager.CashStateType.CashStateType_GEM, cash);
        }
        else if (mCashType == csCashItemInfoManager.CashStateType.CashStateType_HONOR)
        {
            BigInteger cash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_HONOR, false);
            RefreshText(csCashItemInfoManager.CashStateType.CashStateType_HONOR, cash);
        }
        else
        {
            BigInteger cash = csCashItemInfoManager.GetInstance().GetItemCountCash(csCashItemInfoManager.CashStateType.CashStateType_GOLD, false);
            RefreshText(csCashItemInfoManager.CashStateType.CashStateType_GOLD, cash);
        }

    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled label off the event.
        // Each enable adds exactly one handler.
        csCashItemInfoManager.GetInstance().OnRefreshCashState += RefreshText;
    }

    void OnDisable()
    {
        csCashItemInfoManager.GetInstance().OnRefreshCashState -= RefreshText;
    }

    /// <summary>
    /// Only the label's own currency redraws it; a label of any type but honor or gem shows gold.
    /// Any type other than gold, honor or gem leaves it unchanged. Gem reads like "12 / 60".
    /// </summary>
    public void RefreshText(csCashItemInfoManager.CashStateType _cashType, BigInteger _currentCash)
    {
        bool isGoldLabel = mCashType != csCashItemInfoManager.CashStateType.CashStateType_GEM && mCashType != csCashItemInfoManager.CashStateType.CashStateType_HONOR;
        // Example: a GEM label that receives a HONOR event has different types and isGoldLabel is
        // false, so the method returns without drawing.
        if (_cashType != mCashType && !(isGoldLabel && _cashType == csCashItemInfoManager.CashStateType.CashStateType_GOLD))
        {
            return;
        }
        // Gold and honor write the same colour tag around the full ToString of the amount, with no
        // abbreviation.
        if (_cashType == csCashItemInfoManager.CashStateType.CashStateType_GOLD)
        {
            mCashText.text = "<color='#FEBB2CFF'>" + _currentCash.ToString() + "</color>";
        }
        else if (_cashType == csCashItemInfoManager.CashStateType.CashStateType_HONOR)
        {
            mCashText.text = "<color='#FEBB2CFF'>" + _currentCash.ToString() + "</color>";

        }
        else if (_cashType == csCashItemInfoManager.CashStateType.CashStateType_GEM)
        {
            mCashText.text = "<color='#2CCFFEFF'>" + _currentCash.ToString() + "</color>" + "<color='#A4A4A4FF'>" + " / 60" + "</color>";

        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
