// Stand-in for Pro Camera 2D's shake extension: records the shake presets played.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        public List<string> PlayedPresets = new List<string>();

        public void Shake(string presetName)
        {
            PlayedPresets.Add(presetName);
        }
    }
}
