// Stands in for the BestHTTP asset's HTTPResponse: the status code, reason phrase and body of an
// answer received by HTTPRequest.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private string _dataAsText;

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public byte[] Data { get; private set; }

        public string DataAsText
        {
            get
            {
                if (_dataAsText == null && Data != null)
                {
                    _dataAsText = Encoding.UTF8.GetString(Data);
                }
                return _dataAsText;
            }
        }
    }
}
