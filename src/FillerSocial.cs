/*
 * A social panel with Facebook and Twitter buttons side by side, each covered by a hidden sash and
 * a sash overlay. On entering, every service that SkyModel reports as new gets its sash grown and
 * faded in, staggered by 0.125 seconds. After that, the sash's overlay pulses in a tween that
 * keeps calling itself. A press while the TSM is IDLE posts the SkyModel message to that service,
 * marks it used and fades its sash out.
 */
using System.Text;
using UnityEngine;


public class FillerSocial : Filler, ButtonListener
{
	// CONSTANTS
	public const float FULL_WIDTH = 248;
	public const float FULL_HEIGHT = 258;
	public const float CENTER = 124;
	
	public const float HEADING_Y = 8; // IG-5
	
	public const float BG_W = 245;
	public const float BUTTON_W = 103;
	
	public const float FACEBOOK_X = 13; // IG-196: shifted x offsets by -1px
	public const float FACEBOOK_Y = 26;
	public const float FACEBOOK_CENTER_X = 71;
	public const float FACEBOOK_CENTER_Y = 26;
	
	public const float TWITTER_X = 129; 
	public const float TWITTER_Y = 26;

	public const float LEFT_BUTTON_X = 7;
	public const float RIGHT_BUTTON_X = 124;
	public const float CUSTOM_Y = 116;
	
	public const float LABEL_PADDING = 5;
	public const float LABEL_X = 45;
	public const float LABEL_Y = 9; // IG-5 Moved down to compensate for text shadow.
	public const float LABEL_WIDTH = 176;
	public const float LABEL_HEIGHT = 32;
	
	public const float CUSTOM_LABEL_X = 31;
	public const float CUSTOM_LABEL_Y = 6; // IG-5
	public const float CUSTOM_LABEL_WIDTH = 78;
	public const float CUSTOM_LABEL_HEIGHT = 22;
	
	
	// MEMBERS
	private ButtonView m_button_facebook;
	private ButtonView m_button_twitter;
	
	private ImageView m_image_sash_facebook;
	private ImageView m_image_sash_twitter;
	private ImageView m_image_sash_overlay_facebook;
	private ImageView m_image_sash_overlay_twitter;




	/// <summary>
	/// The Facebook and Twitter buttons side by side, each under a hidden "new" sash.
	/// </summary>
	public FillerSocial() : base(new Rect(0, 0, FULL_WIDTH, FULL_HEIGHT))
	{
		m_button_facebook = AddButton("facebook", FACEBOOK_X, FACEBOOK_Y);
		m_button_twitter = AddButton("twitter", TWITTER_X, TWITTER_Y);
		m_image_sash_facebook = AddSash("image.social_sash", FACEBOOK_X, FACEBOOK_Y);
		m_image_sash_overlay_facebook = AddSash("image.social_sash_overlay", FACEBOOK_X, FACEBOOK_Y);
		m_image_sash_twitter = AddSash("image.social_sash", TWITTER_X, TWITTER_Y);
		m_image_sash_overlay_twitter = AddSash("image.social_sash_overlay", TWITTER_X, TWITTER_Y);
		m_tsm.State = BaseState.SETUP;
	}

	private ButtonView AddButton(string service, float x, float y)
	{
		// Image names are built from the service, so "twitter" loads image.social_twitter_idle and
		// image.social_twitter_down.
		ButtonView button = new ButtonView(GUIImage.Load("image.social_" + service + "_idle"), GUIImage.Load("image.social_" + service + "_down"));
		button.X = x;
		button.Y = y;
		button.AddListener(this);
		AddSubview(button);
		return button;
	}

	private ImageView AddSash(string image, float x, float y)
	{
		// Both sashes use FACEBOOK_CENTER_X (71) by 68, the same size TweenSashIn grows them back
		// to.
		ImageView sash = new ImageView(new Rect(x, y, FACEBOOK_CENTER_X, 68), GUIImage.Load(image));
		// Hidden and set not to handle events, so it stays out of sight and takes no input until
		// TweenSashIn reveals it.
		sash.Hidden = true;
		sash.HandlesEvents = false;
		AddSubview(sash);
		return sash;
	}

