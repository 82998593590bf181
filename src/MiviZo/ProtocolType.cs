/*
 * Declares MiviZo's two protocol choices; HTTP = 0 is the default.
 */
namespace MiviZo
{
    public enum ProtocolType
    {
        HTTP = 0,
        WebSocket,
    }
}
