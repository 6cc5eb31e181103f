/*
 * Draws rectangles, triangles, images and text through a Renderer, mapping every vertex through
 * the current transform. The matrix, color and clip live in m_state, and Push and Pop save and
 * restore them on a fixed-size stack. DrawRect, DrawImage and both string methods go through
 * PopulateClippedRect, which either emits two triangles directly or, once a clip is set, runs four
 * half-plane passes of ClipAgainst over two scratch buffers and fans the result into triangles.
 * Each draw passes the frame size to Renderer.Begin, so coordinates are in frame units.
 */
using System;
using UnityEngine;

public class Graphics2D
{
	public struct GraphicsState
	{
		public AffineTransform matrix;
		public Color color;
		public bool has_clip;
		public Rect clip;
	}

	private const int CAPACITY_STACK = 20;
	private Renderer m_renderer;

	// Internal State
	private GraphicsState[] m_stack;
	private int m_stack_size;
	/// <summary>
	/// Live matrix, color and clip read by every draw call; Push copies it onto m_stack and Pop
	/// overwrites it from there.
	/// </summary>
	public GraphicsState m_state;
	private Vector2 m_frame;

	// Temporary State
	private Vector4[] m_tmp0;
	private Vector4[] m_tmp1;

	public Graphics2D(float width, float height, Renderer renderer)
	{
		m_renderer = renderer;
		m_frame = new Vector2(width, height);
		m_stack = new GraphicsState[CAPACITY_STACK];
		// Ping-pong buffers for ClipAgainst: clipping a convex quad by one half-plane adds at most
		// one vertex, so four passes grow it from 4 to at most 8, which these eight entries hold.
		m_tmp0 = new Vector4[8];
		m_tmp1 = new Vector4[8];
		m_state.matrix = AffineTransform.Identity();
		m_state.color = Color.white;
		// has_clip stays false here, so draws are unclipped until the first SetClip even though
		// clip already covers the frame.
		m_state.clip = new Rect(0, 0, width, height);
	}

	public float Width { get{ return m_frame.x; } }
	public float Height { get{ return m_frame.y; } }
	public Vector2 Frame { get{ return m_frame; } set{ m_frame=value; } }

	public void Push()
	{
		// Only 19 states can be saved; a Push at this depth logs an error and stores nothing.
		if( m_stack_size == CAPACITY_STACK-1 ){
			Debug.LogError("[Graphics2D.Push()] Stack overflow");
			return;
		}
		m_stack[m_stack_size].matrix = m_state.matrix;
		m_stack[m_stack_size].color  = m_state.color;
		m_stack[m_stack_size].clip   = m_state.clip;
		m_stack[m_stack_size].has_clip = m_state.has_clip;
		++m_stack_size;
	}

	public void Pop()
	{
		if( m_stack_size == 0 ){
			Debug.LogError("[Graphics2D.Pop()] Can't pop.  Mismatched push/pop?");
			return;
		}
		--m_stack_size;
		m_state.matrix = m_stack[m_stack_size].matrix;
		m_state.color  = m_stack[m_stack_size].color;
		m_state.clip   = m_stack[m_stack_size].clip;
		m_state.has_clip = m_stack[m_stack_size].has_clip;
	}

	public void Translate(Vector2 delta)
	{
		Translate( delta.x, delta.y );
	}

	public void Translate(float x, float y)
	{
		m_state.matrix.Translate(x,y);
	}

	public void Scale(float scale)
	{
		// Zero becomes Single.Epsilon so the matrix is never scaled by exactly zero.
		if( scale == 0.0f ){ scale = Single.Epsilon; }
		m_state.matrix.Scale(scale,scale);
	}

	public void Scale(float sx, float sy)
	{
		if( sx == 0.0f ){ sx = Single.Epsilon; }
		if( sy == 0.0f ){ sy = Single.Epsilon; }
		m_state.matrix.Scale(sx,sy);
	}

	public void Rotate(float radians)
	{
		m_state.matrix.Rotate(radians);
	}

	public void Shear(float shx, float shy)
	{
		m_state.matrix.Shear(shx, shy);
	}

	public void MultMatrix(ref AffineTransform rh)
	{
		m_state.matrix.Multiply(ref rh);
	}

	public Color Color{
		get{ return m_state.color; }
		set{ m_state.color = value; }
	}

	/// <summary>
	/// Copies only red, green and blue; the current alpha is kept.
	/// </summary>
	public void SetColor(Color c)
	{
		m_state.color.r = c.r;
		m_state.color.g = c.g;
		m_state.color.b = c.b;
	}

