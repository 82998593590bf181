/*
 * Offers Facebook and guest login and closes when user notifications arrive. OnInit shows a
 * Facebook binding reward count on the Facebook button, wires both buttons and registers this
 * window for three notifications. Pressing Facebook starts the login, disables both buttons and
 * hides the window; a LoginFailed notification calls ResetButtonStatus to undo that. Hide-login
 * and register-end notifications close the window.
 */
using Desc_Login;
using Desc_Base;

using FairyGUI;

using QuavoLin;
using QuavoLin.NotificationCenter;

public class LoginWindow : PopupWindow
{
    private UI_LoginRegisteredMain _mainNode;
    private LoginUISource _uiSource;
    private LoginButton _facebookButton;
    public LoginWindow() :base()
    {
        _uiSource = new LoginUISource();
        AddUISource(_uiSource);
		HadGaussianBlur = true;
		HadTopUI = false;
		PackageName = "Desc_Login";
        ResourceName = "LoginRegisteredMain";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as UI_LoginRegisteredMain;
        _facebookButton = _mainNode.m_registeredNode.m_facebookButton as LoginButton;
        int rewardId = UserDataHandler.Instance.GetBindFacebookRewardId("registrationFacebookReward");
        // A non-positive id means no reward; otherwise the count of the first entry in the reward
        // config's list is shown, so a count of 50 gives +50.
        if (rewardId > 0)
        {
            var rewardConfig = RewardDataHandler.Instance.GetRewardConfig(rewardId);
            var obtainRes = DictionaryConvert.listValue<string, object>(rewardConfig, "list", null);
            var dic = ListConvert.dictionaryValue<object>(obtainRes, 0);
            if (dic != null)
            {
				var faceCount = DictionaryConvert.intValue<string, object>(dic, "count", 0);
				_facebookButton.m_countLabel.text = string.Format("+{0}", faceCount);
			}
        }
        _facebookButton.onClick.Add(FacebookEvent);
        _mainNode.m_registeredNode.m_guestsButton.onClick.Add(GuestsEvent);
		NotificationCenter.Default.Register("LoginFailed", this, (msg) => FacebookLoginFailed(msg));
		NotificationCenter.Default.Register("UserHideLoginNotification", this, (msg) =>
		{
			ClosePopupWindow(true, false);
		});
		NotificationCenter.Default.Register("UserRegisterEndNotification", this, (msg) =>
		{
			ClosePopupWindow(true, false);
		});
	}

    private void WeiXinEvent()
    {
        WeiXinManager.Instance.WeiXinInit();
		_mainNode.m_registeredNode.m_facebookButton.touchable = false;
        _mainNode.m_registeredNode.m_guestsButton.touchable = false;
        visible = false;
	}

	private void FacebookEvent()
	{
		FacebookManager.Instance.Login();
		_mainNode.m_registeredNode.m_facebookButton.touchable = false;
		_mainNode.m_registeredNode.m_guestsButton.touchable = false;
		visible = false;
	}

	private void GuestsEvent()
	{
		UserDataHandler.Instance.UserRegister(null);
		// Guest login hides the window without disabling the buttons.
		visible = false;
	}

	/// <summary>
	/// Facebook登陆失败
	/// </summary>
	/// <param name="msg"></param>
	private void FacebookLoginFailed(NotificationMessage msg)
	{
		ResetButtonStatus();
	}

	/// <summary>
	/// Reverses FacebookEvent, making both buttons touchable again and the window visible.
	/// </summary>
	public void ResetButtonStatus()
	{
		_mainNode.m_registeredNode.m_facebookButton.touchable = true;
		_mainNode.m_registeredNode.m_guestsButton.touchable = true;
		visible = true;
	}
}
