// Stands in for FairyGUI's TypingEffect: shows the text of a text field one character per Print,
// a [tag] of rich text being passed over whole.
namespace FairyGUI
{
	public class TypingEffect
	{
		readonly GTextField _textField;
		string _text;
		int _printIndex;
		bool _started;

		public TypingEffect(GTextField textField)
		{
			_textField = textField;
		}

		/// <summary>
		/// Takes the field's current text as the text to type and empties the field.
		/// </summary>
		public void Start()
		{
			_text = _textField.text ?? string.Empty;
			_textField.text = string.Empty;
			_printIndex = 0;
			_started = true;
		}

		/// <summary>
		/// Shows one more character; false once all the text is shown.
		/// </summary>
		public bool Print()
		{
			if (!_started)
				return false;
			while (_printIndex < _text.Length && _text[_printIndex] == '[')
			{
				int end = _text.IndexOf(']', _printIndex);
				if (end == -1)
					break;
				_printIndex = end + 1;
			}
			if (_printIndex >= _text.Length)
			{
				Cancel();
				return false;
			}
			_printIndex++;
			_textField.text = _text.Substring(0, _printIndex);
			return true;
		}

		/// <summary>
		/// Shows the whole text at once.
		/// </summary>
		public void Cancel()
		{
			if (!_started)
				return;
			_started = false;
			_textField.text = _text;
		}
	}
}
