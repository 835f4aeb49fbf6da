using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the party slots and the main hero panel for the in-game screen; it only carries
/// references.
/// </summary>
public class csUIGameInfoControl : MonoBehaviour
{
    public List<csUIInGamePartyInfo> mPartyContainer = new List<csUIInGamePartyInfo>();

    public csUIInGameCharInfo mCharInfo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
