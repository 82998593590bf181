/*
 * Opens the spaceship attire popup with no top bar and loads two attire packages, removing both on
 * dispose. On init it shows the current ship's area as a grade count, plays the ship's Spine
 * animation in a graph node and sets up three attire slots. Two slots get an item type and title;
 * the third only gets a title.
 */
using FairyGUI;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

internal class SpaceShipAttireUISource : IUISource
{
    #region Private Attributes
    private bool _loaded;
    #endregion

    #region Constructor
    public SpaceShipAttireUISource()
    {
    }
    #endregion

    #region IUISource Methods
    public string fileName { get; set; }
    public bool loaded { get { return _loaded; } }

    /// <summary>
    /// Adds both attire packages synchronously, then calls back.
    /// </summary>
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_SpaceShipAttire");
        CacheManager.AddPackage("Desc_SpaceShipAttire");
        _loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_SpaceShipAttire");
        CacheManager.RemovePackage("Desc_SpaceShipAttire");
    }
    #endregion
}

public class SpaceShipAttireWindow : PopupWindow
{
    #region Private Orivate Attributes
    private SpaceShipAttireUISource _uiSource;
    private Desc_SpaceShipAttire.UI_SpaceShipAttirePopupNode _mainNode;
    private Desc_SpaceShipAttire.UI_SpaceShipAttireInfoNode _node;
    #endregion

    #region Constructor
    public SpaceShipAttireWindow()
    {
        _uiSource = new SpaceShipAttireUISource();
        AddUISource(_uiSource);

        HadTopUI = false;
        PackageName = "Desc_SpaceShipAttire";
        ResourceName = "SpaceShipAttirePopupNode";
    }
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        // The packages are removed after the base class disposes.
        base.Dispose();
        _uiSource.RemovePackage();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_SpaceShipAttire.UI_SpaceShipAttirePopupNode;
        _node = _mainNode.m_node;
        SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        var grade = _node.m_grade as Desc_Icon.GradeNode;
        // The grade icon count shows the ship's area id.
        grade.Count = spaceShipData.AreaId;

        // The graph is scaled before the skeleton is created in it and rescaled afterwards to its
        // final size.
        _node.m_graph.SetScale(2,2);

        // The Spine asset key is "SpaceShip" plus the ship id, e.g. ship 3 gives "SpaceShip3".
        var spaceShipKey = "SpaceShip" + spaceShipData.SpaceShipId.toString();

        SkeletonAnimation spaceShipAnimation = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(spaceShipKey, 0.5f, _node.m_graph);

        // Track 0 loops the hold animation for as long as the window shows it.
        spaceShipAnimation.setAnimationForTrack(0, "upgrade_normal_hold", true);

        // The negative x scale mirrors the ship horizontally at 2.4 times size.
        _node.m_graph.SetScale(-2.4f, 2.4f);

        var itemNode = _node.m_itemNode as Desc_SpaceShipAttire.SpaceShipAttireNode;
        itemNode.ItemType = "item.spaceShip";
        itemNode.m_title.text = Common.LocalizedStringForKey("偷袭道具");

        var sloganNode = _node.m_sloganNode as Desc_SpaceShipAttire.SpaceShipAttireNode;
        sloganNode.ItemType = "item.slogan";
        sloganNode.m_title.text = Common.LocalizedStringForKey("个性标语");

        var comingNode = _node.m_comingNode as Desc_SpaceShipAttire.SpaceShipAttireNode;
        comingNode.m_title.text = Common.LocalizedStringForKey("皮肤");
    }


	#endregion
}
