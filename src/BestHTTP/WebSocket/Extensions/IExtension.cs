using BestHTTP;
using BestHTTP.WebSocket.Frames;

namespace BestHTTP.WebSocket.Extensions
{
    /// <summary>
    /// One instance handles both negotiation on the upgrade request and per-frame processing, so it
    /// must keep whatever ParseNegotiation agreed on for the later Encode and Decode calls.
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Called from the websocket implementation to add the negotiation headers to the upgrade request
        /// </summary>
        void AddNegotiation(HTTPRequest request);

        /// <summary>
        /// Called when the upgrade requests processed and we receive the response.
        /// </summary>
        bool ParseNegotiation(WebSocketResponse resp);

        /// <summary>
        /// Gathers the header flags (RSV3-1)
        /// </summary>
        byte GetFrameHeader(WebSocketFrame writer, byte inFlag);

        /// <summary>
        /// After FIN bit set, then this function called for encoding the data
        /// </summary>
        byte[] Encode(WebSocketFrame writer);

        /// <summary>
        /// On every fram received, this function called for translating the raw data to
        /// </summary>
        byte[] Decode(byte header, byte[] data);
    }
}
