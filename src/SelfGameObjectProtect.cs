using System;
using UnityEngine;

namespace Elrevex
{
    class SelfGameObjectProtect
    {
        public static void ShouldDestroyOnModeSwitchHook(object thiz, GameObject go)
        {
            try
            {
                // Objects named with the Elrevex_ prefix are moved under the PegUI object, which
                // the game keeps across mode switches.
                if (go != null && !string.IsNullOrEmpty(go.name) && go.name.StartsWith("Elrevex_"))
                {
                    go.transform.parent = PegUI.Get().gameObject.transform;
                }
            }
            catch (Exception e)
            {
                Util.LogErr($"ShouldDestroyOnModeSwitchHook Exception: {e.Message}");
            }
        }
    }
}
