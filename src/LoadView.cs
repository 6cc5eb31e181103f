using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Loading screen that fills a bar as the bundles load, then calls the completion delegate once.
/// </summary>
public class LoadView : GUIView
{
	public delegate void LoadDelegate();

	private LoadDelegate m_complete_delegate;

	private Stopwatch m_watch;

	private ImageView m_bg;
	private ImageView m_loading_clipper;

	private float m_clipper_width;

	private string[] m_bundles;

	private bool m_loaded = false;

	public LoadView(string bundle)
	{
		string [] b = new string[1];
		b[0] = bundle;

		Init(b);
	}

	public LoadView(string[] bundles)
	{
		Init(bundles);
	}

	private void Init(string[] bundles)
	{
		m_bundles = bundles;

        m_watch = new Stopwatch();
        m_watch.Start();

		m_bg = new ImageView(GUIImage.Load("image.load_bg"));
		
		m_bg.X = (Const.SCREEN_W - m_bg.Width) / 2;
		m_bg.Y = (Const.SCREEN_H - m_bg.Height) / 2;
		
		AddSubview(m_bg);

        int yy = 450;
        // The Mid asset pack puts the bar 28 pixels lower, at y 478.
        if (FTRuntime.ASSET_PACK == "Mid")
            yy += 28;

		// Centres the 172-pixel-wide bar in the background, for example (1024 - 172) / 2 = 426.
		int xx = ((int) m_bg.Width - 172) / 2;

		m_loading_clipper = new ImageView(new Rect(xx,yy,172,18),GUIImage.Load("image.load_fill"));
		m_bg.AddSubview(m_loading_clipper);

		m_clipper_width = m_loading_clipper.Width;
		// Starts the bar at 1% width, so 172 * 0.01 = 1.72 pixels, so something shows before
		// progress arrives.
		m_loading_clipper.Width = m_clipper_width * 0.01f;

        ResourceManager.UnloadUnusedAssets();
		ResourceManager.LoadBundlesAsync(m_bundles);
	}

	public LoadDelegate LoadingCompleteDelegate 
	{ 
		get { return m_complete_delegate; }
		set { m_complete_delegate = value; }
	}

	protected override void Update ()
	{
		// if we've already loaded, then no need to keep updating.
		if (m_loaded)
			return;

		// Update our clipper.
		float progress = ResourceManager.GetLoadingProgress();
		m_loading_clipper.Width = m_clipper_width * progress;

		// Do not unhide our background image until a short amount of time has passed, so that people without small delays
		// between loading, aren't forced to see this view everytime they start.
		m_bg.Hidden = m_watch.ElapsedMilliseconds < 100;

		// some timed loads can refuse to give completed states (they do have a time), recorded on apple devices 4S, 5, 5S and Air.
		if (progress >= 1)
		{
			// Set before the timer starts so that later frames skip this block and the delegate
			// fires only once.
			m_loaded = true;

			Timer t = new Timer(Timer_LoadComplete,0.1f,false);
			t.Start();

			m_watch.Stop();
            UnityEngine.Debug.Log("Load complete in: " + m_watch.ElapsedMilliseconds + " milliseconds");
		}
	}
	
	private void Timer_LoadComplete()
	{
		// A null delegate throws here, so one must be set before loading completes.
		m_complete_delegate();
	}
	
}
