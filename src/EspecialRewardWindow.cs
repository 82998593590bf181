/*
 * Shows a popup of special rewards in one of three layouts chosen by its type string: offline
 * rewards at re-login, rewards presented by others, or a rank-based list for any other type. The
 * UI source loads the two reward packages when the window asks for them, and Dispose removes them.
 * OnInit picks the status page and fills _rewards from user data or from the constructor argument.
 * It then sets the list's item count, which makes the list call RenderListItem for each entry. For
 * re-login and presented rewards the OK button only sends an accept request; the window closes
 * when the matching notification arrives, and in the presented case it then opens a RewardWindow
 * with the merged rewards.
 */
using System;
using System.Collections.Generic;
using Desc_Reward;
using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;

/// <summary>
/// Loads both reward packages synchronously: Load marks itself loaded and calls the callback before
/// returning, and RemovePackage drops the same two packages.
/// </summary>
internal class EspecialRewardUISource : IUISource
{
    private bool _loaded;

    public EspecialRewardUISource()
    {

    }
    
    public string fileName { get; set; }
    
    public bool loaded
    {
        get { return _loaded; }
    }
    
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_Reward");
        CacheManager.AddPackage("Desc_Reward");
        
        _loaded = true;
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_Reward");
        CacheManager.RemovePackage("Desc_Reward");
    }

}
public class EspecialRewardWindow: PopupWindow {
    //--------------------VARIABLES-------------------------
	private EspecialRewardUISource _uiSource;
    private UI_EspecialRewardMainNode _mainNode;
    private UI_EspecialRewardNode _node;

    private GList _list;

    private string _type;
    /// <summary>
    /// Stays -1 when the one-argument constructor is used; in OnInit's rank branch -1 counts as at
    /// most 3 and becomes the page name "-1".
    /// </summary>
    private int _rank = -1;
    /// <summary>
    /// Each entry is a dictionary with "key" and "count", which RenderListItem reads by index.
    /// </summary>
    private List<object> _rewards;

    public const string RaidersRuck = "RaidersRuck";//战斗中抢到的奖励
    public const string ReLogin = "ReLogin";
    public const string Presented = "Presented";//别人赠送过来的奖励

    public EspecialRewardWindow(string type, 
                                int rank,
                                List<object> rewards = null)
    {
        _type = type;
        _rank = rank;
        // A null list becomes empty so that the rank branch in OnInit can read its Count.
        _rewards = rewards ?? new List<object>();

        InitUI();
    }

    public EspecialRewardWindow(string type)
    {
        _type = type;
        _rewards = new List<object>();
        
        InitUI();
    }

    /// <summary>
    /// 主节点
    /// </summary>
    public UI_EspecialRewardMainNode MainNode
    {
        get {
            return _mainNode;
        }
    }

    public string Type
    {
        get
        {
            return _type; 
        }
    }

    private void InitUI()
    {
        this.HadTopUI = false;
        this.HadGaussianBlur = true;
        
        _uiSource = new EspecialRewardUISource();
        this.AddUISource(_uiSource);
        
        //Set you package name and resource name.
        this.PackageName = "Desc_Reward";
        this.ResourceName = "EspecialRewardMainNode";
    }
	
