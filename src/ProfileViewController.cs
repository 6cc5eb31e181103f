/*
 * Builds a full-screen profile menu with three tabbed pages (player stats with high scores,
 * unlocks and completed goals) and runs it through a slide-in, idle, slide-out, finished sequence.
 * The constructor builds every page up front from FTModel.Player and keeps the pages and their
 * active-tab overlays in two arrays indexed by page id, so switching tabs only toggles visibility.
 * An FSM drives the sequence: its enter handler plays sounds, starts tweens and shows pages, and
 * button and tween callbacks move it forward only from the state they expect. The owner adds View
 * to its hierarchy, calls Update each frame to animate the animal sprites, and learns of the close
 * through ClosedDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileViewController
{
    const int NUM_METADATA_RECORDS = 5;
    const int NUM_RECORDS = 5;
    
    /// <summary>
    /// Page ids double as indexes into m_page_list and m_image_tab_list, so they must stay
    /// 0..NUM_PAGES-1.
    /// </summary>
    const int PAGE_PLAYER  = 0;
    const int PAGE_UNLOCKS = 1;
    const int PAGE_MEDALS  = 2;
    const int NUM_PAGES    = 3;
    
    /// <summary>
    /// States run in this order: INTRO slides in, IDLE takes tab presses, OUTRO slides out,
    /// COMPLETE reports the close.
    /// </summary>
    const int STATE_INTRO  = 0;
    const int STATE_IDLE   = 1;
    const int STATE_OUTRO  = 2;
    const int STATE_COMPLETE = 3;
    
    /// <summary>
    /// Every AnimalView made by the high-score and unlocks pages, kept so Update can advance their
    /// animations; UpdateAnim is called on them only from Update.
    /// </summary>
    List<AnimalView> m_animal_list = new List<AnimalView>();

    /// <summary>
    /// Active-tab overlay images, one per page; shown only for the current page, over the inactive
    /// tab buttons drawn beneath.
    /// </summary>
    GUIView[] m_image_tab_list = new GUIView[NUM_PAGES];
    GUIView[] m_page_list      = new GUIView[NUM_PAGES];
    
    ButtonView m_root;
    /// <summary>
    /// Page to show on entering STATE_IDLE; the tab handlers set it before re-assigning STATE_IDLE.
    /// </summary>
    int m_page_id;
    
    public GUIView View
    {
        get { return m_root; }
    }
    
    /// <summary>
    /// Called once the slide-out tween has finished and the FSM reaches STATE_COMPLETE; it may be
    /// left unset.
    /// </summary>
    public delegate void DelegateClosed();
    DelegateClosed m_delegate_closed;
    public DelegateClosed ClosedDelegate
    {
        set { m_delegate_closed = value; }
    }
    
    FSM m_fsm;
    
    public ProfileViewController()
    {
        // The root covers the whole screen and calls ButtonClosePressed, so a press on it outside
        // the panel closes the menu the same way as the Close button.
        m_root = new ButtonView();
        m_root.Frame = new Rect(0,0,Const.SCREEN_W,Const.SCREEN_H);
        m_root.ClickSound = SFX.NONE;
        m_root.PressedDelegate = ButtonClosePressed;

        // Panel that carries the tabs, the Close button and all three page areas; every page
        // coordinate below is relative to it.
        ButtonView background = new ButtonView();
        background.Frame = new Rect(50,25,288,452);
        background.ClickSound = SFX.NONE;
        background.CenterOn( m_root );
        ImageView bg = new ImageView();
        bg.Image = GUIImage.Load("image.tab_menu_bg");
        background.AddSubview( bg );

        ButtonView tabSocial = new ButtonView();
        tabSocial.Origin = new Vector2(24,84);
        tabSocial.IdleImage = GUIImage.Load("image.tab_button_social_inactive");
        tabSocial.OverImage = GUIImage.Load("image.tab_button_social_inactive");
        tabSocial.DownImage = GUIImage.Load("image.tab_button_social_down");
        tabSocial.PressedDelegate = ButtonView_PlayerPressed;
        tabSocial.ClickSound = SFX.PAGE_TURN;
        background.AddSubview( tabSocial );
        
        // Each active overlay is added after its tab button, so when shown it sits above the
        // button in subview order.
        ImageView selectedTabSocial = new ImageView();
        selectedTabSocial.Origin = new Vector2(9,72);
        selectedTabSocial.Image = GUIImage.Load("image.tab_button_profile_active");
        background.AddSubview( selectedTabSocial );
        m_image_tab_list[PAGE_PLAYER] = selectedTabSocial;
        
        ButtonView tabUnlocks = new ButtonView();
        tabUnlocks.Origin = new Vector2(115,84);
        tabUnlocks.IdleImage = GUIImage.Load("image.tab_button_unlocks_inactive");
        tabUnlocks.OverImage = GUIImage.Load("image.tab_button_unlocks_inactive");
        tabUnlocks.DownImage = GUIImage.Load("image.tab_button_unlocks_down");
        tabUnlocks.PressedDelegate = ButtonUnlocksPressed;
        tabUnlocks.ClickSound = SFX.PAGE_TURN;
        background.AddSubview( tabUnlocks );
        
        ImageView selectedTabUnlocks = new ImageView();
        selectedTabUnlocks.Origin = new Vector2(100,72);
        selectedTabUnlocks.Image = GUIImage.Load("image.tab_button_unlocks_active");
        background.AddSubview( selectedTabUnlocks );
        m_image_tab_list[PAGE_UNLOCKS] = selectedTabUnlocks;
        
        ButtonView tabMedals = new ButtonView();
        tabMedals.Origin = new Vector2(206,84);
        tabMedals.IdleImage = GUIImage.Load("image.tab_button_medals_inactive");
        tabMedals.OverImage = GUIImage.Load("image.tab_button_medals_inactive");
        tabMedals.DownImage = GUIImage.Load("image.tab_button_medals_down");
        tabMedals.PressedDelegate = ButtonMedalsPressed;
        tabMedals.ClickSound = SFX.PAGE_TURN;
        background.AddSubview( tabMedals );
        
        ImageView selectedTabMedals = new ImageView();
        selectedTabMedals.Origin = new Vector2(191,72);
        selectedTabMedals.Image = GUIImage.Load("image.tab_button_medals_active");
        background.AddSubview( selectedTabMedals );
        m_image_tab_list[PAGE_MEDALS] = selectedTabMedals;
        
        ButtonView closeButton = new ButtonView();
        closeButton.Origin = new Vector2(41,410);
        closeButton.IdleImage = GUIImage.Load("image.green_button_long_idle");
        closeButton.OverImage = GUIImage.Load("image.green_button_long_idle");
        closeButton.DownImage = GUIImage.Load("image.green_button_long_down");
        closeButton.PressedDelegate = ButtonClosePressed;
        LabelView closeLabel = new LabelView();
        closeLabel.Frame = new Rect(0,3,closeButton.Width,0);
        closeLabel.Font = GUIFont.Load("font.floraless_stroked_64pt");
        closeLabel.TextColor = Color.white;
        closeLabel.TextAnchor = GUIAnchor.TopCenter;
        closeLabel.Font.AdvanceOffset = 2;
        closeLabel.Text = "Close";
        closeButton.AddSubview( closeLabel );
        background.AddSubview( closeButton );
        
        // x and y are a running layout cursor shared by all three pages; each page resets it
        // before laying out its own rows.
        float x = 0, y = 0;
        // The player page area has no frame of its own, so its children are placed in panel
        // coordinates.
        GUIView area = new GUIView();
        
        // profile page
        ImageView bgImage = new ImageView();
        bgImage.Origin = new Vector2(13,125);
        bgImage.Image = GUIImage.Load("image.profile_bg");
        area.AddSubview( bgImage );
        
        ImageView badgeIcon = new ImageView();
        badgeIcon.Frame = new Rect( 19, 136, 51, 50 );
        badgeIcon.Image = GUIImage.Load( BadgeModel.GetIconName(FTModel.Player.badge) );
        area.AddSubview( badgeIcon );
        
        LabelView nameLabel = new LabelView();
        nameLabel.Frame = new Rect(77, 133, 193, 0);
        nameLabel.Font = GUIFont.Load("font.floraless_naked_40pt");
        nameLabel.TextColor = ColorAux.ColorFromHex(0xFFE0B3);
        nameLabel.TextAnchor = GUIAnchor.TopCenter;
        nameLabel.Text = FTModel.Player.name;
        area.AddSubview( nameLabel );
        
        x = 88;
        y = 145;
        // Stat records step down 9 units each: y is 145, 154, 163, 172 and 181 for the five rows.
        GUIView metadata = CreatePlayerDataRecord(x, y, "Level", 
                FTModel.Player.level.ToString());
        area.AddSubview( metadata );
        
        y += 9;
        metadata = CreatePlayerDataRecord(x, y, "Stages Played", 
                FTModel.Player.getTotalPlayCount().ToString());
        area.AddSubview( metadata );
        
        y += 9;
        metadata = CreatePlayerDataRecord(x, y, "Animals Fed", 
                FTModel.Player.getTotalAnimalsFed().ToString());
        metadata.Origin = new Vector2(x, y);
        area.AddSubview( metadata );
        
        y += 9;
        metadata = CreatePlayerDataRecord(x, y, "Powerups Used", 
                FTModel.Player.getTotalPowerupsUsed().ToString());
        area.AddSubview( metadata );
        
        string timePlayed;
        // Total playtime is truncated to whole seconds and split into days, hours, minutes and
        // seconds by repeated division and subtraction.
        int timePlayedInSec = (int)FTModel.Player.getTotalTimePlayed();
        // Zero seconds prints a bare "0" instead of "00:00:00".
        if ( timePlayedInSec == 0 ) {
            timePlayed = "0";
        }
        else {
            int[] times = new int[4];
            // Example: 93784 s gives 1 day (86400 s, leaving 7384), 2 hours (7200 s, leaving 184),
            // 3 minutes (180 s, leaving 4) and 4 seconds.
            times[0] = timePlayedInSec / (60 * 60 * 24);
            timePlayedInSec -= (times[0] * 60 * 60 * 24);
            times[1] = timePlayedInSec / (60*60);
            timePlayedInSec -= (times[1] * 60 * 60);
            times[2] = timePlayedInSec / 60;
            timePlayedInSec -= (times[2] * 60);
            times[3] = timePlayedInSec;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Only hours, minutes and seconds go into the clock, each padded to two digits and
            // joined by colons; days are appended afterwards as text. The example above prints
            // "02:03:04 and 1 day!".
            for (int i=1; i<=3; ++i) {
                if ( times[i] < 10 ) {
                    sb.Append("0");
                }

                sb.Append(times[i]);
                
                if ( i != 3 ) {
                    sb.Append(":");
                }
            }
            
            if ( times[0] > 0 ) {
                sb.Append(" and ").Append(times[0]).Append(" day");
                // The plural "s" is added only for more than one day.
                if ( times[0] > 1 ) {
                    sb.Append("s");
                }
                sb.Append("!");
            }
            
            timePlayed = sb.ToString();
        }
        
        y += 9;
        metadata = CreatePlayerDataRecord(x, y, "Total Playtime", 
                timePlayed);
        area.AddSubview( metadata );

        // highscore label
        LabelView highscoreLabel = new LabelView();
        highscoreLabel.Frame = new Rect(16, 200, 254, 0);
        highscoreLabel.Font = GUIFont.Load("font.helvetica_stroked_40pt");
        highscoreLabel.TextColor = ColorAux.ColorFromHex(0xFFFFFA);
        highscoreLabel.TextAnchor = GUIAnchor.TopCenter;
        highscoreLabel.Text = "High Scores";
        area.AddSubview( highscoreLabel );
        
        LabelView animalHeader = new LabelView();
        animalHeader.Frame = new Rect(30, 220, 52, 0);
        animalHeader.Font = GUIFont.Load("font.helvetica_naked_32pt");
        animalHeader.TextColor = ColorAux.ColorFromHex(0x3D1605);
        animalHeader.TextAnchor = GUIAnchor.TopCenter;
        animalHeader.Text = "Animal";
        area.AddSubview( animalHeader );
        
        LabelView badgeHeader = new LabelView();
        badgeHeader.Frame = new Rect(80, 220, 52, 0);
        badgeHeader.Font = GUIFont.Load("font.helvetica_naked_32pt");
        badgeHeader.TextColor = ColorAux.ColorFromHex(0x3D1605);
        badgeHeader.TextAnchor = GUIAnchor.TopCenter;
        badgeHeader.Text = "Badge";
        area.AddSubview( badgeHeader );

        LabelView lvlHeader = new LabelView();
        lvlHeader.Frame = new Rect(141, 220, 32, 0);
        lvlHeader.Font = GUIFont.Load("font.helvetica_naked_32pt");
        lvlHeader.TextColor = ColorAux.ColorFromHex(0x3D1605);
        lvlHeader.TextAnchor = GUIAnchor.TopCenter;
        lvlHeader.Text = "Level";
        area.AddSubview( lvlHeader );

        LabelView scoreHeader = new LabelView();
        scoreHeader.Frame = new Rect(183, 220, 86, 0);
        scoreHeader.Font = GUIFont.Load("font.helvetica_naked_32pt");
        scoreHeader.TextColor = ColorAux.ColorFromHex(0x3D1605);
        scoreHeader.TextAnchor = GUIAnchor.TopCenter;
        scoreHeader.Text = "Score";
        area.AddSubview( scoreHeader );
        
        // Each of the first NUM_RECORDS high-score slots gets a row 35 units apart (y = 235, 270,
        // 305, 340, 375); highScores must hold at least that many entries.
        for ( int i=0; i<NUM_RECORDS; ++i ) {
            y = 235 + i*35;
            
            HighScoreModel rec = FTModel.Player.highScores[i];
            // An empty slot draws nothing but keeps its row position, so a gap is left and the row
            // numbers below keep their slot index.
            if ( rec == null ) {
                continue;
            }
            
            LabelView index = new LabelView();
            index.Frame = new Rect(26,y,15,0);
            index.Font = GUIFont.Load("font.floraless_naked_40pt");
            index.TextColor = ColorAux.ColorFromHex(0x3D1605);
            index.TextAnchor = GUIAnchor.TopLeft;
            // Row numbers are 1-based, from the slot index.
            index.Text = (i+1) + ".";
            area.AddSubview( index );
            
            // animal
            AnimalView newAnimal = new AnimalView(rec.m_animal, new Rect(46,y,16,16));
            newAnimal.Scale = new Vector2( 0.75f, 0.75f );
            newAnimal.ChangeAnim(Anim.IDLE_LOOP);
            area.AddSubview(newAnimal);

            // Registered so Update keeps the idle loop playing.
            m_animal_list.Add( newAnimal );
            
            // badge
            ImageView badge = new ImageView();
            // The badge, level and score columns sit 4 units above the row's y to line up with the
            // larger 64pt font.
            badge.Origin = new Vector2(95,y-4);
            badge.Scale = new Vector2( 0.5f, 0.5f );
            badge.PivotAnchor = GUIAnchor.TopLeft;
            badge.Image = GUIImage.Load( BadgeModel.GetIconName(rec.m_badge) );
            area.AddSubview( badge );

            // level
            LabelView lvl = new LabelView();
            lvl.Frame = new Rect(141, y-4, 32, 0);
            lvl.Font = GUIFont.Load("font.floraless_naked_64pt");
            lvl.TextColor = ColorAux.ColorFromHex(0x3D1605);
            lvl.TextAnchor = GUIAnchor.TopCenter;
            lvl.Text = Util.GetCommadScore(rec.m_level);
            area.AddSubview( lvl );
                    
            // score
            LabelView score = new LabelView();
            score.Frame = new Rect(183, y-4, 86, 0);
            score.Font = GUIFont.Load("font.floraless_naked_64pt");
            score.TextColor = ColorAux.ColorFromHex(0x3D1605);
            score.TextAnchor = GUIAnchor.TopCenter;
            score.Text = Util.GetCommadScore(rec.m_score);
            area.AddSubview( score );
        }
        
        background.AddSubview( area );
        // The player page is stored under PAGE_PLAYER so DisplayPage can toggle it.
        m_page_list[PAGE_PLAYER] = area;
        
        // clean area for unlock page
        x = 0;
        y = 0;
        // The unlocks page is a clipped box at (18,127) sized 260x277, holding a scroll view whose
        // content grows downward as y advances.
        area = new GUIView();
        GUIView clip = area;
        clip.Frame = new Rect(18,127,260,277);
        
        ScrollView scroll = new ScrollView();
        scroll.Frame = new Rect(5,0,255,277);
        scroll.ClipSubviews = true;
        
        // zones heading
        y += 5;
        metadata = GUIViewFactory.CreateTabMenuHeading("Zones", x, y);
        scroll.AddSubview( metadata );
        
        // Zones are walked by their integer index cast to ZoneType, so ZoneType values must run
        // 0..NumTypes()-1.
        for ( int zone=0; zone<ZoneModel.NumTypes(); ++zone ) {
            ZoneType zoneType = (ZoneType)zone;
            AnimalType[] animals = ZoneModel.AnimalTypesForZone( zoneType );
            
            // Each zone block is: top background, title 7 below it, puzzle view 26 lower, piece
            // count 132 lower, then the animal list only for unlocked zones.
            y += 30;
            
            // bg top
            ImageView zoneImage = new ImageView();
            zoneImage.Origin = new Vector2( 0, y );
            zoneImage.Image = GUIImage.Load("image.unlocks_zone_bg_top");
            scroll.AddSubview( zoneImage );
            
            // zone title
            y += 7;
            LabelView zoneLabel = new LabelView();
            zoneLabel.Frame = new Rect(0, y, zoneImage.Width, 0);
            zoneLabel.Font = GUIFont.Load("font.floraless_stroked_64pt");
            zoneLabel.TextAnchor = GUIAnchor.TopCenter;
            zoneLabel.TextColor = ColorAux.ColorFromHex(0xFDDE9C);
            zoneLabel.Text = ZoneModel.GetTitleForZone( zoneType );
            scroll.AddSubview( zoneLabel );
            
            y += 26;
            
            // add rescued pieces
            ZonePuzzleView zonePuzzle = new ZonePuzzleView(zoneType,
                FTModel.Player.level,
                false);
            zonePuzzle.View.Origin = new Vector2( 35, y );
            scroll.AddSubview( zonePuzzle.View );
            
            y += 132;
            
            // add puzzle progress count
            LabelView pieceLabel = new LabelView();
            pieceLabel.Frame = new Rect(0, y, 240, 0);
            pieceLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
            pieceLabel.TextAnchor = GUIAnchor.TopCenter;
            pieceLabel.TextColor = ColorAux.ColorFromHex(0xFDDE9C);
            // Shows the player's piece count against a fixed total of ten, e.g. "3 / 10 Pieces".
            pieceLabel.Text = FTModel.Player.NumPiecesForZone(zoneType) + " / " + 10 + " Pieces";
            scroll.AddSubview( pieceLabel );
            
            // A locked zone stops after its piece count: no bottom background and no animal rows,
            // and y stays at the piece-count line for the next zone's 30-unit step.
            if ( !FTModel.Player.IsUnlocked(zoneType) ) {
                continue;
            }
            
            y += 18;
            
            // bg bottom
            zoneImage = new ImageView();
            zoneImage.Origin = new Vector2( 0, y );
            zoneImage.Image = GUIImage.Load("image.unlocks_zone_bg_bottom");
            scroll.AddSubview( zoneImage );
            
            // The 2-unit step back pulls the first animal row up onto the bottom background.
            y -= 2;
            
            for ( int i=0; i<animals.Length; ++i ) {
                AnimalType animal = animals[i];
                // The flat fed-count array is read zone-major with a stride of this zone's animal
                // count; for zone 2 with 4 animals, animal 1 reads index 9.
                int feedCount = FTModel.Player.animalsFed[i + zone * animals.Length];
                
                // Unlocked animals show title, description and fed count; locked ones show a
                // darkened sprite, a lock and a hint. Both branches advance y by 39 in total
                // (3+3+20+13 and 3+3+33), so rows stay evenly spaced.
                if ( FTModel.Player.IsUnlocked(animal) ) {
                    y += 3;
                    AnimalView animalView = new AnimalView(animal,
                        new Rect(6,y,32,32));
                    animalView.ChangeAnim(Anim.IDLE_LOOP);
                    scroll.AddSubview(animalView);

                    m_animal_list.Add( animalView );
                    
                    y += 3;
                    LabelView textView = new LabelView();
                    textView.Frame = new Rect(50, y, 178, 20);
                    textView.Font = GUIFont.Load("font.helvetica_naked_32pt");
                    textView.TextAnchor = GUIAnchor.TopLeft;
                    textView.TextColor = ColorAux.ColorFromHex(0x513421);
                    textView.Text = AnimalModel.GetTitle(animal) + ": " +
                        AnimalModel.GetDescription(animal);
                    textView.WordWrap = true;
                    scroll.AddSubview(textView);

                    y += 20;
                    textView = new LabelView();
                    textView.Frame = new Rect(50, y, 178, 0);
                    textView.Font = GUIFont.Load("font.helvetica_naked_32pt");
                    textView.TextAnchor = GUIAnchor.TopRight;
                    textView.TextColor = ColorAux.ColorFromHex(0x715441);
                    textView.Text = "Fed " + Util.GetCommadScore(feedCount);
                    scroll.AddSubview(textView);
                    
                    y += 13;
                }
                else {
                    y += 3;
                    AnimalView animalView = new AnimalView(animal,
                        new Rect(6,y,32,32));
                    animalView.ChangeAnim(Anim.IDLE_LOOP);
                    // A black tint at half alpha draws the locked animal as a silhouette under the
                    // lock icon.
                    animalView.Tint = Color.black;
                    animalView.Alpha = 0.5f;
                    scroll.AddSubview( animalView );

                    m_animal_list.Add( animalView );
                    
                    ImageView lockView = new ImageView();
                    lockView.Origin = new Vector2(12,y+3);
                    lockView.Image = GUIImage.Load("lock");
                    scroll.AddSubview(lockView);
                    
                    y += 3;
                    LabelView textView = new LabelView();
                    textView.Frame = new Rect(50, y, 178, 20);
                    textView.Font = GUIFont.Load("font.helvetica_naked_32pt");
                    textView.TextAnchor = GUIAnchor.TopLeft;
                    textView.TextColor = ColorAux.ColorFromHex(0x513421);
                    textView.Text = "Level up to rescue this animal!";
                    textView.WordWrap = true;
                    scroll.AddSubview(textView);
                    
                    y += 33;
                 }
            }
        }
        
        // Powerups are listed in two passes, unlocked first and then locked, each strip 50 units
        // tall, so all available items come before the locked ones regardless of type order.
        y += 35;
        metadata = GUIViewFactory.CreateTabMenuHeading("Powerups", x, y);
        scroll.AddSubview( metadata );

        y += 30;
        // powerups
        for ( int i=0; i<PowerupModel.NumTypes(); ++i ) {
            PowerupType type = (PowerupType)i;
            
            if ( !FTModel.Player.IsUnlocked(type) ) {
                continue;
            }
            
            // Use counts are indexed by the same integer as the powerup type.
            int useCount = FTModel.Player.powerupsUsed[i];

            ImageView bgImg = new ImageView();
            bgImg.Origin = new Vector2(0, y);
            bgImg.Image = GUIImage.Load("image.unlocks_strip_bg");
            scroll.AddSubview(bgImg);
            
            ImageView powerupImg = new ImageView();
            powerupImg.Origin = new Vector2(11, y+11);
            powerupImg.Image = GUIImage.Load(PowerupModel.GetIconName(type));
            scroll.AddSubview( powerupImg );
            
            LabelView powerupLabel = new LabelView();
            powerupLabel.Frame = new Rect(59, y+14, 165, 30);
            powerupLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
            powerupLabel.TextAnchor = GUIAnchor.TopLeft;
            powerupLabel.TextColor = ColorAux.ColorFromHex(0x513421);
            powerupLabel.Text = PowerupModel.GetTitle(type) + ": " +
                PowerupModel.GetDescription(type);
            powerupLabel.WordWrap = true;
            scroll.AddSubview( powerupLabel );
            
            powerupLabel = new LabelView();
            // The use count is right-aligned at y+34, under the description, which is allowed 30
            // units of wrapped height from y+14.
            powerupLabel.Frame = new Rect(54, y+24+10, 170, 0);
            powerupLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
            powerupLabel.TextAnchor = GUIAnchor.TopRight;
            powerupLabel.TextColor = ColorAux.ColorFromHex(0x715441);
            powerupLabel.Text = "Used " + Util.GetCommadScore(useCount);
            scroll.AddSubview( powerupLabel );
            
            y += 50;
        }
        
        // Second pass: only the locked powerups, shown as darkened icons with a lock and a hint
        // instead of a use count.
        for ( int i=0; i<PowerupModel.NumTypes(); ++i ) {
            PowerupType type = (PowerupType)i;
            
            if ( FTModel.Player.IsUnlocked(type) ) {
                continue;
            }

            ImageView bgImg = new ImageView();
            bgImg.Origin = new Vector2(0, y);
            bgImg.Image = GUIImage.Load("image.unlocks_strip_bg");
            scroll.AddSubview(bgImg);
            
            ImageView powerupImg = new ImageView();
            powerupImg.Origin = new Vector2(11, y+11);
            powerupImg.Image = GUIImage.Load(PowerupModel.GetIconName(type));
            powerupImg.Tint = Color.black;
            powerupImg.Alpha = 0.5f;
            scroll.AddSubview( powerupImg );
            
            ImageView lockView = new ImageView();
            lockView.Origin = new Vector2(17, y+14);
            lockView.Image = GUIImage.Load("lock");
            scroll.AddSubview(lockView);
            
            LabelView powerupLabel = new LabelView();
            powerupLabel.Frame = new Rect(59, y+14, 165, 30);
            powerupLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
            powerupLabel.TextAnchor = GUIAnchor.TopLeft;
            powerupLabel.TextColor = ColorAux.ColorFromHex(0x513421);
            powerupLabel.Text = "Level up to get access to this powerup!";
            powerupLabel.WordWrap = true;
            scroll.AddSubview( powerupLabel );
            
            y += 50;
        }
        
        y += 10;
        metadata = GUIViewFactory.CreateTabMenuHeading("Badges", x, y);
        scroll.AddSubview( metadata );
        
        // Badges repeat the powerup layout: unlocked badges with use counts first, then locked
        // ones, 50 units per strip.
        y += 30;
        // badges
        for ( int i=0; i<BadgeModel.NumTypes(); ++i ) {
            BadgeType type = (BadgeType)i;
            
            if ( FTModel.Player.IsUnlocked(type) ) {
                int useCount = FTModel.Player.badgesUsed[(int)type];

                ImageView bgImg = new ImageView();
                bgImg.Origin = new Vector2(0, y);
                bgImg.Image = GUIImage.Load("image.unlocks_strip_bg");
                scroll.AddSubview(bgImg);

                ImageView badgeImg = new ImageView();
                // Badge icons get an explicit 32x32 frame, unlike the powerup icons which are
                // placed by origin only.
                badgeImg.Frame = new Rect(11, y+11, 32, 32);
                badgeImg.Image = GUIImage.Load(BadgeModel.GetIconName(type));
                scroll.AddSubview( badgeImg );

                LabelView badgeLabel = new LabelView();
                badgeLabel.Frame = new Rect(59, y+14, 165, 30);
                badgeLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
                badgeLabel.TextAnchor = GUIAnchor.TopLeft;
                badgeLabel.TextColor = ColorAux.ColorFromHex(0x513421);
                badgeLabel.Text = BadgeModel.GetBadgeTitle(type) + ": " +
                    BadgeModel.GetDescription(type);
                badgeLabel.WordWrap = true;
                scroll.AddSubview( badgeLabel );

                badgeLabel = new LabelView();
                badgeLabel.Frame = new Rect(54, y+24+10, 170, 0);
                badgeLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
                badgeLabel.TextAnchor = GUIAnchor.TopRight;
                badgeLabel.TextColor = ColorAux.ColorFromHex(0x715441);
                badgeLabel.Text = "Used " + Util.GetCommadScore(useCount);
                scroll.AddSubview( badgeLabel );

                y += 50;
            }
        }
        
        for ( int i=0; i<BadgeModel.NumTypes(); ++i ) {
            BadgeType type = (BadgeType)i;
            
            if ( FTModel.Player.IsUnlocked(type) ) {
                continue;
            }

            ImageView bgImg = new ImageView();
            bgImg.Origin = new Vector2(0, y);
            bgImg.Image = GUIImage.Load("image.unlocks_strip_bg");
            scroll.AddSubview(bgImg);
            
            ImageView badgeImg = new ImageView();
            badgeImg.Frame = new Rect(11, y+11, 32, 32);
            badgeImg.Image = GUIImage.Load(BadgeModel.GetIconName(type));
            badgeImg.Tint = Color.black;
            badgeImg.Alpha = 0.5f;
            scroll.AddSubview( badgeImg );
            
            ImageView lockView = new ImageView();
            lockView.Origin = new Vector2(17, y+14);
            lockView.Image = GUIImage.Load("lock");
            scroll.AddSubview(lockView);
            
            LabelView badgeLabel = new LabelView();
            badgeLabel.Frame = new Rect(59, y+14, 165, 30);
            badgeLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
            badgeLabel.TextAnchor = GUIAnchor.TopLeft;
            badgeLabel.TextColor = ColorAux.ColorFromHex(0x513421);
            badgeLabel.Text = "Level up to get access to this badge!";
            badgeLabel.WordWrap = true;
            scroll.AddSubview( badgeLabel );
            
            y += 50;
        }
        
        // The scroll view is added first and the clip-top and clip-bottom images after it, so the
        // edge images sit above the scrolling content at y 0 and 274.
        area.AddSubview( scroll );
        
        ImageView imgView = new ImageView();
        imgView.Origin = new Vector2(0, 0);
        imgView.Image = GUIImage.Load("image.tab_menu_clip_top");
        area.AddSubview( imgView );

        imgView = new ImageView();
        imgView.Origin = new Vector2(0, 274);
        imgView.Image = GUIImage.Load("image.tab_menu_clip_bottom");
        area.AddSubview( imgView );
        
        background.AddSubview( area );
        // The unlocks page is stored under PAGE_UNLOCKS; the goals page below reuses the same clip
        // and scroll geometry.
        m_page_list[PAGE_UNLOCKS] = area;
        
        x = 0;
        y = 0;
        area = new GUIView();
        clip = area;
        clip.Frame = new Rect(18,127,260,277);
        
        scroll = new ScrollView();
        scroll.Frame = new Rect(5,0,255,277);
        scroll.ClipSubviews = true;
        
        // achievement heading
        y += 5;
        metadata = GUIViewFactory.CreateTabMenuHeading("Goals", x, y);
        scroll.AddSubview( metadata );
        // Goal strips begin 29 units below the heading and are spaced 60 apart.
        y += 29;

        for ( int i=0; i<GoalModel.NumGoals(); ++i ) {
            
            // Only completed goals are listed, and the goal at index 208 is skipped as well; goal
            // ids are walked as integers cast to GoalID.
            if ( !FTModel.Player.IsGoalCompleted( (GoalID)i ) || i == 208 ) {
                continue;
            }
            
            Goal goal = GoalModel.GetGoalFromID( (GoalID)i );

            ImageView bgImg = new ImageView();
            bgImg.Origin = new Vector2(0, y);
            bgImg.Image = GUIImage.Load("image.tab_menu_strip_bg");
            scroll.AddSubview(bgImg);

            // goal icon
            ImageView goalIcon = new ImageView();
            goalIcon.Image = GUIImage.Load(goal.icon);
            // The icon is centred on the point (29, y+35) using its image size; a 40x30 icon lands
            // at x 9 and y+20.
            goalIcon.Origin = new Vector2((int)(29-goalIcon.Image.Width/2), y+(int)(35-goalIcon.Image.Height/2));
            scroll.AddSubview( goalIcon );

            // goal points
            LabelView goalPoints = new LabelView();
            goalPoints.Frame = new Rect(0, y+1, 235, 0);
            goalPoints.Font = GUIFont.Load("font.floraless_naked_40pt");
            goalPoints.TextAnchor = GUIAnchor.TopRight;
            goalPoints.TextColor = ColorAux.ColorFromHex(0xE5D8BB);
            // Points are drawn right-aligned to x 235 on the strip's top line with a "PTS" suffix,
            // e.g. "1,500PTS" if GetCommadScore groups thousands with commas.
            goalPoints.Text = Util.GetCommadScore( goal.points ) + "PTS";
            scroll.AddSubview( goalPoints );

            // goal decription
            LabelView goalDescription = new LabelView();
            goalDescription.Frame = new Rect(60, y+20, 165, 30);
            goalDescription.Font = GUIFont.Load("font.helvetica_naked_32pt");
            goalDescription.TextAnchor = GUIAnchor.TopLeft;
            goalDescription.TextColor = ColorAux.ColorFromHex(0x4B2615);
            goalDescription.Text = goal.description;
            goalDescription.WordWrap = true;
            scroll.AddSubview( goalDescription );
            
            y += 60;
        }
        
        area.AddSubview( scroll );
        
        imgView = new ImageView();
        imgView.Origin = new Vector2(0, 0);
        imgView.Image = GUIImage.Load("image.tab_menu_clip_top");
        area.AddSubview( imgView );

        imgView = new ImageView();
        imgView.Origin = new Vector2(0, 274);
        imgView.Image = GUIImage.Load("image.tab_menu_clip_bottom");
        area.AddSubview( imgView );
        
        background.AddSubview( area );
        m_page_list[PAGE_MEDALS] = area;

        // The panel is attached to the root only after all three pages exist, so every slot in
        // both page arrays is filled before the FSM first calls DisplayPage.
        m_root.AddSubview( background );

        // The enter handler is set before the first state, so assigning STATE_INTRO runs the intro
        // setup during construction.
        m_fsm = new FSM();
        m_fsm.EnterStateDelegate = FSM_Enter;
        m_fsm.State = STATE_INTRO;
    }

    /// <summary>
    /// Advances the animation of every animal sprite on every page, visible or hidden; the owner
    /// must call it each frame for the sprites to move.
    /// </summary>
    public void Update()
    {
        foreach ( AnimalView animal in m_animal_list ) {
            animal.UpdateAnim();
        }
    }
    
    /// <summary>
    /// Runs on each state entry; the tab handlers also assign STATE_IDLE while already in it, and
    /// that assignment is how a new page is meant to reach DisplayPage through the STATE_IDLE case.
    /// </summary>
    void FSM_Enter( int state )
    {
        switch ( state )
        {
            case STATE_INTRO:
                Audio.PlaySound( SFX.MENU_SLIDE_IN );
                // The menu always opens on the player page, whatever tab was last shown.
                m_page_id = PAGE_PLAYER;
                DisplayPage( m_page_id );
                // MoveTo captures the root's resting origin before the lines after the tween setup
                // push it off-screen to the left and tilt it, so the 0.6 s linear slide ends back
                // at the resting position with no rotation.
                m_root.Tweener
                .Using( new Interpolation.Delegate(Interpolation.linear) )
                .ForDuration(0.6f)
                .MoveTo(m_root.Origin)
                .RotateTo(0.0f)
                .Tween( Tweener_IntroAnimationComplete );
                // The root is placed two widths left of zero and tilted -0.7 after the target has
                // been taken.
                m_root.X = -m_root.Width*2;
                m_root.Angle = -0.7f;
                break;
            case STATE_IDLE:
                DisplayPage( m_page_id );
                break;
            case STATE_OUTRO:
                Audio.PlaySound( SFX.MENU_SLIDE_OUT );
                // Slides the root past the right edge of the screen (screen width plus its own
                // width) while tilting to 0.7, over the same 0.6 s.
                m_root.Tweener
                .Using( new Interpolation.Delegate(Interpolation.linear) )
                .ForDuration(0.6f)
                .MoveX( Const.SCREEN_W+m_root.Width)
                .RotateTo(0.7f)
                .Tween( Tweener_OutroAnimationComplete );
                break;
            case STATE_COMPLETE:
                // The owner is notified once, on entering COMPLETE; with no delegate set the menu
                // just stays in that state.
                if ( m_delegate_closed != null ) {
                    m_delegate_closed();
                }
                break;
        }
    }
    
    /// <summary>
    /// Tab presses are ignored outside STATE_IDLE, so tapping during the slide-in or slide-out
    /// changes nothing.
    /// </summary>
    void ButtonView_PlayerPressed( ButtonView button )
    {
        if ( m_fsm.State == STATE_IDLE ) {
            m_page_id = PAGE_PLAYER;
            m_fsm.State = STATE_IDLE;
        }
    }

    void ButtonUnlocksPressed( ButtonView button )
    {
        if ( m_fsm.State == STATE_IDLE ) {
            m_page_id = PAGE_UNLOCKS;
            m_fsm.State = STATE_IDLE;
        }
    }
    
    void ButtonMedalsPressed( ButtonView medals )
    {
        if ( m_fsm.State == STATE_IDLE ) {
            m_page_id = PAGE_MEDALS;
            m_fsm.State = STATE_IDLE;
        }
    }
    
    /// <summary>
    /// Shared by the Close button and the full-screen root; the IDLE check stops a second press
    /// from restarting the slide-out.
    /// </summary>
    void ButtonClosePressed( ButtonView button )
    {
        if ( m_fsm.State == STATE_IDLE ) {
            m_fsm.State = STATE_OUTRO;
        }
    }
    
    /// <summary>
    /// The state check keeps a late tween callback from moving the FSM if it has already left
    /// INTRO.
    /// </summary>
    void Tweener_IntroAnimationComplete( Tweenable obj )
    {
        if ( m_fsm.State == STATE_INTRO ) {
            m_fsm.State = STATE_IDLE;
        }
    }
    
    /// <summary>
    /// Only a finished slide-out moves OUTRO to COMPLETE, which fires the closed delegate.
    /// </summary>
    void Tweener_OutroAnimationComplete( Tweenable obj )
    {
        if ( m_fsm.State == STATE_OUTRO ) {
            m_fsm.State = STATE_COMPLETE;
        }
    }

    /// <summary>
    /// Shows exactly one page and its active-tab overlay and hides the other two; page_id must be
    /// 0..NUM_PAGES-1, and an id out of range hides every page.
    /// </summary>
    void DisplayPage( int page_id )
    {
        for ( int i=0; i<NUM_PAGES; ++i ) {
            if ( page_id == i ) {
                m_page_list[i].Hidden = false;
                m_image_tab_list[i].Hidden = false;
            }
            else {
                m_page_list[i].Hidden = true;
                m_image_tab_list[i].Hidden = true;
            }
        }
    }
    
    /// <summary>
    /// Builds one stat row as two labels sharing the same 171-wide frame: the key anchored left and
    /// the value anchored right, so values line up on the right edge while keys line up on the
    /// left.
    /// </summary>
    static GUIView CreatePlayerDataRecord(float x, float y, string key, string val)
    {
        GUIView record = new GUIView();
        record.Origin = new Vector2(x,y);

        LabelView keyLabel = new LabelView();
        keyLabel.Frame = new Rect(0,0,171,0);
        keyLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
        keyLabel.TextColor = ColorAux.ColorFromHex(0xFFE0B3);
        keyLabel.TextAnchor = GUIAnchor.TopLeft;
        keyLabel.Text = key;
        record.AddSubview( keyLabel );
        
        keyLabel = new LabelView();
        keyLabel.Frame = new Rect(0,0,171,0);
        keyLabel.Font = GUIFont.Load("font.helvetica_naked_32pt");
        keyLabel.TextColor = ColorAux.ColorFromHex(0xFFE0B3);
        keyLabel.TextAnchor = GUIAnchor.TopRight;
        keyLabel.Text = val;
        record.AddSubview( keyLabel );
        
        return record;
    }
}
