/*
 * Describes one server request that is queued on the WebSocketManager singleton, along with its
 * retry, restart and error-popup policy. A caller builds it with a module, action and callback,
 * adds fields through SetParams, then calls RequestStart. That call stamps the common fields,
 * serializes the params to JSON with an MD5 key and queues the request. Success and failure come
 * back through RequestSuccess and RequestError; an error either requeues through RequestTry or
 * shows an alert whose confirm handler may requeue through RequestRestart or reload the loading
 * scene.
 */
namespace MiviZo
{
    using System.Collections.Generic;
    using UnityEngine;

    public class WebSocketNotification
    {
        public static readonly string WebSocketOpenedNotification = "WebSocketOpenedNotification";                      //websocket 开始连接
        public static readonly string WebSocketEstablishNotification = "WebSocketEstablishNotification";          //websocket 连接成功


    }

    public class HTTPRequest 
    {

        public float SendTime;

        public bool ShowActivityIndicator;
        public bool ErrorCallbackEveryTime;                    // 每次报错都回调响应
        public bool SetUserIdAsParam;                          // 是否自动把userId作为参数

        public string Module;                                  // 模块
        public string Action;                                  // 行为


        public event OnResponse OnResponse; 


        /////////////////////////////可以由外部设置的参数//////////////////////////////

        public ActivityIndicatorType IndicatorType = ActivityIndicatorType.Always;                  // 活动指示器类型
        public float IndicatorDelay = 0.5f;                                                         // 活动指示器延迟出现的时间
        public ErrorPopupType PopupType = ErrorPopupType.Restart;                                   // 错误弹出窗口类型

	    public bool WaitResponse = true;                        // 是否等待响应
	    public bool OnlyRetryWhenTimeOut = true;                // 是否只在超时的情况下重试
	    /// <summary>
	    /// Caps the automatic resends for each start or restart, because both RequestStart and
	    /// RequestRestart reset _currentRetryCount to 0.
	    /// </summary>
	    public int RetryCount = 1;                              // 重试次数
	    public int RestartCount = 1;                            // 重置次数
	    public float TimeOut = 15f;                             // 超时时间

        /////////////////////////////不能由外部设置的参数//////////////////////////////

        private int _currentRetryCount = 0;
        /// <summary>
        /// Unlike the retry counter, RequestStart never resets this one, so it keeps counting
        /// confirmed restarts for the whole life of the object.
        /// </summary>
        private int _currentRestartCount = 0;

        protected ProtocolType _type;
        protected HTTPRequestStatus _status;
        private Dictionary<string, object> _params = null;
        private string _md5key;
        private string _message;


        //构造函数
	    public HTTPRequest(string module, string action, OnResponse callback)
	    {
            Module = module;
            Action = action;

            if (callback != null)
            {
                this.OnResponse += callback;
            }

            OnInit();
	    }

        public HTTPRequest()
	    {
		    OnInit();
	    }

        //析构函数
        ~HTTPRequest()
        {
            this.OnResponse = null;
        }

        //初始化属性，不对外暴露
	    protected virtual void OnInit() 
        {
            // Both constructors run this, so every request begins with these common fields. It is
            // a virtual call made from the constructor, so a derived override runs before the
            // derived constructor body.
            _params = new Dictionary<string, object>();

            string version = UnityEngine.Application.version;
            string language = UnityEngine.Application.systemLanguage.ToString();

            _params.Add("ver", "1");
            _params.Add("appId", "105");
            _params.Add("appVer", version);
            _params.Add("lang", language);
            _params.Add("device", CommonConfig.Device);

            _type = ProtocolType.HTTP;
	    }

        public string Md5key
        {
            get { return _md5key; }
 
        }
        public string Message
        {
            get { return _message; }
        }

	    public ProtocolType Type
	    {
		    get { return _type; }
	    }

	    public HTTPRequestStatus Status
	    {
		    get { return _status; }
            set { _status = value; }
	    }

        public Dictionary<string, object> Params
        {
            get { return _params; }
        }

