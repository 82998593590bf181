/// <summary>
/// Popup window subclass whose empty constructor adds nothing to the base PopupWindow setup.
/// </summary>
public class CommonRewardWindow : PopupWindow
{
    public CommonRewardWindow()
    {

    }
}
