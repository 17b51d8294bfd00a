// Stand-in for prime31 TrashMan (object-pool MonoBehaviour): the live pool registers itself as TrashMan.instance.
using UnityEngine;

public class TrashMan : MonoBehaviour
{
    public static TrashMan instance;

    void Awake() => instance = this;

    void OnDestroy()
    {
        if (ReferenceEquals(instance, this)) instance = null;
    }
}
