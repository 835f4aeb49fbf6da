/*
 * Keeps the player's currency and consumable counts as decimal strings in csPlayerSecure and does
 * BigInteger arithmetic on them. A lazily created singleton survives scene loads. Callers pass
 * either raw keys or CashStateType values, which CashKeyString maps to keys before forwarding to
 * the key-based methods. Count writes through SetItemCount, AddItemCount and SubItemCount end in
 * RefreshCash so the village and mine controllers update. Gems are split over a paid key and a
 * free key: reads can sum them, SubItemCount spends free gems first, and AddItemCheck caps the
 * free key's total.
 */
using UnityEngine;

public class csCashItemInfoManager : MonoBehaviour {
    public enum CashStateType
    {
        CashStateType_GOLD,
        CashStateType_HONOR,
        CashStateType_GEM,
        CashStateType_MINE,
        CashStateType_GEMFREE,
        CashStateType_INCOME,
        CashStateType_BOXKEY,
        CashStateType_STAT,
        CashStateType_EXP_L,
        CashStateType_EXP_M,
        CashStateType_EXP_S,
        CashStateType_GEM_L,
        CashStateType_GEM_M,
        CashStateType_GEM_S,
		CashStateType_STAT_S,
        CashStateType_SPELL_20,
        CashStateType_SKILL_S,
        CashStateType_SKILL_M,
        CashStateType_SKILL_L,
        CashStateType_PVPPOINT,
        CashStateType_SUPERSTONE,
        CashStateType_PVPWANTED,
        CashStateType_AGO_PVPWANTED,
    }

    public delegate void RefreshCashState(CashStateType _cashType,BigInteger _currentCash);
    public RefreshCashState OnRefreshCashState;

    /// <summary>
    /// Holds the instance that GetInstance creates on the first call and returns on every later
    /// call.
    /// </summary>
    public static csCashItemInfoManager _instance;
    void Awake(){
        // Keeps the manager's GameObject alive across scene loads, so the instance stays valid
        // after the first GetInstance.
        DontDestroyOnLoad(this.transform.gameObject);
    }
    /// <summary>
    /// On first use, creates a GameObject named CashItemInfoManager with this component.
    /// AddComponent runs Awake, and CustomInit is called after that.
    /// </summary>
    public static csCashItemInfoManager GetInstance(){
        if( _instance == null ){
            GameObject go = new GameObject("CashItemInfoManager");
            go.AddComponent<csCashItemInfoManager>();
            _instance = go.GetComponent<csCashItemInfoManager>();
            _instance.CustomInit();
        }
        return _instance;
    }
    public void CustomInit(){

    }
    /// <summary>
    /// Parses the stored decimal string, and an empty value counts as 0. A negative stored value is
    /// written back as 0 through SetItemCount, which also refreshes the controllers, so this read
    /// can have side effects.
    /// </summary>
    public BigInteger GetItemCount(string _key){
        string tempCount = csPlayerSecure.GetInstance().GetString(_key);
        if( tempCount == string.Empty ){
            tempCount = "0";
        }
        BigInteger bigInt = new BigInteger(tempCount,10);
        if( bigInt < 0 ){
            bigInt = 0;
            SetItemCount(_key,0);
        }
        return bigInt;
    }
    /// <summary>
    /// Works like GetItemCount but uses int.Parse, which throws on text that is outside the int
    /// range or not an integer. Use it only for counts that fit in an int.
    /// </summary>
    public int GetItemCountInt(string _key){
        string tempCount = csPlayerSecure.GetInstance().GetString(_key);
        if( tempCount == string.Empty ){
            tempCount = "0";
        }
        int tempInt = int.Parse(tempCount);
        if( tempInt < 0 ){
            tempInt = 0;
            SetItemCount(_key,0);
        }
        return tempInt;
    }
    /// <summary>
    /// Overwrites the count with no floor or cap, then refreshes the controllers.
    /// </summary>
    public void SetItemCount(string _key,BigInteger _count){
        csPlayerSecure.GetInstance().SetString(_key,_count.ToString());
        RefreshCash();
    }
    public BigInteger AddItemCount(string _key){ return AddItemCount(_key, 1); }
    /// <summary>
    /// Adds _count to the stored value (a negative _count subtracts), floors the result at 0,
    /// applies the free-gem cap, stores it, refreshes and returns the new total. Example: stored 5
    /// with _count -8 gives -3, which is floored to 0.
    /// </summary>
    public BigInteger AddItemCount(string _key,BigInteger _count){
        string tempCount = csPlayerSecure.GetInstance().GetString(_key);
        // With nothing stored, _count alone becomes the value; the zero floor below applies only
        // when a value was already stored.
        if( tempCount == string.Empty ){
            _count = AddItemCheck(_key,_count);
            csPlayerSecure.GetInstance().SetString(_key,_count.ToString());
            RefreshCash();
            return _count;
        }
        BigInteger checkInt = new BigInteger(tempCount,10);
        checkInt = checkInt + _count;
        if( checkInt < 0 ){
            checkInt = 0;
        }
        // The cap applies to the new total, not to the amount being added.
        checkInt = AddItemCheck(_key,checkInt);
        csPlayerSecure.GetInstance().SetString(_key,checkInt.ToString());
        RefreshCash();
        return checkInt;
    }

