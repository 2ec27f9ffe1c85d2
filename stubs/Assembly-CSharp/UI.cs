// Plain stand-in of the game client: the UI objects src/ reads. The host places the buttons'
// colliders and opens or closes the menus.
using UnityEngine;

public class PegUI : MonoBehaviour
{
    private static PegUI s_instance;

    public static PegUI Get()
    {
        if (s_instance == null)
        {
            var go = new GameObject("PegUI");
            Object.DontDestroyOnLoad(go);
            s_instance = go.AddComponent<PegUI>();
        }
        return s_instance;
    }
}

public class BaseUI
{
    private static readonly BaseUI s_instance = new BaseUI();
    private readonly Camera m_bnetCamera = new GameObject("BnetCamera").AddComponent<Camera>();

    public static BaseUI Get() => s_instance;

    public Camera GetBnetCamera() => m_bnetCamera;
}

public class BnetBar
{
    private static readonly BnetBar s_instance = new BnetBar();

    public GameObject m_menuButton = new GameObject("MenuButton");
    public GameObject m_friendButton = new GameObject("FriendButton");

    public static BnetBar Get() => s_instance;
}

public class Store
{
    public delegate void DelOnStoreShown();
}

/// <summary>A menu that the host opens and closes.</summary>
public abstract class ShownMenu
{
    /// <summary>Host's side.</summary>
    public bool Shown { get; set; }

    public bool IsShown() => Shown;
}

public class GeneralStore : ShownMenu
{
    private static readonly GeneralStore s_instance = new GeneralStore();

    public static GeneralStore Get() => s_instance;
}

public class OptionsMenu : ShownMenu
{
    private static readonly OptionsMenu s_instance = new OptionsMenu();

    public static OptionsMenu Get() => s_instance;
}

public class QuestLog : ShownMenu
{
    private static readonly QuestLog s_instance = new QuestLog();

    public static QuestLog Get() => s_instance;
}
