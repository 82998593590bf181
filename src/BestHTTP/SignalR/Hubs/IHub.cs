using System;

using BestHTTP.SignalR.Messages;


namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Represents a remote Hub on the server.
    /// </summary>
    public interface IHub
    {
        /// <summary>
        /// Connection object that hub is belonged to.
        /// </summary>
        Connection Connection { get; set; }

        /// <summary>
        /// Called from the Connection, when a message has been sent, so the hub can cache sent message ids for later FaieldMessage handling.
        /// </summary>
        bool HasSentMessageId(UInt64 id);

        /// <summary>
        /// Called from the connection, when a hub method call is queued for sending.
        /// </summary>
        bool Call(ClientMessage msg);

        /// <summary>
        /// Called from the connection, when the hub needs to be closed. Corresponding event handlers should be removed and all internal resource must be freed.
        /// </summary>
        void Close();

        /// <summary>
        /// This message should be called by the Connection instance so the developer can attach this message to a Hub.
        /// </summary>
        void OnMethod(MethodCallMessage msg);

        /// <summary>
        /// This message should be called by the Connection instance so the developer can attach this message to a Hub.
        /// </summary>
        void OnMessage(IServerMessage msg);
    }

    /// <summary>
    /// Called after a hub method invocation by the server.
    /// </summary>
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);

    /// <summary>
    /// Called after a server-callback invocation by the client.
    /// </summary>
    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

    /// <summary>
    /// Called when a message sent failed either by the client translation or server hub invocation.
    /// </summary>
    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);

    /// <summary>
    /// Called when the server sent back the return value for a client-side hub call.
    /// </summary>
    public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);

    /// <summary>
    /// Called when the server sent back a progess notification.
    /// </summary>
    public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);
}
