/*
 * Opens the username window in update mode during prepare. After base processing, it points the
 * gesture at the whole window, and ends the step if that window is not on top.
 */
using UnityEngine;
using System.Timers;
using QuavoLin.NotificationCenter;
using FyberPlugin;
using BestHTTP;
using QuavoLin;
using FairyGUI;

/// <summary>
/// 完成修改账号名字引导
/// </summary>
public class UpdateUserNameStep : NPCGuideStep
{
    public UpdateUserNameStep() {
    }

    public override void StepPrepare()
    {
        string userName = null;
        bool isLocalUserName = false;
        // Only a user with both a platform key and a platform id counts as local and is passed the
        // stored name; otherwise the window gets a null name.
        if (UserDataHandler.Instance.PlatformKey != null && UserDataHandler.Instance.PlatformId != null) {
            isLocalUserName = true;
            userName = UserDataHandler.Instance.GetUserName();
        }
        UserSetNameMainWindow popupWindow = new UserSetNameMainWindow(userName, "update", isLocalUserName);
        PopupDataHandler.Instance.ShowWindow(popupWindow);
        base.StepPrepare();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        UserSetNameMainWindow popupWindow = GetTopWindow<UserSetNameMainWindow>();
        if (popupWindow == null) {
            StepEnd();
            return;
        }
        GObject rootNode = popupWindow;
        SetGestures(rootNode, rootNode);
    }
}
