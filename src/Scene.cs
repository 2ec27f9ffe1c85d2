/*
 * Reports the game's current scene mode to the external listener. Init registers a scene-loaded
 * callback with SceneMgr and sends the current mode right away, so the listener learns the
 * starting scene without waiting for a change. Each later load sends SCENE_CHANGGED_NOTIFY with
 * the mode as an int. OnGetScene answers a request with that same int, and UnInit unregisters the
 * callback so Init can run again.
 */
using System;
using Hearthstone;

namespace Elrevex
{
    class Scene
    {
        private static Scene s_instance = new Scene();
        
        private bool m_inited;

        public static Scene Get() => s_instance;

        public void Init()
        {
            if (!m_inited)
            {
                m_inited = true;
                try
                {
                    SceneMgr.Get().RegisterSceneLoadedEvent(SceneLoadedCallback);
                    SendSceneChangedNotify(SceneMgr.Get().GetMode());
                }
                catch (Exception e)
                {
                    // Reset so a later Init can retry the registration.
                    m_inited = false;
                    Util.LogErr("SceneInit RegisterSceneLoadedEvent Err: " + e.Message);
                    throw new Exception("Init Scene Monitor Err");
                }
            }
        }

        public void UnInit()
        {
            try
            {
                SceneMgr.Get().UnregisterSceneLoadedEvent(SceneLoadedCallback);
                // Cleared only after unregistering succeeds. If unregistering throws, the flag
                // stays set and Init will not register again.
                m_inited = false;
            }
            catch (Exception e)
            {
                Util.LogErr("Scene UnInit Exception: " + e.Message);
            }
        }

        private void SceneLoadedCallback(SceneMgr.Mode mode, PegasusScene scene, object userData)
        {
            try
            {
                // Caught here so a failed notify does not escape into the code that raised the
                // scene-loaded event.
                SendSceneChangedNotify(mode);
            }
            catch (Exception e)
            {
                Util.LogInfo($"scene changged notify exception: {e.Message}");
            }
        }

        public void OnGetScene(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                var scene = new GetGameSceneRsp()
                {
                    Scene = (int)SceneMgr.Get().GetMode(),
                };
                rsp.GetScene = scene;
                rsp.Result = true;
            }
            catch (Exception e)
            {
                // On an exception rsp.Result keeps its previous value, and that is what gets
                // returned.
                Util.LogInfo($"OnGetScene Exception: {e.Message}");
            }
        }

        public void SendSceneChangedNotify(SceneMgr.Mode mode)
        {
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY, SceneChanggedNotify.SerializeToBytes(new SceneChanggedNotify
            {
                Scene = (int)mode
            }));
        }
    }
}