	/// <summary>
	/// Reads 0xRRGGBB and ignores the top byte: 0xFF8000 gives r=1, g=128/255≈0.502, b=0.
	/// </summary>
	public void SetColor(int rgb)
	{
		m_state.color.r = ((rgb>>16)&0xff)/255.0f;
		m_state.color.g = ((rgb>> 8)&0xff)/255.0f;
		m_state.color.b = ((rgb>> 0)&0xff)/255.0f;
	}

	public void SetColor(int r, int g, int b)
	{
		m_state.color.r = Mathf.Clamp01(r/(255.0f));
		m_state.color.g = Mathf.Clamp01(g/(255.0f));
		m_state.color.b = Mathf.Clamp01(b/(255.0f));
	}

	public void SetColor(float r, float g, float b)
	{
		m_state.color.r = r;
		m_state.color.g = g;
		m_state.color.b = b;
	}

	public void SetAlpha(int alpha)
	{
		m_state.color.a = Mathf.Clamp01(alpha/255.0f);
	}

	public void SetAlpha(float alpha)
	{
		m_state.color.a = Mathf.Clamp01(alpha);
	}

	public void MultColor(Color c)
	{
		m_state.color.r *= c.r;
		m_state.color.g *= c.g;
		m_state.color.b *= c.b;
	}

	public void MultAlpha(float alpha)
	{
		m_state.color.a = Mathf.Clamp01(m_state.color.a * alpha);
	}

	private float Min(float x, float y){ return x<y ? x : y; }
	private float Max(float x, float y){ return x>y ? x : y; }

	/// <summary>
	/// Maps two opposite corners of r through the matrix and intersects the axis-aligned rectangle
	/// they span with the current clip, so a clip only shrinks until Pop restores a wider one.
	/// Example: clip (0,0,100,100) and SetClip(50,50,100,100) under the identity give
	/// (50,50,50,50); disjoint rectangles give zero width or height.
	/// </summary>
	public void SetClip(Rect r)
	{
		Vector2 p0 = m_state.matrix.Transform(new Vector2(r.x,r.y));
		Vector2 p1 = m_state.matrix.Transform(new Vector2(r.x+r.width,r.y+r.height));
		Rect c0 = m_state.clip;
		Rect c1 = new Rect(p0.x, p0.y, p1.x-p0.x, p1.y-p0.y);
		float xMin = Max( c0.xMin, c1.xMin );
		float yMin = Max( c0.yMin, c1.yMin );
		float xMax = Min( c0.xMax, c1.xMax );
		float yMax = Min( c0.yMax, c1.yMax );
		float width  = xMax-xMin;
		float height = yMax-yMin;
		if( width < 0.0f ){ width = 0.0f; }
		if( height < 0.0f ){ height = 0.0f; }
		c1 = new Rect(xMin,yMin, width, height );
		m_state.clip = c1;
		m_state.has_clip = true;
	}

	public void SetClip(float x, float y, float width, float height)
	{
		Rect r = new Rect(x,y,width,height);
		SetClip(r);
	}

	public void DrawRect(Rect r)
	{
		DrawRect(r.x,r.y,r.width,r.height);
	}

	/// <summary>
	/// Emits the two triangles p0-p1-p3 and p3-p1-p2 with a separate color at each corner; the clip
	/// is not applied.
	/// </summary>
	public void DrawShadedRect(Rect r, Color top_left, Color top_right, Color bot_left, Color bot_right)
	{
		Vector2 p0 = m_state.matrix.Transform(new Vector2(r.x,r.y));
		Vector2 p1 = m_state.matrix.Transform(new Vector2(r.x+r.width,r.y));
		Vector2 p2 = m_state.matrix.Transform(new Vector2(r.x+r.width,r.y+r.height));
		Vector2 p3 = m_state.matrix.Transform(new Vector2(r.x,r.y+r.height));

		m_renderer.SetTexture(null);
		m_renderer.Begin(m_frame.x,m_frame.y);
		m_renderer.BeginFace(0x06);
		m_renderer.VertexColor(p0.x,p0.y,top_left);
		m_renderer.VertexColor(p1.x,p1.y,top_right);
		m_renderer.VertexColor(p3.x,p3.y,bot_left);

		m_renderer.VertexColor(p3.x,p3.y,bot_left);
		m_renderer.VertexColor(p1.x,p1.y,top_right);
		m_renderer.VertexColor(p2.x,p2.y,bot_right);
	}

