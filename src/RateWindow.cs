/*
 * Asks the player for a star rating and routes them by score: fewer than four selected stars opens
 * a feedback mail, while four or more opens the store review link if one is configured. OnInit
 * registers the five star nodes in order, so a star's list index is its rating minus one. It also
 * bumps a persistent counter of how often the popup has been shown. Clicking a star selects it and
 * every star before it; the rate button closes the popup and counts the selected stars.
 */
using System.Collections.Generic;
using Desc_Rate;
using UnityEngine;
using FairyGUI;

public class RateWindow: PopupWindow {
    //--------------------VARIABLES-------------------------
	private RateUISource _uiSource;

    private UI_RatePopupNode _mainNode;
    private UI_RateNode _node;
    private List<UI_RateStarNode> _starNodes;

    public const string RatePopupCount = "RatePopupCount";

    public RateWindow()
    {
        _uiSource = new RateUISource();
        this.AddUISource(_uiSource);

        this.HadTopUI = false;
        this.HadGaussianBlur = true;
        this.PackageName = "Desc_Rate";
        this.ResourceName = "RatePopupNode";
        _starNodes = new List<UI_RateStarNode>();
    }

	#region Disposable
	public override void Dispose()
	{
        base.Dispose();

        // Packages are removed only after the base window has been disposed.
        _uiSource.RemovePackage();
    }
    #endregion
	
	#region PopupWindow
    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as UI_RatePopupNode;
        _node = _mainNode.m_node;

        _node.m_rateBtn.onClick.Add(RateBtnEvent);

        AddStarBtn(_node.m_star1);
        AddStarBtn(_node.m_star2);
        AddStarBtn(_node.m_star3);
        AddStarBtn(_node.m_star4);
        AddStarBtn(_node.m_star5);

        // The stored count is read and written back one higher each time the popup initializes, so
        // it persists across sessions.
        int time = Common.IntegerFromUserDefaults(RatePopupCount);
        Common.SetIntegerToUserDefaults(time + 1, RatePopupCount);
    }
    #endregion
	
	#region UI
    private void AddStarBtn(UI_RateStarNode starNode)
    {
        _starNodes.Add(starNode);

        starNode.onClick.Add(StarBtnEvent);
    }

    private int GetStarCount()
    {
        int count = 0;
        for (int i = 0; i < _starNodes.Count; i++)
        {
            UI_RateStarNode node = _starNodes[i];
            if (node.m_status.selectedPage.Equals("selected")) 
            {
                count++;
            }
        }

        return count;
    }
    #endregion

    #region Event
    /// <summary>
    /// Example: clicking the third star gives index 2, so stars 0 to 2 become selected and 3 and 4
    /// unselected, and GetStarCount then returns 3. A sender that is not in the list gives index -1
    /// and clears every star.
    /// </summary>
    private void StarBtnEvent(FairyGUI.EventContext context)
    {
        UI_RateStarNode starNode = context.sender as UI_RateStarNode;
        int index = _starNodes.IndexOf(starNode);
        
        for (int i = 0; i < _starNodes.Count; i++)
        {
            UI_RateStarNode node = _starNodes[i];
            node.m_status.selectedPage = (i <= index) ? "selected" : "unselected";
        }
    }

    private void RateBtnEvent()
    {
        // The popup closes before either path runs; a missing review URL just ends here with
        // nothing opened.
        this.ClosePopupWindow(false);

        int starCount = GetStarCount();
        if (starCount < 4) 
        {
            //发送邮件
            SendFeeback();
        }
        else 
        {
            //去评分
            string url = CommonConfig.GetReviewUrl();
            if (string.IsNullOrEmpty(url)) 
            {
                return;
            }
            Application.OpenURL(url);
        }
    }
    #endregion

    #region Logic
    /// <summary>
    /// Builds a localized title, body, version line and button labels and hands them to the mail
    /// sender.
    /// </summary>
    private void SendFeeback()
    {
        string title = string.Format(Common.LocalizedStringForKey("{0} feedback", true), Common.LocalizedStringForKey("AppName", true));
        string content = Common.LocalizedStringForKey("Want to help us improve? Give your feedback to us here..", true);
        string version = string.Format(Common.LocalizedStringForKey("version:{0}", true), Application.version);
        string confirmTitle = Common.LocalizedStringForKey("Feedback to us", true);
        string cancelTitle = Common.LocalizedStringForKey("Not now", true);
        string okTitle = Common.LocalizedStringForKey("OkTitle", true);
        SingletonData<BraleTro.IAPManager>.Instance.SendMail(title, content, version, confirmTitle, cancelTitle, okTitle);
    }
    #endregion
}
