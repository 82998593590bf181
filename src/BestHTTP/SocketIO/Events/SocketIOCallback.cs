namespace BestHTTP.SocketIO.Events
{
    /// <summary>
    /// Callback delegate for events.
    /// </summary>
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);

    /// <summary>
    /// Ack callback delegate.
    /// </summary>
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}
