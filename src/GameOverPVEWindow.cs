/*
 * Shows the PVE victory result screen. The constructor reads the battle result dictionary to
 * decide whether a monster took part, either on the player's own team or as a friend team monster,
 * and to pick out the resourceGold reward count. DoShowAnimation waits a third of a second and
 * then calls OnShown, which branches on that gold count. With gold, the detail node slides in and
 * plays its win transform. Without gold, the detail node jumps to its end state, slides in and
 * bounces the area button, then chains the team show-in, a second button bounce and the experience
 * step. Alongside this, the score additions and new-record effects play from _monsterAddScore,
 * _shipAddScore and _hadNewRecord, depending on whether the bonus node is visible.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using Desc_Common;
using QuavoLin.NotificationCenter;

/// <summary>
/// 游戏胜利结算界面WindowPVE.
/// </summary>
public class GameOverPVEWindow : PopupWindow
{
	/// <summary>
    /// 播放经验动画通知.
    /// </summary>
    public const string GameOverPlayExpAnimationNotification = "GameOverPlayExpAnimationNotification";

	/// <summary>
	/// 播放技巧点加成通知.
	/// </summary>
	public const string GameOverPlayGoldBuffNotification = "GameOverPlayGoldBuffNotification";

	/// <summary>
	/// 结算注册通知.
	/// </summary>
	public const string GameOverRegisterNotification = "GameOverRegisterNotification";
    /// <summary>
    /// The UI source.
    /// </summary>
    private GameOverPVEUISource _uiSource;

	/// <summary>
	/// The user data.
	/// </summary>
	private Dictionary<string, object> _userData;

	/// <summary>
	/// The 主界面 显示.
	/// </summary>
	private Desc_GameOver.UI_GameOverPVENode _mainNode;

	/// <summary>
	/// 详细节点.
	/// </summary>
	private Desc_GameOver.GameOverDetailNode _detailNode;

	/// <summary>
	/// The bonus.
	/// </summary>
	private AdditionalBonusNode _bonus;

	/// <summary>
	/// The gold count.
	/// </summary>
	private int _goldCount;

	/// <summary>
	/// The detail point.
	/// </summary>
	private Vector2 _detailPoint;

	/// <summary>
	/// The home button point.
	/// </summary>
	private Vector2 _homeButtonPoint;

	/// <summary>
	/// The score.
	/// </summary>
	private int _score;

	/// <summary>
	/// The monster score.
	/// </summary>
	private int _monsterAddScore;

	/// <summary>
	/// The ship score.
	/// </summary>
	private int _shipAddScore;

	/// <summary>
	/// Score of the had new record.
	/// </summary>
	private bool _hadNewRecord;

	/// <summary>
	/// Tooth Animation Node
	/// </summary>
	private ToothedSaNode _toothedSaNode;

	/// <summary>
	/// The new record particle node1.
	/// </summary>
	private ParticleSystem _newRecordParticleNode1;

	/// <summary>
	/// The new record particle node2.
	/// </summary>
	private ParticleSystem _newRecordParticleNode2;

	/// <summary>
	/// The had monster.
	/// </summary>
	private bool _hadMonster;

    /// <summary>
    /// Initializes a new instance of the <see cref="GameOverPVEWindow"/> class.
    /// </summary>
    /// <param name="userData">User data.</param>
    public GameOverPVEWindow(Dictionary<string, object> userData)
    {
        this.HadTopUI = false;
        // Registers the shared GameOverPVEUISource, whose packages Dispose removes again.
        this._uiSource = new GameOverPVEUISource();
		this.AddUISource(this._uiSource);

		this._userData = userData;
            
		var battleTeam = this._userData.dictionaryValue("battleTeam", null);
		var hadMonsters = battleTeam.listValue<MonsterInstanceData>("monsters", null);

		// _hadMonster becomes true when the player's own team lists any monster; otherwise the
		// friend team from BattlePrepareDataHandler is checked below.
		this._hadMonster = hadMonsters.Count > 0;
		if(hadMonsters.Count > 0)
		{
			Common.Log("携带宠物了");
		}
		Common.Log("json " + JsonParse.SerializeObject(this._userData));

		// A friend team counts only when its monster entry is a MonsterInstanceData with both
		// instanceId and monsterId non-zero; a zero in either leaves _hadMonster false.
		if(!this._hadMonster)
		{
			var friendDictionary = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetFriendTeamData();

			if(friendDictionary != null)
			{
				var monster = friendDictionary["monster"] as MonsterInstanceData;
			    if(monster != null)
			    {
			        if(monster.instanceId != 0 && monster.monsterId != 0)
			        {
			            Common.Log("携带宠物了");
			            this._hadMonster = true;
			        }
			    }
			}
		}

        // Scans rewards for the resourceGold key. If the key appears more than once, the last
        // count wins; if it never appears, _goldCount stays 0, which OnShown treats as no gold.
        var itemRewards = userData.listValue("rewards", null);
        for (int i = 0; i < itemRewards.Count; i++)
        {
            var itemDictionary = itemRewards[i].toDictionary(null);
            var itemKey = itemDictionary.stringValue("key", null);
            var itemCount = itemDictionary.intValue("count", 0);

            if (itemKey.Equals("resourceGold"))
            {
                this._goldCount = itemCount;
            }
        }

		this.PackageName = "Desc_GameOver";
		this.ResourceName = "GameOverPVENode";
    }

	/// <summary>
	/// Gets the main node.
	/// </summary>
	/// <value>The main node.</value>
	public Desc_GameOver.UI_GameOverPVENode MainNode
	{
		get { return this._mainNode; }
	}

	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void Dispose()
	{
		// Here the packages are removed before base disposal, the reverse of the friend-boss
		// window's order.
		this._uiSource.RemovePackage();
		base.Dispose();
	}

	#region Animation

	protected override void OnInit()
	{
		base.OnInit();
	}

    /// <summary>
    /// Dos the show animation.
    /// </summary>
    protected override void DoShowAnimation()
    {
		// Replaces the base show animation with a plain third-of-a-second delay, and OnShown fires
		// from OnComplete, so it runs only after that delay.
		var seq = DOTween.Sequence();
		seq.SetTarget (this);
		seq.AppendInterval (0.33333334f);
		seq.OnComplete (this.OnShown);
    }

	/// <summary>
	/// 播放技巧点动画
	/// </summary>
	private void PlayGoldBuff()
	{
		// Reached from PlayTeamShowExpAnimation when the team has no heroes.
		this._detailNode.PlayGoldBuffAnimation ();
	}

    /// <summary>
    /// 显示动画.
    /// </summary>
    protected override void OnShown()
	{
		base.OnShown();

        // 开局获得技巧点.
        if (this._goldCount > 0)
        {
			var seq = DOTween.Sequence();
			seq.SetTarget (this);
			seq.AppendInterval (0.33333334f);
			seq.OnComplete (this.PlayDetailNodeShowInAnimation);
     	}
        else
        {
            this._detailNode.UpdateStatus(Desc_GameOver.GameOverDetailNode.TransformEndStatus);
            // 显示界面
            this.PlayDetailNodeShowInAndHomeButton();
        }

        // A visible bonus node plays its own animation and starts the score additions, which end
        // in the new-record check; otherwise the new-record check runs at once.
        if (this._bonus.visible) {
            this._bonus.PlayShowAnimation ();
            this.PlayScoreShowAddAnimation ();
        } else
        {
            this.PlayNewRecordShowAnimation();
        }
	}

	/// <summary>
	/// 播放得分增加动画.
	/// </summary>
	private void PlayScoreShowAddAnimation()
	{
		// Each pass pulses the score label to 1.1 and back at 1/15 s per step, then adds one
		// pending bonus, monster score first and ship score second. Example: score 1000, monster
		// 200, ship 50 gives 1200 after the first pass; because ship score remains, it recurses
		// and shows 1250, then plays the new-record animation. With both at zero, only the pulse
		// plays and nothing follows.
		var seq = DOTween.Sequence();
		seq.SetTarget (this);
		var t1 = this._mainNode.m_scoreLabel.TweenScale(new Vector2(1.1f, 1.1f), 1f / 15).SetEase(Ease.OutQuart);
		seq.Append (t1);
		var t2 = this._mainNode.m_scoreLabel.TweenScale(new Vector2(1f, 1f), 1f / 15).SetEase(Ease.OutQuart);
		seq.Append (t2);
		seq.OnComplete (delegate {
            if (this._monsterAddScore > 0)
            {
                // The current score is parsed back from the label text, with 0 passed to toInt as
                // the fallback.
                int score = this._mainNode.m_scoreLabel.text.toInt(0);
				this._mainNode.m_scoreLabel.text = (score + this._monsterAddScore).ToString();
				// Zeroing the consumed bonus makes the next recursive pass take the ship branch.
				this._monsterAddScore = 0;
                if (this._shipAddScore > 0)
                {
                    this.PlayScoreShowAddAnimation();
                }
                else
                {
                    this.PlayNewRecordShowAnimation();
                }
            }
            else if (this._shipAddScore > 0)
            {
                int score = this._mainNode.m_scoreLabel.text.toInt(0);
				this._mainNode.m_scoreLabel.text = (score + this._shipAddScore).ToString();
				this._shipAddScore = 0;
                this.PlayNewRecordShowAnimation();
            }
		});
	}

    /// <summary>
    /// 播放新纪录动画.
    /// </summary>
    private void PlayNewRecordShowAnimation()
    {
        // On a new record, both particles and the toothed node show and play. After a third of a
        // second, m_newRecord scales to 0.9 and then 1.1, while a parallel sequence fades it to
        // full opacity.
        if (this._hadNewRecord)
        {
			this._mainNode.m_newRecordParticleNode1.visible = true;
            this._newRecordParticleNode1.Play();
			this._mainNode.m_newRecordParticleNode2.visible = true;
            this._newRecordParticleNode2.Play();

            this._toothedSaNode.visible = true;
            this._toothedSaNode.PlayAnimation();

            // 文字动画
            var seq = DOTween.Sequence();
            seq.SetTarget(this);
            seq.AppendInterval(0.33333334f);
            var t1 = this._mainNode.m_newRecord.TweenScale(new Vector2(0.9f, 0.9f), 0.5f / 3).SetEase(Ease.OutQuart);
            seq.Append(t1);
            var t2 = this._mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 1f / 15).SetEase(Ease.OutQuart);
            seq.Append(t2);
            var t3 = this._mainNode.m_newRecord.TweenScale(new Vector2(1.1f, 1.1f), 1f / 15).SetEase(Ease.OutQuart);
            seq.Append(t3);


            var seq1 = DOTween.Sequence();
            seq1.SetTarget(this);
            seq1.AppendInterval(0.33333334f);
            var t5 = this._mainNode.m_newRecord.TweenFade(1f, 0.5f / 3).SetEase(Ease.OutQuart);
            seq1.Append(t5);
        }
    }

	/// <summary>
	/// 播放详情展开.
	/// </summary>
	private void PlayDetailNodeShowInAndHomeButton()
	{
		var seq = DOTween.Sequence();
		seq.SetTarget (this);
        // Slides the detail node to _detailPoint.x, then bounces the area button 20 pixels above
        // _homeButtonPoint.y and back, each step taking 0.5/3 ≈ 0.167 s.
        var t1 = this._detailNode.TweenMoveX(this._detailPoint.x, 0.5f / 3).SetEase(Ease.OutQuart);
		seq.Append (t1);
        var t2 = this._mainNode.m_areaButton.TweenMoveY(this._homeButtonPoint.y - 20f, 0.5f / 3).SetEase(Ease.OutQuart);
		seq.Append (t2);
        var t3 = this._mainNode.m_areaButton.TweenMoveY(this._homeButtonPoint.y, 0.5f / 3).SetEase(Ease.OutQuart);
		seq.Append (t3);
		// After the slide, the team show-in and a second button bounce start together; that bounce
		// ends in the experience step.
		seq.OnComplete (delegate(){
			this._detailNode.PlayTeamShowInAnimation();
			this.PlayButtonShowInAnimation();
		});
	}

	/// <summary>
	/// 播放详情展开动画.
	/// </summary>
	private void PlayDetailNodeShowInAnimation()
	{
        // Single slide-in used on the gold path; its completion switches the transform node to win
        // and plays it.
        this._detailNode.TweenMoveX(this._detailPoint.x, 0.5f / 3).SetEase(Ease.OutQuart).OnComplete(this.DetailShowInAnimationEnd);
	}

	/// <summary>
	/// 播放按钮进入动画.
	/// </summary>
	private void PlayButtonShowInAnimation()
	{
		var seq = DOTween.Sequence();
		seq.SetTarget (this);
        var t1 = this._mainNode.m_areaButton.TweenMoveY(this._homeButtonPoint.y - 20f, 0.5f / 3).SetEase(Ease.OutQuart);
		seq.Append (t1);
        var t2 = this._mainNode.m_areaButton.TweenMoveY(this._homeButtonPoint.y, 0.5f / 3).SetEase(Ease.OutQuart);
		seq.Append (t2);
		// Chains into PlayTeamShowExpAnimation, so the exp step always follows this bounce.
		seq.OnComplete (this.PlayTeamShowExpAnimation);
	}

	/// <summary>
	/// 详细动画播放完成.
	/// </summary>
	private void DetailShowInAnimationEnd()
	{
		this._detailNode.m_transformNode.m_status.selectedPage = "win";
		this._detailNode.PlayTransformAnimation();
	}

	/// <summary>
	/// 播放经验动画
	/// </summary>
	private void PlayTeamShowExpAnimation()
	{
        var battleTeam = this._userData.dictionaryValue("battleTeam", null);
        var heros = battleTeam.listValue<EduHeroData>("heros", null);
        // Without heroes there is no team experience to show, so the gold buff plays directly.
        // Otherwise the experience animation is requested by posting PlayGameOverTeamNodeUIShowExp
        // to the default notification center.
        if (heros == null || heros.Count == 0)
        {
            this.PlayGoldBuff();
        }
        else
        {
            NotificationCenter.Default.Post(GameOverTeamNodeUINotificationName.PlayGameOverTeamNodeUIShowExp, null, null, false);
        }
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// 回到主界面.
	/// </summary>
	private void HomeButtonEvent()
	{
		// Turns off auto explore before reloading the EduMain scene.
		DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.IsAutoExplore = false;
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
	}

	/// <summary>
	/// 地块选择.
	/// </summary>
	private void AreaButtonEvent()
	{
		// Queues the world-map popup option first, so it is pending when EduMain reloads.
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionWorldMap);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
	}

	#endregion
}
