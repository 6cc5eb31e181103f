/*
 * Builds font metrics and a 256-entry glyph table by decoding a base64 text asset into a binary
 * stream of int32 and float32 fields, and derives the name of the matching texture. Load caches
 * each font under "FontFile." plus its name, so later loads reuse the first decoded instance.
 * GetGlyph looks characters up by code and falls back to the '?' glyph.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/**
**	A FontFile is a collection of information used to lay out Glyphs ( like kerning,
**	line height, ascender, etc...).  FontFile also owns the texture that its
**	character glyphs are contained in.
*/
public class FontFile : Resource
{
	private string m_name;
	private string m_bitmap;
	private int m_point_size;
	private float m_ascent;
	private float m_descent;
	private float m_line_gap;
	private float m_kern_space;
	private Glyph[] m_glyph_list;
	private Glyph m_glyph_error;

	public FontFile(string name)
	{
		this.m_name = name;
		m_glyph_list = new Glyph[256];
		TextAsset ta = ResourceManager.GetAsset(m_name) as TextAsset;
		MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(ta.text));
		using( BinaryReader reader = new BinaryReader( ms ) )
		{
			try {
				// Field order must match the stream: point size, four scaled metrics, glyph count,
				// then per glyph an id, four UV floats and five scaled ints; a stream that ends
				// early throws EndOfStreamException.
				m_point_size = reader.ReadInt32();
				m_ascent = reader.ReadInt32() / FTRuntime.SCALE;
				m_descent = reader.ReadInt32() / FTRuntime.SCALE;
				m_line_gap = reader.ReadInt32() / FTRuntime.SCALE;
				m_kern_space = reader.ReadInt32() / FTRuntime.SCALE;
				int num_glyphs = reader.ReadInt32();
				for( int i = 0; i<num_glyphs; ++i ){
					Glyph g = new Glyph();
					g.unicode_id = reader.ReadInt32();
					g.u0         = reader.ReadSingle();
					g.u1         = reader.ReadSingle();
					g.v0         = reader.ReadSingle();
					g.v1         = reader.ReadSingle();
					g.width      = reader.ReadInt32() / FTRuntime.SCALE;
					g.height     = reader.ReadInt32() / FTRuntime.SCALE;
					g.advance    = reader.ReadInt32() / FTRuntime.SCALE;
					g.offset_x   = reader.ReadInt32() / FTRuntime.SCALE;
					g.offset_y   = reader.ReadInt32() / FTRuntime.SCALE;
					// Glyphs are indexed by code; an id of 256 or more, or below zero, throws
					// here. A repeated id replaces the earlier glyph.
					m_glyph_list[g.unicode_id] = g;
				}
			} finally {
			}
		}
		// Keeps everything from the first '.' on, so "font.big" gives "texture.big"; a name with
		// no '.' makes Substring throw.
		m_bitmap = "texture" + m_name.Substring(m_name.IndexOf('.'));
		// This is null when the stream holds no '?' glyph, and then GetGlyph returns null for any
		// missing character.
		m_glyph_error = m_glyph_list['?'];
	}

	public static FontFile Load( string name )
	{
		FontFile font = null;
		string cache_key = "FontFile."+name;
		if( (font = (FontFile)Resource.CacheFetch(cache_key)) == null ){
			font = new FontFile(name);
			Resource.CacheStore(cache_key,font);
		}
		return font;
	}

	public string Name { get{ return this.m_name; } }
	public string Bitmap { get{ return this.m_bitmap; } }
	public int PointSize { get{ return this.m_point_size; } }
	public float Ascent { get{ return this.m_ascent; } }
	public float Descent { get{ return this.m_descent; } }
	public float LineGap { get{ return this.m_line_gap; } }
	public float Height { get{ return this.m_ascent + this.m_descent; } }
	public float SpaceAdvance { get{ return this.m_kern_space; } }

	public Glyph GetGlyph(char c)
	{
		// Codes of 256 and above skip the table instead of indexing past its end.
		Glyph g = (int)c < m_glyph_list.Length ? m_glyph_list[(int)c] : null;
		if( g == null ){ g = m_glyph_error; }
		return g;
	}
}
