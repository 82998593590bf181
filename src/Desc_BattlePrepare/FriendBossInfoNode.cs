/*
 * Shows a friend-boss battle's enemy icons and rewards in two FairyGUI lists. ReloadRewardListView
 * picks the help or entry rewards from the battle data handler by mode, drops experience rewards
 * and binds the reward list. UpdateEnemyListData binds stored boss ids to icons. Both lists scroll
 * by drag only when they hold more than five items.
 */
using System;
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

namespace Desc_BattlePrepare
{
    public class FriendBossInfoNode : UI_FriendBossInfoNode
    {
        int _bossUserId;
        string _modelType;
        List<object> _enemyList;
        List<object> _rewardList;

        public FriendBossInfoNode ()
        {
        }

        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();

            // The renderers index into these lists, so they must exist before either update method
            // runs.
            _enemyList = new List<object>();
            _rewardList = new List<object>();
        }

        public void ReloadData(string modelType, int bossUserId = 0){
        }

        void ReloadRewardListView()
        {
            List<object> rewards = new List<object>();
            FriendBossModeData friendBossModeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;
            // "assistFriendBoss" selects the helper rewards; any other mode selects the entry
            // rewards.
            if (_modelType.Equals("assistFriendBoss"))
            {
                rewards = friendBossModeData.FriendBossHelpRewards;
            }
            else
            {
                rewards = friendBossModeData.FriendBossEnterRewards;
            }
			// Clearing first means a reload replaces the entries instead of appending to them.
			_rewardList.Clear ();
            for (int index = 0; index < rewards.Count; index++)
            {
                //过滤经验
                Dictionary<string, object> reward = ObjectConvert.toDictionary(rewards[index]);
                string key = DictionaryConvert.stringValue<string, object>(reward, "key");
                // Hero and monster experience rewards are skipped. For example, five rewards that
                // include one "resourceHeroExp" show four icons.
                if (key.Equals("resourceHeroExp") || key.Equals("resourceMonsterExp"))
                {
                    continue;
                }
                _rewardList.Add(reward);

            }
            UpdateRewardListData();
        }
        public void UpdateEnemyListData()
        {
            // The renderer is set before numItems because setting numItems makes FairyGUI render
            // items through it.
            m_enemyList.itemRenderer = EnemyItemRenderer;
            m_enemyList.numItems = _enemyList.Count;

            // Six enemies turn drag scrolling on; five or fewer turn it off.
            if (_enemyList.Count > 5)
            {
                m_enemyList.scrollPane.touchEffect = true;
            }
            else {
                m_enemyList.scrollPane.touchEffect = false;
            }
        }
        void UpdateRewardListData()
        {
            m_rewardListNode.itemRenderer = RewardItemRenderer;
            m_rewardListNode.numItems = _rewardList.Count;
            if (_rewardList.Count > 5){
                m_rewardListNode.scrollPane.touchEffect = true;
            } else{
                m_rewardListNode.scrollPane.touchEffect = false;
            }
        }

        void EnemyItemRenderer(int index, GObject obj)
        {
            UI_BigEnemyIconNode node = obj as UI_BigEnemyIconNode;
            // Each enemy entry is a boss id, so id 7 loads "BossIcon7.png".
            int bossId = ListConvert.intValue<object>(_enemyList, index);
            node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("BossIcon{0}.png", bossId));

        }
        void RewardItemRenderer(int index, GObject obj)
        {
            RewardIconNode node = obj as RewardIconNode;
            Dictionary<string, object> rewardData = ObjectConvert.toDictionary(_rewardList[index]);
            // ModelType is set before ReloadData because ReloadData reads it to pick the title
            // size.
            node.ModelType = "friendBoss";
            node.ReloadData(rewardData);
        }
    }
}
