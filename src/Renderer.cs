/*
 * Batches triangles into one immediate-mode GL draw that stays open across Begin calls until
 * Flush, which SetTexture triggers whenever the texture changes. Begin opens the first batch in
 * top-left-origin pixel space, scaled so the given frame fills the screen; later Begin calls only
 * update the color.
 */
using UnityEngine;

public class Renderer
{
	private Material m_material = new Material();
	private int m_pending_faces = 0;
	private Color m_color;
	private Texture m_texture;
	private int m_draw_count = 0;

	public void SetColor( Color c )
	{
		m_color = c;
	}

	public void SetTexture( Texture texture )
	{
		if( m_texture != texture ){
			this.Flush();
			m_texture = texture;
		}
	}

	public void Begin( float width, float height )
	{
		// The frame size only takes effect when a batch opens; calls made while a batch is open
		// ignore it.
		if( m_pending_faces == 0 ){
			m_material.mainTexture = m_texture;
			GL.PushMatrix();
			GL.LoadPixelMatrix(0,Screen.width,Screen.height,0);
			Matrix4x4 scale = Matrix4x4.identity;
			scale[0,0] = Screen.width/width;
			scale[1,1] = Screen.height/height;
			GL.MultMatrix( scale ); 
			m_material.SetPass(0);
			GL.Begin(GL.TRIANGLES);
			++m_pending_faces;
		}
		GL.Color(m_color);
	}

	public void BeginFace( int num_verticies )
	{
	}

	public void Vertex( float x, float y, float u, float v )
	{
		GL.TexCoord2( u,v );
		GL.Vertex3( x, y, 0.0f );
	}

	public void VertexColor( float x, float y, Color c )
	{
		GL.Color(c);
		GL.Vertex3( x, y, 0.0f );
	}

	public void End(){}

	public void Flush()
	{
		if( m_pending_faces != 0 ){
			m_pending_faces = 0;
			GL.End();
			GL.PopMatrix();
			// Clearing the texture makes the next SetTexture with any non-null texture count as a
			// change.
			m_texture = null;
			++m_draw_count;
		}
	}

	public void Report(bool output)
	{
		if( output ){
			string str = "RENDER RESULTS:\n";
			Debug.Log(str);
		}
		m_draw_count = 0;
	}
};
