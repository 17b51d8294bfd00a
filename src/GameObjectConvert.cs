using FairyGUI;
using Spine.Unity;
using UnityEngine;

public static class GameObjectConvert
{
    /// <summary>
    /// A point of the skeleton (Spine's y up) in stage coordinates.
    /// </summary>
    public static Vector3 convertToWorldSpace(SkeletonAnimation sa, Vector3 position)
    {
        return sa.graph.LocalToGlobal(new Vector2(position.x, -position.y));
    }
}
