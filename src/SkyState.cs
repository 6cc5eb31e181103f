/*
 * Game state for the sky screen. The first construction loads the bundles behind a loading view;
 * later ones skip straight to building a fresh SkyView until UnloadBundles resets the static flag.
 * ButtonPressed advances the player one level and shows the matching reward flyer.
 */
using System;
using System.Text;
using UnityEngine;

public class SkyState : GameState, GUIButton.Listener, ButtonListener {
	
	private static string[] s_bundles = new string[] {
		"Clerk",
		"Sky",
		"Rewards",
	};
	
	private static bool s_loaded = false;
	
	SkyView skyview;

	LoadView m_loading_view;
	
	public ButtonView cheatButton;

	public SkyState() {
		
		if(s_loaded) {
			// Bundles are already loaded, so no loading view is created and m_loading_view stays
			// null.
			LoadCompleteCallback();
			return;
		}
	
		m_loading_view = new LoadView(s_bundles);
		m_loading_view.LoadingCompleteDelegate = LoadCompleteCallback;
		
		this.View.AddSubview(m_loading_view);
	}
	
	private void LoadCompleteCallback() {
			
		// Runs from the constructor or when the loading view finishes; either way it replaces any
		// existing SkyView with a new one.
		s_loaded = true;
		
		if(m_loading_view != null) {
			this.View.RemoveSubview(m_loading_view);
			m_loading_view = null;
		}
		
		if (FTModel.Player.JustPlayedALevel && FTModel.Player.level >=4){
			DorleRel.Rating.Prompt();
		}
			
		
		FTTime.ChangeSpace("SkyState");
		FTTime.timeScale = 1f;
		
		if(skyview!=null) skyview.RemoveFromSuperview();
		skyview = new SkyView();
		this.View.AddSubview(skyview);
	}
	
	public void ButtonPressed(ButtonView button) {
		// Acts only while both the sky view and its summary menu are idle, so presses during
		// transitions are ignored.
		if(skyview.tsm.State == BaseState.IDLE && skyview.summaryMenu.m_tsm.State == BaseState.IDLE) {

			if (!FTModel.Player.IsMaxLevel(FTModel.Player.level + 1))
			{
				// kill off any old flyers
				foreach (FlyerView tmpFlyer in skyview.summaryMenu.m_flyers)
				{
					tmpFlyer.Open();
				}
				
				FTModel.Player.oldXP = 0;
				FTModel.Player.LevelUp();
				// After LevelUp, XP is set to exactly the next level's requirement and the display
				// fields copy it, so the bar and text jump straight there.
				FTModel.Player.currentXP = UnlockModel.GetXPRequiredForLevel(FTModel.Player.level + 1);
				skyview.summaryMenu.m_display_xp = FTModel.Player.currentXP;
				skyview.summaryMenu.m_display_level = FTModel.Player.level;
				skyview.summaryMenu.m_display_next_xp = FTModel.Player.currentXP;
				skyview.summaryMenu.RefreshXPClipper();
				skyview.summaryMenu.RefreshXPText();
	
				skyview.summaryMenu.m_go_button.Title = skyview.summaryMenu.NameButton();
	
				skyview.Celebrate();
				Audio.PlaySound(SFX.LEVEL_UP);
	
				// Only animal rewards are recorded on the player; every reward type still gets a
				// flyer below.
				if(UnlockModel.GetRewardTypeForLevel(FTModel.Player.level) == RewardType.ANIMAL) {
					FTModel.Player.unlocked_animal = (AnimalType)UnlockModel.GetRewardForLevel(FTModel.Player.level);
				}
				
				FlyerRewardView flyerReward = new FlyerRewardView(
					new Vector2(0, WinSummary.MENU_COVER_HEIGHT + WinSummary.MENU_FLYER_OFFSET - WinSummary.FILLER_PADDING),
					FTModel.Player.level,
					UnlockModel.GetRewardTypeForLevel(FTModel.Player.level)
				);
				
				skyview.summaryMenu.AddFlyer(flyerReward);
				flyerReward.Open();
			}
		}
	}
	
	public override AppContext ContextType {
		get {
			return AppContext.SKY;
		}
	}
	
	public override void Update() {}
	
	public override void GainedFocus() {
		Audio.xpTicker.Volume = 1;
		Audio.scoreTicker.Volume = 1;
		
		FTTime.ChangeSpace("SkyState");
	}

	public void GUIButtonPressed(GUIButton view, GUIEvent evt) {
		Debug.Log("Button pressed!");
	}
	
	public static void UnloadBundles() {
		// Clearing the flag makes the next SkyState load the bundles again.
		s_loaded = false;
		ResourceManager.UnloadBundles(s_bundles);
	}
	
	public static void Print() {
		Debug.Log(ToStaticString());
	}
	
	public static string ToStaticString() {
		// Returns only "SkyState, ".
		StringBuilder sb = new StringBuilder();
		
		sb.Append("SkyState");
		sb.Append(", ");
		
		return sb.ToString();
	}
}
