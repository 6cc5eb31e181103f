/*
 * Parses XML text into a tree of nodes, each keeping only its element's local name (the namespace
 * is dropped), its attributes as key and value pairs in document order, and its child elements in
 * order. Text content and comments are not kept.
 */
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// An XML element: its name, its attributes in order and its child elements, read from XML text.
/// </summary>
public class XMLNode
{
	private string m_name;
	private List<XMLAttribute> m_attributes = new List<XMLAttribute>();
	private List<XMLNode> m_children = new List<XMLNode>();

	/// <summary>
	/// XElement.Parse throws an XmlException on malformed text, so no node is made from it.
	/// </summary>
	public XMLNode(string xml) : this(XElement.Parse(xml))
	{
	}

	private XMLNode(XElement element)
	{
		m_name = element.Name.LocalName;
		foreach (XAttribute attr in element.Attributes()) {
			m_attributes.Add(new XMLAttribute(attr.Name.LocalName, attr.Value));
		}
		// The recursion builds the whole subtree here, so the tree is complete when the public
		// constructor returns.
		foreach (XElement child in element.Elements()) {
			m_children.Add(new XMLNode(child));
		}
	}

	public string Name { get { return m_name; } }
	public IList<XMLAttribute> AttributeList { get { return m_attributes; } }
	public IList<XMLNode> ChildList { get { return m_children; } }
}

public class XMLAttribute
{
	public XMLAttribute(string key, string value)
	{
		Key = key;
		Value = value;
	}

	public string Key { get; private set; }
	public string Value { get; private set; }
}
