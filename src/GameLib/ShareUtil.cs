/*
 * Opens the native share sheet through NativeShare. Text shares join the message and URL with a
 * newline. Image shares encode the texture as PNG, write it into the temporary cache and attach
 * that file.
 */
using System.IO;
using UnityEngine;

namespace GameLib
{
    public class ShareUtil
    {
        public ShareUtil()
        {
        }

        public static void ShareText(string title, string message, string url)
        {
            new NativeShare().SetTitle(title).SetText(message + "\n" + url).Share();
        }

        public static void ShareImage(string title, string message, Texture2D texture)
        {
            // Fixed name, so each image share overwrites the previous file.
            string fileName = "sharedimg.png";
            string filePath = Path.Combine(Application.temporaryCachePath, fileName);
            
            Common.Log("ShareImage filePath " + filePath);
            
            byte[] bytes;
            
            // EncodeToPNG needs a readable texture.
            bytes = texture.EncodeToPNG();
                
            File.WriteAllBytes(filePath, bytes);
            
            // If the file is missing after writing, the bytes are saved again through Global's
            // SaveSharePrice and that returned path is shared instead.
            if (!File.Exists(filePath))
            {
                Common.Log("ShareImage filePath 保存失败 ");
                filePath = Global.Instance.SaveSharePrice(bytes, fileName);
            }
            
             new NativeShare().AddFile(filePath, null)
             .SetTitle(title)
             .SetText(message)
                 .Share();
        }
    }
}
