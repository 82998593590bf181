/*
 * Shows an info popup for either a hero or a monster, optionally with a lock message. Each
 * constructor stores one of the two records, sets the other to null and sets _infoType, which
 * OnInit uses as the controller page of both the body and info nodes. OnInit then attaches a Spine
 * effect under the icon and plays a rarity-based loop on it unless the record is low grade. It
 * then fills both nodes from whichever record is present. InfoViewUISource loads and unloads the
 * two packages the window needs.
 */
using System;
using UnityEngine;
using QuavoLin;
using FairyGUI;
using DG.Tweening;
using Desc_InfoView;
using Spine.Unity;

class InfoViewUISource : IUISource {
    private bool _loaded;

    public InfoViewUISource() {
    }

    public string fileName { get; set; }

    public bool loaded {
        get {
            return _loaded;
        }
    }

    public void Load(UILoadCallback callback) {
        CacheManager.AddPackage("Resource_InfoView");

        CacheManager.AddPackage("Desc_InfoView");

        _loaded = true;
        callback();
    }

    public void RemovePackage() {
        CacheManager.RemovePackage("Resource_InfoView");

        CacheManager.RemovePackage("Desc_InfoView");
    }
}

public class InfoViewMainWindow : PopupWindow {
    private InfoViewUISource _uiSource;

    private UI_InfoViewMainNode _mainNode;
    private BodyNode _bodyNode;
    private InfoNode _infoNode;

    private EduHeroData _heroData;
    private MonsterInstanceData _monsterData;

    private SkeletonAnimation _iconEffectSa;
    private SkeletonAnimation _starEffectSa;

    /// <summary>
    /// Either HeroInfo or MonsterInfo, and also a page name on the body and info nodes.
    /// </summary>
    private string _infoType;
    /// <summary>
    /// Non-empty text switches the window to its lock page and is shown as the unlock demand.
    /// </summary>
    private string _lockString;

    public UI_InfoViewMainNode MainNode {
        get { return _mainNode; }
    }

    public InfoViewMainWindow(EduHeroData heroData, string lockString = "") {
        _uiSource = new InfoViewUISource();
        AddUISource(_uiSource);

        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_InfoView";
        ResourceName = "InfoViewMainNode";

        _heroData = heroData;
        _monsterData = null;

        _infoType = "HeroInfo";

        _lockString = lockString;
    }
    public InfoViewMainWindow(MonsterInstanceData monsterData, string lockString = "") {
        _uiSource = new InfoViewUISource();
        AddUISource(_uiSource);

        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_InfoView";
        ResourceName = "InfoViewMainNode";

        _monsterData = monsterData;
        _heroData = null;

        _infoType = "MonsterInfo";

        _lockString = lockString;
    }

    public override void Dispose() {
        base.Dispose();

        _uiSource.RemovePackage();
    }
    protected override void OnInit() {
        base.OnInit();

        _mainNode = (UI_InfoViewMainNode)contentPane;

        _bodyNode = (BodyNode)_mainNode.m_bodyNode;
        _infoNode = (InfoNode)_mainNode.m_infoNode;

        if (_infoType == "HeroInfo" || _infoType == "MonsterInfo") {
            _bodyNode.m_status.selectedPage = _infoType;
            _infoNode.m_status.selectedPage = _infoType;
        }

        string saResource = "eft_ui_159";
        // The effect starts hidden; the PlaySaNodeDown methods show it only for records that get
        // an effect.
        _iconEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(saResource, 2f, _bodyNode.m_iconSaNode);
        _bodyNode.m_iconSaNode.visible = false;

        _mainNode.m_status.selectedPage = _lockString != string.Empty ? "lock" : "unlock";

        // A window built from monster data has _heroData null and takes the monster branch.
        if (_heroData != null) {
            PlaySaNodeDownToHero();
        } else {
            PlaySaNodeDownToMonster();
        }

        ReloadView();
    }

    private void PlaySaNodeDownToMonster() {
        if (_monsterData == null) {
            return;
        }

        // Grades up to 2 get no effect; grade 3 maps to A, grade 4 to S and higher grades to SS,
        // so grade 4 plays S-2.
        if (_monsterData.grade <= 2) {
            _bodyNode.m_iconSaNode.visible = false;

            return;
        }

        _bodyNode.m_iconSaNode.visible = true;

        string rarity = "A";
        if (_monsterData.grade == 4) {
            rarity = "S";
        }
        else if (_monsterData.grade > 4) {
            rarity = "SS";
        }

        string animationName = string.Format("{0}-2", rarity);
        _iconEffectSa.setAnimationForTrack(0, animationName, true);
    }

    private void PlaySaNodeDownToHero() {
        if (_heroData == null) {
            return;
        }

        // Rarity B gets no effect; every other rarity plays its own loop, for example SS plays
        // SS-2.
        if (_heroData.rarity.Equals("B")) {
            _bodyNode.m_iconSaNode.visible = false;

            return;
        }

        _bodyNode.m_iconSaNode.visible = true;

        string animationName = string.Format("{0}-2", _heroData.rarity);
        _iconEffectSa.setAnimationForTrack(0, animationName, true);
    }

    private void ReloadView() {
        // Both nodes receive both records; the one this window was not built from is null.
        _bodyNode.Reload(_heroData, _monsterData);
        _infoNode.Reload(_heroData, _monsterData);

        _mainNode.m_unlockNeedNode.m_demand.text = _lockString;
    }
}
