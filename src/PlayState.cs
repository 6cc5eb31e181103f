/*
 * Shows a loading view that loads the asset bundle for the player's zone, then swaps in a new
 * SnackAttack level once loading completes. The static bundle list outlives each state, so
 * UnloadBundles can release the previous zone's bundle before a new list is chosen.
 */
using UnityEngine;

public class PlayState : GameState, GUIButton.Listener
{
    SnackAttack level;
    private LoadView m_loading_view = null;
    private static string[] s_bundles = null;

    public PlayState()
    {
        // When the recorded zone already matches, loading is skipped and the level is built at
        // once.
        if (s_loaded_zone == FTModel.Player.zone) {
            LoadCompleteCallback();
            return;
        }

        // This must run before s_bundles is reassigned, or the old bundle names would be lost and
        // never unloaded.
        UnloadBundles();

        switch (FTModel.Player.zone) {
        case ZoneType.BACKYARD:
            s_bundles = new string[]{ "GameBackyard" };
            break;
        case ZoneType.SAFARI:
            s_bundles = new string[]{ "GameSafari" };
            break;
        case ZoneType.TUNDRA:
            s_bundles = new string[]{ "GameTundra" };
            break;
        }

        m_loading_view = new LoadView (s_bundles);
        m_loading_view.LoadingCompleteDelegate = LoadCompleteCallback;
        this.View.AddSubview (m_loading_view);
    }

    static ZoneType s_loaded_zone = ZoneType.DEBUG;

    void LoadCompleteCallback ()
    {
        // The loading view is null when loading was skipped.
        if (m_loading_view != null) {
            this.View.RemoveSubview (m_loading_view);
            m_loading_view = null;
        }

        FTTime.ChangeSpace ("PlayState");
        FTTime.timeScale = 1;

        // Any existing level is detached before a fresh one replaces it.
        if (this.level != null) {
            this.level.RemoveFromSuperview ();
        }

        this.level = new SnackAttack ();
        this.View.AddSubview (this.level);
        Random.seed = Random.Range (0, 65536);
    }

	public override AppContext ContextType { get { return AppContext.PLAY; } }

    public override void GainedFocus()
    {
        FTTime.ChangeSpace ("PlayState");
        if (this.level != null) {
            this.level.GainedFocus();
        }
    }

    static bool s_sigh = false;

    public void GUIButtonPressed(GUIButton view, GUIEvent evt)
    {
        Debug.Log("Button pressed!");
    }

    public override void Update()
    {
    }

    public static void UnloadBundles()
    {
        // Resetting to DEBUG makes the next constructor's zone check fail, forcing a reload.
        PlayState.s_loaded_zone = ZoneType.DEBUG;
        if (PlayState.s_bundles != null) {
            ResourceManager.UnloadBundles (PlayState.s_bundles);
        }
    }
}
