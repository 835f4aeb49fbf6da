/// <summary>
/// Shows one received equipment item, taking its localized name and its icon from the Equip table
/// row for the given key.
/// </summary>
public class csPopupGetItemController : csPopupBase
{
    public UnityEngine.GameObject mResultObj;
    public UnityEngine.UI.Text mItemName;
    public UnityEngine.UI.Image mItemImage;
    private string mItemKey = string.Empty;
    public csPopupGetItemController()
    {
    }
    public void ShowGetItemPopup(csPopupController _popup, string _key)
    {
        base.SetPopup(_popup);
        mItemKey = _key;
        mItemName.text = LO.UILabelString(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKey, "name"));
        mItemImage.sprite = csSpriteRESManager.GetInstance().GetSprite(csTableManager.GetInstance().GetTableDataValue(csTableManager.TABLEKEY.TABLEKEY_Equip, mItemKey, "icon"));
    }
    /// <summary>
    /// Reveals the result object; nothing in this class calls it.
    /// </summary>
    public void AnimationEnd()
    {
        mResultObj.SetActive(true);
    }
}
