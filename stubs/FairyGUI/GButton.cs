// Stands in for FairyGUI's GButton and GLabel. A button's title and icon go to its children named
// "title" and "icon"; its selected state drives its controller named "button" (pages "up" and
// "down"). A tap on a button whose view has mode="Check" toggles it, mode="Radio" selects it;
// mode="Common" (the default) keeps no state. A button child linked in its view to a page of its
// parent's controller (controller="tab" page="FriendAdd") selects that page on a tap.
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
	public class GLabel : GComponent
	{
		protected GObject _titleObject;
		protected GObject _iconObject;
		string _title;
		string _icon;

		public string title
		{
			get { return _title; }
			set
			{
				_title = value;
				if (_titleObject != null)
					_titleObject.text = value;
			}
		}

		public override string text
		{
			get { return title; }
			set { title = value; }
		}

		public override string icon
		{
			get { return _icon; }
			set
			{
				_icon = value;
				if (_iconObject != null)
					_iconObject.icon = value;
			}
		}

		public Color titleColor
		{
			get
			{
				GTextField titleField = TitleField();
				return titleField != null ? titleField.color : Color.black;
			}
			set
			{
				GTextField titleField = TitleField();
				if (titleField != null)
					titleField.color = value;
			}
		}

		GTextField TitleField()
		{
			GTextField textField = _titleObject as GTextField;
			if (textField == null && _titleObject is GLabel)
				textField = ((GLabel)_titleObject).TitleField();
			return textField;
		}

		internal override void ConstructExtension(XML xml)
		{
			_titleObject = GetChild("title");
			_iconObject = GetChild("icon");
			if (_titleObject != null)
				_title = _titleObject.text;
			if (_iconObject != null)
				_icon = _iconObject.icon;
		}
	}

	public class GButton : GLabel
	{
		enum ButtonMode
		{
			Common,
			Check,
			Radio
		}

		ButtonMode _mode;
		bool _selected;
		Controller _buttonController;
		string _relatedController;
		string _relatedPage;

		public GButton()
		{
			onClick.Add(OnClickInternal);
		}

		public bool selected
		{
			get { return _selected; }
			set
			{
				if (_selected == value)
					return;
				_selected = value;
				SetState(value ? "down" : "up");
			}
		}

		internal bool isToggle
		{
			get { return _mode != ButtonMode.Common; }
		}

		void SetState(string page)
		{
			if (_buttonController != null && _buttonController.HasPage(page))
				_buttonController.selectedPage = page;
		}

		void OnClickInternal()
		{
			if (_mode == ButtonMode.Check)
				selected = !_selected;
			else if (_mode == ButtonMode.Radio && !_selected)
				selected = true;
			if (_relatedController != null)
				parent.GetController(_relatedController).selectedPage = _relatedPage;
		}

		internal override void Setup(XML xml)
		{
			base.Setup(xml);
			_relatedController = xml.GetAttribute("controller");
			_relatedPage = xml.GetAttribute("page");
		}

		internal override void ConstructExtension(XML xml)
		{
			base.ConstructExtension(xml);
			_buttonController = GetController("button");
			string mode = xml.GetAttribute("mode");
			if (mode != null)
				_mode = (ButtonMode)System.Enum.Parse(typeof(ButtonMode), mode);
			if (_selected)
				SetState("down");
		}
	}
}
