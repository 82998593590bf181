/*
 * Shows the end-of-battle detail panel. ReloadData splits the incoming user data into experience
 * values for the team growth rows, visible reward items, and a list of gold sources, each paired
 * with a transform label. PlayTransformAnimation pops in the gold icon and counter, then flies
 * each source label into the counter, and ChangeCoinCount adds each amount until every source has
 * arrived. TransformCoinAnimationEnd then reveals the reward list, slides the team growth node in
 * and moves the counter onto the first reward cell. ConstructFromResource must run before
 * ReloadData, and ReloadData before any animation.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;
using Object = System.Object;
using DG.Tweening;
using QuavoLin.NotificationCenter;
using Desc_Common;

namespace Desc_GameOver
{
public  class GameOverDetailNode : UI_GameOverDetailNode
{
	/// <summary>
	/// Status values for UpdateStatus; only the start value is compared, so any other string shows
	/// the reward view.
	/// </summary>
	public static String TransformStartStatus = "start";
	public static String TransformEndStatus = "end";
	
	private String _status;
	private GList _growthListNode;
	private GList _rewardListNode;
	/// <summary>
	/// Rewards with a positive count, hero and monster experience excluded; drives the reward list
	/// and its item count.
	/// </summary>
	private List<Dictionary<String, Object>> _rewards;
	private List<EduHeroData> _heros;
	private List<MonsterInstanceData> _monsters;
	private Dictionary<String, Object> _detail;
	/// <summary>
	/// Gold sources in display order, each a dictionary with key and count; entry i pairs with
	/// transform label i, and the list holds four entries, or five when stealGold is positive.
	/// </summary>
	private List<Dictionary<String, Object>> _transformDetailList;
	private int _heroExp;
	private int _monsterExp;
	private int _goldCount;
	private int _goldBuffCount;
	private int _buffItemId;
	/// <summary>
	/// Running gold total built up by ChangeCoinCount as each source arrives.
	/// </summary>
	private int _transformGold;
	/// <summary>
	/// Number of sources that have reached the counter; when it equals the source count the final
	/// step starts.
	/// </summary>
	private int _showLabelIndex;
	private SkeletonAnimation _goldEffectSa;
	private List<Object> _goldTransformLabelList;
	private Dictionary<String, Object> _userData;
	/// <summary>
	/// Layout position of the team growth node, saved before the node is moved off screen so the
	/// show-in tween can bring it back.
	/// </summary>
	private Vector2 _teamGrowPoint;

	public GameOverDetailNode()
	{
	}
	public List<Dictionary<String, Object>> Rewards
	{
		get{return _rewards;}
	}
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		_teamGrowPoint = m_teamGrowNode.xy;
		// Parks the team growth node one panel width to the left, out of view, until
		// PlayTeamShowInAnimation runs.
		m_teamGrowNode.x = -(actualWidth);
		// Clears the one-shot guard used by PlayGoldBuffAnimation.
		finishGoldBuffAnimation = false;
		UpdateStatus(TransformStartStatus);
	}
	//【@】reload数据
	public void ReloadData(Dictionary<String, Object> userData)
	{
		_userData = userData;
		_rewards = new List<Dictionary<String, Object>>();
		var rewardList = DictionaryConvert.listValue<String, Object>(userData, "rewards");
		// Hero and monster experience are kept as fields and passed to each growth row rather than
		// shown as reward items; every other key, gold included, becomes an item only when its
		// count is above zero.
		for (var i = 0; i < rewardList.Count; ++ i)
		{
			var rewardDic = ObjectConvert.toDictionary(rewardList[i]);
			var rewardKey = DictionaryConvert.stringValue<String, Object>(rewardDic, "key");
			var count = DictionaryConvert.intValue<String, Object>(rewardDic, "count");
			if(rewardKey.Equals("resourceHeroExp"))
			{
				_heroExp = count;
			}
			else if(rewardKey.Equals("resourceMonsterExp"))
			{
				_monsterExp = count;
			}
			else
			{
				if(rewardKey.Equals("resourceGold"))
				{
					_goldCount = count;
					// Buff amount and item id are kept for the bonus details window and the buff
					// animation.
					_goldBuffCount = DictionaryConvert.intValue<String, Object>(rewardDic, "buffCount");
					_buffItemId = DictionaryConvert.intValue<String, Object>(rewardDic, "itemId");
				}
				if(count > 0)
				{
					_rewards.Add(rewardDic);
				}
			}
		}
		var battleTeam = DictionaryConvert.dictionaryValue<String, Object>(_userData, "battleTeam");
		_heros = DictionaryConvert.listValue<EduHeroData>(battleTeam, "heros");
		_monsters = DictionaryConvert.listValue<MonsterInstanceData>(battleTeam, "monsters");
		_detail = DictionaryConvert.dictionaryValue<String, Object>(_userData, "detail");
		var uploadData = DictionaryConvert.dictionaryValue<String, Object>(_userData, "uploadData");
		int shipGetGold = DictionaryConvert.intValue<String, Object>(uploadData, "shipGetGold");
		// Copies the ship gold into _detail, the dictionary later handed to the bonus details
		// window.
		_detail.Add("shipGetGold", shipGetGold);
		_transformDetailList = new List<Dictionary<String, Object>>();
		_goldTransformLabelList = new List<Object>();
		_growthListNode = m_teamGrowNode.m_growthListNode;
		_growthListNode.itemRenderer = RenderGrowthListItem;
		// With no heroes the growth list is hidden and a tips label is shown in its place.
		if(_heros == null || _heros.Count == 0)
		{
			_growthListNode.visible = false;
			m_teamGrowNode.m_tipsLabel.visible = true;
			m_teamGrowNode.m_growtLabel.visible = false;
		}
		else
		{
			_growthListNode.visible = true;
			m_teamGrowNode.m_tipsLabel.visible = false;
			_growthListNode.numItems = _heros.Count;
			m_teamGrowNode.m_growtLabel.visible = true;
		}
		_rewardListNode = m_rewardListNode;
		_rewardListNode.itemRenderer = RenderRewardListItem;
		// Setting numItems makes the list call RenderRewardListItem for each index.
		_rewardListNode.numItems = _rewards.Count;
		if(_rewards.Count == 0)
		{
			m_tipsLabel.visible = true;
		}
		else
		{
			m_tipsLabel.visible = false;
		}
		var goldEffectId = "eft_ui_12";
		// The gold effect is created hidden; ChangeCoinCount shows it on the first arrival.
		_goldEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(goldEffectId, 2.0f, m_transformNode.m_icon.m_effectNode);
		_goldEffectSa.visible = false;
		m_transformNode.m_label1.visible = false;
		m_transformNode.m_label2.visible = false;
		m_transformNode.m_label3.visible = false;
		m_transformNode.m_label4.visible = false;
		m_transformNode.m_label5.visible = false;
		_goldTransformLabelList.Add(m_transformNode.m_label1);
		_goldTransformLabelList.Add(m_transformNode.m_label2);
		_goldTransformLabelList.Add(m_transformNode.m_label3);
		_goldTransformLabelList.Add(m_transformNode.m_label4);
		_goldTransformLabelList.Add(m_transformNode.m_label5);
		// Icon and counter start at zero scale so PlayTransformAnimation can pop them in.
		m_transformNode.m_icon.scale = new Vector2(0, 0);
		m_transformNode.m_countLabel.scale = new Vector2(0, 0);
		m_transformNode.m_countLabel.text = "+0";
		_transformDetailList.Clear();
		var stealGold = DictionaryConvert.intValue<String, Object>(_detail, "stealGold");
		// Steal gold is listed only when positive; the other four sources are always listed, even
		// at zero, which ChangeCoinCount then shows in grey.
		if (stealGold > 0)
		{
			var stealGoldDic = new Dictionary<String, Object>();
			stealGoldDic.Add("key", "stealGold");
			stealGoldDic.Add("count", stealGold);
			_transformDetailList.Add(stealGoldDic);
		}
		int scoreToGold = DictionaryConvert.intValue<String, Object>(_detail, "scoreToGold");
		var scoreToGoldDic = new Dictionary<String, Object>();
		scoreToGoldDic.Add("key", "scoreToGold");
		scoreToGoldDic.Add("count", scoreToGold);
		_transformDetailList.Add(scoreToGoldDic);
		var shipGoldDic = new Dictionary<String, Object>();
		shipGoldDic.Add("key", "shipGetGold");
		shipGoldDic.Add("count", shipGetGold);
		_transformDetailList.Add(shipGoldDic);
		int monsterAddGold = DictionaryConvert.intValue<String, Object>(_detail, "monsterAddGold");
		var monsterGoldDic = new Dictionary<String, Object>();
		monsterGoldDic.Add("key", "monsterAddGold");
		monsterGoldDic.Add("count", monsterAddGold);
		_transformDetailList.Add(monsterGoldDic);
		// Battle gold is total gold minus pet gold. Ship gold is then taken off, and each step is
		// clamped at zero. Example: gold 500, ship 100, pet 50 gives 450,
		// then 350.
		int battleGold = Mathf.Max(0, DictionaryConvert.intValue<String, Object>(_detail, "gold") - monsterAddGold);   // 战斗获得	battleGold	总的金币-monsterAddGold-shipGetGold
		battleGold = battleGold - shipGetGold;//飞行器加成不在战斗获得显示，改为飞行器加成
		battleGold = Mathf.Max(0, battleGold);
		var battleGoldDic = new Dictionary<String, Object>();
		battleGoldDic.Add("key", "battleGold");
		battleGoldDic.Add("count", battleGold);
		_transformDetailList.Add(battleGoldDic);
		// Each source puts its localized title on the matching label; labels past the end of the
		// list stay hidden. Labels start at zero scale and are popped in by MoveCoinAnimation.
		for (var i = 0; i < _transformDetailList.Count; i++)
		{
			var transformDetailDic = _transformDetailList[i];
			var  rewardKey = DictionaryConvert.stringValue<String, Object>(transformDetailDic, "key");
			var title = string.Empty;
			if(rewardKey.Equals("stealGold"))
			{
				title = Common.LocalizedStringForKey("掠夺获得",true);
			}
			else if(rewardKey.Equals("battleGold"))
			{
				title = Common.LocalizedStringForKey("战斗获得",true);
			}
			else if(rewardKey.Equals("scoreToGold"))
			{
				title = Common.LocalizedStringForKey("积分转换",true);
			}
			else if(rewardKey.Equals("monsterAddGold"))
			{
				title = Common.LocalizedStringForKey("宠物加成",true);
			}
			else if(rewardKey.Equals("shipGetGold"))
			{
				title = Common.LocalizedStringForKey("飞船加成",true);
			}
			var _goldTransformLabel = _goldTransformLabelList[i] as GTextField;
			_goldTransformLabel.text = title;
			_goldTransformLabel.visible = true;
			_goldTransformLabel.scale = new Vector2(0, 0);
		}
	}
	private void RenderGrowthListItem(int index, GObject obj)
	{
		// The monster list can be shorter than the hero list; rows without a monster get null.
		var heroData = _heros[index];
		MonsterInstanceData monsterData = null;
		if(index < _monsters.Count)
		{
			monsterData = _monsters[index];
		}
		var itemNode = obj as GameOverTeamNode;
		itemNode.ReloadData(heroData, monsterData, _heroExp, _monsterExp);
	}
	private void RenderRewardListItem(int index, GObject obj)
	{
		var rewardDic = _rewards[index];
		var rewardKey = DictionaryConvert.stringValue<String, Object>(rewardDic, "key");
		var itemNode = obj as PVPGoldItemNode;
		itemNode.m_status.selectedPage = "notInfo";
		itemNode.ReloadData(rewardDic);
	}
	/// <summary>
	/// Opens the bonus details window only while CanTouchInfo is set.
	/// </summary>
	private void BonusDetailsEvent()
	{
		if(CanTouchInfo == false)
		{
			return;
		}
		var window = new PVPBonusDetailsWindow(_detail, _goldCount, _goldBuffCount);
		DataHandler<PopupDataHandler, Dictionary<String, Object>>.Instance.ShowWindow(window);
	}
	//【@】更新流程
	public void UpdateStatus(String status)
	{
		_status = status;
		if(_status.Equals(TransformStartStatus))
		{
			m_rewardLabel.visible = false;
			m_rewardListNode.visible = false;
			m_transformNode.visible = true;
		}
		else 
		{
			m_rewardLabel.visible = true;
			m_rewardListNode.visible = true;
			m_transformNode.visible = false;
		}
		
	}
	//【@】队伍成长出场动画
	public void PlayTeamShowInAnimation()
	{
		// Brings the node back from its parked spot to the x saved in ConstructFromResource over
		// about 1/6 s.
		m_teamGrowNode.TweenMoveX(_teamGrowPoint.x, 0.16666667f).SetEase(Ease.InOutSine).Play();
	}
	//【@】金币流程出场动画
	public void PlayTransformAnimation()
	{
		// Resets the arrival count so ChangeCoinCount can tell when the last source lands.
		_showLabelIndex = 0;
		var seq = DOTween.Sequence ();
		seq.SetTarget (this);
		seq.Append (m_transformNode.m_icon.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
			.Append (m_transformNode.m_icon.TweenScale(new Vector2(1.0f, 1.0f), 0.1f).SetEase(Ease.InOutSine))
				.Append (m_transformNode.m_countLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
				.Append (m_transformNode.m_countLabel.TweenScale(new Vector2(1.0f, 1.0f), 0.1f).SetEase(Ease.InOutSine));
		// Once the icon and counter have popped in, all source flights start together with delays
		// of 12*i/30 s, which puts them 0.4 s apart: source 2 waits 0.8 s.
		seq.OnComplete (delegate {
			var delay = 12;
			for (int i = 0; i < _transformDetailList.Count; i++)
			{
				var _goldTransformLabel = _goldTransformLabelList[i] as GTextField;
				var transformDetailDic = _transformDetailList[i];
				var count = DictionaryConvert.intValue<String, Object>(transformDetailDic, "count");
				var delayIndex = delay * i / 30f;
				this.MoveCoinAnimation(_goldTransformLabel, delayIndex, count);
			}
		});
	}
	private void MoveCoinAnimation(GObject goldLabel, float delay, int count)
	{
		var seq = DOTween.Sequence ();
		seq.SetTarget(this);
		// Pops the label, pauses, then flies it with an accelerating ease to the centre of the
		// temp node.
		seq.AppendInterval(delay).Append (goldLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
			.Append (goldLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine))
				.AppendInterval(0.16666667f)
		.Append (goldLabel.TweenMove(new Vector2(m_transformNode.m_tempNode.x + m_transformNode.m_tempNode.actualWidth / 2, m_transformNode.m_tempNode.y + m_transformNode.m_tempNode.actualHeight / 2), 0.26666668f).SetEase (Ease.InExpo));
		// On landing the label hides, the counter pulses, and this source's amount is added.
		seq.OnComplete(delegate {
			goldLabel.visible = false;
			this.CoinCountAnimation(count);
		});
	}
	private void CoinCountAnimation(int count)
	{
		// Counter and icon pulse together; only the counter's sequence adds the amount when it
		// finishes.
		var seq = DOTween.Sequence ();
		seq.SetTarget(this);
		seq.Append (m_transformNode.m_countLabel.TweenScale (new Vector2 (1.2f, 1.2f), 0.1f))
			.Append (m_transformNode.m_countLabel.TweenScale (new Vector2 (1, 1), 0.1f));
		seq.OnComplete (delegate {
			this.ChangeCoinCount(count);
		});
		var seq2 = DOTween.Sequence ();
		seq2.SetTarget(this);
		seq2.Append (m_transformNode.m_icon.TweenScale (new Vector2 (1.1f, 1.1f), 0.1f))
			.Append (m_transformNode.m_icon.TweenScale (new Vector2 (1, 1), 0.1f));
	}
	private void ChangeCoinCount(int count)
	{
		// While the total is still zero, the amount replaces it and no delta is shown; later
		// amounts are added and shown as a delta, grey when zero and cyan otherwise. Example:
		// sources 30, 20, 0, 100 show +30, +50 +20, +50 +0, +150 +100. A leading 0 leaves the
		// total at zero, so the next amount also replaces it.
		if(_transformGold == 0)
		{
			_transformGold = count;
			m_transformNode.m_countLabel.text = string.Format("+{0}", _transformGold);
		}
		else if(count == 0)
		{
			_transformGold += count;
			m_transformNode.m_countLabel.text = string.Format("+{0} [color=#AFAFAF]+{1}[/color]", _transformGold, count);
		}
		else 
		{
			_transformGold += count;
			m_transformNode.m_countLabel.text = string.Format("+{0} [color=#00FFF0]+{1}[/color]", _transformGold, count);
		}
		_showLabelIndex++;
		if(_goldEffectSa != null)
		{
			if(_goldEffectSa.visible == false)
			{
				_goldEffectSa.visible = true;
			}
			// Restarts track 0 of the gold effect with a clip named ui followed by a random index
			// plus one, so successive arrivals can differ.
			var clipCount = 5;
			var emotionIndex = IntConvert.toCCRandomIndex(clipCount);
			emotionIndex = emotionIndex + 1;
			var emotionResId = string.Format("ui{0}", emotionIndex);
			_goldEffectSa.clearTrack(0);
			_goldEffectSa.setAnimationForTrack(0, emotionResId, false, 0);
		}
		// Only the last arrival triggers the final pulse and the end step.
		if(_showLabelIndex == _transformDetailList.Count)
		{
			var seq = DOTween.Sequence ();
			seq.SetTarget(this);
			seq.Append (m_transformNode.m_countLabel.TweenScale(new Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
				.Append (m_transformNode.m_countLabel.TweenScale(new Vector2(1.0f, 1.0f), 0.1f).SetEase(Ease.InOutSine));
			seq.OnComplete (TransformCoinAnimationEnd);
		}
	}
	private void TransformCoinAnimationEnd()
	{
		// The counter is set to the total gold reward read in ReloadData, not to the running sum
		// of sources.
		m_transformNode.m_countLabel.text = string.Format("+{0}", _goldCount);
		m_rewardLabel.visible = true;
		m_rewardListNode.visible = true;
		NotificationCenter.Default.Post(GameOverDetailNodeNotification.GameOverDetailNodePlayEndNotification);
		PlayTeamShowInAnimation();
		// With reward items, the first cell is hidden and the other cells slide in from half a
		// panel width to the right, while the icon and counter fly onto the first cell's icon and
		// count and shrink to their heights, so the cell seems to take them over. Without items
		// the move is skipped.
		if (_rewardListNode.numItems > 0)
		{
			// Makes the list create and lay out its children now, so GetChildAt and the positions
			// read below are valid.
			_rewardListNode.EnsureBoundsCorrect();
			var itemNode = _rewardListNode.GetChildAt(0) as PVPGoldItemNode;
			itemNode.visible = false;
			for (var i = 0; i < _rewardListNode.numItems; i++)
			{
				if(i == 0)
				{
					continue;
				}
				var cellNode = _rewardListNode.GetChildAt(i) as PVPGoldItemNode;
				var srcPoint = cellNode.m_allNode.xy;
				var desPoint = new Vector2(srcPoint.x + actualWidth / 2, srcPoint.y);
				cellNode.m_allNode.xy = desPoint;
				cellNode.m_allNode.TweenMove(srcPoint, 0.16666667f).SetEase(Ease.InOutSine);
			}
			var iconNode = m_transformNode.m_icon;
			var countLabel = m_transformNode.m_countLabel;
			// Each scale is a ratio of heights: a cell label 30 high and a counter 60 high give
			// 0.5.
			var scale = itemNode.m_countLabel.actualHeight / countLabel.actualHeight;
			var iconScale = itemNode.m_icon.actualHeight / iconNode.actualHeight;
			// Both target points are converted into the transform node's space, where the icon and
			// counter sit.
			var CountLabelPoint = itemNode.m_countLabel.TransformRect(new Rect(0,0,itemNode.m_countLabel.actualWidth,itemNode.m_countLabel.actualHeight),this.m_transformNode).position;
			var iconNodePoint = itemNode.m_icon.TransformRect(new Rect(0,0, itemNode.m_icon.actualWidth, itemNode.m_icon.actualHeight), this.m_transformNode).position;
			var seq = DOTween.Sequence();
            seq.SetTarget(this);
			seq.Append(countLabel.TweenMove(CountLabelPoint, 0.16666667f).SetEase(Ease.InOutSine)).Join(
						countLabel.TweenScale(new Vector2(scale,scale), 0.16666667f).SetEase(Ease.InOutSine)).Join(
						iconNode.TweenMove(iconNodePoint, 0.16666667f).SetEase(Ease.InOutSine)).Join(
						iconNode.TweenScale(new Vector2(iconScale,iconScale), 0.16666667f).SetEase(Ease.InOutSine));
			seq.OnComplete(TransformCoinMoveEnd);
		}
		else
		{
			TransformCoinMoveEnd();
		}
		
	}
	public void TransformCoinMoveEnd()
	{
		// Hides the flying counter and reveals the first reward cell with its own show animation.
		m_transformNode.visible = false;
		if(_rewards.Count > 0)
		{
			var itemNode = _rewardListNode.GetChildAt(0) as PVPGoldItemNode;
			itemNode.visible = true;
			itemNode.m_infoShowAnimation.Play();
		}
	}
	/// <summary>
	/// One-shot guard, cleared in ConstructFromResource; later calls return at once.
	/// </summary>
	public bool finishGoldBuffAnimation;
	public void PlayGoldBuffAnimation()
	{
		if(finishGoldBuffAnimation)
		{
			return;
		}
		finishGoldBuffAnimation = true;
		// Posts GameOverPlayGoldBuffNotification directly when there are no items or no buff;
		// otherwise ReloadGoldItemNode, passed as the buff animation's callback, posts it.
		if(_rewards.Count > 0)
		{
			var itemNode = _rewardListNode.GetChildAt(0) as PVPGoldItemNode;
			if(_goldBuffCount > 0)
			{
				FairyGUI_Animation.runGoldBuffAnimation(itemNode.m_countLabel, itemNode, Desc_SplitUI.ArrowDirection.Top, new Vector2(1.2f,1.2f), new Vector2(1,1), "ui2", ReloadGoldItemNode, _buffItemId);
			}
			else
			{
				NotificationCenter.Default.Post("GameOverPlayGoldBuffNotification");
			}
		}
		else
		{
			NotificationCenter.Default.Post("GameOverPlayGoldBuffNotification");
		}
	}
	private void ReloadGoldItemNode()
	{
		var itemNode = _rewardListNode.GetChildAt(0) as PVPGoldItemNode;
		// Shows count plus buffCount from the first cell's data, e.g. 200 and 50 give +250, and
		// reveals the cell's buff label.
		var normalCount = DictionaryConvert.intValue<String, Object>(itemNode.Data, "count");
		var bufferCount = DictionaryConvert.intValue<String, Object>(itemNode.Data, "buffCount");
		itemNode.m_countLabel.text = string.Format("+{0}", normalCount + bufferCount);
		itemNode.m_goldBuffLabel.visible = true;
		NotificationCenter.Default.Post("GameOverPlayGoldBuffNotification");
	}
	public bool CanTouchInfo;
	public override void Dispose()
	{
		FairyGUIAction.stopAllChildActions(this);
		base.Dispose();
	}
}
}
