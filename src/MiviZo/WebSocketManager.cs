/*
 * Runs one game connection that sends requests both as HTTP POSTs and over a WebSocket. The socket
 * moves through a status machine: WebSocketOpen moves None or Close to Open, the open event moves
 * it to Opened, a token check moves it to CheckToken, and a good check reply moves it to
 * Establish, with GetToken used while a new token is fetched over HTTP. AddRequest puts each
 * request into one of two pending dictionaries keyed by Md5key, and each response, including
 * locally built timeout replies, is matched back by that key and removed before the request's
 * success or error callback runs. Socket requests that cannot go out yet stay queued and are sent
 * when the connection reaches Establish. Closes, errors, failed heartbeats and server reconnect
 * flags all lead into one delayed reconnect. A counter of requests showing the activity indicator
 * decides when the loading notification is posted.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using BestHTTP.WebSocket;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using QuavoLin.NotificationCenter;

namespace MiviZo
{
    public class WebSocketManager : SingletonData<WebSocketManager>
    {
        /// <summary>
        /// Module and action names used by the token check, the heartbeat and replies to pushed
        /// messages; before Establish, CanSend lets only the check-token and responseMessage
        /// modules through.
        /// </summary>
        public static readonly string WebSocketModuleCheckToken = "checkToken";
        public static readonly string WebSocketModuleHeartBeat = "heartBeat";
        public static readonly string WebSocketModuleResponseMessage = "responseMessage";
        public static readonly string WebSocketActionAccess = "access";

        /// <summary>
        /// Seconds between WebSocketCheckTimeOut runs; that timer repeats from Opened until
        /// WebSocketClose removes it.
        /// </summary>
        private float _webSocketCheckTimeOutInterval = 1.0f;

        // WebSocket 重连时间
        private float _webSocketReconnectTime = 1.0f;

        // HeatBeat send interval
        private float _webSocketHeratBeatTime = 15.0f;
        /// <summary>
        /// A heartbeat fails locally after 12 seconds, before the next beat at 15 seconds is due.
        /// </summary>
        private float _webSocketHeratBeatTimeOut = 12.0f;
        /// <summary>
        /// Applied in WebSocketOpen as the timeout of the socket's underlying connect request.
        /// </summary>
        private float _webSocketSendMessageTimeOut = 15.0f;

        /// <summary>
        /// Open attempts allowed on the scene with build index 1 before WebSocketOpen gives up and
        /// shows the re-login alert.
        /// </summary>
        private int _connectCount = 2;

        private WebSocket _webSocket = null;
        /// <summary>
        /// Current connection stage; most transitions check it first and return when it does not
        /// match, so late or repeated callbacks have no effect.
        /// </summary>
        private WebSocketStatus _status;
        /// <summary>
        /// Token sent by the check; every check-token reply sets it to null, so a later connection
        /// needs a new one from CheckToken or the getSocketToken HTTP call.
        /// </summary>
        private string _socketToken;
        /// <summary>
        /// A single check-token request object reused for every check, with no error popup, no
        /// indicator and one retry.
        /// </summary>
        private WebSocketRequest _checkTokenRequest;

        // http activity indicator counter;
        private int _showActivityIndicatorCount;
        /// <summary>
        /// Last visibility posted through the HttpLoading notification, kept so a post happens only
        /// when it changes.
        /// </summary>
        private bool _showActivityIndicator;

        /// <summary>
        /// Pending requests keyed by Md5key; while one is pending, another request with the same
        /// key is dropped.
        /// </summary>
        private Dictionary<string, HTTPRequest> _httpRequestQueue;
        private Dictionary<string, WebSocketRequest> _requestQueue;

        /// <summary>
        /// Open attempts since the last Establish or Clean.
        /// </summary>
        private int _currentConnectCount;
        /// <summary>
        /// True while a delayed reconnect is scheduled, so further failures do not add more timers;
        /// WebSocketOpen clears it.
        /// </summary>
        private bool _reconnect;
        /// <summary>
        /// Set by LoginOpen for a single opening: with it set and no token, WebSocketOpened waits
        /// for CheckToken instead of fetching a token.
        /// </summary>
        private bool _isLogin;

        public WebSocketManager()
        {
        }

        /// <summary>
        /// Finalizer: closes any live socket and removes the three timer callbacks that point at
        /// this instance.
        /// </summary>
        ~WebSocketManager()
        {
            if (_webSocket != null)
            {
                _webSocket.Close();
            }

            Timers.inst.Remove(WebSocketReconnect);
            Timers.inst.Remove(WebSocketCheckTimeOut);
            Timers.inst.Remove(WebSocketHeartBeat);
        }

        // 初始化
        protected override void OnInit()
        {
            HTTPManager.UseAlternateSSLDefaultValue = false;
            HTTPManager.MaxConnectionPerServer = 10;
            _webSocket = null;
            _status = WebSocketStatus.None;
            // Built once here; WebSocketCheckToken only sets the current token on it and starts it
            // again.
            _checkTokenRequest = new WebSocketRequest(WebSocketModuleCheckToken, WebSocketActionAccess,
                OnWebSocketCheckToken);
            _checkTokenRequest.PopupType = ErrorPopupType.None;
            _checkTokenRequest.IndicatorType = ActivityIndicatorType.None;
            _checkTokenRequest.RetryCount = 1;
            _httpRequestQueue = new Dictionary<string, HTTPRequest>();
            _requestQueue = new Dictionary<string, WebSocketRequest>();
        }

        /// <summary>
        /// Opens for the login flow, where the token is expected to arrive later through
        /// CheckToken.
        /// </summary>
        public void LoginOpen()
        {
            _isLogin = true;
            WebSocketOpen();
        }

        /// <summary>
        /// If the socket is not yet Opened, the stored token is used when WebSocketOpened runs;
        /// otherwise the check starts now.
        /// </summary>
        public void CheckToken(string socketToken)
        {
            _socketToken = socketToken;
            if (_status != WebSocketStatus.Opened)
                return;

            WebSocketCheckToken();
        }

        /// <summary>
        /// Sends one heartbeat now; it does nothing unless the connection is established.
        /// </summary>
        public void HeartBeat()
        {
            WebSocketHeartBeat(null);
        }

        /// <summary>
        /// Drops pending requests of both kinds without calling their callbacks here, hides the
        /// indicator by setting the count to 0, and closes the socket.
        /// </summary>
        public void Clean()
        {
            _currentConnectCount = 0;
            _socketToken = null;
            _requestQueue.Clear();
            _httpRequestQueue.Clear();
            SetActivityIndicatorCount(0);
            WebSocketClose();
        }

        /// <summary>
        /// A request can go only in Start or Retry status; during CheckToken only check-token and
        /// responseMessage traffic goes out, in Establish everything does, and in any other stage
        /// nothing does, so those requests wait in the queue for WebSocketEstablish.
        /// </summary>
        internal bool CanSend(WebSocketRequest request)
        {
            if (request.Status != HTTPRequestStatus.Start && request.Status != HTTPRequestStatus.Retry)
                return false;

            if (_status == WebSocketStatus.CheckToken)
            {
                if (request.Module.Equals(WebSocketModuleCheckToken) ||
                    request.Module.Equals(WebSocketModuleResponseMessage))
                    return true;
                else
                    return false;
            }
            else
            {
                if (_status == WebSocketStatus.Establish)
                    return true;
            }

            return false;
        }

        internal float GetCurrentTime()
        {
            // Unscaled time, so timeouts keep counting when the game's time scale is changed or
            // set to zero.
            return Time.unscaledTime;
        }

        internal void SetActivityIndicatorCount(int count)
        {
            // Example: a count going from 0 to 1 posts show, 1 to 2 posts nothing, and a return to
            // 0 posts hide.
            if (_showActivityIndicatorCount == count)
                return;
            _showActivityIndicatorCount = count;
            SetShowActivityIndicator(_showActivityIndicatorCount > 0);
        }

        internal void SetShowActivityIndicator(bool show)
        {
            if (_showActivityIndicator == show)
                return;
            _showActivityIndicator = show;
            if (_showActivityIndicator)
                NotificationCenter.Default.Post(NotificationConfig.HttpLoading, null, true);
            else
                NotificationCenter.Default.Post(NotificationConfig.HttpLoading, null, false);
        }

//  - WebSocket Operation ---------------------------

        #region WebSocket Operation

        private void WebSocketOpen()
        {
            // Only a new or closed connection is opened; any other stage means an attempt is
            // already under way.
            if (_status != WebSocketStatus.None && _status != WebSocketStatus.Close)
                return;

            // With _connectCount at 2, the third attempt on this scene without an Establish in
            // between shows the re-login alert instead.
            if (SceneManager.GetActiveScene().buildIndex == 1 && _currentConnectCount >= _connectCount)
            {
                WebSocketConnectFail();
                return;
            }

            _webSocket = new WebSocket(new Uri(CommonConfig.WebSocketUrl));
            _webSocket.InternalRequest.Timeout = TimeSpan.FromSeconds(_webSocketSendMessageTimeOut);
            // The library's own ping thread is off; the heartbeat timer checks whether the link is
            // alive.
            _webSocket.StartPingThread = false;
            _webSocket.OnOpen += OnWebSocketOpen;
            _webSocket.OnMessage += OnWebSocketMessage;
            _webSocket.OnBinary += OnWebSocketBinary;
            _webSocket.OnClosed += OnWebSocketClosed;
            _webSocket.OnError += OnWebSocketError;
            _webSocket.OnErrorDesc += OnWebSocketErrorDesc;
            _webSocket.Open();
            // WebSocketOpened acts on the open event only when it finds status Open.
            _status = WebSocketStatus.Open;
            // Clearing the flag lets the next failure schedule a new reconnect.
            _reconnect = false;
            _currentConnectCount++;
            Common.Log("WebSocket Start");
        }

        private void WebSocketDelayReconnect()
        {
            // A reconnect is already pending, so closes, errors and failed replies arriving
            // meanwhile all fold into it.
            if (_reconnect)
                return;

            Debug.LogWarning("WebSocket Delay Reconnect");
            Timers.inst.Remove(WebSocketReconnect);
            // Repeat count 1 makes this a single run: after one second WebSocketReconnect closes
            // and reopens.
            Timers.inst.Add(_webSocketReconnectTime, 1, WebSocketReconnect);
            _reconnect = true;
        }

        private void WebSocketReconnect(System.Object param)
        {
            // Closing first sets status Close, which WebSocketOpen needs before it opens.
            WebSocketClose();
            WebSocketOpen();
        }

        private void WebSocketOpened()
        {
            if (_status != WebSocketStatus.Open)
                return;

            // Repeat count 0 keeps the timeout check running every second until WebSocketClose
            // removes it.
            Timers.inst.Add(_webSocketCheckTimeOutInterval, 0, WebSocketCheckTimeOut);
            _status = WebSocketStatus.Opened;
            NotificationCenter.Default.Post(WebSocketNotification.WebSocketOpenedNotification);

            // A known token is checked at once; without one a token is fetched over HTTP, except
            // on the login opening, where the caller gives it through CheckToken.
            if (!String.IsNullOrEmpty(_socketToken))
            {
                WebSocketCheckToken();
            }
            else
            {
                if (!_isLogin)
                {
                    WebSocketGetToken();
                }
            }

            // The login mark covers this opening only, so later reconnects fetch their own token.
            _isLogin = false;
        }

        private void WebSocketClose()
        {
            // Nothing to do when the socket was never opened or is already closed.
            if (_status == WebSocketStatus.None)
                return;
            if (_status == WebSocketStatus.Close)
                return;

            if (_webSocket != null)
            {
                _webSocket.Close();
                // Handlers are removed after Close so events the discarded socket raises later do
                // not reach this manager or start another reconnect.
                _webSocket.OnOpen -= OnWebSocketOpen;
                _webSocket.OnMessage -= OnWebSocketMessage;
                _webSocket.OnBinary -= OnWebSocketBinary;
                _webSocket.OnClosed -= OnWebSocketClosed;
                _webSocket.OnError -= OnWebSocketError;
                _webSocket.OnErrorDesc -= OnWebSocketErrorDesc;
                _webSocket = null;
            }

            // The heartbeat and timeout timers belong to one connection and are added again on the
            // next Opened and Establish.
            Timers.inst.Remove(WebSocketHeartBeat);
            Timers.inst.Remove(WebSocketCheckTimeOut);
            _status = WebSocketStatus.Close;
            Debug.Log("WebSocket Closed");
        }

        private void WebSocketEstablish()
        {
            if (_status != WebSocketStatus.CheckToken)
                return;

            // Heartbeat repeats every 15 seconds while established.
            Timers.inst.Add(_webSocketHeratBeatTime, 0, WebSocketHeartBeat);
            Debug.Log("WebSocket Establish!");
            // A good connection resets the attempt count, so the give-up limit counts only
            // failures in a row.
            _currentConnectCount = 0;
            _status = WebSocketStatus.Establish;
            // SendSocketMessage may remove entries from _requestQueue during this loop, which is
            // why it runs over copy() and not the dictionary itself.
            foreach (KeyValuePair<string, WebSocketRequest> keyValuePair in _requestQueue.copy())
            {
                WebSocketRequest request = keyValuePair.Value;
                SendSocketMessage(request);
            }

            NotificationCenter.Default.Post(WebSocketNotification.WebSocketEstablishNotification);
        }

        private void WebSocketCheckToken()
        {
            if (_status != WebSocketStatus.Opened)
                return;

            Common.Log("WebSocket CheckToken!");

            // Status changes before the send so CanSend lets the check-token request through.
            _status = WebSocketStatus.CheckToken;
            _checkTokenRequest.SetParams("socketToken", _socketToken);
            _checkTokenRequest.RequestStart();
        }

        private void WebSocketGetToken()
        {
            // No token is fetched before the user has finished logging in.
            if (!DataHandler<UserDataHandler, Dictionary<string, System.Object>>.Instance.FinishLogin)
                return;

            // A token is fetched either right after opening or after the check rejected the old
            // token.
            if (_status != WebSocketStatus.Opened && _status != WebSocketStatus.CheckToken)
                return;

            // While in GetToken, server messages asking for a reconnect are ignored, since the
            // handler reconnects itself.
            _status = WebSocketStatus.GetToken;
            Common.Log("WebSocket GetToken!");

            HTTPRequest request = new HTTPRequest("user", "getSocketToken", GetSocketTokenHandler);
            request.IndicatorType = ActivityIndicatorType.None;
            request.SetUserIdAsParam = true;
            request.PopupType = ErrorPopupType.None;
            request.RequestStart();
        }

        /// <summary>
        /// On success the new token is stored and offline rewards are queued as a popup; on any
        /// result the connection is rebuilt after the reconnect delay, and WebSocketOpened then
        /// checks the stored token.
        /// </summary>
        private void GetSocketTokenHandler(HTTPRequest request, HTTPMessage response)
        {
            if (response.ErrorCode == ServerErrorCode.NoError)
            {
                var data = response.Data.toDictionary();
                _socketToken = data.stringValue("socketToken");

                var offlineData = data.dictionaryValue("offlineReward");
                // Offline rewards are recorded and a popup option added only when the reply holds
                // a non-empty offlineReward dictionary.
                if (offlineData != null && offlineData.Count > 0)
                {
                    DataHandler<UserDataHandler, Dictionary<string, System.Object>>.Instance.OfflineReward =
                        offlineData;
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(
                        PopupNodeOption.PopupNodeOptionOfflineReward);
                    NotificationCenter.Default.Post("OptionUpdate");
                }

                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.SettleAttackedRewardMessage(data);
            }

            // Also reached on failure, so a failed fetch is retried through a new connection that
            // counts toward the attempt limit.
            WebSocketDelayReconnect();
        }

        // 检查网络连接情况
        private void WebSocketHeartBeat(System.Object param)
        {
            // Beats go out only while established.
            if (_status != WebSocketStatus.Establish)
                return;

            WebSocketRequest request = new WebSocketRequest(WebSocketModuleHeartBeat, WebSocketActionAccess,
                OnWebSocketHeartBeat);
            request.PopupType = ErrorPopupType.None;
            request.IndicatorType = ActivityIndicatorType.None;
            // No retries and a 12-second timeout; a lost or failed beat makes OnWebSocketHeartBeat
            // schedule a reconnect.
            request.RetryCount = 0;
            request.TimeOut = _webSocketHeratBeatTimeOut;
            request.RequestStart();
            Common.Log("WebSocket HeartBeat!");
        }

        /// <summary>
        /// Acknowledges a pushed message that carried an answer value by sending it back under the
        /// responseMessage module.
        /// </summary>
        private void WebSocketAnswer(string answer)
        {
            if (String.IsNullOrEmpty(answer))
                return;
            Common.Log("WebSocket Answer:" + answer);
            WebSocketRequest request = new WebSocketRequest(WebSocketModuleResponseMessage, WebSocketActionAccess, null);
            request.SetParams("answer", answer);
            // Not awaited: SendSocketMessage drops it from the queue as soon as it is sent, and if
            // it cannot be sent yet it stays queued until Establish.
            request.WaitResponse = false;
            request.RequestStart();
        }

        private void WebSocketDispatchMessage(WebSocketMessage wsMsg)
        {
            // Server errors on pushes are not passed on to the message handler; only
            // RESET_USER_SOCKET_CONNECTION has an effect, forcing the user offline.
            if (wsMsg.ErrorCode != ServerErrorCode.NoError)
            {
                Debug.LogWarning("WebSocket receive errMsg from server push");
                if (wsMsg.ErrorCode == ServerErrorCode.RESET_USER_SOCKET_CONNECTION)
                {
                    WebSocketForceOffline();
                }

                return;
            }

            DataHandler<MessageDataHandler, Dictionary<string, System.Object>>.Instance.ReceiveMessage(wsMsg);
        }

        private void WebSocketConnectFail()
        {
            WebSocketHandleError(Common.LocalizedStringForKey("超过重试次数，重新登录"));
        }

        private void WebSocketForceOffline()
        {
            WebSocketHandleError(Common.LocalizedStringForKey("该账号在其他设备上登录，你已经断开连接，点击确认重新登录"));
        }

        private void WebSocketHandleError(string content)
        {
            // Clears pending requests, the token and the socket before showing a one-button alert
            // whose confirm action reloads the loading scene.
            Clean();
            AlertWindow window = new AlertWindow(String.Empty, content, AlertWindowStatus.OnlyOkBtn, () =>
            {
                DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ReloadLoadingScene();
            });
            window.CheckPopup = false;
            DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(window);
            window.ConfirmButton.title = Common.LocalizedStringForKey("OkTitle");
        }

        // HTTP Request time out
        private void WebSocketCheckTimeOut(System.Object param)
        {
            // Runs every second while the connection is up.
            float currentTime = GetCurrentTime();
            foreach (KeyValuePair<string, WebSocketRequest> keyValuePair in _requestQueue.copy())
            {
                WebSocketRequest request = keyValuePair.Value;
                // Only requests already sent can time out; queued ones wait with no limit.
                if (request.Status != HTTPRequestStatus.Sent)
                    continue;
                // Delay-type indicators appear once a request has been waiting for its
                // IndicatorDelay.
                if (!request.ShowActivityIndicator && currentTime >= request.SendTime + request.IndicatorDelay)
                {
                    DelayShowActivityIndicator(request);
                }

                // Example: a heartbeat sent at 100.0 with TimeOut 12 fails on the first check at
                // or after 112.0 with REQUEST_OVERTIME.
                if (currentTime >= request.SendTime + request.TimeOut)
                {
                    // The reply is built in the server's own shape, with the inner message as a
                    // JSON string, so it takes the same path as a real response and removes the
                    // request.
                    Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
                    data["requestDataMd5"] = keyValuePair.Key;
                    Dictionary<string, System.Object> message = new Dictionary<string, System.Object>();
                    message["ret"] = ServerErrorCode.REQUEST_OVERTIME.toInt();
                    message["errMsg"] = "[" + request.Module + "." + request.Action + "]:Request Over Time";
                    data["message"] = JsonParse.SerializeObject(message);
                    ReceiveSocketMessage(data);
                }
            }
        }

        #endregion WebSocket Operation

//  - WebSocket Actions ---------------------------

        #region WebSocket Actions

        private void OnWebSocketOpen(WebSocket webSocket)
        {
            Debug.Log("WebSocket Opened!");
            WebSocketOpened();
        }

        private void OnWebSocketMessage(WebSocket webSocket, string message)
        {
            Debug.Log("Text received from server:" + message);
            // Parses the text frame, updates server time, then either dispatches a push (no
            // requestDataMd5) or completes the matching pending request.
            var data = JsonParse.DeserializeObject<Dictionary<string, System.Object>>(message);
            if (data == null)
            {
                Debug.LogWarning("Not valid json message:" + message);
                return;
            }

            // update server time
            int time = data.intValue("time");
            // A missing or zero time leaves the clock as it is.
            if (time > 0)
            {
                NTPManger.Instance.ServerTime = time;
                NTPManger.Instance.CheckTime();
            }

            string requestDataMd5 = data.stringValue("requestDataMd5");
            if (String.IsNullOrEmpty(requestDataMd5)) // 非请求的信息(可能为推送信息)
            {
                Debug.Log("Websocket message received from server: " + message);
                WebSocketMessage wsMsg = new WebSocketMessage(data);
                WebSocketDispatchMessage(wsMsg);
                // A reply is sent only when the push carries a non-empty answer.
                string answer = data.stringValue("answer");
                WebSocketAnswer(answer);
            }
            else
            {
                ReceiveSocketMessage(data);
            }

            Dictionary<string, System.Object> msgDict = data.dictionaryValue("message");
            // Any message can ask for a reconnect; the request is followed except while a token
            // fetch is running, whose handler reconnects anyway.
            bool reconnect = msgDict.boolValue("reconnect");
            if (_status != WebSocketStatus.GetToken && reconnect)
            {
                WebSocketDelayReconnect();
            }
        }

        private void OnWebSocketBinary(WebSocket webSocket, byte[] message)
        {
            Common.Log("Binary Message received from server. Length: " + message.Length);
        }

        private void OnWebSocketClosed(WebSocket webSocket, UInt16 code, string message)
        {
            Debug.Log("WebSocket OnWebSocketClosed!");
            // Any close this socket reports schedules a reconnect.
            WebSocketDelayReconnect();
        }

        private void OnWebSocketError(WebSocket ws, Exception ex)
        {
            string errorMsg = string.Empty;
            // Server status and message are filled in only when the library produced a response.
            if (ws.InternalRequest.Response != null)
                errorMsg = string.Format("Status Code from Server: {0} and Message: {1}",
                    ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message);

            Debug.LogWarning("An error occured: " + (ex != null ? ex.Message : ("Unknown: " + errorMsg)));
            WebSocketDelayReconnect();
        }

        private void OnWebSocketErrorDesc(WebSocket ws, string error)
        {
            Debug.LogWarning("OnErrorDesc: " + error);
        }

        private void OnWebSocketCheckToken(HTTPRequest request, HTTPMessage response)
        {
            // The token is single-use: every reply clears it, whatever the result.
            _socketToken = null;
            if (response.ErrorCode == ServerErrorCode.NoError)
            {
                WebSocketEstablish();
            }
            else
            {
                // A rejected token is replaced over HTTP; other failures just reconnect and try
                // again.
                if (response.ErrorCode == ServerErrorCode.SOCKET_TOKEN_WORNG)
                {
                    WebSocketGetToken();
                }
                else
                {
                    WebSocketDelayReconnect();
                }
            }
        }

        private void OnWebSocketHeartBeat(HTTPRequest request, HTTPMessage response)
        {
            // Any heartbeat error, including the local timeout, leads to a reconnect.
            if (response.ErrorCode != ServerErrorCode.NoError)
            {
                WebSocketDelayReconnect();
            }
        }

        #endregion WebSocket Actions

//  - HTTP Operation ---------------------------
        private void OnHTTPRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
        {
            ReceiveHTTPMessage(request, response);
        }

//  - Request Queue ---------------------------
        internal void AddRequest(HTTPRequest request)
        {
            // Routes by protocol type; a type other than HTTP or WebSocket is ignored.
            if (request.Type == ProtocolType.HTTP)
            {
                AddHTTPRequest(request);
            }
            else if (request.Type == ProtocolType.WebSocket)
            {
                AddWebSocketRequest(request as WebSocketRequest);
            }
        }

        // HTTP Operation
        private void AddHTTPRequest(HTTPRequest request)
        {
            HTTPRequest _temp;
            if (_httpRequestQueue.TryGetValue(request.Md5key, out _temp))
            {
                // The duplicate is dropped and its callback is never invoked.
                Debug.LogWarningFormat("Repeat request md5:{0} mod:{1}, act:{2}, cancel send!", request.Md5key,
                    request.Module, request.Action);
                return;
            }

            _httpRequestQueue[request.Md5key] = request;
            // Always-type indicators show as soon as the request is queued.
            ShowActivityIndicator(request);
            SendHTTPMessage(request);
        }

        private void ShowActivityIndicator(HTTPRequest request)
        {
            // Requests that do not wait for a reply never touch the indicator, and each request
            // adds to the count at most once.
            if (!request.WaitResponse)
                return;
            if (request.ShowActivityIndicator)
                return;
            if (request.IndicatorType == ActivityIndicatorType.Always)
            {
                SetActivityIndicatorCount(_showActivityIndicatorCount + 1);
                request.ShowActivityIndicator = true;
            }
        }

        private void DelayShowActivityIndicator(HTTPRequest request)
        {
            if (!request.WaitResponse)
                return;
            if (request.ShowActivityIndicator)
                return;
            if (request.IndicatorType == ActivityIndicatorType.Delay)
            {
                SetActivityIndicatorCount(_showActivityIndicatorCount + 1);
                request.ShowActivityIndicator = true;
            }
        }

        private void HideActivityIndicator(HTTPRequest request)
        {
            // Only requests that raised the counter lower it, which keeps the count balanced.
            if (!request.ShowActivityIndicator)
                return;
            SetActivityIndicatorCount(_showActivityIndicatorCount - 1);
            request.ShowActivityIndicator = false;
        }

        private void SendHTTPMessage(HTTPRequest request)
        {
            if (request.Status != HTTPRequestStatus.Start && request.Status != HTTPRequestStatus.Retry)
            {
                Debug.Log(String.Format("Can not send message, module:{0}, action:{1}, request.status:{2}",
                    request.Module, request.Action, request.Status));
                return;
            }

            // Each request is a POST to the server URL; the Md5key stored in Tag is how
            // ReceiveHTTPMessage finds the request again.
            BestHTTP.HTTPRequest httpRequest = new BestHTTP.HTTPRequest(new Uri(CommonConfig.ServerUrl),
                BestHTTP.HTTPMethods.Post, OnHTTPRequestFinished);
            httpRequest.Tag = request.Md5key;
            httpRequest.Timeout = TimeSpan.FromSeconds(request.TimeOut);
            foreach (KeyValuePair<string, System.Object> keyValuePair in request.Params)
            {
                // Byte arrays go as binary parts and everything else as text through ToString.
                if (keyValuePair.Value is byte[])
                {
                    httpRequest.AddBinaryData(keyValuePair.Key, keyValuePair.Value as byte[]);
                }
                else
                {
                    httpRequest.AddField(keyValuePair.Key, keyValuePair.Value.ToString());
                    Debug.Log("HTTPRequest : keyValuePair.Key : " + keyValuePair.Key + " = " + keyValuePair.Value);
                }
            }

            httpRequest.Send();
            request.SendTime = GetCurrentTime();
            request.Status = HTTPRequestStatus.Sent;
            // Fire-and-forget requests leave the queue at once, so any reply for them is logged
            // and skipped.
            if (!request.WaitResponse)
            {
                _httpRequestQueue.Remove(request.Md5key);
            }
        }

        private void ReceiveHTTPMessage(BestHTTP.HTTPRequest originRequest, BestHTTP.HTTPResponse response)
        {
            // Turns the library response into an HTTPMessage and completes the queued request,
            // mapping failures to server-style error codes.
            string requestDataMd5 = originRequest.Tag.toString();
            if (String.IsNullOrEmpty(requestDataMd5))
                return;

            HTTPRequest request;
            if (!_httpRequestQueue.TryGetValue(requestDataMd5, out request))
            {
                Debug.LogFormat("Can't find original http request by md5:{0}, skipped", requestDataMd5);
                return;
            }

            _httpRequestQueue.Remove(requestDataMd5);
            HideActivityIndicator(request);

            Dictionary<string, System.Object> originData = new Dictionary<string, object>();

            // Only a finished request with status 200 has its body parsed; a body that is not JSON
            // becomes MESSAGE_DECODE_FAIL.
            if (originRequest.State == HTTPRequestStates.Finished && response.StatusCode == 200)
            {
                string message = response.DataAsText;
                Debug.Log("Text received from server:" + message);
                var data = JsonParse.DeserializeObject<Dictionary<string, System.Object>>(message);
                if (data == null)
                {
                    originData["ret"] = ServerErrorCode.MESSAGE_DECODE_FAIL.toInt();
                    Debug.LogWarning("Not valid json message:" + message);
                }
                else
                {
                    originData = data;
                }
            }

            if (response != null && response.StatusCode == 500)
            {
                Debug.LogWarningFormat("ReceiveHTTPMessage StatusCode:{0} Error:{1}", response.StatusCode,
                    response.Message ?? string.Empty);
            }

            if (originRequest.Exception != null && originRequest.Exception.Message != null)
            {
                Debug.LogWarning("ReceiveHTTPMessage Request Error:" + originRequest.Exception.Message);
            }

            // Empty data means no usable body, reported as REQUEST_OVERTIME; for example, a 500
            // reply is logged above and then reaches the callback as an overtime error.
            if (originData.Count == 0)
            {
                originData["ret"] = ServerErrorCode.REQUEST_OVERTIME.toInt();
                originData["errMsg"] = "[" + request.Module + "." + request.Action + "]:Request Over Time";
            }

            HTTPMessage message1 = new HTTPMessage(originData);
            message1.Module = request.Module;
            message1.Action = request.Action;
            Debug.LogFormat("http response received from server:module:{0}, action:{1}, message:{2}", message1.Module,
                message1.Action, JsonParse.SerializeObject(message1.Data));
            // The error code taken from the data decides which callback runs.
            if (message1.ErrorCode != ServerErrorCode.NoError)
            {
                Debug.LogWarning(String.Format("ret:{0}, Error:{1}", message1.ErrorCode, message1.ErrorMsg));
                request.RequestError(message1);
            }
            else
            {
                request.RequestSuccess(message1);
            }
        }

        private void AddWebSocketRequest(WebSocketRequest request)
        {
            WebSocketRequest _temp;
            // The duplicate is dropped and its callback is never invoked.
            if (_requestQueue.TryGetValue(request.Md5key, out _temp))
            {
                Debug.LogWarningFormat("Repeat request md5:{0} mod:{1}, act:{2}, cancel send!", request.Md5key,
                    request.Module, request.Action);
                return;
            }

            _requestQueue[request.Md5key] = request;
            ShowActivityIndicator(request);
            SendSocketMessage(request);
        }

        // Websocket Queue
        private void SendSocketMessage(WebSocketRequest request)
        {
            // Requests that cannot go yet stay in _requestQueue and are sent again by
            // WebSocketEstablish.
            if (!CanSend(request))
            {
                Debug.Log(String.Format("Can not send message, module:{0}, action:{1}, status:{2}", request.Module,
                    request.Action, _status));
                return;
            }

            // If the socket is not open, SendMessage only logs, but the request is still marked
            // Sent, so WebSocketCheckTimeOut fails it after its TimeOut.
            SendMessage(request.Message);
            request.SendTime = GetCurrentTime();
            request.Status = HTTPRequestStatus.Sent;
            Debug.Log(String.Format("Message:{0} Md5:{1}", request.Message, request.Md5key));
            if (!request.WaitResponse)
            {
                _requestQueue.Remove(request.Md5key);
            }
        }

        private void ReceiveSocketMessage(Dictionary<string, System.Object> dict)
        {
            // Completes the pending request whose Md5key matches requestDataMd5; replies for
            // unknown or already finished requests are skipped.
            var requestDataMd5 = dict.stringValue("requestDataMd5");
            WebSocketRequest request;
            if (!_requestQueue.TryGetValue(requestDataMd5, out request))
            {
                Debug.LogFormat("Can't find original request by md5:{0}, skipped", requestDataMd5);
                return;
            }

            _requestQueue.Remove(requestDataMd5);
            HideActivityIndicator(request);
            WebSocketMessage message = new WebSocketMessage(dict);
            message.Module = request.Module;
            message.Action = request.Action;
            Debug.LogFormat("Websocket response received from server:module:{0}, action:{1}, message:{2}",
                message.Module, message.Action, JsonParse.SerializeObject(message.Data));
            if (message.ErrorCode != ServerErrorCode.NoError)
            {
                Debug.LogWarning(String.Format("ret:{0}, Error:{1}", message.ErrorCode, message.ErrorMsg));
                request.RequestError(message);
            }
            else
            {
                request.RequestSuccess(message);
            }
        }

        // Websocket Operation
        private void SendMessage(string message)
        {
            // Sends a text frame; with no open socket nothing is sent or kept.
            if (_webSocket == null || !_webSocket.IsOpen)
            {
                Debug.LogWarning("Error: Not to open the connection");
                return;
            }

            Debug.Log("WebSocket Send: " + message);
            _webSocket.Send(message);
        }
    }
}
