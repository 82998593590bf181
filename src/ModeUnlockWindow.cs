/*
 * Shows what a game mode needs to unlock and what it can reward. OnInit maps the mode to an unlock
 * key and reads that key's unlock config. It then builds the requirement text and fills a pooled
 * reward list from the current area's data. For any mode but friendBoss, the label and the rewards
 * are left unset.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_AreaMap;
using Desc_Base;
using Desc_SpaceShip;
using Desc_Reward;

/// <summary>
/// Needs only the area-map description package.
/// </summary>
internal class ModeUnlockUISource : IUISource
{
    private bool _loaded;
    
    public string fileName { get; set; }
    
    public bool loaded { get { return _loaded; } }
    
    public void Load(UILoadCallback callback)
    {
        // Only Desc_AreaMap is added, synchronously, so loaded is true and the callback has run
        // before Load returns.
        CacheManager.AddPackage("Desc_AreaMap", null);
        _loaded = true;
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_AreaMap");
    }
}

public class ModeUnlockWindow : PopupWindow
{
    private ModeUnlockUISource _uiSource;
    
    private UI_ModeUnlockPopupNode _mainNode;
    private UI_ModeUnlockMainNode _node;
    private string _mode;
    
    /// <summary>
    /// Only the mode "friendBoss" is mapped to an unlock key; any other mode makes OnInit return
    /// before the label and rewards are filled.
    /// </summary>
    public ModeUnlockWindow(string mode = "friendBoss") : base()
    {
        _mode = mode;
        
        _uiSource = new ModeUnlockUISource();
        AddUISource(_uiSource);
     
        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_AreaMap";
        ResourceName = "ModeUnlockPopupNode";
    }
    
    public override void Dispose()
    {
        base.Dispose();
        
        _uiSource.RemovePackage();
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        _mainNode = contentPane as UI_ModeUnlockPopupNode;
        _node = _mainNode.m_node;
        
        // This stays null for any mode without a mapping, and the check below then ends OnInit.
        string unlockKey = null;
        
        if (_mode.Equals("friendBoss")) {
            unlockKey = "friendBoss";
        }
        
        if (unlockKey == null) {
            return ;
        }
        
        Dictionary<string, object> allConfigs = UnlockSystemDataHandler.Instance.GetUnlockConfig(unlockKey);
        
        // 只显示飞船等级
        
        string unlockString = UnlockSystemDataHandler.Instance.GetUnlockString("7051af", allConfigs, false);
         
        // When spaceShipTotalLevel is zero or less, the text from GetUnlockString stays on the
        // label. Otherwise it is replaced by the progress sentence built below.
        int spaceShipTotalLevel = DictionaryConvert.intValue(allConfigs, "spaceShipTotalLevel");
        int spaceShipId = DictionaryConvert.intValue(allConfigs, "spaceShipId");
        
        // When a total level is required, the text is replaced by a progress line; progress is
        // capped at the target, e.g. 14 of 10 shows 10/10.
        if (spaceShipTotalLevel > 0) {
            // If no ship data is found for the id, the count stays 0, so a target of 10 reads
            // 0/10.
            SpaceShipData spaceShipData = SpaceShipDataHandler.Instance.GetSpaceShipDataById(spaceShipId);
            int spaceShipAllLevelPartCount = 0;
            if (spaceShipData != null) {
                spaceShipAllLevelPartCount = spaceShipData.GetAllLevelPartCount();
            }
            if (spaceShipAllLevelPartCount > spaceShipTotalLevel) {
                spaceShipAllLevelPartCount = spaceShipTotalLevel;
            }
            string levelString = string.Format(Common.LocalizedStringForKey("all parts level ({0}/{1})"), spaceShipAllLevelPartCount, spaceShipTotalLevel);
            // The capped progress is wrapped in a colour tag and then placed, with the ship id,
            // inside the localized requirement sentence.
            string levelString2 = string.Format("[color=#7051af]{0}[/color]", levelString);
            unlockString = string.Format(Common.LocalizedStringForKey("Unlock needs: {0} star ship to TotaLeve {1}"), spaceShipId, levelString2);
        }
        _node.m_unlockLabel.text = unlockString;
        
        // Reward
        AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
        // Lists the most reward this mode can give in the current area.
        List<object> datas = areaData.GetModeMostReward(_mode);
        
        // Existing reward items go back to the pool first, then one pooled item is added for each
        // reward entry.
        _node.m_rewards.RemoveChildrenToPool();
        
        for (int index = 0; index < datas.Count; index++) {
            Dictionary<string, object> data = ListConvert.dictionaryValue(datas, index);
            
            RewardGetNode uiRewardNode = _node.m_rewards.AddItemFromPool() as RewardGetNode;
            
            uiRewardNode.RewardConfig = data;
        }
    }
}
