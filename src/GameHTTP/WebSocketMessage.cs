/*
 * Unwraps a WebSocket response envelope. Init reads the answer, requestDataMd5 and time fields
 * from the outer dictionary, then parses the inner JSON string under "message" and passes the
 * result to HTTPMessage's Init. Instances are recycled through a static queue: CreateResponse
 * reuses a queued instance through Reset, Dispose puts it back, and Clear only empties the queue.
 */
using System.Collections.Generic;
using GameLib;
using UnityEngine;


namespace GameHTTP
{
    public class WebSocketMessage :HTTPMessage
    {
        /// <summary>
        /// Shared by every response; filled only by Dispose and drained by CreateResponse.
        /// </summary>
        public static Queue<WebSocketMessage> responsePools = new Queue<WebSocketMessage>();
        private Dictionary<string,object> _message;
        private string _answer;
        private string _requestDataMd5;
        private float _time;

        public WebSocketMessage(Dictionary<string,object> message)
        {
            Init(message);
        }

        public string Answer { get { return _answer; } }
        public string RequestDataMd5 { get { return _requestDataMd5; } }
        public float Time { get { return _time; } }

        public static WebSocketMessage CreateResponse(Dictionary<string,object> message)
        {
            WebSocketMessage webSocketMessage;
            if (responsePools.Count>0)
            {
                webSocketMessage=responsePools.Dequeue();
               // Reset runs Init again, so the outer fields and the base message are overwritten
               // with the new envelope's values.
               webSocketMessage.Reset(message);
            }
            else
            {
                webSocketMessage = new WebSocketMessage(message);

            }
            return webSocketMessage;
        }

        public static void Clear()
        {
            responsePools.Clear();
        }

        protected override void Init(Dictionary<string,object> message)
        {
            _message= message;
            _answer=DictionaryConvert.stringValue(_message, "answer");
            _requestDataMd5=DictionaryConvert.stringValue(_message, "requestDataMd5");
            _time=DictionaryConvert.floatValue(_message,"time");

            string json=  DictionaryConvert.stringValue(_message, "message");
            // A missing or empty inner message sets the decode-failure code and text, and
            // base.Init is skipped.
            if (string.IsNullOrEmpty(json))
            {
                _errorCode=ServerErrorCode.MESSAGE_DECODE_FAIL;
                _errorMsg="Message decode failed";
            }
            else
            {
                Dictionary<string,object> msg= JsonParse.DeserializeObject<Dictionary<string,object>>(json);
                base.Init(msg);
            }

        }

        public void Reset(Dictionary<string, object> message)
        {
            Init(message);
        }

        


        public void Dispose()
        {
            // After this the instance can be handed out again by CreateResponse, so callers should
            // drop their reference.
            responsePools.Enqueue(this);
        }



    }
}
