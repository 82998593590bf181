using System;
using System.Collections.Generic;

using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.JsonEncoders
{
    /// <summary>
    /// Represents a custom JSON library's interface.
    /// </summary>
    public interface IJsonEncoder
    {
        /// <summary>
        /// Encodes an object to a valid JSON string.
        /// </summary>
        string Encode(System.Object obj);

        /// <summary>
        /// Decodes a one level JSON string to a key-value pair collection.
        /// </summary>
        IDictionary<string, object> DecodeMessage(string json);
    }
}