        //设置参数
        public void SetParams(string key, object value)
        {
            // A null key or value is silently ignored, and an existing key is overwritten rather
            // than rejected.
            if (key == null || value == null)
                return;

	        _params[key] = value;
        }

        //请求开始
        public void RequestStart()
        {
            // These keys, and requestTime below, overwrite any values of the same name set earlier
            // through SetParams.
            _params["mod"] = this.Module;
            _params["act"] = this.Action;

            int userId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
            // The userId is added only when the flag is set and the stored id is positive;
            // otherwise any userId set earlier through SetParams stays as it was.
            if (SetUserIdAsParam && userId > 0)
            {
                _params["userId"] = userId;
            }

            double requestTime = double.Parse(CommonSingleton.DateTimeToGreenwichTimestamp(System.DateTime.UtcNow, NTPManger.Instance.UnixDateTime));   // This is the requestTime

            _params["requestTime"] = requestTime;

            // The JSON text and its MD5 key are a snapshot. Params changed after this point are
            // not sent until RequestStart runs again, and retries and restarts resend this same
            // message and key.
            _message = JsonParse.SerializeObject(_params);
	        _md5key = StringConvert.MD5(_message);

	        // Only the retry counter is cleared here; the restart counter carries over from
	        // earlier attempts.
	        _currentRetryCount = 0;
	        _status = HTTPRequestStatus.Start;
            SingletonData<WebSocketManager>.Instance.AddRequest(this);
        }

        //请求成功了调用的函数
        public virtual void RequestSuccess(HTTPMessage message)
        {
            _status = HTTPRequestStatus.Success;
            HandleResponse(message);
        }

        // 请求过程中错误
        public virtual void RequestError(HTTPMessage message)
        {
           _status = HTTPRequestStatus.Fail;
            HandleError(message);
        }

        //处理返回结果
        public virtual void HandleResponse(HTTPMessage message)
        {

            // Each subscriber receives the request itself along with the message, so it can read
            // Status, Module and Action.
            if (this.OnResponse != null)
            {
                this.OnResponse(this, message);
            }
        }

        //自动重试
        private void RequestTry()
        {
            // With RetryCount 1, the first call raises the counter from 0 to 1 and requeues; a
            // second call returns without sending.
            if (_currentRetryCount >= RetryCount)
            {
                return;
            }
            _currentRetryCount = _currentRetryCount + 1;
            _status = HTTPRequestStatus.Retry;
            SingletonData<WebSocketManager>.Instance.AddRequest(this);
        }

        //自动重发数据
        private void RequestRestart()
        {
            _currentRestartCount = _currentRestartCount + 1;
            // The counter is raised before the comparison. With RestartCount 1, the first
            // confirmed restart already reaches the limit, so the next failure shows a Reload
            // popup instead of another Restart.
            if (_currentRestartCount >= RestartCount)
            {
                PopupType = ErrorPopupType.Reload;
                IndicatorType = ActivityIndicatorType.Always;
            }
          
            // The message is not rebuilt here, so the resent request keeps the original
            // requestTime and Md5key.
            _currentRetryCount = 0;
            _status = HTTPRequestStatus.Start;
            SingletonData<WebSocketManager>.Instance.AddRequest(this);
        }

        //处理机error报文
        private void HandleError(HTTPMessage message)
        {

            ServerErrorCode code = message.ErrorCode;

            // Version and maintenance errors return early, with no retry and no OnResponse
            // callback; their own windows reload the loading scene.
            if (code == ServerErrorCode.GAME_ERR_APPVERSION)
            {
                ShowNewAppVersionWindow();
                return;
            }
            if (code == ServerErrorCode.SERVER_MAINTENANCE)
            {
                ShowMaintanceWindow(message.RestoreTime);
                return;
            }

            // With OnlyRetryWhenTimeOut set, only REQUEST_OVERTIME qualifies for a retry; with it
            // cleared, every remaining error code qualifies.
            bool shouldRetry = !OnlyRetryWhenTimeOut;
            if (OnlyRetryWhenTimeOut && code == ServerErrorCode.REQUEST_OVERTIME)
            {
                shouldRetry = true;
            }

            // Example: with RetryCount 1, the first timeout (counter 0) retries, and a second
            // timeout (counter 1) falls through to the error window.
            bool shouldRetryByCount = _currentRetryCount < RetryCount;
            if (shouldRetry && shouldRetryByCount)
            {

                if (this.ErrorCallbackEveryTime)
                {
                    HandleResponse(message);
                }
                RequestTry();
            }
            else
            {
                // This is the final failure: the popup uses the current PopupType, which
                // RequestRestart may already have switched to Reload, and the callback then fires
                // once.
                ShowErrorWindow(message.ErrorCode, PopupType);
                HandleResponse(message);
            }
           
        }


