/*
 * A popup that lists reward tiles. Assigning RewardConfigs rebuilds the list from the pool and
 * gives each tile its config and the current RewardType. Later RewardType changes do not reach
 * tiles that already exist. The Goto methods search the built tiles for a monster egg or the
 * honour resource and scroll to that tile's page. The Check methods answer the same kinds of
 * question from the raw configs, without touching the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace Desc_Reward
{
    public class RewardPopupNode : UI_RewardPopupNode
    {
        /// <summary>
        /// Raw reward entries. The Goto and Check methods read its Count without a null check, so
        /// RewardConfigs must be set before any of them is called.
        /// </summary>
        private List<object> _rewardConfigs;

        private string _rewardTitle;

        private string _rewardType = "normal";
        public string RewardType
        {
            get
            {
                return _rewardType;
            }
            set
            {
                // Only stored here; tiles receive the type on the next Reload, so set it before
                // RewardConfigs.
                _rewardType = value;
            }
        }
        public List<object> RewardConfigs
        {
            get { return _rewardConfigs; }
            set
            {
                _rewardConfigs = value;
                Reload();
            }
        }
        public string RewardTitle
        {
            get { return _rewardTitle; }
            set
            {
                _rewardTitle = value;
                // The title is shown on the label as soon as it is set.
                this.m_node.m_titleLabel.text = _rewardTitle;
            }
        } 
        public void Reload()
        {
            if(_rewardConfigs == null)
            {
                return;
            }
            // Returns the current tiles to the pool. AddItemFromPool may hand them back with their
            // earlier state, and RewardIconNode.Reload resets visibility itself.
            m_node.m_listNode.m_list.RemoveChildrenToPool();
            int count = _rewardConfigs.Count;
            for (int i = 0; i < _rewardConfigs.Count; i++)
            {
                RewardIconNode node = m_node.m_listNode.m_list.AddItemFromPool() as RewardIconNode;
                // Each entry is converted to a dictionary; assigning it runs the tile's Reload.
                node.RewardConfig = ObjectConvert.toDictionary(_rewardConfigs[i]);
                // The type is set after the config, so the tile's status page is applied after its
                // content is filled.
                node.RewardType = _rewardType;
            }
            // Brings the list's bounds up to date, so a following Goto call can set a scroll page
            // right away.
            m_node.m_listNode.m_list.EnsureBoundsCorrect();
        }

        
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        /// <summary>
        /// Finds the last tile whose object is a monster egg with this id and scrolls so that it
        /// shows. The page is floor(index/3) with three tiles per page: index 4 gives page 1, and
        /// index 2 gives page 0.
        /// </summary>
        public RewardIconNode GotoMonsterEggNode(int eggId)
        {
            int index = IC.NotFound;
            RewardIconNode goIconNode = null;
            for (int i = 0; i < _rewardConfigs.Count; i++)
            {
                // Child i matches config i, because Reload adds exactly one tile per entry, in
                // order.
                RewardIconNode node = this.m_node.m_listNode.m_list.GetChildAt(i) as RewardIconNode;
                Dictionary<string, object> config = node.RewardConfig;
                // Tiles with a null or empty config are skipped.
                if (config == null || config.Count == 0)
                {
                    continue;
                }
                string key = DictionaryConvert.stringValue(config, "key");
                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                string type = DictionaryConvert.stringValue(uiConfig, "type");
                string fid = DictionaryConvert.stringValue(uiConfig, "fid");
                // The egg id is compared as text against fid, so eggId 12 matches fid "12". A
                // later match overwrites an earlier one.
                if (type.Equals("monsterEgg") && fid.Equals(ObjectConvert.toString(eggId)))
                {
                    index = i;
                    goIconNode = node;
                }
            }
            // The list scrolls only when a match was recorded, and it jumps without animation.
            // With no match, the method returns null and leaves the scroll position unchanged.
            if(index > IC.NotFound)
            {
                float value = index / 3.0f;
                int page = Mathf.FloorToInt(value);
                this.m_node.m_listNode.m_list.scrollPane.SetCurrentPageX(page, false);
            }
            return goIconNode;
        }

        /// <summary>
        /// Same search and paging as GotoMonsterEggNode, matching resource tiles whose fid is
        /// "honour"; the last match wins, and a match at index 7 scrolls to page 2.
        /// </summary>
        public RewardIconNode GotoHadHonourNode()
        {
            int index = IC.NotFound;
            RewardIconNode goIconNode = null;
            for (int i = 0; i < _rewardConfigs.Count; i++)
            {
                RewardIconNode node = this.m_node.m_listNode.m_list.GetChildAt(i) as RewardIconNode;
                Dictionary<string, object> config = node.RewardConfig;
                if (config == null || config.Count == 0)
                {
                    continue;
                }
                string key = DictionaryConvert.stringValue(config, "key");
                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                string type = DictionaryConvert.stringValue(uiConfig, "type");
                string fid = DictionaryConvert.stringValue(uiConfig, "fid");
                if (type.Equals("resource") && fid.Equals("honour"))
                {
                    index = i;
                    goIconNode = node;
                }
            }
            if (index > IC.NotFound)
            {
                float value = index / 3.0f;
                int page = Mathf.FloorToInt(value);
                this.m_node.m_listNode.m_list.scrollPane.SetCurrentPageX(page, false);
            }
            return goIconNode;
        }

        /// <summary>
        /// Reads the raw configs instead of the tiles and returns at the first match, so it neither
        /// scrolls nor depends on the list being built.
        /// </summary>
        public bool CheckHadMonsterEgg(int eggId)
        {
            for (int i = 0; i < _rewardConfigs.Count; i++)
            {
                Dictionary<string, object> item = ListConvert.dictionaryValue(_rewardConfigs, i);
                string key = DictionaryConvert.stringValue(item, "key");
                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                string type = DictionaryConvert.stringValue(uiConfig, "type");
                string fid = DictionaryConvert.stringValue(uiConfig, "fid");
                if (type.Equals("monsterEgg") && fid.Equals(ObjectConvert.toString(eggId)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same raw check as CheckHadMonsterEgg, for a resource whose fid is "honour".
        /// </summary>
        public bool CheckHadHonour()
        {
            for (int i = 0; i < _rewardConfigs.Count; i++)
            {
                Dictionary<string, object> item = ListConvert.dictionaryValue(_rewardConfigs, i);
                string key = DictionaryConvert.stringValue(item, "key");
                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                string type = DictionaryConvert.stringValue(uiConfig, "type");
                string fid = DictionaryConvert.stringValue(uiConfig, "fid");
                if (type.Equals("resource") && fid.Equals("honour"))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckFriendEnter()
        {
            return false;
        }

        public bool CheckDashEnter()
        {
            return false;
        }

        /// <summary>
        /// True when any entry is an item whose fid is GoldBuff or GoldFifthBuff, the same two ids
        /// for which RewardIconNode shows its gold-buff page.
        /// </summary>
        public bool CheckHadGoldBuff()
        {
            for (int i = 0; i < _rewardConfigs.Count; i++)
            {
                Dictionary<string, object> item = ListConvert.dictionaryValue(_rewardConfigs, i);
                string key = DictionaryConvert.stringValue(item, "key");
                Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                string type = DictionaryConvert.stringValue(uiConfig, "type");
                if (type.Equals("item"))
                {
                    int fid = DictionaryConvert.intValue(uiConfig, "fid");
                    if (fid == (int)ItemId.GoldBuff || fid == (int)ItemId.GoldFifthBuff)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
