/*
 * Declares how a FairyGUI object is given back to a pool for reuse.
 */
using FairyGUI;

public interface IObjectPool
{
    void ReturnToPool(GObject obj);
}
