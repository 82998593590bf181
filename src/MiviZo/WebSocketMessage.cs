/*
 * Parses a socket envelope: the outer dictionary gives answer, requestDataMd5 and time, and its
 * message field holds a JSON string whose parsed dictionary goes to the base HTTPMessage parsing.
 */
using System;
using System.Collections.Generic;

namespace MiviZo
{    
    public class WebSocketMessage : HTTPMessage
    {
        private Dictionary<string, System.Object> _message;
        private string _answer;
        private string _requestDataMd5;
        private float _time;

        public WebSocketMessage(Dictionary<string, System.Object> message)
        {
            Init(message);
        }

        public string Answer
        {
            get
            {
                return _answer;
            }
        }

        public string RequestDataMd5
        {
            get
            {
                return _requestDataMd5;
            }
        }

        public float Time
        {
            get
            {
                return _time;
            }
        }

        protected override void Init(Dictionary<string, System.Object> message)
        {           
            _message = message;
            _answer = _message.stringValue("answer");
            _requestDataMd5 = _message.stringValue("requestDataMd5");
            _time = _message.floatValue("time");

            string jsonStr = _message.stringValue("message");
            // A missing or empty message string sets MESSAGE_DECODE_FAIL and skips the base
            // parsing; locally built timeout replies carry their error code inside this string.
            if (string.IsNullOrEmpty(jsonStr))
            {
                _errorCode = ServerErrorCode.MESSAGE_DECODE_FAIL;
                _errorMsg = "Message decode failed";
                return;
            }

            Dictionary<string, System.Object> dict = JsonParse.DeserializeObject<Dictionary<string, System.Object>>(jsonStr);

            base.Init(dict);
        }
    }
}
