/*
 * Shows a hero upgrade popup that highlights one hero by rarity or, when no hero data is found for
 * the id, alternates between an unlock page and a grade page across showings. HeroUpMainUISource
 * loads the shared description package plus one art package chosen by the same rule, and the
 * window's OnInit selects the matching controller page. Both read the persisted
 * ShowHeroUpMainWindow counter. The source reads it in the window constructor, before OnInit
 * advances it, so the art and the page always agree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using QuavoLin;
using DG.Tweening;
using Desc_HeroUpMain;

class HeroUpMainUISource : IUISource {
    private bool _loaded;

    private string _resourceName;

    public HeroUpMainUISource(int heroId = 0) {
        EduHeroData heroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(heroId);
        if (heroData != null) {
            // Rarities A, S and SS each map to their own art package; any other rarity leaves
            // _resourceName null.
            if (heroData.rarity.Equals("A")) {
                _resourceName = "Resource_HeroUpMainA";
            } else if (heroData.rarity.Equals("S")) {
                _resourceName = "Resource_HeroUpMainS";
            } else if (heroData.rarity.Equals("SS")) {
                _resourceName = "Resource_HeroUpMainSS";
            }
        } else {
            int value = Common.IntegerFromUserDefaults(HeroUpMainWindow.ShowHeroUpMainWindow);
            // Even stored values pick the unlock art and odd values pick the grade art, as OnInit
            // does for the page.
            int pageValue = value % 2;

            if (pageValue == 0) {
                _resourceName = "Resource_HeroUpMainUnlock";
            } else {
                _resourceName = "Resource_HeroUpMainGrade";
            }
        }
    }

    public string fileName { get; set; }

    public bool loaded {
        get {
            return _loaded;
        }
    }

    public void Load(UILoadCallback callback) {
        CacheManager.AddPackage("Desc_HeroUpMain");

        CacheManager.AddPackage(_resourceName);

        _loaded = true;
        callback();
    }

    public void RemovePackage() {
        CacheManager.RemovePackage("Desc_HeroUpMain");

        CacheManager.RemovePackage(_resourceName);
    }
}

public class HeroUpMainWindow : PopupWindow {
    /// <summary>
    /// Key of the persisted counter that alternates the two no-hero pages.
    /// </summary>
    public const string ShowHeroUpMainWindow = "ShowHeroUpMainWindow";

    private HeroUpMainUISource _uiSource;

    private UI_HeroUpMainNode _mainNode;
    private UI_HeroUpNode _node;

    private int _heroId;

    public UI_HeroUpMainNode MainNode {
        get { return _mainNode; }
    }

    public HeroUpMainWindow(int heroId = 0) {
        _heroId = heroId;

        _uiSource = new HeroUpMainUISource(_heroId);
        AddUISource(_uiSource);

        HadTopUI = false;

        HadGaussianBlur = true;
        PackageName = "Desc_HeroUpMain";
        ResourceName = "HeroUpMainNode";
    }

    public override void Dispose() {
        base.Dispose();

        _uiSource.RemovePackage();
    }
    protected override void OnInit() {
        base.OnInit();

        _mainNode = (UI_HeroUpMainNode)contentPane;

        _node = _mainNode.m_node;

        _node.m_closeButton.onClick.Add(CloseBtnEvent);

        // Starts at zero scale so DoShowAnimation can pop it in.
        _mainNode.SetPivot(0.5f, 0.5f);
        _mainNode.scale = new Vector2(0f, 0f);

        EduHeroData heroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(_heroId);
        if (heroData != null) {
            _node.m_status.selectedPage = "forHero";
            // The hero node's page names match the rarity strings.
            _node.m_forHeroNode.m_status.selectedPage = heroData.rarity;
        } else {
            int value = Common.IntegerFromUserDefaults(ShowHeroUpMainWindow);
            int pageValue = value % 2;
            if (pageValue == 0) {
                _node.m_status.selectedPage = "unlock";
            } else {
                _node.m_status.selectedPage = "grade";
            }

            // Flips the stored counter after use, 0 becoming 1 and 1 becoming 0, so the next
            // no-hero showing takes the other page.
            value = (value + 1) % 2;
            Common.SetIntegerToUserDefaults(value, ShowHeroUpMainWindow);
        }
    }

    protected override void DoShowAnimation() {
        Sequence seq = DOTween.Sequence();
        seq.SetTarget(this);
        // Grows from zero to 1.05 in 0.1 s, settles to 1 in another 0.1 s, then calls OnShown.
        seq.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.OutQuad));
        seq.Append(_mainNode.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.OutQuad));
        seq.OnComplete(this.OnShown);
    }

    protected override void OnShown() {
        base.OnShown();
    }
}
