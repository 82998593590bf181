using System.Collections.Generic;

namespace BestHTTP.SocketIO.JsonEncoders
{
    /// <summary>
    /// Json Encoder interface for Socket.IO.
    /// </summary>
    public interface IJsonEncoder
    {
        /// <summary>
        /// Decodes a json array string into a round-trip enabled .NET object.
        /// </summary>
        List<object> Decode(string json);

        /// <summary>
        /// Encodes a round-trip .NET value into a json array string.
        /// </summary>
        string Encode(List<object> obj);
    }
}
