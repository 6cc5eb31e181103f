using UnityEngine;


public class BadgePuzzleView : PuzzleView
{
	private BadgeType m_badge;
	
	
	public BadgePuzzleView(BadgeType badge, int level, bool animating) : base(level)
	{
		m_badge = badge;
		// Three pieces per badge; this must match TotalPuzzlePieces and the table columns.
		m_image_pieces = new ImageView[3];
		
		
		// create root view
		m_view_root = new GUIView();
		m_view_root.Frame = new Rect(0, 0, 142, 142); // fixed size for badge pieces
		
		m_image_background = new ImageView(); // empty image
		
		// create image pieces (depressed first)
		ImageView image;
		
		// Dark-tinted copies are added first, so they draw underneath. They are not stored in
		// m_image_pieces.
		for (int i = 0; i < 3; ++i)
		{
			image = new ImageView();
			// Rows are indexed by (int)badge, so the table order must follow BadgeType. Row 0 is
			// the "None" entry, all white at zero offset.
			image.Image = GUIImage.Load(PIECEDEF_IMAGES[(int)badge,i]);
			image.Tint = new Color(0.25f, 0.25f, 0.25f);
			// Need to add 2px to x&y pos to compensate for shadows on piece images.
			image.Origin = new Vector2((float)PIECEDEF_COORDS[(int)badge,i,0]+2, (float)PIECEDEF_COORDS[(int)badge,i,1]+2);
			m_view_root.AddSubview(image);
		}
		
		// Full-colour pieces are drawn on top at the same positions; only these are tracked as
		// pieces.
		for (int i = 0; i < 3; ++i)
		{
			image = new ImageView();
			image.Image = GUIImage.Load(PIECEDEF_IMAGES[(int)badge,i]);
			// Need to add 2px to x&y pos to compensate for shadows on piece images.
			image.Origin = new Vector2((float)PIECEDEF_COORDS[(int)badge,i,0]+2, (float)PIECEDEF_COORDS[(int)badge,i,1]+2);
			m_view_root.AddSubview(image);
			
			m_image_pieces[i] = image;
		}
		
		
		// create foreground image placeholder
		m_image_foreground = null;
		
		
		// create lock image
		image = new ImageView();
		image.Image = GUIImage.Load("lock");
		image.CenterOn(m_view_root);
		m_view_root.AddSubview(image);
		m_image_lock = image;
		m_image_lock.Name = "lock";
		
		
		// Runs after the pieces and lock exist, since the base class works on them.
		InitializeState(animating);
	}
	
	
	
	protected override int GetNumPiecesForLevel(int level)
	{
		return UnlockModel.GetNumBadgePiecesForLevel(m_badge, level);
	}
	protected override int TotalPuzzlePieces()
	{
		// Must match the piece array length and the three columns per table row.
		return 3;
	}
	
	
	
	#region PieceDefinitions
	static object[,,] PIECEDEF_COORDS = {
		// None
		{
			{  0f,  0f,  }, {  0f,  0f,  }, {  0f,  0f,  },
		},
		
		// Jokers
		{
			{ 28.5f,  6f,  }, {  9.5f, 47f, }, { 63f,   35.5f, },
		},
		
		// Finishers
		{
			{ 15f,  9f,  }, {  8.5f, 42.5f,  }, { 59f,  34f,},
		},
		
		// Golders
		{
			{ 40f,  13f,  }, {  7f, 56f,}, { 57.5f, 45f, },
		},
		
		// Clockers
		{
			{ 6f,  13f,  }, {  6f, 45f,  }, { 60f,   36f, },
		},
		
		// Alchemists
		{
			{28f,  10f,  }, { 16f, 58.5f,  }, { 62.5f,  36.5f, },
		},
		
		// Shapers
		{
			{ 7f,  9f ,  }, {  7f, 45f,  }, { 61f,  36f,}, 
		},
	};

	static string[,] PIECEDEF_IMAGES = {
		// None
		{
			"image.white",
			"image.white",
			"image.white",
		},
		
		// Jokers
		{
			"image.badge_joker1",
			"image.badge_joker2",
			"image.badge_joker3",
		},
		
		// Finishers
		{
			"image.badge_finisher1",
			"image.badge_finisher2",
			"image.badge_finisher3",
		},
		
		// Golders
		{
			"image.badge_golder1",
			"image.badge_golder2",
			"image.badge_golder3",
		},
		
		// Clockers
		{
			"image.badge_clocker1",
			"image.badge_clocker2",
			"image.badge_clocker3",
		},
		
		// Alchemists
		{
			"image.badge_alchemist1",
			"image.badge_alchemist2",
			"image.badge_alchemist3",
		},
		
		// Shapers
		{
			"image.badge_shaper1",
			"image.badge_shaper2",
			"image.badge_shaper3",
		},
	};
	#endregion
}