	/**
	** a; solution set, all verticies that are in counter clockwise order.
	** b; output buffer for even verticies generated by clipping comparison.
	*/
	private int ClipAgainst(Vector4[] a, int a_count, Vector4[] b, Vector2 pos, Vector2 ray)
	{
		// Clips the closed polygon a[0..a_count) to the half-plane where the cross product of
		// (p-pos) and ray is at most zero, writes the kept polygon into b and returns its vertex
		// count. Each edge i to j adds j when j is kept and adds the crossing point when the edge
		// changes side; points exactly on the line count as kept.
		int b_count = 0;
		for( int i = 0; i< a_count; ++i){
			int j = i+1;
			if( j == a_count ){ j = 0; }
			float ax = a[i].x-pos.x;
			float ay = a[i].y-pos.y;
			float bx = a[j].x-pos.x;
			float by = a[j].y-pos.y;
			// true means that this point is contained (to the left of the ray)
			bool a_contained = (ax*ray.y - ay*ray.x) <= 0;
			bool b_contained = (bx*ray.y - by*ray.x) <= 0;
			if( !a_contained && b_contained ){
				// Add two points, the edge point, and the destination point if it is contained
				// Modify "a" to account for intersection with plane
				// p1 + (p0 - p1) * ((n*p1 + d)/(V*(p1-p0))
				Vector2 diff_ap0 = new Vector2(a[i].x-pos.x,a[i].y-pos.y);
				Vector2 diff_10  = new Vector2(a[i].x-a[j].x,a[i].y-a[j].y);
				// The endpoints lie on opposite sides here, so the edge cannot be parallel to the
				// line and the divisor is nonzero.
				float divisor = (ray.x*diff_10.y - diff_10.x*ray.y);
				// t is the fraction along a[i] to a[j] where the edge meets the line; for ray
				// (1,0) it reduces to (a[i].y-pos.y)/(a[i].y-a[j].y), so a[i].y=-10, a[j].y=30 and
				// pos.y=0 give t=0.25 and y=0.
				float lerp = (-ray.y*diff_ap0.x + ray.x*diff_ap0.y)/divisor;
				// Lerping the whole Vector4 carries u and v to the cut point along with x and y.
				b[b_count] = Vector4.Lerp(a[i],a[j],lerp);
				++b_count;
				b[b_count] = a[j];
				++b_count;
			} else if( a_contained && b_contained ){
				// Add contained end point
				b[b_count] = a[j];
				++b_count;
			} else if( a_contained && !b_contained ){
				// Add contained end point
				// Modify "a" to account for intersection with plane
				// p1 + (p0 - p1) * ((n*p1 + d)/(V*(p1-p0))
				Vector2 diff_ap0 = new Vector2(a[i].x-pos.x,a[i].y-pos.y);
				Vector2 diff_10  = new Vector2(a[i].x-a[j].x,a[i].y-a[j].y);
				float divisor = (ray.x*diff_10.y - diff_10.x*ray.y);
				float lerp = (-ray.y*diff_ap0.x + ray.x*diff_ap0.y)/divisor;
				b[b_count] = Vector4.Lerp(a[i],a[j],lerp);
				++b_count;
			}
		}
		return b_count;
	}

