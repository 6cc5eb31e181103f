/*
 * Builds a GUIView tree from an XMLNode tree by reflection. Each node name is resolved to a type
 * and created with its parameterless constructor. Each attribute names a public property whose
 * value is parsed from the attribute text according to that property's type. Child nodes are built
 * the same way and added as subviews in document order. Unknown types, unknown properties and
 * property types without a handler throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GUIViewXMLParser
{
	/// <summary>
	/// Types are looked up by name once, and property types are matched against them by identity.
	/// </summary>
	private static Type TYPE_SINGLE 	= TypeAux.GetFirstTypeFromAllAssemblies("System.Single");
	private static Type TYPE_STRING 	= TypeAux.GetFirstTypeFromAllAssemblies("System.String");
	private static Type TYPE_BOOL 		= TypeAux.GetFirstTypeFromAllAssemblies("System.Boolean");
	private static Type TYPE_IMAGE 		= TypeAux.GetFirstTypeFromAllAssemblies("GUIImage");
	private static Type TYPE_FONT 		= TypeAux.GetFirstTypeFromAllAssemblies("GUIFont");
	private static Type TYPE_ANCHOR 	= TypeAux.GetFirstTypeFromAllAssemblies("GUIAnchor");
	private static Type TYPE_COLOR 		= TypeAux.GetFirstTypeFromAllAssemblies("UnityEngine.Color");
	private static Type TYPE_RECT 		= TypeAux.GetFirstTypeFromAllAssemblies("UnityEngine.Rect");

	public static GUIView CreateViewFromXML(XMLNode node)
	{
		GUIView view = null;

		Type type = TypeAux.GetFirstTypeFromAllAssemblies(node.Name);
		if (type == null) { throw new Exception("Failed to get GUIView id object for node '" + node.Name + "'"); }

		// The cast throws if the named type is not a GUIView.
		view = (GUIView)Activator.CreateInstance(type);
		if (view == null) { throw new Exception("Failed to instantiate GUIView id '" + type + "' for node '" + node.Name + "'"); }

		IList<XMLAttribute> attr_list = node.AttributeList;
		// Attributes apply in order, so each one sees the effects of earlier ones on the view.
		foreach(XMLAttribute attr in attr_list)
		{
			// get the property
			PropertyInfo info = type.GetProperty(attr.Key);
			if (info == null)
			{ throw new Exception("Property '" + attr.Key + "' does not exist for id '" + type + "'"); }

			// set it based upon type
			if (info.PropertyType == GUIViewXMLParser.TYPE_SINGLE)
			{
				float val = StringReaderAux.ParseNumber(new StringReader(attr.Value));
				info.SetValue(view, val, null);
			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_STRING)
			{
				string val = (attr.Value);
				info.SetValue(view, val, null);
			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_BOOL)
			{
				// Only the exact text "true" gives true; "True" or "1" give false.
				bool val = (attr.Value == "true");
				info.SetValue(view, val, null);
			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_IMAGE)
			{
				GUIImage val = GUIImage.Load(attr.Value);
				info.SetValue(view, val, null);

				// A still-zero width or height takes the image's scaled size, so a size set by an
				// earlier attribute is kept, while a later one overrides the image's.
				if (view.Width == 0) { view.Width  = val.Width;  }
				if (view.Height == 0) { view.Height = val.Height; }
			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_FONT)
			{
				GUIFont val = ParseFont(new StringReader(attr.Value));
				info.SetValue(view, val, null);

			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_ANCHOR)
			{
				GUIAnchor val = ParseAnchor(new StringReader(attr.Value));
				info.SetValue(view, val, null);
			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_COLOR)
			{
				Color val = ParseColor(new StringReader(attr.Value));
				info.SetValue(view, val, null);
			}
			else if (info.PropertyType == GUIViewXMLParser.TYPE_RECT)
			{
				Rect val = ParseRect(attr.Value);
				info.SetValue(view, val, null);
			}
			else
			{ throw new Exception("No id handler specified for property id '" + info.PropertyType + "' for property '" + attr.Key + "' for view id '" + type + "'"); }
		}

		// add subviews
		foreach(XMLNode subnode in node.ChildList)
		{
			// Recursion follows the XML depth, building each child fully before it is attached.
			GUIView subview = CreateViewFromXML(subnode);
			view.AddSubview(subview);
		}

		return view;
	}

	private static Rect ParseRect(string str)
	{
		StringReader reader = new StringReader(str);

		// Expects "(x,y,w,h)"; for example, "(0,10,64,32)" gives a Rect at (0,10) of size 64 by
		// 32. When a separator is wrong, it throws naming the last value read.
		if (StringReaderAux.ConsumeToken(reader) != '(')
		{ throw new Exception("Malformed rect string. Expected '(' for '" + str + "' at start."); }
		float x = StringReaderAux.ParseNumber(reader);

		if (StringReaderAux.ConsumeToken(reader) != ',')
		{ throw new Exception("Malformed rect string. Expected ',' for '" + str + "' after " + x); }
		float y = StringReaderAux.ParseNumber(reader);

		if (StringReaderAux.ConsumeToken(reader) != ',')
		{ throw new Exception("Malformed rect string. Expected ',' for '" + str + "' after " + y); }
		float w = StringReaderAux.ParseNumber(reader);

		if (StringReaderAux.ConsumeToken(reader) != ',')
		{ throw new Exception("Malformed rect string. Expected ',' for '" + str + "' after " + w); }
		float h = StringReaderAux.ParseNumber(reader);

		if (StringReaderAux.ConsumeToken(reader) != ')')
		{ throw new Exception("Malformed rect string. Expected ')' for '" + str + "' after " + h); }
		
		Rect rect = new Rect(x, y, w, h);
		return rect;
	}

	private static Color ParseColor(StringReader fp)
	{
		return ParseHexColor(fp);
	}

	private static Color ParseHexColor(StringReader fp)
	{
		StringReaderAux.ParseWhitespace(fp);

		// The first two tokens are discarded as a prefix before the digits.
		StringReaderAux.ConsumeToken(fp);
		StringReaderAux.ConsumeToken(fp);

		// Each channel is two hex digits scaled to 0..1, so "FF8000" after the prefix gives red 1,
		// green about 0.502 and blue 0.
		float r = ((float)int.Parse("" + (char)fp.Read() + (char)fp.Read(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier)) / 255.0f;
		float g = ((float)int.Parse("" + (char)fp.Read() + (char)fp.Read(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier)) / 255.0f;
		float b = ((float)int.Parse("" + (char)fp.Read() + (char)fp.Read(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier)) / 255.0f;

		// there is support for an alpha channel, but is not required in the hex format
		// so we may not bother at all
		float a = 1.0f;
		// Alpha is read only if characters remain; otherwise the color is opaque. A string that
		// runs out mid-channel makes int.Parse throw.
		if (fp.Peek() != -1)
		{
			a = ((float)int.Parse("" + (char)fp.Read() + (char)fp.Read(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier)) / 255.0f;
		}

		Color color = new Color(r, g, b, a);
		return color;
	}

	private static GUIFont ParseFont(StringReader fp)
	{
		StringReaderAux.ParseWhitespace(fp);

		StringBuilder sb = new StringBuilder();

		// Collects the font asset name up to the comma, as in "name,12"; the size that follows is
		// truncated to an int.
		while(StringReaderAux.PeekToken(fp) != ',')
		{
			sb.Append(StringReaderAux.ConsumeToken(fp));
		}
		if (StringReaderAux.ConsumeToken(fp) != ',')
		{ throw new Exception("Malformed font string. Expected ',' after font asset name."); }

		int size = (int)StringReaderAux.ParseNumber(fp);

		return GUIFont.Load(sb.ToString(), size);
	}

	private static GUIAnchor ParseAnchor(StringReader fp)
	{
		StringReaderAux.ParseWhitespace(fp);

		GUIAnchor anchor = GUIAnchor.None;
		string anchor_str = fp.ReadToEnd();
		string[] values = anchor_str.Split(',');
		// Splits on commas and ORs together each trimmed name that exactly matches a GUIAnchor
		// member. Unmatched names add nothing, so an empty string yields None.
		foreach (string value in values)
		{
			string[] names = Enum.GetNames(typeof(GUIAnchor));
			GUIAnchor[] vals = Enum.GetValues(typeof(GUIAnchor)) as GUIAnchor[];
			for (int i = 0; i < names.Length; ++i)
			{
				if (value.Trim() == names[i])
				{
					anchor |= vals[i];
					break;
				}
			}
		}

		return anchor;
	}
}
