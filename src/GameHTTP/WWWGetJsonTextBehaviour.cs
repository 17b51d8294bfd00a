/*
 * Downloads a URL as text with Unity's WWW inside a coroutine, then passes the text to the
 * callback, or null on error. Each component instance serves one request and destroys itself
 * afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameHTTP
{
    public class WWWGetJsonTextBehaviour: MonoBehaviour
    
    {
        
        Action<object> _callback;
        
        string _url;

        WWW _www;

        public WWWGetJsonTextBehaviour(){}
        
        public void LoadJsonText(string url,Action<object> callback)
        {
            _url = url;
            _callback = callback; 
            

            // Started by name so that the StopCoroutine("StartRequest") call at the end refers to
            // the same routine.
            StartCoroutine("StartRequest");
        }

        IEnumerator StartRequest()
        {
            _www= null;
            
            _www=new WWW(_url);
            // Suspends the coroutine until the download has finished or failed.
            yield return _www;
          
                
                
            
            // With no callback the result is dropped, but cleanup below still runs.
            if (_callback!=null)
            {
                if (string.IsNullOrEmpty(_www.error))
                {
                    _callback.Invoke(_www.text);
                   
                }
                else
                {
                    Debug.Log("WWWLoadTextureMonoBehaviour 访问报错 URL " + _url + " error " + _www.error);
                    _callback.Invoke(null);
                }
            }

            _callback = null;
            _www.Dispose();
            _www = null;
            StopCoroutine("StartRequest");
            // Removes only this component; the GameObject it sits on stays.
            Destroy(this);
        }

        void OnDestroy()
        {
            Debug.Log("WWWLoadTextureMonoBehaviour 释放了");
        }

    }
}
