/*
 * Shows a right-aligned, comma-grouped number in a fixed row of evenly spaced labels. The
 * constructor builds one label per character from right to left, makes every fourth slot a comma
 * and sizes the view to fit. UpdateScore formats the score into maxChars characters, one per
 * label, and hides leading zeros and commas. Reset shows zero.
 */
using UnityEngine;
using System.Text;

//! WidgetMonoScore
public class WidgetMonoScore : GUIView {
	//====================================
	//! WidgetMonoScore public variables
	//====================================
	public int maxChars, digitWidth, commaWidth;
	public Font scoreFont;
	public LabelView[] scoreViews;
	
	//====================================
	//! WidgetMonoScore public functions
	//====================================
	//! Default Constructor
	//**
	//*****
	public WidgetMonoScore() : this(7, 8, 16, GUIFont.Load("font.floraless_stroked_64pt"), Colours.MENU_BROWN) {}
	
	//! Explicit Constructor
	//**
	//*****
	public WidgetMonoScore(int totalChars, int charWidth, int charHeight, GUIFont newFont, Color newColour) {
		maxChars = totalChars;
		digitWidth = charWidth;
		commaWidth = charWidth / 2; // Default since no commas exist in this.
		
		// With 7 characters, 7 / 4 gives 1 comma slot, so the width is 6 digits plus one comma: 6
		// * 9 + 4 = 58 for 9-wide digits.
		int numCommas = (maxChars / 4);
		Width = ((maxChars - numCommas) * digitWidth) + (numCommas * commaWidth);
		Height = charHeight;
		
		LabelView label = null;
		int currX = 0;
		int sinceComma = 0;
		scoreViews = new LabelView[maxChars];
		
		// Building this R.TL because it is right aligned
		for(int i = maxChars - 1; i >= 0; i--) {
			label = new LabelView();
			label.Font = newFont;
			label.TextColor = newColour;
			label.TextAnchor = GUIAnchor.Middle;
			// Walking right to left, the slot after each three digits becomes a comma. With 7
			// characters, indices 6 to 4 and 2 to 0 are digits and index 3 is the comma, giving
			// "ddd,ddd".
			if (sinceComma == 3) {
				sinceComma = 0;
				currX += commaWidth;
				label.Text = ",";
				label.FitWidthToText = true;
				// The comma is nudged right by a third of commaWidth within its narrower slot.
				label.X = Width - currX + (commaWidth / 3);
				sinceComma = 0;
			} else {
				currX += digitWidth;
				label.Text = "0";
				label.FitWidthToText = true;
				label.X = Width - currX;
				sinceComma++;
			}

			scoreViews[i] = label;
			AddSubview(label);
		}
		
		Reset();
	}
	
	public void UpdateScore(int score) {
		// The resulting string must be at least maxChars long, because each index i below is read
		// with Substring(i, 1) and written to label i.
		string scoreString = Util.PadString(Util.TrimString(Util.GetCommadScore(score), maxChars, Align.CENTER), "0", maxChars, Align.RIGHT);
		
		bool beenSeen = false;
		string prevString = "";
		
		for(int i = 0; i < scoreViews.Length; i++) {
			prevString = scoreString.Substring(i, 1);
			scoreViews[i].Text = prevString;
			
			// Labels stay hidden until the first character that is neither "0" nor a comma. The
			// last label always shows, so a score of zero displays as a single "0".
			if (prevString != "0" && prevString != ",") {
				beenSeen = true;
			}
			
			if(beenSeen || i == scoreViews.Length - 1) {
				scoreViews[i].Hidden = false;
			} else {
				scoreViews[i].Hidden = true;
			}
		}
	}
	
	public void Reset() {
		UpdateScore(0);
	}
	
	//! Print the current state of the object
	public void Print() {
		Debug.Log(ToString());
	}
	
	//! Make a string representation of the class
	//** @return the class represented as a string
	//*****/
	public override string ToString() {
		StringBuilder dump = new StringBuilder();
		
		return dump.ToString();
	}
}