	/// <summary>
	/// Vertices are packed as (x, y, u, v), with p0 and p1 taking v1 and p2 and p3 taking v0. With
	/// no clip it emits the two triangles p0-p1-p3 and p3-p1-p2.
	/// </summary>
	private void PopulateClippedRect(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float u0, float v0, float u1, float v1)
	{
		if( m_state.has_clip ){
			Rect clip = m_state.clip;
			Vector4 v0_ = new Vector4(p0.x,p0.y,u0,v1);
			Vector4 v1_ = new Vector4(p1.x,p1.y,u1,v1);
			Vector4 v2_ = new Vector4(p2.x,p2.y,u1,v0);
			Vector4 v3_ = new Vector4(p3.x,p3.y,u0,v0);
			int a = 4, b = 0;
			Vector4[] from = m_tmp0, to = m_tmp1;
			int i;
			
			// Left
			from[0] = v0_;
			from[1] = v1_;
			from[2] = v2_;
			from[3] = v3_;
			// The four passes keep y ≥ clip.y, then y ≤ clip.yMax, then x ≤ clip.xMax, then x ≥
			// clip.x, alternating m_tmp0 and m_tmp1 so the final polygon lands in m_tmp0.
			b = ClipAgainst(from,a,to,new Vector2(clip.x,clip.y),new Vector2(1,0) );

			// Right
			from = m_tmp1;
			to = m_tmp0;
			a = ClipAgainst(from,b,to,new Vector2(clip.x+clip.width,clip.y+clip.height),new Vector2(-1,0) );
			
			// Bot
			to = m_tmp1;
			from = m_tmp0;
			b = ClipAgainst(from,a,to,new Vector2(clip.x+clip.width,clip.y),new Vector2(0,1) );
			
			// Top
			from = m_tmp1;
			to = m_tmp0;
			a = ClipAgainst(from,b,to,new Vector2(clip.x,clip.y+clip.height),new Vector2(0,-1) );

			// Fans the convex result from vertex 0 into a-2 triangles; two or fewer vertices means
			// the rect lies fully outside the clip and nothing is drawn.
			if( a > 2 ){
				m_renderer.BeginFace((a-2)*3);
				for( i = 0; i<a-2; ++i ){
					m_renderer.Vertex( m_tmp0[0].x,     m_tmp0[0].y,     m_tmp0[0].z, m_tmp0[0].w);
					m_renderer.Vertex( m_tmp0[i+1].x,   m_tmp0[i+1].y,   m_tmp0[i+1].z, m_tmp0[i+1].w);
					m_renderer.Vertex( m_tmp0[i+2].x,   m_tmp0[i+2].y,   m_tmp0[i+2].z, m_tmp0[i+2].w);
				}
			}
		} else {
			m_renderer.BeginFace(0x06);
			m_renderer.Vertex(p0.x,p0.y,u0,v1);
			m_renderer.Vertex(p1.x,p1.y,u1,v1);
			m_renderer.Vertex(p3.x,p3.y,u0,v0);

			m_renderer.Vertex(p3.x,p3.y,u0,v0);
			m_renderer.Vertex(p1.x,p1.y,u1,v1);
			m_renderer.Vertex(p2.x,p2.y,u1,v0);
		}
	}

	public void DrawRect(float dx, float dy, float w, float h)
	{
		Vector2 p0 = m_state.matrix.Transform(new Vector2(dx,dy));
		Vector2 p1 = m_state.matrix.Transform(new Vector2(dx+w,dy));
		Vector2 p2 = m_state.matrix.Transform(new Vector2(dx+w,dy+h));
		Vector2 p3 = m_state.matrix.Transform(new Vector2(dx,dy+h));
		m_renderer.SetColor(m_state.color);
		m_renderer.SetTexture(null);
		m_renderer.Begin(m_frame.x,m_frame.y);
		PopulateClippedRect(p0,p1,p2,p3,0,0,0,0);
		m_renderer.End();
	}

	public void DrawLine(float x0, float y0, float x1, float y1)
	{
		throw new Exception("Not Yet Implemented");
	}

	public void DrawTriangle(Vector2 t0, Vector2 t1, Vector2 t2, Color c)
	{
		Vector2 p0 = m_state.matrix.Transform(t0);
		Vector2 p1 = m_state.matrix.Transform(t1);
		Vector2 p2 = m_state.matrix.Transform(t2);
		m_renderer.SetTexture(null);
		m_renderer.Begin(m_frame.x,m_frame.y);
		m_renderer.BeginFace(0x03);
		m_renderer.VertexColor(p0.x,p0.y,c);
		m_renderer.VertexColor(p1.x,p1.y,c);
		m_renderer.VertexColor(p2.x,p2.y,c);
	}

	public void DrawImage(GUIImage img)
	{
		DrawImage(img,0.0f,0.0f);
	}

	public void DrawImage(GUIImage img, Vector2 delta)
	{
		DrawImage(img,delta.x,delta.y);
	}

	public void DrawImage(GUIImage img, float x, float y)
	{
		DrawImage(img,x,y,img.Width,img.Height);
	}

	public void DrawImage(GUIImage img, Rect r)
	{
		DrawImage(img,r.x,r.y,r.width,r.height);
	}

	public void DrawImage(GUIImage img, float dx, float dy, float w, float h)
	{
		DrawImage(img,dx,dy,w,h,false,false);
	}