    /// <summary>
    /// 보석 전용 백업
    ///  프리,일반 있는거 뺏기 때문에 교체
    /// </summary>
    /// <param name="_key">Key.</param>
    /// <param name="_count">Count.</param>
    /// <param name="_free">If set to <c>true</c> free.</param>
    public BigInteger SubItemCount(string _key,BigInteger _count, bool _free = true){

        // Either gem key selects this branch. When _free is true, both the paid and the free key
        // are charged, whichever of the two keys was passed.
        if (_key == "CURRENT_PLAYER_GEM" || _key == "CURRENT_PLAYER_GEMFREE") {
            if (_free) {
                string ss = csPlayerSecure.GetInstance ().GetString ("CURRENT_PLAYER_GEM");
                if (ss == string.Empty) {
                    ss = "0";
                }

                string fs = csPlayerSecure.GetInstance ().GetString ("CURRENT_PLAYER_GEMFREE");
                if (fs == string.Empty) {
                    fs = "0";
                }

                BigInteger s = new BigInteger (ss, 10);
                BigInteger f = new BigInteger (fs, 10);

                // If paid plus free gems cannot cover _count, the method returns -1 and writes
                // nothing.
                if ((s + f) >= _count) {
                    BigInteger addSub;

                    // Free gems are spent first, and addSub is the part the free balance cannot
                    // cover. Example: s 100, f 30, _count 50 gives addSub 20, f 0, s 80. With
                    // _count 20, addSub floors to 0 and f becomes 10.
                    addSub = _count - f;
                    if (addSub < 0) {
                        addSub = 0;
                    }
                    f = f - _count;
                    if (f < 0) {
                        f = 0;
                    }
                    s = s - addSub;

                    csPlayerSecure.GetInstance ().SetString ("CURRENT_PLAYER_GEM", s.ToString ());
                    csPlayerSecure.GetInstance ().SetString ("CURRENT_PLAYER_GEMFREE", f.ToString ());

                    // The whole spend counts toward the gem-use tally, including the part paid
                    // from free gems.
                    GemUseEventCheck (_count.ToString ());
                    RefreshCash ();
                    // Returns only the remaining paid gems, not paid plus free.
                    return s;
                } else {
                    return -1;
                }

            } else {
                // With _free false, only the passed key is reduced, floored at 0, and there is no
                // sufficiency check.
                string getItem = csPlayerSecure.GetInstance ().GetString (_key);
                if (getItem == string.Empty) {
                    // With nothing stored, returns 0 without writing or refreshing.
                    return 0;
                }

                BigInteger subInt = new BigInteger (getItem, 10);
                subInt = subInt - _count;
                if (subInt < 0) {
                    subInt = 0;
                }
                csPlayerSecure.GetInstance ().SetString (_key, subInt.ToString ());
                RefreshCash ();
                return subInt;
            }
        }else{
            // Other keys are reduced, floored at 0, stored and refreshed. A spend larger than the
            // balance is not rejected, only floored.
            string getItem = csPlayerSecure.GetInstance().GetString(_key);
            if( getItem == string.Empty ){
                return 0;
            }
            BigInteger subInt = new BigInteger(getItem,10);
            subInt = subInt - _count;
            if( subInt < 0 ){
                subInt = 0;
            }
            csPlayerSecure.GetInstance().SetString(_key,subInt.ToString());
            RefreshCash();
            return subInt;
        }
    }
    /// <summary>
    /// Adds a spend to GemUseEventCount while the stored tally is below 6000. The last addition may
    /// cross that line: 5990 plus 50 stores 6040, and nothing is added after that. int.Parse throws
    /// if the spend exceeds the int range.
    /// </summary>
    public void GemUseEventCheck(string _count){
        int getInt = int.Parse(_count);
        string checkCount = csPlayerSecure.GetInstance().GetString("GemUseEventCount");
        if( checkCount == string.Empty ){
            checkCount = "0";
        }
        int comebackEventCount = int.Parse(checkCount);
        if(comebackEventCount < 6000 ){
            comebackEventCount += getInt;
            csPlayerSecure.GetInstance().SetString("GemUseEventCount",comebackEventCount.ToString());
        }
    }

