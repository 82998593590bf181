namespace MiviZo
{
    /// <summary>
    /// What the error popup's button does: nothing, resend the request, or go back to the loading
    /// scene.
    /// </summary>
    public enum ErrorPopupType
    {
        None = 0,
        Confirm,    //确认
        Restart,    //重发
        Reload,     //重新登录
    }
}
