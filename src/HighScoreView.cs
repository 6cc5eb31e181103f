/*
 * Builds one fixed-size row of a high score list: a rank number, an animal icon over a badge icon,
 * and right-aligned name, level and score labels, all placed from the layout constants inside a
 * WIDTH by HEIGHT area. A row created with glowing set also gets a highlight border that starts
 * invisible. A small state machine drives the only animation: Activate moves it to ENTERING, which
 * fades the border in and then hands over to a callback that keeps pulsing it.
 */
using System.Text;
using UnityEngine;

public class HighScoreView : GUIView {
    // Size
    public const int WIDTH = 126;
    public const int HEIGHT = 38;
    public const int MARGIN = 2;

    // Match time values
    public const float FADE_DURATION = 0.3f; // Time taken to fade high score entry into place
    public const float GLOW_DURATION = 1.25f; // Time to fade in and out the glow
    
    // Number offsets
    public const int NUMBER_Y = 2;
    public const float NUMBER_WIDTH = 12;
    
    // Icon offsets
    public const int ICON_SIZE = 32;
    public const int TEXT_X = 54;
    public const int TEXT_WIDTH = 64;
    public const int ANIMAL_X = 8;
    public const int ANIMAL_Y = 3;
    public const int BADGE_X = 24;
    public const int BADGE_Y = 3;

    // Name offsets
    public const int NAME_X = 54;
    public const int NAME_Y = 3;
    public const int NAME_HEIGHT = 10;
    
    // Level offsets
    public const int LEVEL_X = 54;
    public const int LEVEL_Y = 12;
    public const int LEVEL_HEIGHT = 10;
    
    // Score offsets 
    public const int SCORE_X = 54;
    public const int SCORE_Y = 16;
    public const int SCORE_HEIGHT = 20;
    
    // Glow
    public static Vector2 AREA = new Vector2(WIDTH, HEIGHT);
    public const float MIN_GLOW_ALPHA = 0.65f;
    public static Vector2 MAX_GLOW_SCALE;
    
    public TSM<BaseState> m_tsm;

    public GUIView m_bg;
    
    public LabelView m_number;
    
    public ImageView m_animal;
    public ImageView m_badge;
    
    public LabelView m_level;
    public LabelView m_name;
    public LabelView m_score;
    
    public ImageView m_border;
    
    /// <summary>
    /// Delegates to the full constructor with rank 0 (shown as "1."), no glow, DEBUG animal and
    /// badge, and placeholder name, level and score.
    /// </summary>
    public HighScoreView () : this(Const.VECTOR_ZERO, 0, false, AnimalType.DEBUG, BadgeType.DEBUG, 100, "ERROR", 100000) {}
    