	#region Disposable
	public override void Dispose()
	{
        // Removes the packages loaded by the source before the base window is disposed.
        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion
	
	#region PopupWindow
    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as UI_EspecialRewardMainNode;
        _node = _mainNode.m_node;

        _list = _node.m_listNode.m_list;
        _list.itemRenderer = RenderListItem;

        _node.m_okButton.onClick.Add(OkBtnEvent);
                
        // Any type other than ReLogin and Presented, such as RaidersRuck, falls through to the
        // rank branch below.
        if (_type.Equals(ReLogin)) 
        {
            _node.m_status.selectedPage = ReLogin;
            if (DataHandler<UserDataHandler,Dictionary<string, object>>.Instance.OfflineReward != null) 
            {
                string descKey = DictionaryConvert.stringValue(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.OfflineReward, "descKey");
                _node.m_descLabel.text = Common.LocalizedStringForKey(descKey);

                int rewardId = DictionaryConvert.intValue(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.OfflineReward, "rewardId");
                Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
                // If the offline reward or its config is missing, _rewards stays empty and the
                // item count is never set.
                if (rewardConfig != null) 
                {
                    _rewards = DictionaryConvert.listValue(rewardConfig, "list");
                    _list.numItems = _rewards.Count;
                }
            }
        }
        else if (_type.Equals(Presented)) 
        {
            _node.m_status.selectedPage = Presented;

            if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AttackedReward != null) {
                // Replaces _rewards with merged totals; setting numItems afterwards makes the list
                // render them.
                UpdateRewards(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AttackedReward);

                _list.numItems = _rewards.Count;
            }
        }
        else 
        {
            // Ranks 1 to 3 each have a page named by the digit; every higher rank shares page "4"
            // and shows the rank in a label, e.g. rank 12 fills the localized format with 12.
            if (_rank <= 3)
            {
                _node.m_status.selectedPage = _rank.ToString();
            }
            else
            {
                _node.m_status.selectedPage = "4";
                _node.m_rankIndexLabel.text = string.Format(Common.LocalizedStringForKey("NO.{0}"), _rank);
            }
            _list.numItems = _rewards.Count;
        }

