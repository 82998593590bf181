// Stands in for FairyGUI's Controller: a named set of pages of a component, one selected, with
// onChanged fired when the selection changes. Pages come from the view: pages="up,down".
using System;
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
	public class Controller : EventDispatcher
	{
		readonly List<string> _pageNames = new List<string>();
		int _selectedIndex = -1;
		int _previousIndex = -1;

		internal string name;

		internal Controller(XML xml)
		{
			name = xml.GetAttribute("name");
			string pages = xml.GetAttribute("pages");
			if (!string.IsNullOrEmpty(pages))
				_pageNames.AddRange(pages.Split(','));
			if (_pageNames.Count > 0)
				_selectedIndex = UIPackage.IntAttribute(xml, "selected", 0);
		}

		public EventListener onChanged
		{
			get { return GetEventListener("onChanged"); }
		}

		public int selectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex == value)
					return;
				if (value > _pageNames.Count - 1)
					throw new IndexOutOfRangeException("" + value);
				_previousIndex = _selectedIndex;
				_selectedIndex = value;
				onChanged.Call();
			}
		}

		/// <summary>
		/// Selecting a page name the controller does not have selects the first page.
		/// </summary>
		public string selectedPage
		{
			get { return _selectedIndex == -1 ? null : _pageNames[_selectedIndex]; }
			set
			{
				int index = _pageNames.IndexOf(value);
				selectedIndex = index == -1 ? 0 : index;
			}
		}

		public string previousPage
		{
			get { return _previousIndex == -1 ? null : _pageNames[_previousIndex]; }
		}

		internal bool HasPage(string pageName)
		{
			return _pageNames.Contains(pageName);
		}
	}
}