    /// <summary>
    /// Looks up the key for the type and forwards to AddItemCount; the returned total is discarded.
    /// </summary>
    public void AddItemCountCash(CashStateType _cashType,BigInteger _itemCount){
        string key = CashKeyString(_cashType);
        AddItemCount(key,_itemCount);
    }
    public void SubItemCountCash(CashStateType _cashType,BigInteger _itemCount ,bool _free = true){
        string key = CashKeyString(_cashType);
        SubItemCount(key,_itemCount,_free);
    }
    /// <summary>
    /// Writes the value directly, with no zero floor, no free-gem cap and no RefreshCash call,
    /// unlike the key-based setters.
    /// </summary>
    public void SetItemCountCash(CashStateType _cashType,BigInteger _itemCount){
        string key = CashKeyString(_cashType);
        csPlayerSecure.GetInstance().SetString(key,_itemCount.ToString());
    }
    /// <summary>
    /// With _gem true and the GEM type, returns paid plus free gems, so 80 paid and 10 free give
    /// 90. Every other combination reads the single mapped key.
    /// </summary>
    public BigInteger GetItemCountCash(CashStateType _cashType,bool _gem = false){

        if (_gem && _cashType == CashStateType.CashStateType_GEM) {
            string key1 = CashKeyString (CashStateType.CashStateType_GEM);
            BigInteger getItemCashGem = GetItemCount (key1);

            key1 = CashKeyString (CashStateType.CashStateType_GEMFREE);
            getItemCashGem += GetItemCount (key1);

            return getItemCashGem;
        } else {
            string key = CashKeyString (_cashType);
            BigInteger getItemCash = GetItemCount (key);
            return getItemCash;
        }
    }
    /// <summary>
    /// Reads through GetItemCountInt, so the int.Parse limits apply.
    /// </summary>
    public int GetItemCountCashInt(CashStateType _cashType){
        string key = CashKeyString(_cashType);
        int getItemCash = GetItemCountInt(key);
        return getItemCash;
    }
    /// <summary>
    /// Maps each CashStateType member to its store key, and every current member has a branch. Any
    /// other value returns string.Empty, so a new enum member needs its own branch here.
    /// </summary>
    private string CashKeyString(CashStateType _cashType){
        if( _cashType == CashStateType.CashStateType_GOLD ){
            return "CURRENT_PLAYER_GOLD";
        }else if( _cashType == CashStateType.CashStateType_HONOR ){
            return "CURRENT_PLAYER_HONOR";
        }else if( _cashType == CashStateType.CashStateType_GEM ){
            return "CURRENT_PLAYER_GEM";
        }else if( _cashType == CashStateType.CashStateType_MINE ){
            return "CURRENT_PLAYER_MINE";
        }else if( _cashType == CashStateType.CashStateType_GEMFREE ){
            return "CURRENT_PLAYER_GEMFREE";
        }
        else if( _cashType == CashStateType.CashStateType_BOXKEY ){
            return "CURRENT_PLAYER_BOXKEY";
        }else if( _cashType == CashStateType.CashStateType_STAT ){
            return "CURRENT_PLAYER_STAT";
        }else if( _cashType == CashStateType.CashStateType_EXP_L ){
            return "CURRENT_PLAYER_EXP_L";
        }else if( _cashType == CashStateType.CashStateType_EXP_M ){
            return "CURRENT_PLAYER_EXP_M";
        }else if( _cashType == CashStateType.CashStateType_EXP_S ){
            return "CURRENT_PLAYER_EXP_S";
        }else if( _cashType == CashStateType.CashStateType_GEM_L ){
            return "CURRENT_PLAYER_GEM_L";
        }else if( _cashType == CashStateType.CashStateType_GEM_M ){
            return "CURRENT_PLAYER_GEM_M";
        }else if( _cashType == CashStateType.CashStateType_GEM_S ){
            return "CURRENT_PLAYER_GEM_S";
        }else if( _cashType == CashStateType.CashStateType_INCOME ){
            return "CURRENT_PLAYER_INCOME";
        }else if( _cashType == CashStateType.CashStateType_STAT_S ){
            return "CURRENT_PLAYER_STAT_S";
        }else if( _cashType == CashStateType.CashStateType_SPELL_20 ){
            return "CURRENT_PLAYER_SPELL_20";
        }else if( _cashType == CashStateType.CashStateType_SKILL_S ){
            return "CURRENT_PLAYER_SKILL_S";
        }else if( _cashType == CashStateType.CashStateType_SKILL_M ){
            return "CURRENT_PLAYER_SKILL_M";
        }else if( _cashType == CashStateType.CashStateType_SKILL_L ){
            return "CURRENT_PLAYER_SKILL_L";
        }else if( _cashType == CashStateType.CashStateType_PVPPOINT ){
            return "CURRENT_PLAYER_PVP_POINT";
        }else if( _cashType == CashStateType.CashStateType_SUPERSTONE ){
            return "CURRENT_PLAYER_SUPER_STONE";
        }else if( _cashType == CashStateType.CashStateType_PVPWANTED ){
            return "CURRENT_PLAYER_PVP_WANTED";
        }else if( _cashType == CashStateType.CashStateType_AGO_PVPWANTED ){
            return "CURRENT_PLAYER_AGO_PVP_WANTED";
        }
        return string.Empty;
    }
    /// <summary>
    /// Only the free-gem key is capped, at the integer value of lab item lab_item_10 from
    /// csLabManager. Example: stored 80 plus 50 with a cap of 100 gives 130, which is stored as
    /// 100.
    /// </summary>
    private BigInteger AddItemCheck(string _key,BigInteger _count){
        if( _key == "CURRENT_PLAYER_GEMFREE" ){
            int recentItem = int.Parse(csLabManager.GetLabItemValue("lab_item_10"));
            if( _count > recentItem ){
                _count = recentItem;
            }
        }
        return _count;
    }
    /// <summary>
    /// Calls RefreshCash on whichever of the village and mine controllers currently exists.
    /// </summary>
    private void RefreshCash(){

        if( csVillageGameController.GetVillageContrller() ){
            csVillageGameController.GetVillageContrller().RefreshCash();
        }
        if( csMineController.GetMineController() ){
            csMineController.GetMineController().RefreshCash();
        }
    }
    /// <summary>
    /// 기타템 보유 몇 종류인지 갯수 리턴
    /// </summary>
    /// <returns>The item count.</returns>
    public int EtcItemCount(){
        // Returns how many of the eleven item types below have a positive count, from 0 to 11, not
        // the total quantity held.
        int getItemSum = 0;

        if( GetItemCountCashInt(CashStateType.CashStateType_GEM_L) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_GEM_M) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_GEM_S) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_EXP_L) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_EXP_M) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_EXP_S) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_STAT) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_SPELL_20) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_SKILL_S) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_SKILL_M) > 0 ){
            getItemSum ++;
        }
        if( GetItemCountCashInt(CashStateType.CashStateType_SKILL_L) > 0 ){
            getItemSum ++;
        }

        return getItemSum;
    }
}
