/*
 * Enters a pause state: switches FTTime to the "PauseState" space, shows the given window's opened
 * view and reports the PAUSE context.
 */
using UnityEngine;
using System;

public class PauseState : GameState
{
    public Win m_pause_window;

    public PauseState(Win win)
    {
        m_pause_window = win;
        FTTime.ChangeSpace("PauseState");
        View.AddSubview(m_pause_window.Open());
    }

    public override AppContext ContextType
    {
        get { return AppContext.PAUSE; }
    }
}
