/*
 * Downloads a URL as a texture with Unity's WWW inside a coroutine, then passes the Texture2D to
 * the callback, or null on error. Each component instance serves one request and destroys itself
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHTTP
{
    public class WWWLoadTextureBehaviour: MonoBehaviour
    
    {
        
        Action<object> _callback;
        
        string _url;

        WWW _www;

        public WWWLoadTextureBehaviour(){}
        
        public void LoadTexture(string url,Action<object> callback)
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
          
                
                
            
            // With no callback the result is dropped, but disposal and self-destruction still run.
            if (_callback!=null)
            {
                if (string.IsNullOrEmpty(_www.error))
                {
                    _callback.Invoke(_www.texture);
                   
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
