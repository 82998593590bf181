// Stands in for FairyGUI's Window and IUISource: a component shown on GRoot. On its first
// showing its UI sources are loaded, then OnInit runs once; each showing then runs
// DoShowAnimation (by default OnShown), and each removal from GRoot runs OnHide. Hide runs
// DoHideAnimation, by default removing it at once.
using System.Collections.Generic;

namespace FairyGUI
{
	public delegate void UILoadCallback();

	public interface IUISource
	{
		string fileName { get; set; }
		bool loaded { get; }
		void Load(UILoadCallback callback);
	}

	public class Window : GComponent
	{
		readonly List<IUISource> _uiSources = new List<IUISource>();
		GComponent _contentPane;
		bool _inited;
		bool _loading;

		public Window()
		{
			onAddedToStage.Add(OnAddedToStageInternal);
			onRemovedFromStage.Add(OnRemovedFromStageInternal);
		}

		/// <summary>
		/// The window takes the pane's size and the pane follows the window's size from then on.
		/// </summary>
		public GComponent contentPane
		{
			get { return _contentPane; }
			set
			{
				if (_contentPane == value)
					return;
				if (_contentPane != null)
					RemoveChild(_contentPane);
				_contentPane = value;
				if (_contentPane != null)
				{
					AddChild(_contentPane);
					SetSize(_contentPane.width, _contentPane.height);
					_contentPane.AddRelation(this, RelationType.Size);
				}
			}
		}

		bool isShowing
		{
			get { return parent != null; }
		}

		public void AddUISource(IUISource source)
		{
			_uiSources.Add(source);
		}

		public void Show()
		{
			GRoot.inst.ShowWindow(this);
		}

		public void Hide()
		{
			if (isShowing)
				DoHideAnimation();
		}

		void HideImmediately()
		{
			root.HideWindowImmediately(this);
		}

		void OnAddedToStageInternal()
		{
			Timers.inst.AddUpdate(OnUpdateInternal);
			if (!_inited)
				Init();
			else
				DoShowAnimation();
		}

		void OnRemovedFromStageInternal()
		{
			Timers.inst.Remove(OnUpdateInternal);
			OnHide();
		}

		void OnUpdateInternal(object param)
		{
			OnUpdate();
		}

		void Init()
		{
			if (_inited || _loading)
				return;
			foreach (IUISource source in _uiSources)
			{
				if (!source.loaded)
				{
					_loading = true;
					source.Load(UILoadComplete);
				}
			}
			if (!_loading)
				InitNow();
		}

		void UILoadComplete()
		{
			foreach (IUISource source in _uiSources)
			{
				if (!source.loaded)
					return;
			}
			_loading = false;
			InitNow();
		}

		void InitNow()
		{
			if (_inited)
				return;
			_inited = true;
			OnInit();
			if (isShowing)
				DoShowAnimation();
		}

		protected virtual void OnInit()
		{
		}

		protected virtual void OnShown()
		{
		}

		protected virtual void OnHide()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void DoShowAnimation()
		{
			OnShown();
		}

		protected virtual void DoHideAnimation()
		{
			HideImmediately();
		}

		public override void Dispose()
		{
			if (parent != null)
				HideImmediately();
			base.Dispose();
		}
	}
}