	/// <summary>
	/// Takes the UV range from the first two U and V texcoords of the image; flip_h swaps the U
	/// pair and flip_v the V pair, mirroring the picture without moving the rectangle.
	/// </summary>
	public void DrawImage(GUIImage img, float dx, float dy, float w, float h, bool flip_h, bool flip_v)
	{
		Vector2 p0 = m_state.matrix.Transform(new Vector2(dx,dy));
		Vector2 p1 = m_state.matrix.Transform(new Vector2(dx+w,dy));
		Vector2 p2 = m_state.matrix.Transform(new Vector2(dx+w,dy+h));
		Vector2 p3 = m_state.matrix.Transform(new Vector2(dx,dy+h));
		float[] us = img.UTexcoords;
		float[] vs = img.VTexcoords;
		float u0 = us[0];
		float u1 = us[1];
		float v0 = vs[0];
		float v1 = vs[1];
		if(flip_h){
			u0 = us[1]; u1 = us[0];
		}
		if(flip_v){
			v0 = vs[1]; v1 = vs[0];
		}
		m_renderer.SetColor(m_state.color);
		m_renderer.SetTexture(img.Texture);
		m_renderer.Begin(m_frame.x,m_frame.y);
		PopulateClippedRect(p0,p1,p2,p3,u0,v0,u1,v1);
		m_renderer.End();
	}

	public void DrawString(GUIFont font, string str)
	{
		DrawString(font,str,0.0f);
	}

	/// <summary>
	/// Lays glyphs left to right from pen 0 in the current transform's space, placing each box at
	/// pen+offset_x and offset_y with the glyph's size. Spaces skip drawing but still advance by
	/// font.GetGlyphAdvance. The texture is set once before the loop, so the per-glyph Begin calls
	/// keep appending to one Renderer batch.
	/// </summary>
	public void DrawString(GUIFont font, string str, float italics)
	{
		int str_len = str.Length;
		float pen = 0.0f;
		m_renderer.SetColor(m_state.color);
		m_renderer.SetTexture(font.FontSheet);
		for( int i = 0; i<str_len; ++i ){
			if( str[i] == ' ' ){ goto ADVANCE; }
			Glyph g = font.GetGlyph(str[i]);
			float x0 = pen+g.offset_x;
			float x1 = x0+g.width;
			float y0 = g.offset_y;
			float y1 = y0+g.height;
			Vector2 p0 = m_state.matrix.Transform( new Vector2(x0,y0) );
			Vector2 p1 = m_state.matrix.Transform( new Vector2(x1,y0) );
			Vector2 p2 = m_state.matrix.Transform( new Vector2(x1,y1) );
			Vector2 p3 = m_state.matrix.Transform( new Vector2(x0,y1) );
			m_renderer.Begin(m_frame.x,m_frame.y);
			PopulateClippedRect(p0,p1,p2,p3,g.u0,g.v0,g.u1,g.v1);
			m_renderer.End();
			ADVANCE:
			pen += font.GetGlyphAdvance(str[i]);
		}
	}
	
	/// <summary>
	/// Appends a space, then draws the first k times length characters, bobbing each glyph on a
	/// sine wave that spans one period over the string, shifts phase by π per unit of k and shrinks
	/// from amplitude 8 at k=0 to 0 at k=6. Example: "hi" becomes "hi "; k=0.5 draws only 'h', with
	/// amplitude 8*(1-0.5/6)≈7.33 and phase 0.5π, so dy≈7.33.
	/// </summary>
	public void Commentator_DrawString(GUIFont font, string str, float k)
	{
		str += " ";
		int str_len = Mathf.Clamp((int)( k * str.Length ), 0, str.Length);
		float freq = -8.0f * (1-Mathf.Clamp01(k/6));
		float pen = 0.0f;
		Color color = m_state.color;
		m_renderer.SetColor(color);
		m_renderer.SetTexture(font.FontSheet);
		for( int i = 0; i<str_len; ++i ){
			float this_k = (k*3.1415927f)+((float)i/(float)(str.Length))*(3.1415927f*2.0f);
			float dy = 0.0f;
			dy = Mathf.Sin( this_k ) * -freq;
			if( str[i] == ' ' ){ goto ADVANCE; }
			Glyph g = font.GetGlyph(str[i]);
			float x0 = pen+g.offset_x;
			float x1 = x0+g.width;
			float y0 = g.offset_y;
			float y1 = y0+g.height;
			Vector2 p0 = m_state.matrix.Transform( new Vector2(x0,y0+dy) );
			Vector2 p1 = m_state.matrix.Transform( new Vector2(x1,y0+dy) );
			Vector2 p2 = m_state.matrix.Transform( new Vector2(x1,y1+dy) );
			Vector2 p3 = m_state.matrix.Transform( new Vector2(x0,y1+dy) );
			m_renderer.Begin(m_frame.x,m_frame.y);
			PopulateClippedRect(p0,p1,p2,p3,g.u0,g.v0,g.u1,g.v1);
			m_renderer.End();
			ADVANCE:
			pen += font.GetGlyphAdvance(str[i]);
		}
	}
};
