/*
 * Loads a FontFile model by name and fetches its sheet texture from ResourceManager through the
 * model's Bitmap name, then serves glyphs and text measurements from it. Metrics scale model
 * values by m_scale, while AdvanceOffset and NewlineOffset add unscaled adjustments. Widths sum
 * per-character advances from GetGlyphAdvance, which handles the space character through the
 * overridable SpaceAdvance. Each Load overload and FontForPointSize builds a new instance and
 * calls FontFile.Load again.
 */
using UnityEngine;


public class GUIFont : Resource {
	Texture2D m_texture_sheet	=	null;
	FontFile m_model			=	null;

	float m_scale				=	1;
	float m_offset_advance		=	0;
	float m_offset_newline		=	0;
    float m_advance_space       =   0;


    public GUIFont(string name, int point_size) {
		m_model = FontFile.Load(name);
		m_texture_sheet = ResourceManager.GetAsset(m_model.Bitmap) as Texture2D;

		m_scale = 1;

        // Seeded after m_scale is set because it is stored already scaled; the SpaceAdvance setter
        // can later replace it, while DefaultSpaceAdvance keeps reading the model.
        m_advance_space = m_model.SpaceAdvance * m_scale;
	}

	public static GUIFont Load(string name) {
		return Load(name, 0);
	}

	public static GUIFont Load(string name, int point_size) {
		return new GUIFont(name, point_size);
	}

	public GUIFont FontForPointSize(int point_size) {
		return Load(m_model.Name, point_size);
	}

    public static GUIFont SystemFont {
        get {
            return SystemFontOfSize(14);
        }
    }
    
    public static GUIFont SystemFontOfSize(int point_size) {
        return Load("font.fixedsys", point_size);
    }


    public int PointSize {
        get {
            return m_model.PointSize;
        }
    }

    public float Ascent {
        get {
            return m_model.Ascent * m_scale;
        }
    }

    public float Descent {
        get {
            return m_model.Descent * m_scale;
        }
    }

    public float LineHeight {
		get {
            return (m_model.LineGap * m_scale) + m_offset_newline;
		}
    }

	public float AdvanceOffset {
		get {
			return m_offset_advance;
		}
		set {
			m_offset_advance = value;
		}
	}

	public float NewlineOffset {
		get {
			return m_offset_newline;
		}
		set {
			m_offset_newline = value;
		}
	}

	public float TileHeight {
		get {
			return LineHeight;
		}
	}

	public float Height {
		get {
			// Absolute values make the result independent of the sign used for descent: ascent 12
			// and descent -3 give 15.
			return (Mathf.Abs(m_model.Ascent) + Mathf.Abs(m_model.Descent)) * m_scale;
		}

	}

	public Texture2D FontSheet {
		get {
			return m_texture_sheet;
		}
	}

	public float Scale { 
		get {
			return m_scale;
		}
	}

	public float GetStringWidth(string str) {
		float w = 0;
		int len = str.Length;
		for (int i = 0; i < len; i++) {
			w += GetGlyphAdvance(str[i]) * m_scale;
		}

		// Truncates once after summing, so two advances of 5.5 give 11, whereas adding
		// GetGlyphWidth for each character gives 5 + 5 = 10.
		return (int)w;
	}

	public float GetGlyphWidth(string str, int idx) {
		int w = (int)(GetGlyphAdvance(str[idx]) * m_scale);
		return w;
	}

	public float GetGlyphWidth(char c) {
		return (int)(GetGlyphAdvance(c) * m_scale);
	}

	public Glyph GetGlyph(char c) {
		return m_model.GetGlyph(c);
	}

    public float DefaultSpaceAdvance
    {
        get
        {
            return m_model.SpaceAdvance * m_scale;
        }
    }

    public float SpaceAdvance {
        get {
            return m_advance_space;
        }
        set {
            m_advance_space = value;
        }
    }

	public float GetGlyphAdvance(char c) {
		if (c == ' ') {
			return SpaceAdvance;
		}


		// AdvanceOffset is added before the width methods multiply by m_scale; the space branch
		// above returns SpaceAdvance without it.
		return m_model.GetGlyph(c).advance + m_offset_advance;
	}

}
