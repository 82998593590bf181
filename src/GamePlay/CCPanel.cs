/*
 * Hosts a FairyGUI panel under a CCNode. Each enable builds a fresh panel from the AttackUI
 * package and each disable destroys it. The panel's visibility follows the node's actual
 * visibility.
 */
using FairyGUI;
using UnityEngine;

namespace GamePlay
{
    public class CCPanel : CCNode
    {
	    private UIPanel _uiPanel = null;

	    public static CCPanel panel()
	    {
		    return panel<CCPanel>();
	    }

	    public static T panel<T>(string name = "Panel") where T : CCPanel
	    {
		    var panel = GameObjectCreate.createByPrefab<T>(name);
		    return panel;
	    }

	    /// <summary>
	    /// Valid only while the node is enabled, since onDisable sets the panel to null.
	    /// </summary>
	    public GComponent ui
	    {
		    get { return _uiPanel.ui; }
	    }

	    protected override void Awake()
	    {
		    base.Awake();
		    _recursionVisible = true;
	    }

	    public override void onEnable()
	    {
		    base.onEnable();
		    
		    _recursionVisible = true;
		    
			// Destroys a panel already under the node, so only one exists after enabling.
			_uiPanel = transform.GetComponentInChildren<UIPanel>();
		    if (_uiPanel != null)
		    {
			    Destroy(_uiPanel.gameObject);
		    }
			
		    _uiPanel = FairyGUIInit.panel("Packages/AttackUI", "AttackUI", "Node");
		    _uiPanel.transform.SetParent(transform, false);
		    _uiPanel.name = "CCPanel.UI";
	    }

	    public override void onDisable()
	    {
		    Destroy(_uiPanel.gameObject);
		    _uiPanel = null;
		    
		    base.onDisable();
	    }

	    public override void handleVisibleChanged()
	    {
		    base.handleVisibleChanged();
		    _uiPanel.ui.visible = _actualVisible;
	    }
    }
}
