// Stands in for the BestHTTP asset's HTTPRequest: a GET, or a POST of form fields (urlencoded) or
// of fields and binary data (multipart/form-data), sent with .NET's HttpClient; the finished
// callback runs on the main thread through HTTPManager's queue.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// Only Get and Post exist in this stub, unlike BestHTTP, whose HTTPMethods also has Head, Put,
    /// Delete, Patch, Merge and Options.
    /// </summary>
    public enum HTTPMethods
    {
        Get,
        Post
    }

    /// <summary>
    /// This stub lacks BestHTTP's Queued, Aborted and ConnectionTimedOut states. Send goes straight
    /// to Processing, and running out of the one Timeout, while connecting or while reading the
    /// body, ends as TimedOut.
    /// </summary>
    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        TimedOut
    }

    public sealed class HTTPRequest
    {
        private readonly Uri _uri;
        private readonly HTTPMethods _method;
        private readonly OnRequestFinishedDelegate _callback;
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, byte[]>> _binaryData = new List<KeyValuePair<string, byte[]>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            _uri = uri;
            _method = methodType;
            _callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
        }

        public object Tag { get; set; }

        public TimeSpan Timeout { get; set; }

        public HTTPRequestStates State { get; private set; }

        public HTTPResponse Response { get; internal set; }

        public Exception Exception { get; private set; }

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] content)
        {
            _binaryData.Add(new KeyValuePair<string, byte[]>(fieldName, content));
        }

        public HTTPRequest Send()
        {
            HTTPUpdateDelegator.CheckInstance();
            State = HTTPRequestStates.Processing;
            Task.Run(Run);
            return this;
        }

        private async Task Run()
        {
            using (var cts = new CancellationTokenSource(Timeout))
            {
                try
                {
                    using (var message = new HttpRequestMessage(_method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, _uri))
                    {
                        if (_method == HTTPMethods.Post)
                        {
                            message.Content = BuildContent();
                        }
                        using (HttpResponseMessage reply = await HTTPManager.Client.SendAsync(message, cts.Token))
                        {
                            byte[] data = await reply.Content.ReadAsByteArrayAsync(cts.Token);
                            Finish(HTTPRequestStates.Finished, new HTTPResponse((int)reply.StatusCode, reply.ReasonPhrase, data), null);
                        }
                    }
                }
                catch (OperationCanceledException) when (cts.IsCancellationRequested)
                {
                    Finish(HTTPRequestStates.TimedOut, null, new TimeoutException("No answer from " + _uri + " within " + Timeout));
                }
                catch (Exception ex)
                {
                    Finish(HTTPRequestStates.Error, null, ex);
                }
            }
        }

        private HttpContent BuildContent()
        {
            if (_binaryData.Count == 0)
            {
                return new FormUrlEncodedContent(_fields);
            }
            var content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in _fields)
            {
                content.Add(new StringContent(field.Value ?? string.Empty), field.Key);
            }
            foreach (KeyValuePair<string, byte[]> binary in _binaryData)
            {
                content.Add(new ByteArrayContent(binary.Value), binary.Key, binary.Key);
            }
            return content;
        }

        private void Finish(HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            HTTPManager.Deliver(() =>
            {
                State = state;
                Response = response;
                Exception = exception;
                if (_callback != null)
                {
                    _callback(this, response);
                }
            });
        }
    }
}
