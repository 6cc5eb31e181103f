/*
 * Runs the sky scene: a gradient background, five cloud layers, a crate that squashes in a loop,
 * fireworks, a menu or social button, the summary menu, and a fader added after every other view.
 * A TSM<BaseState> steers Update each frame. ENTERING eases the cloud scroll from MAX_SCROLL down
 * to REGULAR_SCROLL and then moves to IDLE. IDLE swaps the menu and social buttons as SkyModel
 * reports new social items, and EXITING drops the crate, reverses the scroll and fades out. The
 * menus report a destination through ContextChange into nextState, and FadeFinished hands it to
 * GameState. GenerateCloud claims a free cloud type and band through the cloudSpawns and
 * cloudSpots flags, and CloudGone frees them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public	class SkyView
	:	GUIView
	,	WidgetFader.Listener
	,   CloudView.Listener
	,   ButtonListener
{
	/// <summary>
	/// State machine whose changes run EnterState; Update reads its State and Timer.
	/// </summary>
	public TSM< BaseState >	tsm;
	/// <summary>
	/// Destination chosen by a menu; stays AppContext.DEBUG until ContextChange sets it, and both
	/// exit paths only proceed once it differs.
	/// </summary>
	public AppContext								nextState;
	
	public const int		CLOUD_LAYERS		= 5;

	public const int		CLOUDS_PER_LAYER	= 3;

	/// <summary>
	/// Equals CLOUD_LAYERS times CLOUDS_PER_LAYER, so the initial fill has one vertical band per
	/// cloud.
	/// </summary>
	public     const int		MAX_CLOUDS			= 15;

	/// <summary>
	/// Height of one vertical band; band n starts at n times this value, shifted up by MAX_OFFSET.
	/// </summary>
	public 	   static float CLOUD_RANGE		= Const.SCREEN_H/(float)MAX_CLOUDS;
	
	public	   static int	MAX_OFFSET			= Const.SCREEN_H/10;

	/// <summary>
	/// Used both as the scale step between cloud layers and as the pulse duration and peak alpha of
	/// the social overlay.
	/// </summary>
	public const float	SCALE_INTERVAL			= 0.25f;
	public	const float		MIN_SCALE			= 0.5f;
	public	const float		MAX_SCROLL			= 15;
	public	const float		REGULAR_SCROLL		= 5.50f;
	/// <summary>
	/// CRATE_ENTRY divides the timer while exiting, CRATE_BACKTRACK while entering, and
	/// CRATE_SQUISH is the length of each half of the crate's squash loop.
	/// </summary>
	public	const float		CRATE_ENTRY			= 0.75f;
	public	const float		CRATE_BACKTRACK		= 0.50f;
	public	const float		CRATE_SQUISH		= 0.20f;
	public	const float		CRATE_SCALE_OFFSET	= 0.75f;

	public static bool		s_did_tweet			= false;

	public	PrimitiveView		bg;

	public	WidgetFader			fader;

	public	ButtonView			menuButton;
	public	ButtonView			socialButton;

	public	List<CloudView>		clouds;
	
	public	GUIImage[]			cloudImages;
	/// <summary>
	/// One flag per cloud type, true while a cloud of that type is on screen, so each type shows at
	/// most once at a time.
	/// </summary>
	public	bool[]				cloudSpawns;
	
	/// <summary>
	/// One flag per vertical band, true while a cloud occupies it.
	/// </summary>
	public	bool[]				cloudSpots;
	
	public	GUIView[]			cloudLayers;
	
	/// <summary>
	/// Passed to every cloud's Scroll each frame; positive while entering and idle, and eased below
	/// zero while exiting.
	/// </summary>
	public	float				scrollSpeed;
	
	public	GUIView				crateContainer;
	public	ImageView			crateImage;
	
	public	WinSummary			summaryMenu;
	public	WinSocial			socialMenu;

	public	SlamView			m_level_celebration;
	public	SlamView			m_level_celebration_2;

	/// <summary>
	/// Records which button is shown, so the swap animation runs once per change rather than every
	/// frame.
	/// </summary>
	public	bool				is_social_button_showing;

	public SkyView()
	{
		Audio.PlayMusic("music.sky", 1);
		Audio.xpTicker.Pitch = 1;

		Frame = new Rect(0, 0, Const.SCREEN_W, Const.SCREEN_H);
		
		bg = new PrimitiveView(Frame);
		bg.SetTopColor(new Color(15/256.0f, 166/255.0f, 211/256.0f));
		bg.SetBotColor(new Color(26/256.0f, 195/256.0f, 231/256.0f));
		AddSubview(bg);
		
		//CLOUDS
		clouds						= new List<CloudView>();
		// One image per CloudType value except the last; cloud_ plus the lowercase enum name gives
		// each asset key.
		cloudImages 				= new GUIImage[Util.GetEnumSize(typeof(CloudType))-1];
		cloudSpawns					= new bool[cloudImages.Length];
		
		for(int i=0; i<cloudImages.Length; i++)
		{
			cloudImages[i] 	= GUIImage.Load("cloud_"+((CloudType)i).ToString().ToLower());
			cloudSpawns[i]	= false;
		}
		
		cloudSpots	= new bool[MAX_CLOUDS];
		for(int i=0; i<cloudSpots.Length; i++)
		{
			cloudSpots[i] = false;
		}
		
		cloudLayers	= new GUIView[CLOUD_LAYERS];
		for (int i = 0; i < CLOUD_LAYERS; ++i)
		{
			cloudLayers[i] 		= new GUIView();
			cloudLayers[i].Frame = Frame;
			AddSubview(cloudLayers[i]);
			
			// Clouds are generated anywhere on screen so the sky starts full; a layer gets fewer
			// than three if every cloud type is already taken.
			for(int j=0; j<CLOUDS_PER_LAYER; j++)
			{
				GenerateCloud(i,true);
			}
		}

		//FIREWORKS
		m_level_celebration_2			= new SlamView(IGSlam.Load("fx.fireworks.slamc"));
		m_level_celebration_2.Hidden	= true;
		GUIView fireworks				= AddSubview(m_level_celebration_2);
		fireworks.Y 					+= 30;

		//CRATE
		crateImage		= new ImageView(GUIImage.Load("image.box_closed"));
		crateImage.Frame = new Rect(0,0,200,96);
		
		crateContainer	= new GUIView();
		crateContainer.Frame = new Rect(Const.SCREEN_HALF_W-100, Const.SCREEN_H, 200, 96);
		crateContainer.Y = Const.SCREEN_HALF_H-48;
		crateContainer.Y = Const.SCREEN_HALF_H-48;
		// Starts the endless squash loop; the argument is not read, so null is fine, but
		// crateImage must already exist.
		TweenCallback_SquishX(null);
		crateContainer.AddSubview(crateImage);
		AddSubview(crateContainer);
		
		scrollSpeed	= MAX_SCROLL;

		tsm									= new TSM<BaseState>();
		tsm.EnterStateDelegate				= EnterState;
		tsm.State							= BaseState.ENTERING;
		
		nextState							= AppContext.DEBUG;
		
		//SUMMARY MENU
		summaryMenu							= new WinSummary(this);
		summaryMenu.m_finish_state			= SummaryFinish;
		summaryMenu.m_new_context			= ContextChange;
		AddSubview(summaryMenu);
		menuButton 							= new ButtonView(GUIImage.Load("image.menu_button_idle"), GUIImage.Load("image.menu_button_down"));
		menuButton.X						= Const.MENU_PADDING;
		menuButton.Y						= Const.MENU_PADDING;
		menuButton.AddListener(this);
		AddSubview(menuButton);
	
		socialButton 						= new ButtonView(GUIImage.Load("image.pause_social_idle"), GUIImage.Load("image.pause_social_down"));
		socialButton.X						= Const.MENU_PADDING;
		socialButton.Y						= Const.MENU_PADDING;
		socialButton.Hidden					= true;
		socialButton.AddListener(this);
		
		// Overlay on the social button that pulses its alpha from the start, even while the button
		// is hidden.
		ImageView overlay					= new ImageView(GUIImage.Load("image.pause_social_overlay"));
		overlay.Alpha						= 0;
		TweenPulse(overlay);
		
		socialButton.AddSubview(overlay);
		AddSubview(socialButton);
		
		//COLORS
		SkyModel.Init();
		
		//SOCIAL MENU
		socialMenu							= new WinSocial();
		// The social menu is never added as a subview; OpenPause pushes it through GameState
		// instead.
		socialMenu.m_finish_state			= SocialFinish;
		socialMenu.m_new_context			= ContextChange;

		fader				= new WidgetFader(this);
		AddSubview(fader);
		fader.FadeIn();

		summaryMenu.Open();
	}

	public void EnterState(BaseState state)
	{
		switch(tsm.State)
		{
			case BaseState.IDLE:
				summaryMenu.Open();
				break;
			case BaseState.ENTERING:
				break;
			case BaseState.EXITING:
				break;
		}
	}

	/// <summary>
	/// After a one second wait, rocks a view between 0.10 and -0.10 rotation over 0.5 seconds. It
	/// then requeues itself, so the shake repeats every 1.5 seconds until its tweens are cancelled.
	/// </summary>
	private void TweenShake(Tweenable obj)
	{
		GUIView o = ((GUIView)obj);
		
		o.Tweener.Wait(1);
		o.Tweener.ForDuration(0.125f).RotateTo(0.10f).Tween();
		o.Tweener.ForDuration(0.125f).RotateTo(-0.10f).Tween();
		o.Tweener.ForDuration(0.125f).RotateTo(0.10f).Tween();
		o.Tweener.ForDuration(0.125f).RotateTo(0.00f).Tween(TweenShake);
	}
	
	/// <summary>
	/// Waits one second, then fades to 0.25 alpha and back over 0.25 seconds each. It requeues
	/// itself, giving one pulse every 1.5 seconds.
	/// </summary>
	private void TweenPulse(Tweenable obj)
	{
		GUIView o = ((GUIView)obj);
		
		o.Tweener.Wait(1);
		o.Tweener.ForDuration(SCALE_INTERVAL).FadeTo(SCALE_INTERVAL).Tween();
		o.Tweener.ForDuration(SCALE_INTERVAL).FadeTo(0).Tween(TweenPulse);
	}

	protected override void Update()
	{
		if(FTTime.timeScale == 0)
		{
			return;
		}
		
		switch(tsm.State)
		{
			case BaseState.ENTERING:
				// Eases speed from 15 to 5.5 as tsm.Timer over CRATE_BACKTRACK runs toward 1; IDLE
				// begins only when the result equals REGULAR_SCROLL exactly.
				scrollSpeed	= Interpolation.smoothStep(MAX_SCROLL, REGULAR_SCROLL, tsm.Timer/CRATE_BACKTRACK);
				
				if(scrollSpeed==REGULAR_SCROLL)
				{
					tsm.State = BaseState.IDLE;
				}
				
				ScrollClouds();
				break;
			
			case BaseState.IDLE:
				if(!is_social_button_showing)
				{
					// The menu button squeezes to zero width over 0.125 s. Then the social button,
					// delayed by that same 0.125 s, grows to full width and starts its repeating
					// shake.
					if(SkyModel.AnySocialNew())
					{
						float delay = 0;
						Audio.PlaySound(SFX.CARD_SHUFFLE);

						menuButton.ScaleX	= 1;
						menuButton.Tweener.CancelTweens();
						menuButton.Tweener.Wait(delay);
						menuButton.Tweener.Using(Interpolation.smoothStep).ForDuration(.125f).ScaleX(0).Tween();

						delay				+= 0.125f;
						
						socialButton.Hidden	= false;
						socialButton.ScaleX	= 0;
						socialButton.Tweener.CancelTweens();
						socialButton.Tweener.Wait(delay);
						socialButton.Tweener.Using(Interpolation.smoothStep).ForDuration(.125f).ScaleX(1).Tween();
						TweenShake(socialButton);
						
						is_social_button_showing = true;
					}
				}
				else if(!SkyModel.AnySocialNew())
				{
					// Reverse swap once no social item is new: the social button collapses first,
					// then the menu button grows in its place.
					float	delay = 0;

					Audio.PlaySound(SFX.CARD_SHUFFLE);
					
					socialButton.ScaleX	= 1;
					socialButton.Tweener.CancelTweens();
					socialButton.Tweener.Wait(delay);
					socialButton.Tweener.Using(Interpolation.smoothStep).ForDuration(.125f).ScaleX(0).Tween();
					
					delay				+= 0.125f;
					
					menuButton.Hidden	= false;
					menuButton.ScaleX	= 0;
					menuButton.Tweener.CancelTweens();
					menuButton.Tweener.Wait(delay);
					menuButton.Tweener.Using(Interpolation.smoothStep).ForDuration(.125f).ScaleX(1).Tween();
					
					is_social_button_showing = false;
				}
				
				ScrollClouds();
				break;

			case BaseState.EXITING:
				Audio.FadeOut();
				
				// Runs only on the first EXITING frame. Zeroing scrollSpeed keeps this block from
				// repeating, and tsm.Timer is reassigned from FTTime.time before the reverse ease.
				if(scrollSpeed==REGULAR_SCROLL)
				{
					scrollSpeed	= 0;
					
					Audio.PlaySound(SFX.SKY_CRATE_FALL);
					
					crateImage.Tweener.ForDuration(0.1f).Using(Interpolation.smoothStep).ScaleTo(new Vector2(.25f,1.75f));
					crateImage.Tweener.ForDuration(0.5f).Using(Interpolation.smoothStep).MoveY(Const.SCREEN_H+72).Tween();
					
					tsm.Timer 					= FTTime.time;
				}
				// Eases scroll from 0 to -MAX_SCROLL over CRATE_ENTRY, reversing the clouds while
				// the crate falls.
				scrollSpeed	= Interpolation.smoothStep(0, -MAX_SCROLL, tsm.Timer/CRATE_ENTRY);
				
				// The IsTweening check keeps the fade-out from being restarted on every later
				// frame.
				if(scrollSpeed==-MAX_SCROLL && !fader.Tweener.IsTweening())
				{
					fader.FadeOut();
				}
				
				ScrollClouds();
				break;
		}
	}

	public void GUIButtonPressed(GUIButton button, GUIEvent evt)
	{
	}
	
	public void ButtonPressed(ButtonView button)
	{
		if(button==menuButton || button == socialButton)
		{
			// Silences both tickers before either button opens the pause menu.
			Audio.xpTicker.Volume = 0;
			Audio.scoreTicker.Volume = 0;
			OpenPause(false);
		}
	}
	
	public void ContextChange(AppContext state)
	{
		Debug.Log("Sky Context Changed to: "+state+", at TimeStamp: "+Time.time);
		nextState			= state;
	}

	public void SummaryFinish(BaseState state)
	{
		switch(state)
		{
			// Stops the crate squash loop started in the constructor and restores normal scale.
			case BaseState.ENTERING:
				crateImage.Tweener.CancelTweens();
				crateImage.Scale = Const.VECTOR_ONE;

				break;
			case BaseState.IDLE:
				break;
			case BaseState.EXITING:
				// Leaves only if a destination was chosen; with DEBUG the sky stays as it is.
				if(nextState != AppContext.DEBUG)
				{
					tsm.State	= BaseState.EXITING;
				}
				break;
		}
	}

	public void SocialFinish(BaseState state)
	{
		switch(state)
		{
			case BaseState.EXITING:
				// Fades out directly, skipping the crate drop of EXITING, once a destination is
				// set.
				if(nextState != AppContext.DEBUG)
				{
					fader.FadeOut();
				}
				break;
		}
	}

	public void FadeFinished()
	{
		// Acts only at the end of a fade-out, when the fader is fully opaque.
		if	(fader.Alpha==1)
		{
			Audio.StopMusic();
			
			// Returning to the title also unloads the sky and play bundles.
			if(nextState == AppContext.TITLE)
			{
				SkyState	.UnloadBundles();
				PlayState	.UnloadBundles();
			}
			GameState	.TransitionToState	(nextState);
		}
	}

	public void CloudGone(CloudView cloud)
	{
		// Frees the cloud's type and band first, so the replacement may reuse either.
		cloudSpawns[(int) cloud.type]	= false;
		cloudSpots [cloud.spot]			= false;
		clouds					.Remove(cloud);
		cloud					.RemoveFromSuperview();
		
		// The replacement enters on the same layer from past the right edge, keeping each layer's
		// count steady.
		GenerateCloud			(cloud.layer, false);
	}
	
	private void GenerateCloud(int layer, bool anywhere)
	{
		// Collects the free cloud types; with none free, nothing is generated.
		List<CloudType>	possibilities	= new List<CloudType>();
		for(int i=0; i<cloudSpawns.Length; i++)
		{
			if(!cloudSpawns[i])
			{
				possibilities.Add((CloudType) i);
			}
		}
		
		if(possibilities.Count > 0)
		{
			CloudType	type		= possibilities[Util.GetRand(possibilities.Count)];
			cloudSpawns[(int) type]	= true;
			
			List<int>	spots		= new List<int>();
			for(int i=0; i<cloudSpots.Length; i++)
			{
				if(!cloudSpots[i])
				{
					spots.Add(i);
				}
			}
			
			// Each layer gets a 0.25-wide scale range above 0.5: layer 0 starts at 0.5, layer 4 at
			// 1.5.
			float		SCALE_MIN	= MIN_SCALE + (float) layer*SCALE_INTERVAL;
			float		SCALE_MAX	= SCALE_MIN + SCALE_INTERVAL;
			
			float		scale		= Util.GetRand(SCALE_MIN, SCALE_MAX);
			scale					= SCALE_MIN;
			
			int			spot		= spots[Util.GetRand(spots.Count)];
			cloudSpots[spot]		= true;
			
			// Initial clouds land anywhere from MAX_OFFSET left of the screen to PADDING_X short
			// of its right edge; replacements start PADDING_X past the right edge.
			float		xPad		= (anywhere) ? Util.GetRand(0-MAX_OFFSET, Const.SCREEN_W-Const.PADDING_X) : Const.SCREEN_W+Const.PADDING_X;
			// Random Y within the chosen band: band 3 spans 3 to 4 CLOUD_RANGE heights, shifted up
			// by MAX_OFFSET.
			float		yPad		= -MAX_OFFSET+spot*CLOUD_RANGE+Util.GetRand(CLOUD_RANGE);
			
			CloudView	cloud		= new CloudView(type, layer, spot, cloudImages[(int) type], new Vector2(scale,scale), new Vector2(xPad,yPad), this);
			
			clouds.Add(cloud);
			cloudLayers[layer].AddSubview(cloud);
		}
	}
	
	public void ScrollClouds()
	{
		for (int i = 0; i < clouds.Count; ++i)
		{
			clouds[i].Scroll(scrollSpeed);
		}
	}

	public void OpenPause(bool instant)
	{
		GameState.PushPause(socialMenu);
	}

	public void Celebrate()
	{
		// Reloads the fireworks effect each time and plays it once rather than looping.
		m_level_celebration_2.Slam 			= IGSlam.Load("fx.fireworks.slamc");
		m_level_celebration_2.Hidden		= false;
		m_level_celebration_2.Runtime.Loop	= false;
		Audio.PlaySound(SFX.FIREWORKS);
	}
	private void CelebrationComplete(IGSlamRuntime rt)
	{
	}

	private void TweenCallback_SquishX(Tweenable obj)
	{
		// Stretches wide and flat, then tall and thin, each over CRATE_SQUISH seconds. The two
		// callbacks queue each other until the tweens are cancelled.
		crateImage.Tweener.ForDuration(SkyView.CRATE_SQUISH).Using(Interpolation.linear).ScaleX(1.75f).ScaleY(.25f).Tween(TweenCallback_SquishY);
	}
	
	private void TweenCallback_SquishY(Tweenable obj)
	{
		crateImage.Tweener.ForDuration(SkyView.CRATE_SQUISH).Using(Interpolation.linear).ScaleX(.25f).ScaleY(1.75f).Tween(TweenCallback_SquishX);
	}

	public void Print()
	{
		Debug.Log(ToString());
	}

	public void PrintClouds()
	{
		Debug.Log("Total Clouds "+clouds.Count);
		
		for(int i=0; i<clouds.Count; i++)
		{
			clouds[i].Print();
		}
	}

	public override string ToString()
	{
		StringBuilder sb	= new StringBuilder();
		
		sb.Append(GetType().ToString());
		sb.Append(", ");
		sb.Append(summaryMenu.ToString());
		
		return sb.ToString();
	}
}
