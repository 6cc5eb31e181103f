/*
 * Shows a gold, fixed-width score that counts up from the value already on screen to the level's
 * score over TEXT_SCROLL_DURATION seconds. UpdateScore records the start time and the range to
 * cover. Each Update interpolates across that range and pushes the whole-number result to the
 * WidgetMonoScore child. Finished reports whether the count has reached its target.
 */
using UnityEngine;
using System.Text;

//! SnackScore
public class SnackScore : GUIView {
	//====================================
	//! SnackScore public constants
	//====================================
	public const int MAX_SCORE_CHARS = 7;
	public const int CHAR_WIDTH = 9;
	public const int CHAR_HEIGHT = 16;
	
	public const float TEXT_SCROLL_DURATION = 1.5f;
	
	//====================================
	//! SnackScore public variables
	//====================================
	public SnackAttack level;
	
	public int scoreCurrent;
	public int scoreStart;
	public int scoreEnd;
	
	public WidgetMonoScore scoreView;
	
	public float timer;
	
	//====================================
	//! SnackScore public functions
	//====================================
	//! Default Constructor
	//**
	//*****
	public SnackScore() : this(null) {}
	
	//! Explicit Constructor
	//**
	//**	@param _level the level
	//*****
	public SnackScore(SnackAttack _level) {

		//! Variables
		level = _level;
		
		//! Widgets
		scoreView = new WidgetMonoScore(MAX_SCORE_CHARS, CHAR_WIDTH, CHAR_HEIGHT, GUIFont.Load("font.floraless_stroked_64pt"), Colours.GOLD);
		Width = scoreView.Width;
		Height = scoreView.Height;
		AddSubview(scoreView);
		
		//! Reset
		Reset();
	}
	
	protected override void Update () {
		if (scoreCurrent != scoreEnd) {
			// Progress is (now - timer) / 1.5. For example, 0.75 s after UpdateScore moves the
			// range from 100 to 300, the value is 200. The clamp holds it at scoreEnd once
			// progress passes 1.
			scoreCurrent = Mathf.Clamp((int)Interpolation.linear(scoreStart, scoreEnd, (FTTime.time - timer) / TEXT_SCROLL_DURATION), scoreStart, scoreEnd);
			scoreView.UpdateScore(scoreCurrent);
		} else {
				scoreStart = scoreCurrent;
		}
	}
	
	public void UpdateScore() {
		timer = FTTime.time;
		// Starting from the displayed value rather than the previous target lets a new update
		// begin smoothly, even in the middle of a scroll.
		scoreStart = scoreCurrent;
		scoreEnd = level.score;
	}
	
	public bool Finished() {
		return (scoreCurrent == scoreEnd);
	}
	
	public void Reset() {
		timer = 0;
		scoreStart = 0;
		scoreEnd = 0;
		scoreCurrent = 0;
		scoreView.Reset();
	}
	
	public void Print() {
		Debug.Log(ToString());
	}
	
	public override string ToString() {
		StringBuilder dump = new StringBuilder();
		
		return dump.ToString();
	}
}
