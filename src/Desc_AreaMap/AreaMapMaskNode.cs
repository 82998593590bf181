/*
 * Drives an overlay on the area map that announces an outcome and animates it. ShowView stores the
 * data dictionary in _showData and switches the m_status controller to the page named by its
 * "key". PlayModeAnimation, PlayRewardAnimation and PlayGoldBuffCount read _showData again later,
 * so ShowView has to run before them. The PVP and mode animations spawn temporary Spine effects at
 * the centre of m_tempNode and chain DOTween sequences, nearly all targeted at this node. The
 * reward path flies the reward icon from the area map's explore button, plays a gold or item
 * effect, then refreshes energy and gold and posts a notification.
 */
using UnityEngine;
using System.Collections.Generic;
using Desc_Base;
using Spine.Unity;
using DG.Tweening;
using FairyGUI;
using Desc_EmotionUI;
using Spine;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap {
	public class AreaMapMaskNode : UI_AreaMapMaskNode {

		/// <summary>
		/// These three effects are created once in ConstructFromResource and reused by every reward
		/// animation. Their host nodes start hidden and are shown only by the effect methods.
		/// </summary>
		SkeletonAnimation _moveEffectUpSa;
		SkeletonAnimation _moveEffectDownSa;
		SkeletonAnimation _moveEffectSpecialSa;

		/// <summary>
		/// Holds the last dictionary given to ShowView. It has "key" and, for rewards, a nested
		/// "data" dictionary with "key", "count", "buffCount" and "itemId".
		/// </summary>
		Dictionary<string, object> _showData;
		/// <summary>
		/// Kept in a field because PlayGoldBuffAnimation is used as an argument-less callback and
		/// still needs this id.
		/// </summary>
		int _buffItemId;

		public AreaMapMaskNode () : base (){
		}

		public override void Dispose (){
			FairyGUIAction.stopAllChildActions (this);
			base.Dispose ();
		}

		public override void ConstructFromResource (){
			base.ConstructFromResource ();
			string spineUpName = "eft_ui_10";
			// The up and down hosts share one Spine asset, and PlayEffectMoveItem plays a
			// different animation name on each.
			_moveEffectDownSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineUpName, 1, m_moveIcon.m_dwon);
			m_moveIcon.m_dwon.visible = false;

			_moveEffectUpSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineUpName, 1, m_moveIcon.m_up);
			m_moveIcon.m_up.visible = false;

			string spineSName = "eft_ui_124";
			_moveEffectSpecialSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineSName, 1, m_moveIcon.m_SpeciaNode);
			m_moveIcon.m_SpeciaNode.visible = false;
		}
		/// <summary>
		/// Only the page and visibility change here; _showData keeps its last value.
		/// </summary>
		public void RestView(bool visible){
			m_status.selectedPage = "hideAll";
			this.visible = visible;
		}

		public void ShowView (Dictionary<string, object> data){

			// Hides all three effect hosts so that effects from a previous reward do not stay on
			// screen.
			m_moveIcon.m_up.visible = false;
			m_moveIcon.m_dwon.visible = false;
			m_moveIcon.m_SpeciaNode.visible = false;

			_showData = data;
			string key = DictionaryConvert.stringValue (data, "key");
			m_status.selectedPage = key;
			FairyGUIAction.stopAllChildActions (this);

			// Only "reward" fills in the icon and titles; any other key just selects the
			// controller page of the same name.
			if (key == "reward") {
				// 移动动画
				Dictionary<string, object> objData = DictionaryConvert.dictionaryValue (data, "data");
				key = DictionaryConvert.stringValue (objData, "key");

				// The UI config is used here for type, title and url, while PlayRewardAnimation
				// reads GetObjectConfig for the same key.
				Dictionary<string, object> config = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig( key );

				string moveType = DictionaryConvert.stringValue( config, "type");
				
				int count = DictionaryConvert.intValue(objData, "count");
				string title = Common.LocalizedStringForKey(DictionaryConvert.stringValue( config, "title"), true);
				string url = DictionaryConvert.stringValue( config, "url");

				// Resource rewards show the count as their title, so a count of 50 gives "50";
				// other objects keep the localized config title.
				if( moveType.Equals("resource") ){
					title = string.Format("{0}", count);
				}
				m_moveIcon.m_moveIcon.url = url;
				m_moveTitle.text = title;
				m_title.text = title;
			}
		}

		void ReloadAvatar(int userId, string avatarId, AvatarNode avatar, bool hadVIP) {
			avatar.Reload(userId, avatarId, hadVIP, false);
		}

		/// <summary>
		/// Plays the PVP intro: three Spine effects at the centre of m_tempNode, ribbons sliding in
		/// from both sides, each player's slogan if one is selected, and the title and reward
		/// panel. Most elements start leaving at the 3.6667 s mark.
		/// </summary>
		public void PlayPVPAnimation (TweenCallback onComplete){

			// This is the centre of m_tempNode; for example, x 100 with width 200 gives a centre x
			// of 200.
			Vector2 pos = new Vector2 (m_tempNode.x + m_tempNode.actualWidth / 2, m_tempNode.y + m_tempNode.actualHeight / 2);

			// bullhorn特效
			string spineBullhornName = "eft_ui_21";
			SkeletonAnimation PvpBullhornSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineBullhornName, 2);
			AddChild(PvpBullhornSa.graph);
			PvpBullhornSa.graph.xy = pos;
			PvpBullhornSa.graph.size = new Vector2(10, 10);
			PvpBullhornSa.setAnimationForTrack(0, "ui1", false, 0);
			// lightFlow特效
			string spineLight1Name = "eft_ui_22";
			SkeletonAnimation PvpLightFlow1Sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineLight1Name, 2);
			AddChild(PvpLightFlow1Sa.graph);
			PvpLightFlow1Sa.graph.xy = pos;
			PvpLightFlow1Sa.setAnimationForTrack(0, "ui1", false, 0);
			string spineLight2Name = "eft_ui_23";
			SkeletonAnimation PvpLightFlow2Sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineLight2Name, 2);
			AddChild(PvpLightFlow2Sa.graph);
			PvpLightFlow2Sa.graph.xy = pos;
			PvpLightFlow2Sa.setAnimationForTrack(0, "ui1", false, 0);

			// 消失
			Sequence bullhornDisappearSq = DOTween.Sequence();
			// Holds the bullhorn for 3.6667 s, then moves it to y 352 over 0.5 s.
			bullhornDisappearSq.AppendInterval ( 3.66666675f ).Append(PvpBullhornSa.graph.TweenMoveY(352, 0.5f).setCurveEase(0.58f, 0, 0.08f, 1) ).SetTarget (this);
			Sequence lightFlow1Sq = DOTween.Sequence ();
			// This sequence is only an interval and animates nothing.
			lightFlow1Sq.SetTarget (this).AppendInterval (4.1666665f);
			Sequence lightFlow2Sq = DOTween.Sequence ();
			// Fades the background in over 0.1 s and waits 4.1667 s before calling onComplete, so
			// the callback runs at about 4.27 s. The 0.1 s fade-out only starts after the
			// callback.
			lightFlow2Sq.SetTarget (this).Append(m_background.TweenFade(1, 0.1f).setCurveEase(0.3f, 0, 0.62f, 0.35f)).AppendInterval(4.1666665f).AppendCallback(onComplete).Append(m_background.TweenFade(0, 0.1f).setCurveEase(0.25f, 0,0.75f, 1));

			//////////////////////////////////////////////
			m_ribbon.y = 567;

			Sequence ribbonMoveSq = DOTween.Sequence ();
			// m_ribbon is placed at y 567 and moves to y 35 at the 3.6667 s mark.
			ribbonMoveSq.SetTarget (this).AppendInterval ( 3.66666675f ).Append(m_ribbon.TweenMoveY(35, 0.5f).setCurveEase(0.6f, 0, 0.08f, 1) );
			// The own ribbon starts at -1185 and moves right by 1185, ending at 0. The opponent's
			// ribbon starts at 2924 (1185 + 1739) and moves left, ending at 1739.
			PlayRibbonAnimation ( m_myRibbon, -1185, 1 );
			PlayRibbonAnimation ( m_opponentRibbon, 1185 + 1739, -1 );

			// slogan特效
			ItemId myItemId = DataHandler<ItemDataHandler,Dictionary<string, object>>.Instance.GetSelectedItem("item.slogan");
			// If no local slogan is selected, the own emotion node is left untouched.
			if(myItemId != ItemId.None){
				EmotionNode mySlogan = m_myEmotion as EmotionNode;
				mySlogan.ItemId = myItemId;
				PlayEmotionAnimation(mySlogan, -30, -1118 );
			}
			
			// The opponent's slogan id comes from the battle data's "selected" dictionary, under
			// "item.slogan".
			Dictionary<string, object> opponentData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.opponentData;
			Dictionary<string, object> opponentSelectData = DictionaryConvert.dictionaryValue(opponentData, "selected");
			int itemId = DictionaryConvert.intValue (DictionaryConvert.dictionaryValue(opponentSelectData, "item.slogan"), "itemId");
			// A missing opponent selection yields itemId 0 from intValue. The slogan plays only if
			// the converted value differs from ItemId.None.
			ItemId opponentItemId = (ItemId)System.Enum.ToObject (typeof(ItemId), itemId);
			if(opponentItemId != ItemId.None){ 
				EmotionNode opponentSlogan = m_opponentEmtion as EmotionNode;
				opponentSlogan.Location = "right";
				opponentSlogan.ItemId = opponentItemId;
				PlayEmotionAnimation( opponentSlogan, 1512, 2660);
			}
			///////////////////////////////////////////

			m_title.xy = new Vector2(591 + 743, 398);
			// Scale 0 hides the title until titleAppearSq grows it to 1.1 and settles it at 1,
			// over 0.2 s in total.
			m_title.scale = new Vector2(0, 0);

			Sequence titleDisAppearSq = DOTween.Sequence();
			// At 3.6667 s the title moves to y -2000 in 0.1 s.
			titleDisAppearSq.AppendInterval ( 3.66666675f ).Append(m_title.TweenMoveY(-2000, 0.1f).setCurveEase(0.25f, 0,0.75f, 1) ).SetTarget ( this );
			Sequence titleAppearSq = DOTween.Sequence ();
			titleAppearSq.Append(m_title.TweenScale ( new Vector2(1.1f, 1.1f), 0.1f).setCurveEase(0.25f, 0,0.75f, 1)).Append(m_title.TweenScale ( new Vector2(1, 1), 0.1f).setCurveEase(0.25f, 0,0.75f, 1)).SetTarget (this);


			///////////////////////////////////////////

			m_reward.xy = new Vector2(m_reward.x, 2000);

			Sequence rewardMoveSq = DOTween.Sequence ();
			// After 0.5 s the reward rises from y 2000 to 1048, then settles 20 lower at 1068. It
			// then waits 3.6667 - 0.5 - 2×0.1667 = 2.8333 s, so its exit to y 2000 also starts at
			// 3.6667 s.
			rewardMoveSq.AppendInterval ( 0.5f ).Append(m_reward.TweenMoveY(1048, 0.16666666f ).setCurveEase(0.25f, 0,0.75f, 1) ).Append(m_reward.TweenMoveY(1048+20, 0.16666666f ).setCurveEase(0.25f, 0,0.75f, 1)).AppendInterval ( 3.66666675f - 0.5f - 0.16666666f * 2).Append(m_reward.TweenMoveY(2000, 0.1f ).setCurveEase(0.25f, 0,0.75f, 1)).SetTarget ( this );
		}
		/// <summary>
		/// direction is +1 or -1. The node overshoots by 1205 from startX, settles back to 1185,
		/// each step taking 1/6 s, and after the shared 3.6667 s mark grows to 1.15 over 0.5 s.
		/// </summary>
		void PlayRibbonAnimation(GObject node, float startX, float direction){
			node.scale	= new Vector2(1, 1);
			node.visible = true;
			node.xy = new Vector2(startX, 567);
			
			Sequence ribbonMoveSq = DOTween.Sequence ();
			ribbonMoveSq.AppendInterval ( 0.5f ).Append(node.TweenMoveX(startX + direction*1205, 1/6f ).setCurveEase(0.25f, 0,0.75f, 1) ).Append(node.TweenMoveX(startX + direction*1185, 1/6f).setCurveEase(0.25f, 0,0.75f, 1)).AppendInterval ( 3.66666675f - 0.5f - 1/6f * 2).Append(node.TweenScale( new Vector2(1.15f,1.15f), 0.5f).setCurveEase(0.3f, 0,0.07f, 1 )).SetTarget ( this );
		}
		/// <summary>
		/// After 1 s the slogan rises 140 to y 208 in 4/30 s and then plays its appear animation.
		/// Its sideways move to targetX starts at about 3.8 s (1 + 0.1333 + 2.6667).
		/// </summary>
		void PlayEmotionAnimation(EmotionNode node, float startX, float targetX){
			node.xy = new Vector2(startX, 348);

			Sequence emotionSq = DOTween.Sequence ();
			emotionSq.AppendInterval ( 1 ).Append(node.TweenMoveY(348 - 140, 4/30f ).setCurveEase(0.15f, 0.2f,0.55f, 1) ).AppendCallback(delegate() {
				node.PlayAppearAnimation();
			}).AppendInterval ( 3.66666675f - 1).Append(node.TweenMoveX(targetX, 3/30f ).setCurveEase(0.25f, 0,0.75f, 1)).SetTarget ( this );

			// A separate sequence calls PlayStayAnimation at 2 s and again at 2.8333 s, apart from
			// the movement sequence.
			Sequence staySq = DOTween.Sequence ();
			staySq.AppendInterval ( 2 ).AppendCallback(delegate() {
				node.PlayStayAnimation();
			}).AppendInterval ( 0.8333333f ).AppendCallback(delegate() {
				node.PlayStayAnimation();
			}).SetTarget ( this );
		}

		/// <summary>
		/// Only the "surprise" and "spaceShipDash" keys play an effect. Any other key returns
		/// before anything is added, and onComplete is not called.
		/// </summary>
		public void PlayModeAnimation (TweenCallback onComplete){
			string key = DictionaryConvert.stringValue(_showData, "key");

			Vector2 pos = new Vector2 (m_tempNode.x + m_tempNode.actualWidth / 2, m_tempNode.y + m_tempNode.actualHeight / 2);

			// 特效
			SkeletonAnimation effectSa = null;

			if (key == "surprise") {
				// surprise
				string spineName = "eft_ui_116";
				effectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 2);
			} else if (key == "spaceShipDash") {
				// spaceShipDash
				string spineName = "eft_ui_117";
				effectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 2);
			} else {
				return;
			}
			AddChild(effectSa.graph);
			effectSa.graph.xy = pos;
			effectSa.graph.size = new Vector2(10, 10);
			// The track entry gives the effect's animation length, which times the title and
			// effect fade-outs below.
			TrackEntry effectSaTE = effectSa.setAnimationForTrack(0, "ui1", false, 0);

			// lightFlow特效
			SkeletonAnimation effectLightSa1 = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_22", 2);
			AddChild(effectLightSa1.graph);
			effectLightSa1.graph.xy = pos;
			effectLightSa1.setAnimationForTrack(0, "ui1", false, 0);

			SkeletonAnimation effectLightSa2 = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_23", 2);
			AddChild(effectLightSa2.graph);
			effectLightSa2.graph.xy = pos;
			effectLightSa2.setAnimationForTrack(0, "ui1", false, 0);

			Sequence backgroundSq = DOTween.Sequence ();
			// This only fades the background in; nothing in this method fades it back out.
			backgroundSq.Append(m_background.TweenFade(1, 0.1f).setCurveEase(0.3f, 0,0.62f, 0.35f));

			// The title's alpha is reset because titleDisAppearSq fades it to 0 at the end of
			// every earlier run.
			m_title.alpha = 1;
			m_title.scale = new Vector2(0, 0);

			Sequence titleAppearSq = DOTween.Sequence ();
			titleAppearSq.Append(m_title.TweenScale ( new Vector2(1.1f, 1.1f), 0.1f).setCurveEase(0.25f, 0,0.75f, 1)).Append(m_title.TweenScale ( new Vector2(1, 1), 0.1f).setCurveEase(0.25f, 0,0.75f, 1)).SetTarget (this);

			Sequence titleDisAppearSq = DOTween.Sequence ();
			titleDisAppearSq.AppendInterval ( effectSaTE.Animation.Duration ).Append(m_title.TweenFade(0, 0.1f).setCurveEase(0.25f, 0,0.75f, 1) ).SetTarget ( this );

			Sequence backgroundDisAppearSq = DOTween.Sequence ();
			// After the effect length plus a 0.1 s fade, all three temporary Spine graphs are
			// removed from this node, and only then is onComplete called.
			backgroundDisAppearSq.AppendInterval ( effectSaTE.Animation.Duration ).Append(effectSa.graph.TweenFade(0, 0.1f).setCurveEase(0.25f, 0,0.75f, 1)).AppendCallback(delegate() {
				effectSa.graph.removeFromParent();
				effectLightSa1.graph.removeFromParent();
				effectLightSa2.graph.removeFromParent();
			}).AppendCallback(onComplete).SetTarget ( this );

		}


		/// <summary>
		/// When a reward count equals this explore maximum, the special gold effect plays and the
		/// wait before fading out is longer.
		/// </summary>
		public int GetMaxCount(){
			AreaData currentData = DataHandler<AreaDataHandler,Dictionary<string, object>>.Instance.GetCurrentAreaData();
			int exploreMaxCount = currentData.GetExploreMaxCount();
			return exploreMaxCount;
		}

		public void PlayRewardAnimation( AreaMapNode areaMapNode, TweenCallback onComplete){
			// Clears the reused effects so that a previous reward's animation does not carry on.
			_moveEffectDownSa.clearTracks();
			_moveEffectUpSa.clearTracks();
			_moveEffectSpecialSa.clearTracks();

			m_background.alpha = 0;
			string key = DictionaryConvert.stringValue(_showData, "key");

			// Converts the list node's template position into this node's space through GRoot, so
			// the icon starts over the explore button's list entry.
			Vector2 pos = areaMapNode.m_exploreButton.m_selectModeNode.m_listNode.m_tempNode.xy;
			pos = areaMapNode.m_exploreButton.m_selectModeNode.m_listNode.TransformPoint(pos, GRoot.inst);
			pos = GRoot.inst.TransformPoint(pos, this);
			m_moveIcon.m_moveIcon.size = areaMapNode.m_exploreButton.m_selectModeNode.m_listNode.m_tempNode.size;
			m_moveIcon.xy = pos;

			Vector2 titlePos = areaMapNode.m_exploreButton.m_selectModeNode.m_titleLabel.xy;
			titlePos = areaMapNode.m_exploreButton.m_selectModeNode.TransformPoint(pos, GRoot.inst);
			titlePos = GRoot.inst.TransformPoint(pos, this);
			m_moveTitle.xy = titlePos;
			m_moveIcon.alpha = 1;
			m_moveTitle.alpha = 1;

			Dictionary<string, object> objData = DictionaryConvert.dictionaryValue(_showData, "data");
			int count = DictionaryConvert.intValue (objData, "count");
			key = DictionaryConvert.stringValue(objData, "key");
			Dictionary<string, object> config = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig( key );

			string type = DictionaryConvert.stringValue( config, "type");
			string fid = DictionaryConvert.stringValue( config, "fid");
			// If "buffCount" or "itemId" is missing, the value defaults to 0, and a buff count of
			// 0 skips all gold buff steps.
			int goldBuffCount = DictionaryConvert.intValue(objData, "buffCount", 0);
			_buffItemId = DictionaryConvert.intValue(objData, "itemId", 0);
			int maxCount = GetMaxCount();

			// 移动动画
			Vector2 stopPos1 = new Vector2(m_moveIcon.xy.x, m_moveIcon.xy.y - 122);
			Vector2 stopPos2 = new Vector2(m_moveIcon.xy.x, m_moveIcon.xy.y - 102);
			Vector2 stopPos3 = new Vector2(m_moveTitle.xy.x, m_moveTitle.xy.y - 259);

			// The base wait before fading out is 5/6 s. With a gold buff it grows by 10/6 s when
			// count equals the maximum (2.5 s in total), or by 1 s otherwise (about 1.83 s).
			float startTime = 1/6f * 5;
			if( goldBuffCount > 0){
				if( count == maxCount ){
					startTime += 1/6f * 10;
				}else{
					startTime += 1;
				}
			}

			Sequence moveSq = DOTween.Sequence ();
			// The icon and title moves and scales run in parallel. When the title scale ends, gold
			// resources go to PlayEffectMoveGold and everything else to PlayEffectMoveItem. After
			// startTime both elements fade over 1/6 s and onComplete runs.
			moveSq.Append(m_moveIcon.TweenMove ( stopPos1, 1/6f)).Join(m_moveIcon.TweenMove ( stopPos2, 1/6f)).
					Join(m_moveIcon.TweenScale( new Vector2(1.5f, 1.5f), 0.1f)).Join(m_moveTitle.TweenMove ( stopPos3, 1/6f)).Join(m_moveTitle.TweenScale( new Vector2(1.0f, 1.0f), 1/6f).OnComplete(delegate() {
				if( type.Equals("resource") &&  fid.Equals("gold") ){
					PlayEffectMoveGold( count, maxCount, goldBuffCount, _buffItemId);
				}else{
					PlayEffectMoveItem();
				}
			})).AppendInterval ( startTime ).Append(m_moveIcon.TweenFade ( 0, 1/6f )).Join(m_moveTitle.TweenFade ( 0, 1/6f )).OnComplete(onComplete).SetTarget ( this );
		}

		/// <summary>
		/// Plays the special effect when count equals maxCount, otherwise the up effect, and waits
		/// for that Spine animation's length. A buff adds PlayGoldBuffAnimation plus 1 s, and
		/// resources reload once the whole sequence ends.
		/// </summary>
		void PlayEffectMoveGold( int count, int maxCount, int goldBuffCount, int buffItemId){
			float duration = 0;
			if( count == maxCount ){
					m_moveIcon.m_SpeciaNode.visible = true;
				TrackEntry sTE = _moveEffectSpecialSa.setAnimationForTrack(0, "ui-icon1", false, 0);
				duration = sTE.Animation.Duration;
			}else{
					m_moveIcon.m_up.visible = true;
					TrackEntry uTE = _moveEffectUpSa.setAnimationForTrack(0, "ui-icon2", false, 0);
					duration =  uTE.Animation.Duration;
			}

			Sequence moveSq = DOTween.Sequence ();
			moveSq.AppendInterval ( duration );
			if( goldBuffCount > 0){
				moveSq.AppendCallback (PlayGoldBuffAnimation);
				moveSq.AppendInterval ( 1 );
			}
			moveSq.OnComplete(delegate(){
				ReloadResources( );
			}).SetTarget ( this );
		}
		void PlayGoldBuffAnimation(){
			// PlayGoldBuffCount is passed in as the callback that changes the moving title to the
			// buffed total.
			FairyGUI_Animation.runGoldBuffAnimation(m_moveTitle, this, Desc_SplitUI.ArrowDirection.Right, new Vector2(1.5f, 1.5f), new Vector2(1.4f, 1.4f), "ui1" ,PlayGoldBuffCount, _buffItemId);
		}
		void PlayGoldBuffCount( ){
			Dictionary<string, object> objData = DictionaryConvert.dictionaryValue(_showData, "data");
			int count = DictionaryConvert.intValue (objData, "count");
			// The title shows count plus buff, so a count of 100 with a buff of 20 shows 120.
			int goldBuffCount = count + DictionaryConvert.intValue(objData, "buffCount", 0);
			m_moveTitle.text = ObjectConvert.toString( goldBuffCount );
		}

		/// <summary>
		/// Item rewards show both the up and down effects and reload resources at once, without
		/// waiting for the effects to finish.
		/// </summary>
		void PlayEffectMoveItem(){
			m_moveIcon.m_dwon.visible = true;
			m_moveIcon.m_up.visible = true;
			_moveEffectDownSa.setAnimationForTrack(0, "ui-prop-down", false, 0);
			_moveEffectUpSa.setAnimationForTrack(0, "ui-prop-up", false, 0);
			ReloadResources();
		}
		/// <summary>
		/// Asks the popup data handler to refresh energy and gold for "AreaMapPopupNode", then
		/// posts a notification for listeners.
		/// </summary>
		void ReloadResources(){
			var resources = new List<object>();
			resources.Add( "energy" );
			resources.Add( "gold" );
			DataHandler<PopupDataHandler,Dictionary<string, object>>.Instance.RecoverUpdateResource("AreaMapPopupNode", resources);
			NotificationCenter.Default.Post("ResourcesRefreshGuideCheckNotification");
		}
	}
}
