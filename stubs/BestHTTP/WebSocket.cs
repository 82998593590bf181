// Stands in for the BestHTTP asset's WebSocket client: connects, sends text and closes with .NET's
// ClientWebSocket; OnOpen, OnMessage, OnBinary, OnClosed, OnError and OnErrorDesc run on the main
// thread through HTTPManager's queue, reading the handlers at delivery time.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public sealed class WebSocket
    {
        private readonly Uri _uri;
        private readonly object _sendLock = new object();
        private ClientWebSocket _socket;
        private CancellationTokenSource _cts;
        private Task _sendChain = Task.CompletedTask;
        private int _ended;

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;
        public OnWebSocketErrorDescriptionDelegate OnErrorDesc;

        public WebSocket(Uri uri)
        {
            _uri = uri;
            // Its Timeout bounds the connection handshake; a failed handshake's status lands in
            // its Response.
            InternalRequest = new HTTPRequest(uri, HTTPMethods.Get, null);
        }

        public HTTPRequest InternalRequest { get; private set; }

        // When set before Open, a ping goes out every second while the socket is open.
        public bool StartPingThread { get; set; }

        public bool IsOpen
        {
            get { return _socket != null && _socket.State == WebSocketState.Open; }
        }

        public void Open()
        {
            if (_socket != null)
            {
                return;
            }
            HTTPUpdateDelegator.CheckInstance();
            _socket = new ClientWebSocket();
            // The ping interval is fixed at one second in this stub, while BestHTTP's WebSocket
            // reads it from its PingFrequency property, which is 1000 ms by default.
            _socket.Options.KeepAliveInterval = StartPingThread ? TimeSpan.FromSeconds(1) : TimeSpan.Zero;
            _socket.Options.CollectHttpResponseDetails = true;
            _cts = new CancellationTokenSource();
            ClientWebSocket socket = _socket;
            CancellationToken token = _cts.Token;
            Task.Run(async () =>
            {
                try
                {
                    await Run(socket, token);
                }
                finally
                {
                    socket.Dispose();
                }
            });
        }

        /// <summary>
        /// Only text can be sent in this stub, while BestHTTP's WebSocket also has Send overloads
        /// that take a byte array.
        /// </summary>
        public void Send(string message)
        {
            if (!IsOpen)
            {
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            Chain(socket => socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None));
        }

        // Sends the closing frame; OnClosed follows when the server answers it. Before the
        // connection is open, the attempt is dropped without callbacks.
        public void Close()
        {
            // This stub has only the parameterless Close, while BestHTTP's WebSocket also offers
            // Close(code, message) to send a chosen close code and reason.
            if (_socket == null)
            {
                return;
            }
            if (_socket.State == WebSocketState.Open)
            {
                Chain(socket => socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None));
            }
            else if (_socket.State == WebSocketState.None || _socket.State == WebSocketState.Connecting)
            {
                _cts.Cancel();
            }
        }

        // ClientWebSocket takes one send at a time, so sends and the close go out in order.
        private void Chain(Func<ClientWebSocket, Task> send)
        {
            ClientWebSocket socket = _socket;
            CancellationToken token = _cts.Token;
            lock (_sendLock)
            {
                _sendChain = _sendChain.ContinueWith(async previous =>
                {
                    try
                    {
                        await send(socket);
                    }
                    catch (Exception ex)
                    {
                        if (!token.IsCancellationRequested)
                        {
                            Fail(socket, ex);
                        }
                    }
                }).Unwrap();
            }
        }

        private async Task Run(ClientWebSocket socket, CancellationToken token)
        {
            try
            {
                using (var connect = CancellationTokenSource.CreateLinkedTokenSource(token))
                {
                    connect.CancelAfter(InternalRequest.Timeout);
                    await socket.ConnectAsync(_uri, connect.Token);
                }
            }
            catch (Exception ex)
            {
                if (!token.IsCancellationRequested)
                {
                    Fail(socket, ex);
                }
                return;
            }
            HTTPManager.Deliver(() =>
            {
                if (OnOpen != null)
                {
                    OnOpen(this);
                }
            });

            var buffer = new byte[8192];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (socket.State == WebSocketState.CloseReceived)
                        {
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        }
                        ushort code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty);
                        string reason = result.CloseStatusDescription;
                        End(() =>
                        {
                            if (OnClosed != null)
                            {
                                OnClosed(this, code, reason);
                            }
                        });
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }
                    byte[] data = message.ToArray();
                    message.SetLength(0);
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(data);
                        HTTPManager.Deliver(() =>
                        {
                            if (OnMessage != null)
                            {
                                OnMessage(this, text);
                            }
                        });
                    }
                    else
                    {
                        HTTPManager.Deliver(() =>
                        {
                            if (OnBinary != null)
                            {
                                OnBinary(this, data);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                if (!token.IsCancellationRequested)
                {
                    Fail(socket, ex);
                }
            }
        }

        private void Fail(ClientWebSocket socket, Exception ex)
        {
            int status = (int)socket.HttpStatusCode;
            End(() =>
            {
                if (status != 0)
                {
                    InternalRequest.Response = new HTTPResponse(status, ex.Message, null);
                }
                if (OnError != null)
                {
                    OnError(this, ex);
                }
                if (OnErrorDesc != null)
                {
                    OnErrorDesc(this, ex.Message);
                }
            });
        }

        // A connection ends once: closed or failed, whichever comes first.
        private void End(Action callback)
        {
            if (Interlocked.Exchange(ref _ended, 1) == 0)
            {
                HTTPManager.Deliver(callback);
            }
        }
    }
}
