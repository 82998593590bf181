namespace BestHTTP.SocketIO
{
    /// <summary>
    /// List of Engine.IO error messages.
    /// </summary>
    public enum SocketIOErrors
    {
        /// <summary>
        /// Values are fixed explicitly, so an error code received as a number maps to the same
        /// member even if the members are reordered.
        /// </summary>
        UnknownTransport = 0,
        UnknownSid = 1,
        BadHandshakeMethod = 2,
        BadRequest = 3,
        Internal = 4,
        User = 5,
        Custom = 6
    }
}
