/*
 * Shows a popup for a hero piece gained from opening a box, and can animate the piece's reveal and
 * its turning into the hero. The constructor stores the ids and status and loads the hero's data.
 * OnInit fills in the title, icon, count, rarity page, level, hero image and Spine effects, then,
 * depending on status, hides elements at zero scale so they can be revealed later. OnShown starts
 * the reveal: PlayShowHeroPieceAnimation for Piece and PieceToHero, or PlayRewardToHero after 0.5
 * s for RewardToPieceHero, and PlayRewardToHero leads into PieceToHero. The OK button stays
 * untouchable until the last reveal sequence ends, and CloseEvent closes the window.
 */
using Spine;
using Spine.Unity;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class OpenBoxToHeroPieceWindow : PopupWindow
{
    private Desc_Common.UI_OpenBoxToHeroPieceMainNode _mainNode;
    private int _heroPieceId;
    private int _count;
    private SkeletonAnimation _iconEffectSaDown;
    private SkeletonAnimation _iconEffectSaUp;
    private SkeletonAnimation _starSa;
    /// <summary>
    /// Hero shown after the piece turns into a hero; its data is looked up once in the constructor
    /// and may be null, in which case the hero level, image, star and name updates are skipped.
    /// </summary>
    private int _unlockHeroId;
    private EduHeroData _heroData;
    private HeroPieceData _heroPieceData;
    /// <summary>
    /// Set from outside; when present, PlayBackground closes this box window once the background
    /// has faded in, then clears the reference so it is closed only once.
    /// </summary>
    public OpenBoxWindow BoxWindowNode;
    /// <summary>
    /// Selects which elements start hidden and which reveal runs; any status other than Piece,
    /// PieceToHero and RewardToPieceHero shows everything at once.
    /// </summary>
    private PlayAnimationStatus _status;

    public OpenBoxToHeroPieceWindow(int heroPieceId, int count, int unlockHeroId, PlayAnimationStatus status = PlayAnimationStatus.None)
    {
        _heroPieceId = heroPieceId;
        _unlockHeroId = unlockHeroId;
        _status = status;
        _count = count;
        PackageName = "Desc_Common";
        ResourceName = "OpenBoxToHeroPieceMainNode";
        HadTopUI = false;
        _heroData = HeroDataHandler.Instance.GetHeroData(_unlockHeroId);
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Common.UI_OpenBoxToHeroPieceMainNode;
        _mainNode.m_okButton.onClick.Add(CloseEvent);
        // Disabled up front; each status branch below decides when the button becomes clickable.
        _mainNode.m_okButton.touchable = false;
        var _uiConfig = ObjectDataHandler.Instance.GetObjectUIConfig("heroPiece", _heroPieceId.toString());
        var title = _uiConfig.stringValue("title");
        var url = _uiConfig.stringValue("url");
        _mainNode.m_title.text = Common.LocalizedStringForKey(title);
        _mainNode.m_pieceIcon.url = url;
        // Count is shown with a leading plus, e.g. 5 becomes "+5".
        _mainNode.m_countLabel.text = "+" + _count.toString();
        _heroPieceData = HeroPieceDataHandler.Instance.GetHeroPieceData(_heroPieceId);
        if (_heroPieceData != null)
        {
            _mainNode.m_rarityStatus.selectedPage = _heroPieceData.rarity;
        }
        string sa1 = "eft_ui_159";
        // Both effect nodes use the same Spine asset: the lower one plays an intro and then a
        // loop, and the upper one plays once during the hero swap.
        _iconEffectSaDown = SkeletonAnimation_Init.getSkeletonAnimationGGraph(sa1, 2, _mainNode.m_iconSaNodeDown);
        _iconEffectSaUp = SkeletonAnimation_Init.getSkeletonAnimationGGraph(sa1, 2, _mainNode.m_iconSaNodeUp);

        string sa2 = "eft_ui_155";
        _starSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(sa2, 2, _mainNode.m_starSaNode);

        if (_heroData != null)
        {
            //显示将领
            var grade = "ui" + _heroData.grade + "_2";
            // Plays the star clip for the hero's grade once, e.g. grade 3 gives "ui3_2";
            // PieceToHero later replaces it with the "_1" variant.
            _starSa.setAnimationForTrack(0, grade, false);

            var levelStr = Common.LocalizedStringForKey("Lv.{0}");
            levelStr = string.Format(levelStr, _heroData.level);
            _mainNode.m_levelLabel.text = levelStr;
            // Hero image path is built from the skin id, e.g. skin 12 gives "HeroBigIcon12.png",
            // resolved to a full path.
            var heroUrl = FileUtils.Instance.GetFullPath("HeroBigIcon" + _heroData.skinId + ".png");
            _mainNode.m_heroIcon.url = heroUrl;
        }
        // Zero scale hides each element while keeping its layout, so the reveal tweens can grow it
        // back to 1; the background alpha is zeroed too and restored in CloseEvent.
        if (_status == PlayAnimationStatus.Piece || _status == PlayAnimationStatus.PieceToHero)
        {
            _mainNode.m_titleLabel.scale = new Vector2(0, 0);//头发光
            _mainNode.m_pieceRarityIcon.scale = new Vector2(0, 0);//品质发光
            _mainNode.m_title.scale = new Vector2(0, 0);//碎片名字
            _mainNode.m_countLabel.scale = new Vector2(0, 0);//数目
            _mainNode.m_pieceIcon.scale = new Vector2(0, 0);//碎片
            _mainNode.m_heroIcon.scale = new Vector2(0, 0);//英雄
            _mainNode.m_levelLabel.scale = new Vector2(0, 0);//等级
            _mainNode.m_okButton.scale = new Vector2(0, 0);//确认按钮
            _mainNode.m_okButton.touchable = false;//点击
            _mainNode.m_iconSaNodeDown.visible = false;//底下光效
            _mainNode.m_iconSaNodeUp.visible = false;//顶上光效
            //背景
            BackgroundNode.m_background.alpha = 0;
        }
        else if (_status == PlayAnimationStatus.RewardToPieceHero)
        {
            _mainNode.m_heroIcon.scale = new Vector2(0, 0);//英雄
            _mainNode.m_levelLabel.scale = new Vector2(0, 0);//等级
            _mainNode.m_okButton.scale = new Vector2(0, 0);//确认按钮
            _mainNode.m_okButton.touchable = false;//点击
            _mainNode.m_iconSaNodeDown.visible = false;//底下光效
            _mainNode.m_iconSaNodeUp.visible = false;//顶上光效
            //背景色改变不同
            _mainNode.m_background1.alpha = 1;
        }
        else
        {
            // Static display: the lower effect starts now and the button is usable at once.
            _mainNode.m_iconSaNodeUp.visible = false;
            PlaySaNodeDown();
            _mainNode.m_okButton.touchable = true;
        }
    }

    private void PlaySaNodeDown()
    {
        // Rarity B has no glow, so the lower node is hidden. For any other rarity, e.g. "A", "A-1"
        // plays once and then "A-2" loops.
        if (_heroPieceData.rarity.Equals("B"))
        {
            _mainNode.m_iconSaNodeDown.visible = false;
            return;
        }
        _mainNode.m_iconSaNodeDown.visible = true;
        string down1 = _heroPieceData.rarity + "-1";
        string down2 = _heroPieceData.rarity + "-2";
        //SA
        _iconEffectSaDown.clearTracks();
        TrackEntry track = _iconEffectSaDown.setAnimationForTrack(0, down1, false);
        // The delay before switching to the loop equals the length of the intro clip.
        float duration = track.Animation.Duration;

        Sequence sequence = DOTween.Sequence();
        // Tagging every sequence with the window as its DOTween target lets them all be addressed
        // together through that target.
        sequence.SetTarget(this);
        sequence.AppendInterval(duration).OnComplete(() =>
        {
            _iconEffectSaDown.clearTracks();
            _iconEffectSaDown.setAnimationForTrack(0, down2, true);
        });
    }

    private void PlaySaNodeUp()
    {
        // For rarity B the upper node stays hidden, as OnInit left it; otherwise "{rarity}-3"
        // plays once.
        if (_heroPieceData.rarity.Equals("B"))
        {
            return;
        }
        _mainNode.m_iconSaNodeUp.visible = true;
        string up1 = _heroPieceData.rarity + "-3";
        _iconEffectSaUp.clearTracks();
        _iconEffectSaUp.setAnimationForTrack(0, up1, false);
    }

    private void CloseEvent()
    {
        // Closes the window first; for animated statuses, the background alpha (zeroed in OnInit
        // for Piece and PieceToHero) is then put back to BackgroundAlpha.
        CloseBtnEvent();
        if (PlayAnimation())
        {
            BackgroundNode.m_background.alpha = BackgroundAlpha;
        }
    }

    //是否需要播放动画
    private bool PlayAnimation()
    {
        // True for the three statuses whose OnInit hides elements and whose OnShown runs a reveal.
        if (_status == PlayAnimationStatus.Piece || _status == PlayAnimationStatus.PieceToHero || _status == PlayAnimationStatus.RewardToPieceHero)
        {
            return true;
        }
        return false;
    }

    protected override void OnShown()
    {
        base.OnShown();
        if (_status == PlayAnimationStatus.Piece || _status == PlayAnimationStatus.PieceToHero)
        {
            PlayShowHeroPieceAnimation();
        }
        else if (_status == PlayAnimationStatus.RewardToPieceHero)
        {
            // With PlayRewardToHero's own 0.833 s delay and 1/3 s shrink, this half-second wait
            // makes PieceToHero start about 1.67 s after showing.
            Sequence sequence = DOTween.Sequence();
            sequence.SetTarget(this);
            sequence.AppendInterval(0.5f).OnComplete(() =>
            {
                PlayRewardToHero();
            });
        }
    }

    private void PlayBackground()
    {
        if (_status == PlayAnimationStatus.Piece || _status == PlayAnimationStatus.PieceToHero)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetTarget(this);
            // The background fades in after 1/3 s over 0.1 s. The box window is closed in the
            // fade's completion callback, at about 0.433 s, and the reference is cleared so it
            // cannot be closed twice.
            sequence.AppendInterval(1 / 3f);
            sequence.Append(_mainNode.m_background1.TweenFade(1, 0.1f).OnComplete(() =>
            {
                if (BoxWindowNode != null)
                {
                    BoxWindowNode.CloseBtnEvent();
                    BoxWindowNode = null;
                }
            }));
        }
        else if (_status == PlayAnimationStatus.PlayGet)
        {
            _mainNode.m_background1.TweenFade(1, 0.1f);
        }
    }

    private void PlayShowHeroPieceAnimation()
    {
        PlayBackground();

        Vector2 originalPos = _mainNode.m_pieceIcon.xy;//碎片图标
        Sequence sequence0 = DOTween.Sequence();
        sequence0.SetTarget(this);
        // The piece icon moves 228 units toward a smaller y and back, 0.1 s each way. Meanwhile
        // its scale grows from the zero set in OnInit to 1 over 0.2 s.
        sequence0.Append(_mainNode.m_pieceIcon.TweenMoveY(originalPos.y - 228, 0.1f).setCurveEase(0.061f, 0.11f, 0.330f, 1f))
       .Append(_mainNode.m_pieceIcon.TweenMoveY(originalPos.y, 0.1f).setCurveEase(0.450f, 0.000f, 0.880f, 0.820f));
        _mainNode.m_pieceIcon.TweenScale(new Vector2(1, 1), 0.2f).setCurveEase(0.061f, 0.11f, 0.330f, 1f).OnUpdate(() =>
        {
            // Refreshes the icon's batching state on each tween update while its scale changes.
            _mainNode.m_pieceIcon.InvalidateBatchingState();
        });

        PlaySaNodeDown();//光效

        //头发光
        Sequence sequence1 = DOTween.Sequence();
        sequence1.SetTarget(this);
        // The title glow, name, rarity glow and count each wait 0.2 s, then pop to 1.1 and settle
        // back at 1, all finishing at 0.4 s.
        sequence1.AppendInterval(0.2f).Append(_mainNode.m_titleLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
       .Append(_mainNode.m_titleLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));

        //碎片名字
        Sequence sequence2 = DOTween.Sequence();
        sequence2.SetTarget(this);
        sequence2.AppendInterval(0.2f).Append(_mainNode.m_title.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
       .Append(_mainNode.m_title.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));

        //品质发光
        Sequence sequence3 = DOTween.Sequence();
        sequence3.SetTarget(this);
        sequence3.AppendInterval(0.2f).Append(_mainNode.m_pieceRarityIcon.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
       .Append(_mainNode.m_pieceRarityIcon.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));

        //数目
        Sequence sequence4 = DOTween.Sequence();
        sequence4.SetTarget(this);
        sequence4.AppendInterval(0.2f).Append(_mainNode.m_countLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
        .Append(_mainNode.m_countLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));

        // The Piece reveal stops here: the button pops at 1/3 s and becomes touchable when its
        // sequence ends, at about 0.533 s. PieceToHero continues into the hero conversion.
        if (_status == PlayAnimationStatus.Piece)
        {
            //确认按钮
            Sequence sequence = DOTween.Sequence();
            sequence.SetTarget(this);
            sequence.AppendInterval(1 / 3f).Append(_mainNode.m_okButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
           .Append(_mainNode.m_okButton.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine)).OnComplete(() =>
                {
                    _mainNode.m_okButton.touchable = true;
                });
        }
        else
        {
            //英雄碎片转换成英雄
            PlayRewardToHero();
        }
    }


    private void PlayRewardToHero()
    {
        //碎片图标后退缩小
        Sequence sequence0 = DOTween.Sequence();
        sequence0.SetTarget(this);
        // After 0.833 s the piece shrinks to 0.9 over 1/3 s, and the end of this shrink calls
        // PieceToHero, about 1.17 s after this call.
        sequence0.AppendInterval(0.5f + 1 / 3f).Append(_mainNode.m_pieceIcon.TweenScale(new Vector2(0.9f, 0.9f), 1 / 3f).setCurveEase(0.061f, 0.110f, 0.330f, 1f)).OnComplete(() =>
        {
            PieceToHero();
        });

        //品质背景
        Sequence sequence1 = DOTween.Sequence();
        sequence1.SetTarget(this);
        // The rarity icon first moves by (+36, +10), then onto the hero rarity icon's position.
        // Both targets are computed when the sequence is built, so later moves of either icon are
        // not followed.
        sequence1.AppendInterval(0.5f + 1 / 3f).Append(_mainNode.m_pieceRarityIcon.TweenMove(new Vector2(_mainNode.m_pieceRarityIcon.x + 36, _mainNode.m_pieceRarityIcon.y + 10), 1 / 3f).setCurveEase(0.061f, 0.11f, 0.33f, 1f))
        .Append(_mainNode.m_pieceRarityIcon.TweenMove(new Vector2(_mainNode.m_heroRarityIcon.x, _mainNode.m_heroRarityIcon.y), 1 / 3f).setCurveEase(0.061f, 0.11f, 0.33f, 1f));
    }

    private void PieceToHero()
    {
        PlaySaNodeUp();

        Sequence sequence0 = DOTween.Sequence();
        sequence0.SetTarget(this);
        // The piece icon fades out. The hero icon, shown at alpha 0 and still at the zero scale
        // from OnInit, grows to 1.1 while fading in over 0.1 s, then settles at 1.
        sequence0.Append(_mainNode.m_pieceIcon.TweenFade(0, 0.1f).SetEase(Ease.InOutSine));
        _mainNode.m_heroIcon.visible = true;
        _mainNode.m_heroIcon.alpha = 0;
        Sequence sequence1 = DOTween.Sequence();
        sequence1.SetTarget(this);
        sequence1.Append(_mainNode.m_heroIcon.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).setCurveEase(0.061f, 0.110f, 0.330f, 1f).OnUpdate(() =>
        {
            _mainNode.m_heroIcon.InvalidateBatchingState();
        }))
        .Join(_mainNode.m_heroIcon.TweenFade(1, 0.1f).SetEase(Ease.InOutSine)).Append(_mainNode.m_heroIcon.TweenScale(new Vector2(1, 1), 0.1f).setCurveEase(0.061f, 0.110f, 0.330f, 1f));

        //英雄信息
        Sequence sequence2 = DOTween.Sequence();
        sequence2.SetTarget(this);
        // The title text is swapped to the hero's localized name at the peak of its pop, between
        // the two scale steps; without hero data it keeps the piece title.
        sequence2.Append(_mainNode.m_title.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
        .AppendCallback(() =>
        {
            if (_heroData != null)
            {
                _mainNode.m_title.text = Common.LocalizedStringForKey(_heroData.config.stringValue("name"));
            }
        })
        .Append(_mainNode.m_title.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));

        //等级
        Sequence sequence3 = DOTween.Sequence();
        sequence3.SetTarget(this);
        // The count label shrinks away in 2/60 s, and the level label pops in after 1/3 s.
        sequence3.Append(_mainNode.m_countLabel.TweenScale(new Vector2(0, 0), 2 / 60f).SetEase(Ease.InOutSine));
        _mainNode.m_levelLabel.visible = true;
        Sequence sequence4 = DOTween.Sequence();
        sequence4.SetTarget(this);
        sequence4.AppendInterval(1 / 3f).Append(_mainNode.m_levelLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
        .Append(_mainNode.m_levelLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine));

        //英雄星级
        Sequence sequence5 = DOTween.Sequence();
        sequence5.SetTarget(this);
        // The star effect starts at about 0.367 s (the count shrink plus 1/3 s), and its "_1"
        // grade clip replaces the one set in OnInit.
        sequence5.AppendInterval(2 / 60f + 1 / 3f).OnComplete(() =>
        {
            _mainNode.m_starSaNode.visible = true;
            if (_heroData != null)
            {
                _starSa.clearTracks();
                var grade = "ui" + _heroData.grade + "_1";
                _starSa.setAnimationForTrack(0, grade, false);
            }
        });

        //确认按钮
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        // The OK button pops from 0.533 s and becomes touchable at about 0.733 s, which ends the
        // conversion.
        sequence.AppendInterval(0.2f + 1 / 3f).Append(_mainNode.m_okButton.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
        .Append(_mainNode.m_okButton.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine)).OnComplete(() =>
        {
            _mainNode.m_okButton.touchable = true;
        });
    }
}