        //显示错误弹窗
        public void ShowErrorWindow(ServerErrorCode errorCode, ErrorPopupType popupType)
        {
            string title = string.Empty;
            if (!CommonConfig.IsProduction())
            {
                // Outside production, the title names the module and action so the failing call
                // can be identified.
                title = string.Format("{0}:[{1}.{2}]", Common.LocalizedStringForKey("error"), Module, Action);
            }
            ShowErrorWindow(title, errorCode, popupType);
        }


        //显示错误弹窗，自定义弹窗显示内容
        public void ShowErrorWindow(string title, ServerErrorCode errorCode, ErrorPopupType popupType)
        {
            string message = Common.LocalizedStringForKey(errorCode.toString());

            AlertWindowOkEvent confirmHandler = null;
            bool checkPopup = true;

            // Only these three popup types set a handler. Any other type leaves confirmHandler
            // null, and then no window is shown at all.
            switch (popupType)
            {
                case ErrorPopupType.Confirm:

                    confirmHandler = delegate()
                    {
                    };
                    break;

                case ErrorPopupType.Restart:

                    confirmHandler = delegate()
                        {
                            RequestRestart();
                        };
                    checkPopup = false;

                    break;

                case ErrorPopupType.Reload:

                    confirmHandler = delegate()
                        {
                            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
                        };
                    checkPopup = false;
                    message = Common.LocalizedStringForKey("超过重试次数，重新登录");
                    break;
                default:
                    break;
            }
            

            if (confirmHandler != null)
            {
                // A positive error code gets a window with no confirm action and the default
                // CheckPopup. The restart and reload actions are attached only for codes of zero
                // or below.
                if (errorCode > 0)
                {
                    AlertWindow alert = new AlertWindow(title, message, AlertWindowStatus.OnlyOkBtn, null);
                    DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(alert);
                }
                else
                {
                    AlertWindow alert = new AlertWindow(title, message, AlertWindowStatus.OnlyOkBtn, confirmHandler);
                    alert.CheckPopup = checkPopup;
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);   
                }
               
            }
        }



        //显示弹窗
        public void ShowNewAppVersionWindow()
        {
            AlertWindow alert = new AlertWindow(Common.LocalizedStringForKey("新版本到来！"), Common.LocalizedStringForKey("新的版本发布啦！更多的新内容等着你去探索。"),
                AlertWindowStatus.OnlyOkBtn, delegate()
                {
                    UnityEngine.Application.OpenURL(CommonConfig.GetAppUrl());

                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
                }, null);
            alert.CheckPopup = false;
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            // The button title is set after the window has been shown.
            alert.ConfirmButton.title = Common.LocalizedStringForKey("更新");
        }

        //显示系统维护弹窗
        public void ShowMaintanceWindow(int restoreTime)
        {
            // The remaining time is clamped at zero. For example, restoreTime 1000 and a current
            // time of 400 pass 600; a time of 1200 passes 0.
            string restoreTimeString = Common.RemainingTimeDHM(Mathf.Max(0, restoreTime - NTPManger.Instance.time), 3);

            AlertWindow alert = new AlertWindow(Common.LocalizedStringForKey("系统维护中"), string.Format(Common.LocalizedStringForKey("很抱歉，系统正在维护中，请在大约{0}后登录"), restoreTimeString),
                AlertWindowStatus.OnlyOkBtn, delegate()
                {
                    DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
                }, null);
            alert.CheckPopup = false;
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            alert.ConfirmButton.title = Common.LocalizedStringForKey("OkTitle");
        }

    }

}
