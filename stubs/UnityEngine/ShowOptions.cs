// Stand-in for the legacy Unity Ads ShowOptions: the callback that receives the ad's result.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
