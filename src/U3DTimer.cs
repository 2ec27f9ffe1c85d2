using System;
using UnityEngine;

namespace Elrevex
{
    class U3DTimer
    {
        public delegate void TimerCallback();
        public delegate void DestoryCallback();
        public delegate void QuitCallback();

        /// <summary>
        /// new object that holds the timer
        /// </summary>
        private GameObject m_gameObject;

        /// <summary>
        /// component name
        /// </summary>
        private string m_name;

        /// <summary>
        /// timer callback, called per frame
        /// </summary>
        private TimerCallback m_update;

        // unity object destory callback
        private DestoryCallback m_destory;

        private QuitCallback m_quit;

        /// <summary>
        /// create a timer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="update"></param>
        /// <param name="destory"></param>
        /// <param name="quit"></param>
        public U3DTimer(string name, TimerCallback update, DestoryCallback destory = null, QuitCallback quit = null)
        {
            m_name = name;
            m_update = update;
            m_destory = destory;
            m_quit = quit;
            // The Elrevex_ prefix keeps the object under PegUI on mode switches;
            // DontDestroyOnLoad keeps it across scene loads.
            m_gameObject = new GameObject("Elrevex_Timer_" + name);
            UnityEngine.Object.DontDestroyOnLoad(m_gameObject);
        }

        /// <summary>
        /// start timer
        /// </summary>
        public void TimerStart()
        {
            if (m_gameObject != null)
            {
                // The component is added only here, so the per-frame callback does not run until
                // TimerStart is called.
                m_gameObject.AddComponent<U3DTimerComponent>();
                m_gameObject.GetComponent<U3DTimerComponent>().Init(this, m_name, m_update, m_destory, m_quit);
                Util.LogInfo($"U3DTimer [ {m_name} ] Start.");
            }
        }

        /// <summary>
        /// stop timer
        /// </summary>
        public void TimerStop()
        {
            if (m_gameObject != null)
            {
                // The field is cleared before destroying so a reentrant call, such as from the
                // component's OnDestroy, does nothing.
                GameObject tmp = m_gameObject;
                m_gameObject = null;
                // The object is detached first so DestroyImmediate removes only this object and
                // not a parent.
                tmp.transform.parent = null;
                UnityEngine.Object.DestroyImmediate(tmp);
                Util.LogInfo($"U3DTimer [ {m_name} ] Stop.");
            }
        }
    }  // end class U3DTimer
}
