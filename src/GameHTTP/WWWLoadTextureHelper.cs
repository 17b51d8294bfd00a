/*
 * Adds a new WWWLoadTextureBehaviour to the Global GameObject on every call and starts its texture
 * request, so concurrent requests each get their own component.
 */
using System;
using UnityEngine;

namespace GameHTTP
{
    public class WWWLoadTextureHelper
    {
        public WWWLoadTextureHelper(){}

        public static void LoadTexture(string url,Action<object> callback)
        {
            WWWLoadTextureBehaviour behaviour=GetOrCreateItem();
            
            if (behaviour!=null)
                behaviour.LoadTexture(url,callback);
        }

        static WWWLoadTextureBehaviour GetOrCreateItem()
        {
            var gameObject=Global.Instance.gameObject;
            // Without a GameObject the request is dropped and the callback is never invoked.
            if (gameObject==null)
                return null;
            WWWLoadTextureBehaviour monoBehaviour=gameObject.AddComponent<WWWLoadTextureBehaviour>();
            return monoBehaviour;
        }
    }

    
    
    
}
