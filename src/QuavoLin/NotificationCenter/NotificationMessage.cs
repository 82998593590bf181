/*
 * Carries a notification's text, the object that sent it, and optional extra data; the constructor
 * sets all three, and outside code cannot change them.
 */
namespace QuavoLin.NotificationCenter
{

    using System;

    public class NotificationMessage : EventArgs
    {
        public NotificationMessage(string message, object source, object userInfo)
        {
            this.Source = source;
            this.Message = message;
            this.UserInfo = userInfo;
        }
 
        public string Message { get; private set; }
        public object Source { get; private set; }
        public object UserInfo { get; private set; }
    }
}