        // The accept notifications close the window only when its type matches, so a re-login
        // window ignores presented-reward acceptance and the reverse.
        NotificationCenter.Default.Register("UserAcceptOfflineRewardNotification", this, msg => {
            if (_type.Equals(ReLogin)) {
                CloseBtnEvent();
            }
        });
        NotificationCenter.Default.Register("UserAcceptAttackedRewardNotification", this, msg => {
            if (_type.Equals(Presented)) {
                CloseBtnEvent();
                // RewardWindow reads a title and a rewards list from the first entry of its list,
                // so the merged rewards are wrapped in one such entry.
                if (_rewards.Count > 0) {
                    Dictionary<string, object> theReward = new Dictionary<string, object>();
                    theReward.Add("title", Common.LocalizedStringForKey("获得"));
                    theReward.Add("rewards", _rewards);
                    
                    List<object> rewards = new List<object>();
                    rewards.Add(theReward);
                    
                    RewardWindow rewardWindow = new RewardWindow(rewards);
                    DataHandler<PopupDataHandler,Dictionary<string, object>>.Instance.ShowWindow(rewardWindow);
                }
            }
        });
    }

    #endregion

    #region Logic
    /// <summary>
    /// Merges attacked rewards into per-key totals. Example: reward ids 5, 5 and 7, where id 5
    /// gives gold 100 and id 7 gives gold 50 and gem 1, count as 5 twice and 7 once, then sum to
    /// gold 250 and gem 1. Ids of 0 and ids without a config are skipped. A null or empty input
    /// leaves _rewards unchanged.
    /// </summary>
    private void UpdateRewards(List<object> attackedRewards)
    {
        if (attackedRewards != null && attackedRewards.Count > 0) {
            _rewards.Clear();
            //1. 先统计各个奖励出现的次数
            Dictionary<string, object> countDic = new Dictionary<string, object>{};
            for (int i = 0; i < attackedRewards.Count; i++) {
                Dictionary<string, object> attackedRewardDic = ListConvert.dictionaryValue(attackedRewards, i);
                int attackedRewardId = DictionaryConvert.intValue<string, object>(attackedRewardDic, "rewardId");
                if (attackedRewardId != 0) 
                {
                    if (countDic.ContainsKey(attackedRewardId.ToString()))
                    {
                        int count = DictionaryConvert.intValue(countDic, attackedRewardId.ToString());
                        count ++;
                        countDic[attackedRewardId.ToString()] = count;
                    }
                    else
                    {
                        countDic.Add(attackedRewardId.ToString(), 1);
                    }
                }
            }
            
            //2. 将数量加进去
            Dictionary<string, object> countSumDic = new Dictionary<string, object>{};
            // Each config item's count is multiplied by how many times that reward id appeared,
            // then added to any total already held for the same key.
            foreach (KeyValuePair<string, object> item in countDic)
            {
                int rewardId = ObjectConvert.toInt(item.Key);
                int count = ObjectConvert.toInt(item.Value);
                if (rewardId != 0) 
                {
                    Dictionary<string, object> config = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
                    if (config != null)
                    {
                        List<object> rewards = DictionaryConvert.listValue<string, object>(config, "list");
                        if (rewards != null)
                        {
                            for (int i = 0; i < rewards.Count; i++)
                            {
                                Dictionary<string, object> reward = ListConvert.dictionaryValue(rewards, i);
                                string key = DictionaryConvert.stringValue<string, object>(reward, "key");
                                int countSum = DictionaryConvert.intValue<string, object>(reward, "count");
                                
                                if (countSumDic.ContainsKey(key))
                                {
                                    int summedCount = DictionaryConvert.intValue(countSumDic, key);
                                    summedCount += (countSum * count);
                                    countSumDic[key] = summedCount;
                                }
                                else
                                {
                                    countSumDic.Add(key, countSum * count);
                                }
                            }
                        }
                    }
                }
            }

            //3. 加到列表中
            foreach (KeyValuePair<string, object> item in countSumDic)
            {
                // One list entry is built per distinct key, holding the summed count.
                Dictionary<string, object> reward = new Dictionary<string, object>();
                reward.Add("key", item.Key);
                reward.Add("count", item.Value);
                _rewards.Add(reward);
            }
        }
    }

    /// <summary>
    /// Called by the list for each index below numItems. The count is shown with a plus sign, and
    /// the icon, name and type come from the object UI config for the reward key.
    /// </summary>
    private void RenderListItem(int index, GObject obj)
    {
        UI_EspecialRewardItemNode node = obj as UI_EspecialRewardItemNode;
        Dictionary<string, object> reward = ListConvert.dictionaryValue(_rewards, index);
        string key = DictionaryConvert.stringValue(reward, "key");
        int count = DictionaryConvert.intValue(reward, "count");
        node.m_countLabel.text = string.Format("+{0}", count);
        
        Dictionary<string,object> objectConfig = DataHandler<ObjectDataHandler,Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
        string type = DictionaryConvert.stringValue<string,object>(objectConfig, "type");
        string url = DictionaryConvert.stringValue<string,object>(objectConfig, "url");
        string title = DictionaryConvert.stringValue<string,object>(objectConfig, "title");
        string fid = DictionaryConvert.stringValue<string,object>(objectConfig, "fid");
        //金币脏处理
        node.m_icon.url = url;
        node.m_nameLabel.text = Common.LocalizedStringForKey(title);
        // Only the re-login layout swaps the gold resource icon for a fixed shop icon; other
        // layouts keep the configured url.
        if (type.Equals("resource") && fid.Equals("gold") && _type.Equals(ReLogin))
        {
            node.m_icon.url = UIPackage.NormalizeURL("ui://Resource_Common/ShopProductIcon203");
        }
    }

    /// <summary>
    /// For re-login and presented rewards this only starts the accept request, and only when
    /// pending data exists; closing waits for the accept notification registered in OnInit. Other
    /// types close at once.
    /// </summary>
    private void OkBtnEvent()
    {
        if (_type.Equals(ReLogin)) {
            if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.OfflineReward != null) {
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebAcceptOfflineReward();
            }
        }
        else if (_type.Equals(Presented)) {
            if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AttackedReward != null) {
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebAcceptAttackedReward();
            }
        }
        else {
            CloseBtnEvent();
        }
    }

    /// <summary>
    /// Posts the resource reload notification before the base close runs.
    /// </summary>
    public override void CloseBtnEvent()
    {
        Closeing = true;

        NotificationCenter.Default.Post("ResourcesDataReloadNotification");
        base.CloseBtnEvent();
    }
    #endregion
}
