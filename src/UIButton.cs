/*
 * Manages on-screen image buttons that request handlers create, change and close, each one a
 * GameObject that carries this component. Buttons are kept in a static map keyed by name, so a
 * name works as a handle for later change and close requests. Each frame, OnGUI draws the button's
 * texture in its stored rectangle. When the button is clicked, it sends a notification with the
 * button's name, serialized once when the button was made. Clear destroys every tracked button and
 * empties the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Hearthstone;
using UnityEngine;

namespace Elrevex
{
    class UIButton : MonoBehaviour
    {
        /// <summary>
        /// The button name is the key. Creating a button with an existing name replaces the map
        /// entry and destroys the older object.
        /// </summary>
        static Dictionary<string, UIButton> s_buttons = new Dictionary<string, UIButton>();

        /// <summary>
        /// The name is also the map key and the payload of the click notification.
        /// </summary>
        private string m_name = "";
        private Texture2D m_image;
        /// <summary>
        /// Screen rectangle used by OnGUI; LoadImage sets these before reading the file, so a
        /// failed load still changes them.
        /// </summary>
        private int m_x;
        private int m_y;
        private int m_width;
        private int m_height;

        /// <summary>
        /// Serialized once at creation, so every click sends the same bytes.
        /// </summary>
        private byte[] m_clickraw;
        /// <summary>
        /// The object that owns this component; destroying it removes the button entirely.
        /// </summary>
        private GameObject m_gameObject;

        public static void CreateButton(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                Util.LogInfo("CreateButton");
                // When the request has no CreateButton part, Result is left as the response
                // already had it.
                if (req.CreateButton != null)
                {
                    var createReq = req.CreateButton;
                    Util.LogInfo($"CreateButton name:{createReq.Name}, path: {createReq.Path}");
                    rsp.Result = CreateButton(createReq.X, createReq.Y, createReq.Width, createReq.Height, createReq.Path, createReq.Name);
                }
            }
            catch (Exception e)
            {
                Util.LogErr($"CreateButton err: {e.Message}");
                rsp.Result = false;
            }
        }

        public static void ChangeButton(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                Util.LogInfo("ChangeButton");
                if (req.ChangeButton != null)
                {
                    var createReq = req.ChangeButton;
                    Util.LogInfo($"ChangeButton name:{createReq.Name}, path: {createReq.Path}");
                    UIButton obj;
                    // Only an existing button can be changed; its image and rectangle are replaced
                    // in place, and its map entry and click payload stay the same.
                    if (s_buttons.TryGetValue(createReq.Name, out obj))
                    {
                        rsp.Result = obj.LoadImage(createReq.Path, createReq.X, createReq.Y, createReq.Width, createReq.Height);
                    }
                    else
                    {
                        Util.LogErr($"ChangeButton name [{createReq.Name}] not exist");
                        rsp.Result = false;
                    }
                }
            }
            catch (Exception e)
            {
                Util.LogErr($"ChangeButton err: {e.Message}");
                rsp.Result = false;
            }
        }

        public static void CloseButton(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                Util.LogInfo("CloseButton");
                if (req.CloseButton != null)
                {
                    var name = req.CloseButton.Name;
                    // Closing a known name answers true; an unknown name leaves Result false.
                    if (!string.IsNullOrEmpty(name))
                    {
                        UIButton obj;
                        if (s_buttons.TryGetValue(name, out obj))
                        {
                            s_buttons.Remove(name);
                            // Destroying the GameObject also destroys the UIButton component
                            // attached to it.
                            UnityEngine.Object.DestroyImmediate(obj.m_gameObject);
                            rsp.Result = true;
                        }
                    }
                    else
                    {
                        Util.LogErr("Close Button req name is null or empty");
                        rsp.Result = false;
                    }
                }
            }
            catch (Exception e)
            {
                Util.LogErr($"CloseButton err: {e.Message}");
                rsp.Result = false;
            }
        }

        public static void Clear()
        {
            try
            {
                Util.LogInfo("UIButton Clear");
                // Objects are destroyed inside the loop, but the map itself is emptied only after
                // the loop, because it must not change while it is being enumerated.
                foreach(var btn in s_buttons)
                {
                    UnityEngine.Object.DestroyImmediate(btn.Value.m_gameObject);
                }
                s_buttons.Clear();
            }
            catch (Exception e)
            {
                Util.LogErr($"UIButton Clear err: {e.Message}");
            }
        }

        /// <summary>
        /// The new button is fully built, parented and marked persistent before the map changes, so
        /// a failed create leaves any older button with the same name still in place.
        /// </summary>
        public static bool CreateButton(int x, int y, int width, int height, string image, string name)
        {
            byte[] raw = BtnClickNotify.SerializeToBytes(new BtnClickNotify()
            {
                Name = name
            });
            var gameObject = new GameObject("Elrevex_UIButton_" + name);
            var button = gameObject.AddComponent<UIButton>();
            button.m_gameObject = gameObject;
            button.m_name = name;
            button.m_clickraw = raw;
            // A failed image load destroys the new object before it reaches the map, so nothing is
            // left behind.
            if (!button.LoadImage(image, x, y, width, height))
            {
                UnityEngine.Object.DestroyImmediate(gameObject);
                return false;
            }
            try
            {
                // The object is parented under PegUI so it survives mode switches like the other
                // Elrevex_ objects.
                gameObject.transform.parent = PegUI.Get().gameObject.transform;
            }
            catch (Exception e)
            {
                Util.LogErr($"set drawer transform parent err: {e.Message}");
                UnityEngine.Object.DestroyImmediate(gameObject);
                return false;
            }
            // Keeps the button alive across scene loads; it disappears only through CloseButton,
            // Clear or replacement.
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            UIButton old;
            // Replacing an existing name destroys the older object here, and the indexer below
            // overwrites its map entry.
            if (s_buttons.TryGetValue(name, out old))
            {
                UnityEngine.Object.DestroyImmediate(old.m_gameObject);
            }
            s_buttons[name] = button;
            return true;
        }

        private bool LoadImage(string path, int x, int y, int width, int height)
        {
            try
            {
                m_x = x;
                m_y = y;
                m_width = width;
                m_height = height;
                // The whole file is read into memory; a missing or locked file, or one that is not
                // an image, makes LoadImage return false.
                using (BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
                {
                    var data = bin.ReadBytes((int)bin.BaseStream.Length);
                    Util.LogInfo($"image len : {data.Length}");
                    // The previous texture is freed before a new one is made, so repeated
                    // ChangeButton calls do not pile up textures.
                    if (m_image != null)
                    {
                        UnityEngine.Object.DestroyImmediate(m_image);
                    }
                    // Unity's LoadImage resizes the texture to the image's own size, while the
                    // drawn rectangle keeps the requested width and height.
                    m_image = new Texture2D(width, height);
                    if (!m_image.LoadImage(data))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Util.LogErr($"UIButton::LoadImage err: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Unity calls this for each GUI event. With x=10, y=20, width=100 and height=40, the
        /// button covers (10,20) to (110,60), measured from the top-left of the screen.
        /// </summary>
        private void OnGUI()
        {
            try
            {
                // GUI.Button returns true only for the event in which the click is released over
                // the rectangle.
                if (GUI.Button(new Rect(m_x, m_y, m_width, m_height), m_image))
                {
                    Util.LogInfo($"Clieck {m_name}");
                    NotifyExt.Get().SendNotify(NotifyExt.NotifyId.BUTTON_CLICK_NOTIFY, m_clickraw);
                }
            }
            catch (Exception e)
            {
                Util.LogErr($"UIButton::OnGUI [{m_name}] err: {e.Message}");
            }
        }
    }
}
