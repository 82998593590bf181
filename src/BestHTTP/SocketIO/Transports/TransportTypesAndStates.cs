
using BestHTTP.SocketIO.Events;

namespace BestHTTP.SocketIO.Transports
{
    /// <summary>
    /// Possible transports that Client and Socket.IO Server can use.
    /// </summary>
    public enum TransportTypes
    {
        /// <summary>
        /// Polling is member 0, so it is what an unset TransportTypes field holds.
        /// </summary>
        Polling,
        WebSocket
    }

    /// <summary>
    /// Transport layer's states.
    /// </summary>
    public enum TransportStates
    {
        /// <summary>
        /// States take implicit values in declaration order, from Connecting as 0 to Paused as 4;
        /// inserting a member renumbers every later one.
        /// </summary>
        Connecting,
        Opening,
        Open,
        Closed,
        Paused
    }
}
