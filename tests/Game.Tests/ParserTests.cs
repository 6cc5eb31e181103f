/*
 * Checks the CSV, INI, XML-view and locale readers straight from memory, with no Player process.
 * Each test builds its own small input and asserts on the values read back. The only shared step
 * is the resource setup that the view test does first.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The parsers and models that no screen calls, each on a small input of its own.</summary>
public class ParserTests
{
	[Fact]
	public void CsvRowsAreFoundByTheirFirstColumn()
	{
		// The expected values show that spaces after commas are trimmed. NumFields is 3 from the
		// wider row. The trailing newline adds no third record, and a short row is still found by
		// its first column.
		CSVFile csv = new CSVFile(new TextAsset { text = "dog, bone, 3\ncat,fish\n" });
		Assert.Equal(2, csv.NumRecords);
		Assert.Equal(3, csv.NumFields);
		Assert.Equal("bone", csv.GetField("dog", 1));
		Assert.Equal("fish", csv.GetField("cat", 1));
		// A key matching no row's first column gives null rather than throwing.
		Assert.Null(csv.GetField("cow", 1));
	}

	[Fact]
	public void IniSectionsKeepTheirKeysAndSkipComments()
	{
		// Keys before any header land at the top of the table. Each bracketed section becomes a
		// nested Hashtable. Lines opening with ';' or '#' are dropped, and values keep their text
		// with the spaces around '=' trimmed.
		string ini = "top = 1\n; a comment\n[sound]\nmusic = on\n# another = no\nvolume=0.5\n";
		Hashtable data = INIParser.ParseToHashtable(new MemoryStream(Encoding.ASCII.GetBytes(ini)));
		Assert.Equal("1", data["top"]);
		Hashtable sound = (Hashtable)data["sound"];
		Assert.Equal("on", sound["music"]);
		Assert.Equal("0.5", sound["volume"]);
		Assert.False(sound.ContainsKey("another"));
	}

	[Fact]
	public void AViewTreeIsBuiltFromXml()
	{
		// The tree names a font and an image whose details are asserted below, so the resource
		// table is set up before parsing.
		ResourceManager.Initialize();
		XMLNode xml = new XMLNode(
			"<GUIView Frame=\"(10, 20, 300, 200)\" Name=\"root\">" +
			"<LabelView Text=\"Hello\" X=\"5.5\" Hidden=\"true\" TextColor=\"0xFF8000\" TextAnchor=\"Top,HCenter\" Font=\"font.helvetica_naked_32pt, 32\"/>" +
			"<ImageView Image=\"image.debug\"/></GUIView>");
		GUIView root = GUIViewXMLParser.CreateViewFromXML(xml);
		Assert.Equal(new Rect(10, 20, 300, 200), root.Frame);
		Assert.Equal("root", root.Name);
		LabelView label = (LabelView)root.Subviews[0];
		Assert.Equal("Hello", label.Text);
		Assert.Equal(5.5f, label.X);
		Assert.True(label.Hidden);
		// The hex colour is split by byte over 255: FF gives 1, 80 gives 128/255 and 00 gives 0,
		// with alpha left at 1.
		Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), label.TextColor);
		// The two comma-separated anchor words combine into one anchor value.
		Assert.Equal(GUIAnchor.TopCenter, label.TextAnchor);
		Assert.Equal(32, label.Font.PointSize);
		Assert.Equal("image.debug", ((ImageView)root.Subviews[1]).Image.Name);

		// An attribute that no view property matches throws a plain Exception naming it, rather
		// than being ignored.
		Exception e = Assert.Throws<Exception>(() => GUIViewXMLParser.CreateViewFromXML(new XMLNode("<LabelView Colour=\"red\"/>")));
		Assert.Contains("Property 'Colour' does not exist", e.Message);
	}

	[Fact]
	public void LocalesFollowTheirRows()
	{
		Assert.Equal(3, LocaleModel.NumLocales());
		Assert.Equal("de", LocaleModel.GetCodeForLocaleType(LocaleType.de));
		Assert.Equal("Francais", LocaleModel.GetTitleForLocaleType(LocaleType.fr));
		Assert.Equal("image.settings_language_english", LocaleModel.GetFlagImageNameForLocaleType(LocaleType.en));
	}
}
