namespace MiviZo
{
    /// <summary>
    /// Handler of a request's reply; message carries the result code and the data.
    /// </summary>
    public delegate void OnResponse(HTTPRequest request, HTTPMessage message);
}
