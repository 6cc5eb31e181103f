/*
 * Builds a two-piece puzzle view for one animal. Each piece is drawn twice at the same spot: first
 * a dark-tinted copy as a backdrop, then a full-colour copy on top. A lock image is centred over
 * all of them. Piece images and offsets come from two static tables indexed by animal row and
 * piece number. The overrides below give the base class the level-based and total piece counts.
 */
using UnityEngine;


public class AnimalPuzzleView : PuzzleView
{
	private AnimalType m_animal;
	
	
	public AnimalPuzzleView(AnimalType animal, int level, bool animating) : base(level)
	{
		m_animal = animal;
		// The quotient picks the row of both tables below. They hold three rows, so it must come
		// out as 0, 1 or 2.
		int anml = (int)animal/5; // PARROT=0, FLAMINGO=1, RAM=2
		
		m_image_pieces = new ImageView[10]; // IG-198: Allow M_IMAGE_PIECES to handle 10 PIECES
		
		// create root view
		m_view_root = new GUIView();
		m_view_root.Frame = new Rect(0, 0, 142, 142); // fixed size for animal pieces
		
		m_image_background = new ImageView(); // empty image
		
		// create image pieces
		ImageView image;
		// Dark-tinted copies go in first so they sit beneath the full-colour pieces added by the
		// next loop.
		for (int i = 0; i < 2; ++i)
		{
			image = new ImageView();
			image.Image = GUIImage.Load(PIECEDEF_IMAGES[anml,i+0]);
			image.Tint = new Color(0.25f,0.25f,0.25f);
			image.Origin = new Vector2((float)PIECEDEF_COORDS[anml,i+0,0], (float)PIECEDEF_COORDS[anml,i+0,1]);
			m_view_root.AddSubview(image);
			
			m_image_pieces[i] = image;
		}
		for (int i = 0; i < 2; ++i)
		{
			image = new ImageView();
			image.Image = GUIImage.Load(PIECEDEF_IMAGES[anml,i+0]);
			image.Origin = new Vector2((float)PIECEDEF_COORDS[anml,i+0,0], (float)PIECEDEF_COORDS[anml,i+0,1]);
			m_view_root.AddSubview(image);
			
			m_image_pieces[i] = image;
		}
		
		
		// create foreground image placeholder
		m_image_foreground = null;
		
		
		// create lock image
		image = new ImageView();
		image.Image = GUIImage.Load("lock");
		// Added last so the lock draws above every piece.
		image.CenterOn(m_view_root);
		m_view_root.AddSubview(image);
		m_image_lock = image;
		m_image_lock.Name = "lock";
		
		
		// Runs last, once every piece and the lock are already in m_view_root.
		InitializeState(animating);
	}
	
	
	
	protected override int GetNumPiecesForLevel(int level)
	{
		return UnlockModel.GetNumAnimalPiecesForLevel(m_animal, level);
	}
	protected override int TotalPuzzlePieces()
	{
		return 2;
	}
	
	#region PieceDefinitions
	/// <summary>
	/// Rows follow the same animal order as PIECEDEF_IMAGES, and each entry is an x, y origin
	/// inside the 142 by 142 root.
	/// </summary>
	static object[,,] PIECEDEF_COORDS = {
		// Parrot
		{
			{15f,7f,}, {60f,17f,}, 
		},
		
		// Flamingo
		{
			{15f,7f,}, {65f,19f,},
		},
		
		// Ram
		{
			{1f,13f,}, {63f,21.5f,}, 
		},
		
	};
	
	
	


	static string[,] PIECEDEF_IMAGES = {
		// Parrot
		{
			"image.parrot1",
			"image.parrot2",
		},
		
		// Flamingo
		{
			"image.flamingo1",
			"image.flamingo2",
		},
		
		// Ram
		{
			"image.ram1",
			"image.ram2",
		},
		
	};
	#endregion
}
