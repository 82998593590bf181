// Stands in for FairyGUI.Utils.XML: a parsed XML element (the package views, the strings source),
// read with the .NET XML parser.
using System.Collections.Generic;
using System.Xml.Linq;

namespace FairyGUI.Utils
{
	public class XML
	{
		readonly XElement _element;

		public XML(string text)
		{
			_element = XElement.Parse(text);
		}

		XML(XElement element)
		{
			_element = element;
		}

		public string name
		{
			get { return _element.Name.LocalName; }
		}

		public string text
		{
			get { return _element.Value; }
		}

		public string GetAttribute(string attrName)
		{
			XAttribute attr = _element.Attribute(attrName);
			return attr != null ? attr.Value : null;
		}

		public List<XML> Elements()
		{
			List<XML> list = new List<XML>();
			foreach (XElement child in _element.Elements())
				list.Add(new XML(child));
			return list;
		}

		public List<XML> Elements(string selector)
		{
			List<XML> list = new List<XML>();
			foreach (XElement child in _element.Elements(selector))
				list.Add(new XML(child));
			return list;
		}
	}
}
