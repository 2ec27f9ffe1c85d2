// Plain stand-in of the game client: the scene manager. The mode switches at once; the scene
// events follow on the next engine frame, as the game loads the new scene.
using System.Collections.Generic;
using UnityEngine;

public class PegasusScene : MonoBehaviour
{
}

public class SceneMgr
{
    public enum Mode
    {
        INVALID,
        STARTUP,
        LOGIN,
        HUB,
        GAMEPLAY,
        COLLECTIONMANAGER,
        TOURNAMENT,
    }

    public delegate void SceneLoadedCallback(Mode mode, PegasusScene scene, object userData);
    public delegate void SceneUnloadedCallback(Mode prevMode, PegasusScene prevScene, object userData);
    public delegate void ScenePreUnloadCallback(Mode prevMode, PegasusScene prevScene, object userData);

    private static readonly SceneMgr s_instance = new SceneMgr();

    private readonly List<SceneLoadedCallback> m_loaded = new List<SceneLoadedCallback>();
    private readonly List<SceneUnloadedCallback> m_unloaded = new List<SceneUnloadedCallback>();
    private readonly List<ScenePreUnloadCallback> m_preUnload = new List<ScenePreUnloadCallback>();
    private Mode m_mode = Mode.STARTUP;
    private Mode m_prevMode = Mode.INVALID;

    public static SceneMgr Get() => s_instance;

    public Mode GetMode() => m_mode;

    public Mode GetPrevMode() => m_prevMode;

    public bool IsInGame() => m_mode == Mode.GAMEPLAY;

    public void RegisterSceneLoadedEvent(SceneLoadedCallback callback) => m_loaded.Add(callback);

    public bool UnregisterSceneLoadedEvent(SceneLoadedCallback callback) => m_loaded.Remove(callback);

    public void RegisterSceneUnloadedEvent(SceneUnloadedCallback callback) => m_unloaded.Add(callback);

    public void RegisterScenePreUnloadEvent(ScenePreUnloadCallback callback) => m_preUnload.Add(callback);

    public void SetNextMode(Mode mode)
    {
        m_prevMode = m_mode;
        m_mode = mode;
        new GameObject("SceneLoader").AddComponent<SceneLoader>().Init(m_prevMode, mode);
    }

    /// <summary>Runs the scene events of one switch on the frame after it.</summary>
    private class SceneLoader : MonoBehaviour
    {
        private Mode m_prev;
        private Mode m_next;

        public void Init(Mode prev, Mode next)
        {
            m_prev = prev;
            m_next = next;
        }

        private void FixedUpdate()
        {
            Object.DestroyImmediate(gameObject);
            var mgr = Get();
            foreach (var callback in mgr.m_preUnload.ToArray())
                callback(m_prev, null, null);
            foreach (var callback in mgr.m_unloaded.ToArray())
                callback(m_prev, null, null);
            foreach (var callback in mgr.m_loaded.ToArray())
                callback(m_next, null, null);
        }
    }
}
