using System;
using BestHTTP.WebSocket.Frames;

namespace BestHTTP.WebSocket
{
    /// <summary>
    /// The OnOpen event is called when the connection is successfully opened. It's the equivalent to WebSocket's OnOpen event.
    /// </summary>
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

    /// <summary>
    /// This event is called when BestHTTP receives a text message from the server. It's the equivalent to WebSocket's OnMessage event.
    /// </summary>
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    /// <summary>
    /// This event is called for each received fragment if a binary messages comes in fragmented frames. It's not called for the last fragment.
    /// </summary>
    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);

    /// <summary>
    /// This event is called when BestHTTP receives a binary message from the server.
    /// Keep in mind, that even in case of you've opted for processing fragmented frames one by one in the OnWebSocketIncompleteFrameDelegate event, this event will be called
    ///     for the last frame too with a complete byte array.
    /// </summary>
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

    /// <summary>
    /// The OnClosed event is called when the connection is successfully closed. It's the equivalent to WebSocket's OnClosed event.
    /// </summary>
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);

    /// <summary>
    /// This event is called when any exception occures in BestHTTP and does not handled by another exception handlers. It's the equivalent to WebSocket's OnError event.
    /// </summary>
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    /// <summary>
    /// This event is called when an unexpected non-error message received.
    /// </summary>
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);
}
