/*
 * Sends GAME_UI_SHOW_OR_HIDE notifications naming the general store, options menu or quest log
 * when one of them opens or closes. Static hooks report each transition, and Init reports any of
 * them already on screen so a client that connects later learns the current state. Init sends
 * these on every call; the flag it sets gates nothing.
 */
namespace Elrevex
{
    class GameUI
    {
        private static GameUI s_instance = new GameUI();
        private bool m_inited = false;
        public static GameUI Get()
        {
            return s_instance;
        }

        public void Init()
        {
            if (false == m_inited)
            {
                m_inited = true;
            }

            // Only open windows are reported here; closed ones send nothing.
            if (GeneralStore.Get() != null && GeneralStore.Get().IsShown())
            {
                SendShowOrHideNotify("GeneralStore", true);
            }

            if (OptionsMenu.Get() != null && OptionsMenu.Get().IsShown())
            {
                SendShowOrHideNotify("OptionsMenu", true);
            }

            if (QuestLog.Get() != null && QuestLog.Get().IsShown())
            {
                SendShowOrHideNotify("QuestLog", true);
            }
        }

        /// <summary>
        /// A hide is sent only if the menu still reports itself shown when the hook runs, so hiding
        /// an already hidden menu sends nothing.
        /// </summary>
        private static void OptionsMenu_ShowOrHideHook(object thiz, bool showOrHide)
        {
            if (showOrHide)
            {
                SendShowOrHideNotify("OptionsMenu", true);
            }
            else
            {
                if (OptionsMenu.Get().IsShown())
                {
                    SendShowOrHideNotify("OptionsMenu", false);
                }
            }
        }

        private static void QuestLogShowHook(object thiz)
        {
            SendShowOrHideNotify("QuestLog", true);
        }

        /// <summary>
        /// Unlike the store and options hooks, the quest log hide is sent without checking whether
        /// it was shown.
        /// </summary>
        private static void QuestLogHideHook(object thiz, bool animate)
        {
            SendShowOrHideNotify("QuestLog", false);
        }

        private static void GeneralStoreShowHook(object thiz, Store.DelOnStoreShown onStoreShownCB, bool isTotallyFake)
        {
            SendShowOrHideNotify("GeneralStore", true);
        }

        /// <summary>
        /// Same shown check as the options menu, so a hide of an already hidden store is not
        /// reported.
        /// </summary>
        private static void GeneralStoreHideHook(object thiz, bool animate)
        {
            if (GeneralStore.Get().IsShown())
            {
                SendShowOrHideNotify("GeneralStore", false);
            }
        }

        /// <summary>
        /// The name string identifies the window to the client and must match between the show and
        /// hide calls.
        /// </summary>
        private static void SendShowOrHideNotify(string name, bool showOrHide)
        {
            var notify = new GameUIShowOrHideNotify
            {
                Name = name,
                ShowOrHide = showOrHide
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.GAME_UI_SHOW_OR_HIDE, GameUIShowOrHideNotify.SerializeToBytes(notify));
        }
    }
}
