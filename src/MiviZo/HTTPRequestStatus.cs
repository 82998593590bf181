/*
 * Declares MiviZo's HTTP request states, from Start = 0 through Fail = 4.
 */
namespace MiviZo
{
    public enum HTTPRequestStatus
    {
        Start = 0,  //等待发送
        Sent,       //已发送
        Retry,      //等待重试
        Success,    //成功
        Fail,       //失败
    }
}