    public HighScoreView (Vector2 start, int number, bool glowing, AnimalType animal, BadgeType badge, int level, string name, int score) : base(AREA) 
    {
        Origin = start;
        
        m_bg = new ImageView(AREA);
        AddSubview(m_bg);
        
        // Add the glow
        if (glowing)
        {
            m_border = new ImageView(GUIImage.Load("image.score_highlight"));
            m_border.Alpha = 0;
            m_border.X = -1;
            m_border.Y = -2;
            AddSubview(m_border);
        }
        
        // number is zero-based: 0 is shown as "1.", 4 as "5.".
        m_number = new LabelView(new Rect(0, NUMBER_Y, NUMBER_WIDTH, HEIGHT), (number + 1) + ".");
        m_number.TextAnchor = GUIAnchor.Middle;
        m_number.Font = GUIFont.Load("font.helvetica_naked_32pt");
        m_number.LineBreakMode = GUILineBreakMode.Clip;
        m_number.TextColor = Colours.MENU_BROWN;
        AddSubview(m_number);

        m_animal = new ImageView(GUIImage.Load(AnimalModel.GetIconName(animal)));
        m_animal.Frame = new Rect(ANIMAL_X, ANIMAL_Y, ICON_SIZE, ICON_SIZE);
            
        m_badge = new ImageView(GUIImage.Load(BadgeModel.GetIconName(badge)));
        m_badge.Frame = new Rect(BADGE_X, BADGE_Y, ICON_SIZE, ICON_SIZE);
        AddSubview(m_badge);
        // The animal icon spans x 8 to 40 and the badge x 24 to 56, so they overlap, and the
        // animal is added after the badge.
        AddSubview(m_animal);
        
        m_name = new LabelView(new Rect(NAME_X, NAME_Y, TEXT_WIDTH, NAME_HEIGHT), name);
        m_name.TextAnchor = GUIAnchor.Right;
        m_name.Font = GUIFont.Load("font.helvetica_naked_32pt");
        m_name.LineBreakMode = GUILineBreakMode.TailTruncation;
        m_name.TextColor = Colours.MENU_BROWN;
        AddSubview(m_name);
        
        m_level = new LabelView(new Rect(LEVEL_X, LEVEL_Y, TEXT_WIDTH, LEVEL_HEIGHT), "Level " + level);
        m_level.TextAnchor = GUIAnchor.Right;
        m_level.Font = GUIFont.Load("font.helvetica_naked_32pt");
        m_level.LineBreakMode = GUILineBreakMode.TailTruncation;
        m_level.TextColor = Colours.MENU_BROWN;
        AddSubview(m_level);
        
        // The frame starts at 54 - (64 + 36) = -46 and is 164 wide, so its right edge is 118, the
        // same as the name and level labels (54 + 64). With right anchoring the large score font
        // lines up with them while having room to extend left.
        m_score = new LabelView(new Rect(SCORE_X - (TEXT_WIDTH + 36), SCORE_Y, TEXT_WIDTH + 100, SCORE_HEIGHT), "" +Util.GetCommadScore(score));
        m_score.TextAnchor = GUIAnchor.Right;
        m_score.Font = GUIFont.Load("font.floraless_stroked_64pt");
        m_score.LineBreakMode = GUILineBreakMode.TailTruncation; 
        m_score.TextColor = Colours.MENU_ORANGE;
        AddSubview(m_score);
        
        // The delegate is assigned before the first State so that entering SETUP already goes
        // through EnterState.
        m_tsm = new TSM<BaseState>();
        m_tsm.EnterStateDelegate = EnterState;
        m_tsm.State = BaseState.SETUP;
    }
    
    public void EnterState (BaseState state) 
    {
        switch (state)
        {
            case BaseState.SETUP:
                break;
            case BaseState.ENTERING:
                if (m_border != null)
                {
                    // Fades the border from 0 to 1 over FADE_DURATION; on completion
                    // TweenCallback_Glow takes over.
                    m_border.Tweener.ForDuration(FADE_DURATION).Using(Interpolation.smoothStep).FadeTo(1).Tween(TweenCallback_Glow);
                }
                break;
            case BaseState.IDLE:
                break;
            case BaseState.EXITING:
                break;
            case BaseState.GONE:
                // GONE falls straight back to SETUP, so the row can be activated again.
                m_tsm.State = BaseState.SETUP;
                break;
        }
    }
    
    public void Activate ()
    {
        m_tsm.State = BaseState.ENTERING;
    }
    
    private void TweenCallback_Glow (Tweenable obj) 
    {
        // Chains itself after each tween: if the border is not fully opaque it fades to 1,
        // otherwise to MIN_GLOW_ALPHA, each over GLOW_DURATION, so alpha swings 1, 0.65, 1 and so
        // on.
        m_border.Tweener.ForDuration(GLOW_DURATION).Using(Interpolation.smoothStep).FadeTo(m_border.Alpha != 1? 1 : MIN_GLOW_ALPHA).Tween(TweenCallback_Glow);
    }
    
    public void Print () 
    {
        Debug.Log(ToString());
    }
    
    public override string ToString () 
    {
        StringBuilder sb = new StringBuilder();
        // The type name is followed directly by the state machine's text with no separator.
        sb.Append(GetType().ToString());
        sb.Append(m_tsm);
        sb.Append(", Name: ");
        sb.Append(m_name.Text);
        sb.Append(", Level: ");
        sb.Append(m_level.Text);
        sb.Append(", Score: ");
        sb.Append(m_score.Text);
        return sb.ToString();
    }
}
