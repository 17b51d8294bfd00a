/*
 * Captures a GObject's rendered image into a Texture2D and passes it to a callback. Coroutines
 * need a MonoBehaviour, so each call adds a new ShareScreenshotsBehaviour to the Global object.
 * That component runs one capture coroutine and then destroys itself, so the texture arrives a
 * frame later rather than during the call.
 */
using FairyGUI;
using UnityEngine;
using System.Collections;
using System;

public class ShareScreenshotsTextHelper
{
    /// <summary>
    /// 截图
    /// </summary>
    /// <param name="dObject">截图对象</param>
    /// <param name="callback">回调</param>
    public static void Screenshots(GObject dObject, Action<Texture2D> callback)
    {
        ShareScreenshotsBehaviour item = GetOrCreateItem();
        if (item == null)
        {
            return;
        }

        item.screenshots(dObject, callback);
    }

    /// <summary>
    /// 创建MonoBehaviour，StartCoroutine必须继承MonoBehaviour
    /// </summary>
    /// <returns></returns>
    private static ShareScreenshotsBehaviour GetOrCreateItem()
    {
        // Without a host object no component is created and Screenshots returns quietly, so the
        // callback is never invoked.
        GameObject parenGo = Global.Instance.gameObject;//容器
        if (parenGo == null)
        {
            return null;
        }

        var item = parenGo.AddComponent<ShareScreenshotsBehaviour>();
        return item;
    }
}


/// <summary>
/// 继承自MonoBehaviour，主要让这个类支持StartCoroutine方法
/// </summary>
public class ShareScreenshotsBehaviour : MonoBehaviour
{
    private GObject _Object;
    private Action<Texture2D> _callback;

    public void screenshots(GObject dObject, Action<Texture2D> callback)
    {
        this._Object = dObject;
        this._callback = callback;
        StartCoroutine("startScreenshots");
    }

    IEnumerator startScreenshots()
    {
        // A missing or disposed object skips the capture without calling the callback, but the
        // component is still destroyed below.
        if (_Object != null && _Object.displayObject != null && !_Object.isDisposed)
        {
            DisplayObject dObject = _Object.displayObject;

            // Painting mode renders the object into its own render texture. The same flag value is
            // passed to LeavePaintingMode afterwards to undo it.
            dObject.EnterPaintingMode(1025, null);
            // Waits one frame so the painting texture has been drawn before pixels are read from
            // it.
            yield return null;
            RenderTexture tex = (RenderTexture)dObject.paintingGraphics.texture.nativeTexture;
            int width = tex.width;
            int height = tex.height;
            Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            // ReadPixels copies from the active render texture, so the texture must be set as
            // active before reading.
            RenderTexture.active = tex;

            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texture.Apply();

            texture.ReadPixels(new Rect(0, 0, dObject.width, dObject.height), 0, 0);

            // The callback takes ownership of the texture. Without a callback, the texture is
            // destroyed here.
            if(_callback != null)
            {
                _callback(texture);
            }
            else
            {
                UnityEngine.Object.Destroy(texture);
                texture = null;
            }
            
            dObject.LeavePaintingMode(1025);
        }

        StopCoroutine("startScreenshots");
        UnityEngine.Object.Destroy(this);
    }


    /// <summary>
    /// 若不手动释放不会执行此方法
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("ShareScreenshotsBehaviour 释放了");
    }
}
