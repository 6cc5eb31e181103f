/*
 * Game state for the title screen. The constructor shows a LoadView for the "Title" and "Rewards"
 * bundles. When loading completes, the callback removes the loader and installs a TitleView.
 * Update forwards to that view only after it exists. TitleView calls UnloadBundles with the same
 * list when it leaves the title.
 */
using System;
using UnityEngine;
using DorleRel;

public class TitleState : GameState
{
	public override AppContext ContextType
	{
		get { return AppContext.TITLE; }
	}

	
	private TitleView m_view_controller;
	private LoadView m_loading_view;
	
	static readonly string[] s_bundles = new string[]
	{
		"Title",
		"Rewards",
	};

	public TitleState()
	{
		m_loading_view = new LoadView(s_bundles);
		m_loading_view.LoadingCompleteDelegate = LoadCompleteCallback;
		View.AddSubview(m_loading_view);
	}

	private void LoadCompleteCallback()
	{
		View.RemoveSubview(m_loading_view);
		// The loader is dropped once done. The title view only exists from this point on, so
		// Update does nothing while loading.
		m_loading_view = null;
		m_view_controller = new TitleView();
		View.AddSubview(m_view_controller.View);
	}
	
	public override void Update()
	{
		if (m_view_controller != null)
			m_view_controller.Update();
	}
	
	public static void UnloadBundles()
	{
		ResourceManager.UnloadBundles(s_bundles);
	}
}
