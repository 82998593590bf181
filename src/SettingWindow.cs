/*
 * Two settings popups, one for battle and one for edu, share a loader that adds the "Sensitivity"
 * package when loaded and removes it when disposed. Each window chooses its own page of the shared
 * setting controller in OnInit. The battle window keeps the BattleUI it was given so its buttons
 * can end or resume that battle.
 */
using FairyGUI;
using GamePlay;
using Sensitivity;
using UnityEngine;
using QuavoLin;

internal class SensitivitysUISource : IUISource
{
    private bool _loaded;

    public SensitivitysUISource()
    {

    }
    
    public string fileName { get; set; }
    
    public bool loaded
    {
        get { return _loaded; }
    }
    
    /// <summary>
    /// Loads at once: adds the package, marks itself loaded and invokes the callback without
    /// waiting; each window creates its own instance.
    /// </summary>
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Sensitivity");
        
        _loaded = true;
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Sensitivity");
    }
    
}

public class BattleSettingWindow : PopupWindow
{
    private BattleUI _battle;

    private SensitivitysUISource _battleSetting;
    private UI_BattleSettingNode node;

    public BattleSettingWindow(BattleUI battle)
    {
        _battleSetting = new SensitivitysUISource();
        this.AddUISource(_battleSetting);
        this.HadGaussianBlur = true;
        this.HadTopUI = false;
        //Set you package name and resource name.
        this.PackageName = "Sensitivity";
        this.ResourceName = "BattleSettingNode";
        _battle = battle;
    }

    protected override void OnInit()
    {
        base.OnInit();

        node = this.contentPane as UI_BattleSettingNode;
        // The page name must match a page of the setting controller in the package; the edu window
        // selects "edu" instead.
        node.m_settingNode.m_settingControl.selectedPage = "battle";

        // The battle settings panel shows without the shared background node.
        this.BackgroundNode.visible = false;

        //结束游戏
        node.m_endButton.onClick.Add(() =>
        {
            // The game is resumed before StopGame, and the window itself is not closed by this
            // button.
            if(_battle != null)
            {
                _battle.baseNode.resumeGame();
                _battle.StopGame();
                _battle.controlBtn.touchable = true;
            }
        });

       //继续游戏
       node.m_resumeButton.onClick.Add(() =>
       {   
           // Routes through the override below, so resuming the battle and re-enabling its control
           // button happen on this path too.
           this.CloseBtnEvent();
       });
    }

    public override void CloseBtnEvent()
    {
        // _battle must be non-null here, though the end button checks for null; closing resumes the
        // battle and re-enables its control button, and ending the game resumes and re-enables too.
        _battle.controlBtn.touchable = true;
        _battle.baseNode.resumeGame();
        base.CloseBtnEvent();
    }

    public override void Dispose()
    {
        // The package is removed before base disposal, the same order as the reward window.
        _battleSetting.RemovePackage();
        base.Dispose();
    }
}

public class EduSettingWindow : PopupWindow 
{
    private SensitivitysUISource _battleSetting;
    private UI_EduSettingNode node;
    
    public EduSettingWindow()
    {
        _battleSetting = new SensitivitysUISource();
        this.AddUISource(_battleSetting);
        this.HadGaussianBlur = true;
        this.HadTopUI = false;
        //Set you package name and resource name.
        this.PackageName = "Sensitivity";
        this.ResourceName = "EduSettingNode";
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        node = this.contentPane as UI_EduSettingNode;
        node.m_settingNode.m_settingControl.selectedPage = "edu";
    }

    public override void Dispose()
    {
        _battleSetting.RemovePackage();
        base.Dispose();
    }
}
