/*
 * A Unity component that forwards its lifecycle events to the delegates handed over by U3DTimer.
 * Init must be called right after the component is added, because until then every callback is
 * null and each event does nothing. FixedUpdate runs the update delegate on the main thread. An
 * exception there stops the owning timer, which destroys this object and so fires OnDestroy's
 * destroy delegate.
 */
using System;
using UnityEngine;

namespace Elrevex
{
    class U3DTimerComponent : MonoBehaviour
    {
        private string m_name;
        private U3DTimer.TimerCallback m_update;
        private U3DTimer.DestoryCallback m_destory;
        private U3DTimer.QuitCallback m_quit;
        private U3DTimer m_obj;

        /// <summary>
        /// init with delegate and name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="update"></param>
        public void Init(
            U3DTimer obj, 
            string name, 
            U3DTimer.TimerCallback update,
            U3DTimer.DestoryCallback destory,
            U3DTimer.QuitCallback quit)
        {
            m_obj = obj;
            m_name = name;
            m_update = update;
            m_destory = destory;
            m_quit = quit;
        }

        /// <summary>
        /// called per frame in main thread
        /// </summary>
        private void FixedUpdate()
        {
            try
            {
                m_update?.Invoke();
            }
            catch (Exception e)
            {
                Util.LogInfo("   U3DTimer  FixedUpdate exception : " + e.Message);
                // After this the game object is gone, so no later FixedUpdate calls the update
                // delegate again.
                m_obj.TimerStop();
            }
        }

        /// <summary>
        /// called when game play finished
        /// </summary>
        private void OnDestroy()
        {
            Util.LogInfo($"U3DTimer [ {m_name} ] OnDestroy");
            try
            {
                m_destory?.Invoke();
            }
            catch (Exception e)
            {
                Util.LogInfo("   U3DTimer OnDestroy exception : " + e.Message);
            }
        }

        private void OnApplicationQuit()
        {
            Util.LogInfo($"U3DTimer [ {m_name} ] OnApplicationQuit");
            try
            {
                // Runs the quit delegate before the destroy delegate that follows during shutdown.
                m_quit?.Invoke();
            }
            catch (Exception e)
            {
                Util.LogInfo("   U3DTimer OnApplicationQuit exception : " + e.Message);
            }
        }
    }
}
