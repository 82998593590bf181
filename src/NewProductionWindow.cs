/*
 * Opens the spaceship production popup with no top bar and loads its package through a spaceship
 * loader. On init it takes the ship info node and the production node from the content pane and
 * asks each to reload its own contents.
 */
using FairyGUI;
using Spine;
using Spine.Unity;
using QuavoLin.NotificationCenter;

public class NewProductionWindow : PopupWindow
{
    #region Private Orivate Attributes
    private SpaceShipUISource _uiSource;
    private Desc_SpaceShip.UI_NewProductionPopupNode _mainNode;
    #endregion

    #region Constructor
    public NewProductionWindow()
    {
        _uiSource = new SpaceShipUISource();
        AddUISource(_uiSource);

        HadTopUI = false;
        PackageName = "Desc_SpaceShip";
        ResourceName = "NewProductionPopupNode";
    }
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        // The package is removed after the base class disposes.
        base.Dispose();
        _uiSource.RemovePackage();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_SpaceShip.UI_NewProductionPopupNode;

        var shipInfoNode = _mainNode.m_shipInfoNode as Desc_SpaceShip.NewShipInfoNode;
        var productionInfoNode = _mainNode.m_productionInfoNode as Desc_SpaceShip.NewProductionNode;

        shipInfoNode.Reload();
        productionInfoNode.Reload();
    }
    #endregion
}
