/*
 * Lets the user log in with a numeric user id typed into an input field. The field is prefilled
 * with the stored id when that id is non-zero. Pressing Enter or leaving the field parses the
 * trimmed text into _userId, and the OK button logs in with it or shows an alert when it is 0.
 * After a successful login notification, the database is dropped if the id in the payload differs
 * from the stored one.
 */
using Desc_UserSetName;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using QuavoLin;
using QuavoLin.DataBase;

public class UserCustomMainWindow : PopupWindow
{
    private UI_UserCustomMain _mainNode;
    /// <summary>
    /// Last id parsed from the input; 0 means none yet and blocks login.
    /// </summary>
    private int _userId;

    public UserCustomMainWindow() : base()
    {
        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_UserSetName";
        ResourceName = "UserCustomMain";
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as UI_UserCustomMain;
        _mainNode.m_okButton.onClick.Add(OkButtonEvent);
        var userId = UserDataHandler.Instance.GetUserId();
        if(userId != 0)
        {
            _userId = userId;
            _mainNode.m_inputLabel.text = userId.toString();
        }
        _mainNode.m_inputLabel.keyboardInput = true;
        _mainNode.m_inputLabel.onKeyDown.Add(InputNameEvent);
        _mainNode.m_inputLabel.onFocusOut.Add(InputFocusOut);
        NotificationCenter.Default.Register("UserHideLoginNotification", this, (msg) =>
        {
            ClosePopupWindow(true, false);
        });
        NotificationCenter.Default.Register("UserLoginSuccessfulNotification", this, (msg) =>
        {
            var userInfo = msg.UserInfo.toDictionary();
            if(userInfo != null)
            {
                var userGameData = userInfo.dictionaryValue("userGameData");
                if(userGameData != null)
                {
                    var user = userGameData.dictionaryValue("user");
                    if(user != null)
                    {
						int dataUserId = user.intValue("id");
						int storedUserId = UserDataHandler.Instance.GetUserId();
						// Reached only when userGameData.user exists; a payload id of 42 against a
						// stored id of 17 drops the database.
						if(dataUserId != storedUserId)
                        {
                            DatabaseManager.Instance.Drop();
						}
                    }
                }
            }
        });
    }

    private void InputNameEvent(EventContext context)
    {
        InputEvent inputEvent = context.inputEvent;
        var keycode = inputEvent.keyCode;
        switch (keycode)
        {
            case KeyCode.Return:                                            //回车键
                CheckUserId(_mainNode.m_inputLabel.text);
                break;
            default:
                break;
        }
        // Keeps the caret at the end of the text after every key.
        _mainNode.m_inputLabel.caretPosition = _mainNode.m_inputLabel.text.Length;
    }

    private void InputFocusOut()
    {
        CheckUserId(_mainNode.m_inputLabel.text);
    }

	/// <summary>
	/// 检查用户输入的名
	/// </summary>
	/// <param name="userName">玩家输入id</param>
	private void CheckUserId(string userName)
    {
        // Only Enter or focus-out updates _userId, so typing alone does not change what OK
        // submits.
        _userId = userName.Trim().toInt();
    }

    /// <summary>
    /// 确认按钮回调
    /// </summary>
    private void OkButtonEvent()
    {
        if (_userId == 0)
		{
			var window = new AlertWindow(null, Common.LocalizedStringForKey("请输入正确的用户id"), AlertWindowStatus.OnlyOkBtn, null, null);
			PopupDataHandler.Instance.ShowWindow(window);
			return;
		}
		UserDataHandler.Instance.UserCustomLogin(_userId);
    }
}
