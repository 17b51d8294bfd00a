/*
 * Holds a cached avatar texture inside a nested holder class.
 */
using UnityEngine;

public class GameCache
{
    public class AvatarTextureCacheObject
    {
        public Texture2D Texture;
    }
}
