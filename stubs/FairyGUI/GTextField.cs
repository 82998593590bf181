// Stands in for FairyGUI's text objects (GTextField, GRichTextField, GTextInput, TextFormat,
// AlignType, AutoSizeType): they keep their text and its format; there are no fonts to measure.
using UnityEngine;

namespace FairyGUI
{
	public enum AlignType
	{
		Left,
		Center,
		Right
	}

	public enum AutoSizeType
	{
		None,
		Both,
		Height,
		Shrink
	}

	public class TextFormat
	{
		public int size = 12;
		public Color color = Color.black;
	}

	public class GTextField : GObject, IColorGear
	{
		string _text = string.Empty;
		TextFormat _textFormat = new TextFormat();

		public override string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}

		public TextFormat textFormat
		{
			get { return _textFormat; }
			set { _textFormat = value; }
		}

		public Color color
		{
			get { return _textFormat.color; }
			set { _textFormat.color = value; }
		}

		public int stroke { get; set; }
		public Color strokeColor { get; set; }
		public AlignType align { get; set; }
		public bool singleLine { get; set; }
		public AutoSizeType autoSize { get; set; }
	}

	public class GRichTextField : GTextField
	{
	}

	public class GTextInput : GTextField
	{
		public EventListener onChanged
		{
			get { return GetEventListener("onChanged"); }
		}

		public int caretPosition { get; set; }
		public bool keyboardInput { get; set; }
	}
}
