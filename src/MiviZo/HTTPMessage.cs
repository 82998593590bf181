/*
 * Wraps one server reply dictionary and exposes its fields as typed properties. Init reads them
 * once: ret becomes the ServerErrorCode; errMsg, mod, act, data and restoreTime fill the other
 * fields; and the raw dictionary stays in HttpMessage. IAPManager compares ErrorCode and reads
 * Data from such replies.
 */
using System.Collections.Generic;
using QuavoLin;

namespace MiviZo {
    public class HTTPMessage {
        protected Dictionary<string, object> _httpMessage;
        protected ServerErrorCode _errorCode;
        protected string _errorMsg;
        protected string _module;
        protected string _action;
        protected object _data;
        protected int _restoreTime;

        /// <summary>
        /// Leaves every field at its default: references are null, ErrorCode is the enum value for
        /// 0, and RestoreTime is 0.
        /// </summary>
        public HTTPMessage () {
        }

        public HTTPMessage (Dictionary<string, object> message) {
            Init(message);
        }

        public Dictionary<string, object> HttpMessage {
            get {
                return _httpMessage;
            }
        }

        public ServerErrorCode ErrorCode {
            get {
                return _errorCode;
            }
        }

        public string ErrorMsg {
            get {
                return _errorMsg;
            }
        }

        public string Module {
            get {
                return _module;
            }
            set {
                _module = value;
            }
        }

        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        public object Data {
            get {
                return _data;
            }
        }

        public int RestoreTime {
            get {
                return _restoreTime;
            }
        }

        /// <summary>
        /// Virtual, so a derived message type can override how the dictionary is read; Module and
        /// Action can still be changed afterwards through their setters.
        /// </summary>
        protected virtual void Init (Dictionary<string, object> message) {
            _httpMessage = message;
            _errorCode = (ServerErrorCode)_httpMessage.intValue("ret");
            _errorMsg = _httpMessage.stringValue("errMsg");

            _module = _httpMessage.stringValue("mod");
            _action = _httpMessage.stringValue("act");
            _data = _httpMessage.objectValue("data");
            _restoreTime = _httpMessage.intValue("restoreTime");
        }

    }
}
