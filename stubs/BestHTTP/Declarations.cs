// Stands in for the BestHTTP asset's SignalR, Socket.IO and WebSocket frame types that the
// project's own BestHTTP declaration files (delegates and interfaces) name; nothing else uses them.
namespace BestHTTP.SignalR
{
    public class Connection
    {
    }

    public enum MessageTypes
    {
    }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub
    {
    }
}

namespace BestHTTP.SignalR.Messages
{
    public struct ClientMessage
    {
    }

    public class MethodCallMessage
    {
    }

    public class ResultMessage
    {
    }

    public class FailureMessage
    {
    }

    public class ProgressMessage
    {
    }
}

namespace BestHTTP.SignalR.Transports
{
    public class TransportBase
    {
    }

    public enum TransportStates
    {
    }
}

namespace BestHTTP.SocketIO
{
    public class Socket
    {
    }

    public class Packet
    {
    }
}

namespace BestHTTP.WebSocket
{
    public class WebSocketResponse
    {
    }
}

namespace BestHTTP.WebSocket.Frames
{
    public class WebSocketFrame
    {
    }

    public class WebSocketFrameReader
    {
    }
}