	public override void StateChanged (BaseState state)
	{
		if (state == BaseState.ENTERING)
		{
			float delay = 0.0f;
			
			if (SkyModel.IsFacebookNew())
			{
				// The delay grows only for new services. With both new, Facebook starts at 0.125 s
				// and Twitter at 0.25 s; with only Twitter new, Twitter starts at 0.125 s.
				delay += 0.25f/2;
				TweenSashIn(m_image_sash_facebook, m_image_sash_overlay_facebook, delay);
			}
			
			if (SkyModel.IsTwitterNew())
			{
				delay += 0.25f/2;
				TweenSashIn(m_image_sash_twitter, m_image_sash_overlay_twitter, delay);
			}
		}
	}
	
	public void ButtonPressed (ButtonView button)
	{
		// Presses in any other state, such as during the entry tweens, are ignored.
		if (m_tsm.State == BaseState.IDLE)
		{	
			if (button == m_button_twitter)
			{
				DorleRel.Twitter.Tweet(SkyModel.GetSocialMessage());
				SkyModel.MarkTwitterUsed();
				m_image_sash_twitter.Tweener.Using(Interpolation.smoothStep).ForDuration(0.25f).FadeTo(0.0f).Tween();
			}
			else if (button == m_button_facebook)
			{
				DorleRel.Facebook.postToWall(SkyModel.GetSocialHeader(), SkyModel.GetSocialMessage());
				SkyModel.MarkFacebookUsed();
				m_image_sash_facebook.Tweener.Using(Interpolation.smoothStep).ForDuration(0.25f).FadeTo(0.0f).Tween();
			}
		}
	}
	
	
	private void TweenSashIn (GUIView view, GUIView overlay, float delay)
	{
		//set sash to initial pose
		view.Hidden = false;
		// Starts from zero size and alpha. After the wait it grows to 71 by 68 and fades to full
		// over 0.25 s, playing the card-shuffle sound.
		view.Width  = 0;
		view.Height = 0;
		view.Alpha  = 0;
		// Cancelling first drops any tweens left from an earlier entry before the new ones are
		// chained.
		view.Tweener.CancelTweens();
		view.Tweener.Wait(delay);
		//tween in
		view.Tweener.Using(Interpolation.smoothStep).ForDuration(0.25f).FadeTo(1.0f).WidthTo(FACEBOOK_CENTER_X).HeightTo(68).Play(SFX.CARD_SHUFFLE)
			.Tween();
		// The overlay waits until the sash has finished growing: with a 0.125 s delay, its empty
		// tween lasts 0.375 s before TweenSashLoop takes over.
		delay += 0.25f;
		//set sash overlay to initial pose
		overlay.Alpha = 0;
		overlay.Tweener.CancelTweens();
		overlay.Tweener.ForDuration(delay).Tween(this.TweenSashLoop);
	}
	
	/// <summary>
	/// Fades the overlay up to half alpha and back to zero, 0.5 s each, then chains a 1 s empty
	/// tween whose completion calls this method again, so the pulse repeats.
	/// </summary>
	private void TweenSashLoop (Tweenable obj)
	{
		GUIView view = (GUIView)obj;
		view.Tweener.Using(Interpolation.smoothStep).ForDuration(0.5f).FadeTo(0.5f).Tween();
		view.Tweener.Using(Interpolation.smoothStep).ForDuration(0.5f).FadeTo(0.0f).Tween();
		view.Tweener.ForDuration(1f).Tween(this.TweenSashLoop);
	}
	
	
	public void Print () {Debug.Log(ToString());}
	public override string ToString ()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.ToString());
		
		return builder.ToString();
	}
}
