/*
 * Adds a new WWWGetJsonTextBehaviour to the Global GameObject on every call and starts its text
 * request, so concurrent requests each get their own component.
 */
using System;
using UnityEngine;

namespace GameHTTP
{
    public class WWWGetJsonTextHelper
    {
        public WWWGetJsonTextHelper(){}

        public static void LoadJsonText(string url,Action<object> callback)
        {
            WWWGetJsonTextBehaviour behaviour=GetOrCreateItem();
            
            if (behaviour!=null)
                behaviour.LoadJsonText(url,callback);
        }

        static WWWGetJsonTextBehaviour GetOrCreateItem()
        {
            var gameObject=Global.Instance.gameObject;
            // Without a GameObject the request is dropped and the callback is never invoked.
            if (gameObject==null)
                return null;
            WWWGetJsonTextBehaviour monoBehaviour=gameObject.AddComponent<WWWGetJsonTextBehaviour>();
            return monoBehaviour;
        }
    }

    
    
    
}
