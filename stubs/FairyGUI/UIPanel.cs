// Stands in for FairyGUI's UIPanel: a MonoBehaviour that shows a component of a package in the
// scene. Its ui is created from packageName/componentName as soon as both are set and the package
// is loaded (when the panel is enabled, or when ui or CreateUI is first asked for), and it is on
// stage until the panel is destroyed.
using UnityEngine;

namespace FairyGUI
{
	public class UIPanel : MonoBehaviour
	{
		public string packageName;
		public string componentName;
		public int sortingOrder;

		Container _container;
		GComponent _ui;

		public Container container
		{
			get
			{
				if (_container == null)
					_container = new Container();
				return _container;
			}
		}

		public GComponent ui
		{
			get
			{
				if (_ui == null)
					CreateUI();
				return _ui;
			}
		}

		void OnEnable()
		{
			if (_ui == null && UIPackage.GetByName(packageName) != null)
				CreateUI();
		}

		public void CreateUI()
		{
			if (_ui != null)
			{
				_ui.Dispose();
				_ui = null;
			}
			if (string.IsNullOrEmpty(packageName) || string.IsNullOrEmpty(componentName))
				return;
			_ui = UIPackage.CreateObject(packageName, componentName) as GComponent;
			if (_ui != null)
			{
				_ui._isStageRoot = true;
				_ui.BroadcastAddedToStage();
			}
		}

		void OnDestroy()
		{
			if (_ui != null)
			{
				_ui.BroadcastRemovedFromStage();
				_ui._isStageRoot = false;
				_ui.Dispose();
				_ui = null;
			}
		}
	}
}
