/*
 * Marks a request as WebSocket traffic, so AddRequest queues it for the socket, and sends the user
 * id as a parameter.
 */
using System;

namespace MiviZo
{    
    public class WebSocketRequest : HTTPRequest
    {
        public WebSocketRequest(string module, string action, OnResponse callback = null)
        {
            this.Module = module;
            this.Action = action;
            if (callback != null)
            {
                this.OnResponse += callback;
            }
            // Called last, after Module, Action and the callback are set.
            this.OnInit();
        }

        protected override void OnInit()
        {
            base.OnInit();
            this.SetUserIdAsParam = true;
            _type = ProtocolType.WebSocket;
        }
        
    }
}
