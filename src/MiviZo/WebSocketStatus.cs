namespace MiviZo
{
    /// <summary>
    /// None, Open, Opened, CheckToken (or GetToken), Establish; Close after a close or an error.
    /// </summary>
    public enum WebSocketStatus
    {
        None = 0,
        Open,           //连接中
        Opened,         //已连接
        CheckToken,     //验证token
        GetToken,       //获取token
        Establish,      //已建立
        Close,          //已关闭
    }
}
