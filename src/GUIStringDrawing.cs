/*
 * Fits text into a width using GUIFont measurements. LineBreak picks by mode between single-line
 * truncation (clip, or an ellipsis at head, middle or tail) and multi-line wrapping by character,
 * by word or by glyph. The ellipsis variants drop characters until the text plus "..." fits, then
 * pass the result through ClipTruncate, so even the dots are cut when the width is too small for
 * them.
 */
using System.Collections.Generic;

public static class GUIStringDrawing
{
	public static bool RequiresTruncation(GUIFont font, string src, float width)
	{
		return font.GetStringWidth(src) > width;
	}

	public static string[] LineBreak(GUILineBreakMode mode, GUIFont font, float width, float height, string src)
	{
		string[] lines = null;

		// A mode without a case here leaves the result null.
		switch(mode)
		{
		case GUILineBreakMode.Clip:				lines = new string[]{ ClipTruncate(font, src, width) };break;
		case GUILineBreakMode.WordWrap:			lines = WordWrap(font, src, width, height);				break;
		case GUILineBreakMode.CharacterWrap:	lines = CharacterWrap(font, src, width, height);		break;
		case GUILineBreakMode.HeadTruncation:	lines = new string[]{ HeadTruncate(font, src, width) };	break;
		case GUILineBreakMode.MiddleTruncation:	lines = new string[]{ MiddleTruncate(font, src, width) };break;
		case GUILineBreakMode.TailTruncation:	lines = new string[]{ TailTruncate(font, src, width) };	break;
		case GUILineBreakMode.DavesSpecialExceptionSauce: lines = DavesSpecialExceptionSauce(font, src, width, height); break;
		}

		return lines;
	}

	public static string HeadTruncate(GUIFont font, string src, float width)
	{
		if (RequiresTruncation(font, src, width))
		{
			while(font.GetStringWidth("..." + src) > width && src.Length > 0)
			{
				src = src.Substring(1, src.Length - 1);
			}
			src = ClipTruncate(font, "..." + src, width);
		}

		return src;
	}
	public static string TailTruncate(GUIFont font, string src, float width)
	{
		if (RequiresTruncation(font, src, width))
		{
			while(font.GetStringWidth(src + "...") > width && src.Length > 0)
			{
				src = src.Substring(0, src.Length - 1);
			}
			src = ClipTruncate(font, src + "...", width);
		}

		return src;
	}
	public static string MiddleTruncate(GUIFont font, string src, float width)
	{
		if (RequiresTruncation(font, src, width))
		{
			int i = 0;
			// An odd length puts the extra character in the second half, so "abcde" splits into
			// "ab" and "cde".
			string src_half_1 = src.Substring(0, src.Length / 2);
			string src_half_2 = src.Substring(src.Length / 2);
			while(font.GetStringWidth(src_half_1 + "..."+ src_half_2) > width && (src_half_1.Length > 0 || src_half_2.Length > 0))
			{
				// Trims alternate: the end of the first half on even passes and the start of the
				// second half on odd ones, falling back to whichever half still has characters.
				if ((i % 2 == 0 && src_half_1.Length > 0) || src_half_2.Length == 0)
				{
					src_half_1 = src_half_1.Substring(0, src_half_1.Length - 1);
				}
				else
				{
					src_half_2 = src_half_2.Substring(1, src_half_2.Length - 1);
				}
				i++;
			}
			src = ClipTruncate(font, src_half_1 + "..."+ src_half_2, width);
		}

		return src;
	}
	public static string ClipTruncate(GUIFont font, string src, float width)
	{
		if (RequiresTruncation(font, src, width))
		{
			while(font.GetStringWidth(src) > width && src.Length > 0)
			{
				src = src.Substring(0, src.Length - 1);
			} 
		}

		return src;
	}
	public static string[] CharacterWrap(GUIFont font, string src, float width, float height)
	{
		List<string>	lines = new List<string>();
		int				length = src.Length;
		float			width_counter = 0.0f;
		float			height_counter = 0.0f;
		string			current_line = string.Empty;

		// don't try and wrap if it isn't necessary
		if (!RequiresTruncation(font, src, width))
		{
			lines.Add(src);
			return lines.ToArray();
		}

		// if we are off the screen, get out
		if ((height_counter + font.TileHeight) > height)
		{
			return lines.ToArray();
		}

		for(int i = 0; i < length; i++)
		{
			// A glyph that would overflow closes the current line, trimmed of trailing spaces, and
			// starts the next line with that glyph.
			if ((width_counter + font.GetGlyphWidth(src, i)) > width)
			{
				lines.Add(current_line.TrimEnd());
				width_counter = 0.0f;
				current_line = string.Empty;
				height_counter += font.TileHeight;

				// if we had to add another line, but the next would be off
				// the screen, we need to bail!
				if ((height_counter + font.TileHeight) > height)
				{
					break;
				}
			}

			width_counter += font.GetGlyphWidth(src, i);
			current_line += src[i];
		}
		lines.Add(current_line.TrimEnd());

		string[] lines_final = new string[lines.Count];
		for(int i = 0; i < lines.Count; i++)
		{
			string line = lines[i];
			// A line still wider than width, such as one holding a single glyph wider than width,
			// is replaced with an empty string.
			if (font.GetStringWidth(line) > width)
			{
				lines_final[i] = "";
			}
			else
			{
				lines_final[i] = line;
			}
		}
		return lines_final;
	}

