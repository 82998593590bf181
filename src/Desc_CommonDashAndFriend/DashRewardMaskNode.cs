/*
 * A reward overlay that lists reward items, pops them in behind a Spine effect, then flies each
 * icon and count onto matching slots of an externally supplied GList before hiding itself. Callers
 * assign RewardList, call SetRewardList (which renders the cells and shrinks them to zero), then
 * PlayShowIn, then PlayShowRewardIn. Every tween targets this object. The two Spine holders load
 * the same asset but play different clips.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Desc_Common;
using Desc_Icon;
using Spine.Unity;
using DG.Tweening;

namespace Desc_CommonDashAndFriend
{
    public class DashRewardMaskNode : UI_DashRewardMaskNode
    {
        /// <summary>
        /// Raw reward entries, each read as a dictionary with "key" and "count". They share their
        /// index with both m_list items and RewardList children.
        /// </summary>
        private List<object> _rewardList;
        private List<UI_DashEndItemNode> _itemList;

        private SkeletonAnimation _saDown; // 铺展剩余棋子的特效 
        private SkeletonAnimation _saUp;
        /// <summary>
        /// Assigned from outside. PlayShowRewardIn reads its children by the same index as m_list,
        /// so it needs at least as many children as there are rewards.
        /// </summary>
        public GList RewardList;

        public DashRewardMaskNode()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            RewardList = null;
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // The renderer is set here, before any numItems assignment, so each item is filled
            // through RenderListItem.
            m_list.itemRenderer = RenderListItem;

            string saPath = "eft_ui_169";
            _saDown = SkeletonAnimation_Init.getSkeletonAnimationGGraph(saPath, 2f, m_saEffectDown);
            m_saEffectDown.visible = false;

            _saUp = SkeletonAnimation_Init.getSkeletonAnimationGGraph(saPath, 2f, m_saEffectUp);
            m_saEffectUp.visible = false;

            // When the full-screen scale is not 1, both effects are scaled and centred
            // horizontally, but only the lower one is also centred vertically.
            float scale = GlobalController.Instance.FullScreenSaScale;
            if(scale != 1f){
                m_saEffectDown.scale = new UnityEngine.Vector2(scale,scale);
                m_saEffectDown.x = GRoot.inst.width/2;
                m_saEffectDown.y = GRoot.inst.height/2;

                m_saEffectUp.scale = new UnityEngine.Vector2(scale,scale);
                m_saEffectUp.x = GRoot.inst.width/2;
            }
        }

        public void SetRewardList(List<object> rewardList)
        {
            _rewardList = rewardList;
            // Setting numItems fills the items through RenderListItem, so the cells exist before
            // PlayShowInPrepare shrinks them.
            m_list.numItems = _rewardList.Count;

            PlayShowInPrepare();
        }

        private void RenderListItem(int index, GObject obj)
        {
            var item = obj as UI_DashEndItemNode;
            var data = _rewardList.dictionaryValue(index);
            var key = data.stringValue("key");
            int count = data.intValue("count");

            // Looks up the UI config for the reward key to get its icon URL.
            var objectData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            var url = objectData.stringValue("url");
         
            item.m_cellNode.m_icon.url = url;

            // Positive counts get a plus sign, so 3 shows as "+3", while 0 and -2 show as "0" and
            // "-2".
            if (count > 0)
                item.m_cellNode.m_countLabel.text = "+" + count;
            else
                item.m_cellNode.m_countLabel.text = string.Empty + count;
            

        }

        public void PlayShowInPrepare() {
            int itemCount = m_list.numItems;
            for (int i = 0; i < itemCount; i++)
            {
                var item = m_list.GetChildAt(i) as UI_DashEndItemNode;
                // Cells start at scale 0 so the later pop-in grows them from nothing.
                item.m_cellNode.SetScale(0, 0);
                item.m_cellNode.SetScale(0, 0);
            }
        }

        /// <summary>
        /// 列表和棋子都显示出来 
        /// </summary>
        public void PlayShowIn()
        {
            m_saEffectDown.visible = true;
            _saDown.setAnimationForTrack(0, "ui1", false);

            // Waits 11/30 s (about 0.37 s) after starting "ui1" before popping the cells in, so
            // they appear during the effect.
            Sequence seq = DOTween.Sequence()
               .SetTarget(this)
               .AppendInterval(11f / 30f)
               .AppendCallback(ShowInCell);
        }

        private void ShowInCell(){
            int itemCount = m_list.numItems;
            for (int i = 0; i < itemCount; i++)
            {
                var item = m_list.GetChildAt(i) as UI_DashEndItemNode;
                PlayShowInAnimation(item);
            }
        }

        private void PlayShowInAnimation(UI_DashEndItemNode item)
        {

            // The cell overshoots to 1.1 and then settles at 1.0, taking 0.2 s in total.
            Sequence showIn = DOTween.Sequence()
               .SetTarget(this)
               .Append(item.m_cellNode.TweenScale(new UnityEngine.Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
               .Append(item.m_cellNode.TweenScale(new UnityEngine.Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine));

            // Runs the 0.2 s count-label pulse five times with yoyo, about 1 s in all.
            Sequence loop = DOTween.Sequence()
                .SetTarget(this)
                .Append(item.m_cellNode.m_countLabel.TweenScale(new UnityEngine.Vector2(1.1f, 1.1f), 0.1f).SetEase(Ease.InOutSine))
                .Append(item.m_cellNode.m_countLabel.TweenScale(new UnityEngine.Vector2(1f, 1f), 0.1f).SetEase(Ease.InOutSine))
                .SetLoops(5, LoopType.Yoyo);
                
        }

        public void PlayShowRewardIn(TweenCallback callBack)
        {
            int itemCount = m_list.numItems;
            // Both lists have their bounds forced up to date so actualWidth and TransformPoint use
            // the current layout.
            m_list.EnsureBoundsCorrect();
            RewardList.EnsureBoundsCorrect();
            for (int i = 0;i < itemCount; i++){
                var item = m_list.GetChildAt(i) as UI_DashEndItemNode;
                var rewardItem = RewardList.GetChildAt(i) as UI_DashAndFriendBossRewardItem;
                // 移动icon 
                float aScale = rewardItem.m_icon.actualWidth / item.m_cellNode.m_icon.actualWidth;
                // Converts the slot icon's origin into the cell's coordinate space, which is where
                // the cell icon is moved.
                var iconXY = rewardItem.m_icon.TransformPoint(UnityEngine.Vector2.zero, item.m_cellNode);
                PlayMoveIconAnimation(item.m_cellNode.m_icon, iconXY, aScale);

                // 移动label
                float bScale = rewardItem.m_countLabel.actualWidth / item.m_cellNode.m_countLabel.actualWidth;
                var labelXY = rewardItem.m_countLabel.TransformPoint(UnityEngine.Vector2.zero, item.m_cellNode);
                PlayMoveLabelAnimation(item.m_cellNode.m_countLabel, labelXY, bScale);
                
            }


            // The callback fires after 0.4 s, just after the fly tweens end at 0.3 + 1/15, about
            // 0.37 s.
            Sequence seq = DOTween.Sequence()
              .SetTarget(this)
              .OnComplete(callBack)
              .AppendInterval(2f / 5f);

            // After 1/3 s, the upper "ui2" clip plays and the background hides. The whole node
            // hides once that clip's duration has elapsed.
            Sequence uiSeq = DOTween.Sequence()
              .SetTarget(this)
              .OnComplete(() => {
                    m_saEffectUp.visible = true;
                    m_bg.visible = false;
                    float time = _saUp.setAnimationForTrack(0, "ui2", false).Animation.Duration;
                    Sequence uiSeq2 = DOTween.Sequence()
                    .SetTarget(this)
                    .AppendInterval(time)
                    .OnComplete(() =>{
                        this.visible = false;
                    });
              })
               .AppendInterval(10f / 30f);
        }

        /// <summary>
        /// The icon grows to 1.2 over 0.3 s, then shrinks to the slot scale in 1/15 s. A parallel
        /// sequence waits the same 0.3 s and moves it in 1/15 s, so the scale and move finish
        /// together. The icon then hides and RewardList is revealed.
        /// </summary>
        private void PlayMoveIconAnimation(GObject item,UnityEngine.Vector2 xy,float scale){
            Sequence showIn = DOTween.Sequence()
               .SetTarget(this)
               .Append(item.TweenScale(new UnityEngine.Vector2(1.2f, 1.2f), 0.3f).SetEase(Ease.InOutSine))
               .Append(item.TweenScale(new UnityEngine.Vector2(scale, scale), 1f / 15f).SetEase(Ease.InOutSine));

            Sequence showOut = DOTween.Sequence()
             .SetTarget(this)
             .AppendInterval(0.3f)
             .Append(item.TweenMove(xy, 1f / 15f).SetEase(Ease.InOutSine))
             .OnComplete(()=>{
                 item.visible = false;
                 RewardList.visible = true;
             });
        }

        /// <summary>
        /// The label waits 0.3 s, then scales and moves together in 1/15 s through Join, so it
        /// lands at the same moment as the icon.
        /// </summary>
        private void PlayMoveLabelAnimation(GObject item,UnityEngine.Vector2 xy,float scale){
            Sequence showIn = DOTween.Sequence()
               .SetTarget(this)
               .AppendInterval(0.3f)
               .Append(item.TweenScale(new UnityEngine.Vector2(scale, scale), 1f / 15f).SetEase(Ease.InOutSine))
               .Join(item.TweenMove(xy, 1f / 15f).SetEase(Ease.InOutSine))
               .OnComplete(()=>{
                   item.visible = false;
                   RewardList.visible = true;
               });
        }
    }

}
