/*
 * Builds a full-screen, scrollable error screen that lists each line of a message as its own label
 * over a dim black backdrop, and logs the message.
 */
using UnityEngine;

public class ErrorViewController
{
	private GUIView m_view_root;
	
	public ErrorViewController( string error_msg )
	{
		m_view_root = new GUIView( 0, 0, Const.SCREEN_W, Const.SCREEN_H );
		
		PrimitiveView bg = new PrimitiveView( m_view_root.Frame, Color.black );
		bg.Alpha = 0.9f;
		m_view_root.AddSubview( bg );
		
		
		ScrollView sv = new ScrollView();
		sv.Frame = new Rect( 0.0f, 0.0f, Const.SCREEN_W, Const.SCREEN_H );
		sv.ClipSubviews = true;

		float y = 0.0f;
		
		GUIFont font = GUIFont.Load( "font.helvetica_naked_32pt" );
		
		string[] newlines = error_msg.Split (new char[] {'\n'} );
		
		for ( int nl = 0; nl < newlines.Length ; nl ++ ) 
		{
			LabelView label = new LabelView();
			label.Frame = new Rect( 0, y, Const.SCREEN_W - 30, 0.0f );
			label.LineBreakMode = GUILineBreakMode.DavesSpecialExceptionSauce;
			label.Font  = GUIFont.Load( "font.helvetica_naked_32pt" );
			label.Text  = newlines[ nl];
			
			sv.AddSubview( label );

			// The row count from the wrapping helper sets the next label's top; a line wrapped
			// into 3 rows with a TileHeight of 32 moves y down by 96.
			string[] split = GUIStringDrawing.DavesSpecialExceptionSauce( font, newlines[ nl ], label.Width, label.Height ); 
			y += font.TileHeight * ( split.Length + 0 );
		}

		m_view_root.AddSubview( sv );
	
		Debug.Log( error_msg );
		
	}
	
	
	
	public GUIView View { get { return m_view_root; } }
}