	public static string[] WordWrap(GUIFont font, string src, float max_width, float max_height)
	{
		List<string> lines = new List<string>();

		// if we have truncation, we need to iterate the source string
		// and find a place where it needs to be cut off
		if (RequiresTruncation(font, src, max_width))
		{
			int i = 0;
			int length = 0;
			float width_count = 0.0f;
			float height_count = font.TileHeight;
			string current_line = string.Empty;
			// Only spaces split words, and each word but the last gets its space back, so measured
			// widths include the gap.
			string[] words = src.Split(' ');

			i = 0; length = words.Length;

			while (i < length)
			{
				string word = words[i];
				if (i < length - 1)
				{ word += " "; }
				float word_width = font.GetStringWidth(word);

				// A word wider than a whole line is dropped entirely.
				if (word_width > max_width)
				{
					i++;
					continue;
				}

				// A "\n" only counts as a break when it stands alone between spaces. It is
				// consumed, while an overflowing word is retried on the new line through i--.
				if (!((width_count + word_width) <= max_width) ||
				    words[i] == "\n")
				{
					lines.Add(current_line);
					width_count = 0.0f;
					current_line = string.Empty;
					height_count += font.TileHeight;

					// height_count starts at one line, so with TileHeight 10 and max_height 25,
					// the second break makes it 30 and wrapping stops after two lines.
					if (height_count > max_height)
					{
						break;
					}

					if (words[i] != "\n")
					{
						i--;
					}
				}
				else
				{
					current_line += word;
					width_count += word_width;
				}

				i++;
			}

			if (current_line != string.Empty)
			{
				lines.Add(current_line);
			}
		}
		else
		{
			lines.Add(src);
		}

		return lines.ToArray();
	}

	public static string[] DavesSpecialExceptionSauce(GUIFont font, string src, float max_width, float max_height)
	{
		List<string> lines = new List<string>();

		string current_line = string.Empty;
		float length = 0.0f;

		for(int i = 0; i < src.Length; i++)
		{
			char c = src[i];
			float width = font.GetGlyphWidth(src[i]);

			// special case of sauciness
			if (c == '\r') { continue; }

			// inline truncation
			if (length + width >= max_width && current_line != string.Empty)
			{
				// A line closes once the next glyph would reach max_width, not only exceed it.
				// With glyphs 4 wide and max_width 8, the second glyph makes 8, so each line holds
				// one glyph.
				lines.Add(current_line);
				current_line = string.Empty;
				length = 0.0f;
				// Steps back so the glyph is retried on the new empty line; one glyph alone at
				// least max_width wide is then kept on that line by itself.
				i--;
			}
			else
			{
				current_line += c;
				length += width;
			}
		}

		if (current_line != string.Empty)
		{
			lines.Add(current_line);
		}

		return lines.ToArray();
	}
}
