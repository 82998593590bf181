// Stands in for FairyGUI's GProgressBar and GSlider. A progress bar's value between 0 and max is
// shown by its child named "bar" (its width, or its fill amount when it is a filled image) and its
// child named "title" (the text that titleType gives). A slider keeps its value; onChanged is
// what a drag of its grip would fire.
using System;
using FairyGUI.Utils;

namespace FairyGUI
{
	public enum ProgressTitleType
	{
		Percent,
		ValueAndMax,
		Value,
		Max
	}

	public class GProgressBar : GComponent
	{
		double _max = 100;
		double _value;
		ProgressTitleType _titleType;
		GObject _titleObject;
		float _barMaxWidth;
		float _barMaxWidthDelta;

		// The horizontal bar object; the game's own copy of the library exposed it.
		public GObject _barObjectH;

		public double max
		{
			get { return _max; }
			set
			{
				_max = value;
				Update();
			}
		}

		public double value
		{
			get { return _value; }
			set
			{
				_value = value;
				Update();
			}
		}

		public ProgressTitleType titleType
		{
			get { return _titleType; }
			set
			{
				_titleType = value;
				Update();
			}
		}

		internal override void ConstructExtension(XML xml)
		{
			_titleObject = GetChild("title");
			_barObjectH = GetChild("bar");
			if (_barObjectH != null)
			{
				_barMaxWidth = _barObjectH.width;
				_barMaxWidthDelta = width - _barMaxWidth;
			}
			Update();
		}

		protected override void HandleSizeChanged()
		{
			base.HandleSizeChanged();
			_barMaxWidth = width - _barMaxWidthDelta;
			Update();
		}

		void Update()
		{
			float percent = _max > 0 ? (float)Math.Min(Math.Max(_value / _max, 0), 1) : 0;
			if (_titleObject != null)
			{
				switch (_titleType)
				{
					case ProgressTitleType.Percent:
						_titleObject.text = Math.Floor(percent * 100) + "%";
						break;
					case ProgressTitleType.ValueAndMax:
						_titleObject.text = Math.Floor(_value) + "/" + Math.Floor(_max);
						break;
					case ProgressTitleType.Value:
						_titleObject.text = "" + Math.Floor(_value);
						break;
					case ProgressTitleType.Max:
						_titleObject.text = "" + Math.Floor(_max);
						break;
				}
			}
			GImage image = _barObjectH as GImage;
			if (image != null && image.fillMethod != FillMethod.None)
				image.fillAmount = percent;
			else if (_barObjectH != null)
				_barObjectH.width = _barMaxWidth * percent;
		}
	}

	public class GSlider : GComponent
	{
		double _value;

		public EventListener onChanged
		{
			get { return GetEventListener("onChanged"); }
		}

		public double value
		{
			get { return _value; }
			set { _value = value; }
		}
	}
}
