/*
 * Stores a hero key and the table of string values that csHeroInfoManager returns for it; the stat
 * fields are not filled here.
 */
using UnityEngine;
using System.Collections.Generic;

public class csHeroInfoModel : MonoBehaviour
{
    public string mHeroKey = string.Empty;

    public BigInteger mStr = 0;            // Strength 힘
    public BigInteger mDex = 0;            // Dexterity 명중력( 미사용 )
    public BigInteger mInt = 0;            // Intelligence 마법력
    public BigInteger mCon = 0;            // Constitution 체력
    public BigInteger mDamage = 0;         // 추가 공격력
    public BigInteger mDeffence = 0;       // 추가 방어력

    public Dictionary<string, string> mHeroInfoContainer = new Dictionary<string, string>();

    public void InitHerodata(string _heroKey)
    {
        mHeroKey = _heroKey;
        // Replaces the whole container, so calling again with another key drops the earlier
        // values.
        mHeroInfoContainer = RefreshHeroData(_heroKey);
    }

    public static Dictionary<string, string> RefreshHeroData(string _heroKey)
    {
        Dictionary<string, string> _returnValue = new Dictionary<string, string>();

        _returnValue = csHeroInfoManager.GetHeroInfo_Table(_heroKey);
        return _returnValue;
    }
}
