/*
 * Holds whether one system is unlocked and, for a Parent system, an unlocked flag per child.
 * ReloadData fills the children from saved state, and toObject turns the state back into that
 * shape: a bool for a plain system, or a dictionary of child key to bool for a Parent.
 */
using System.Collections.Generic;

/// <summary>
/// Unlock state of one system; a parent system holds its unlocked children.
/// </summary>
public class UnlockSystemData
{
    public string System;
    public bool IsUnlocked { get; private set; }
    public Dictionary<string, UnlockSystemData> _childSystems = new Dictionary<string, UnlockSystemData>();

    public void ReloadUnlocked(bool unlocked)
    {
        IsUnlocked = unlocked;
    }

    /// <summary>
    /// Adds the given child states to those already held.
    /// </summary>
    public void ReloadData(Dictionary<string, object> childStates)
    {
        foreach (var pair in childStates)
        {
            var child = new UnlockSystemData();
            child.System = pair.Key;
            child.ReloadUnlocked(ObjectConvert.toBool(pair.Value));
            // Assigning through the indexer lets a key that is already held be replaced, not
            // rejected.
            _childSystems[pair.Key] = child;
            // Here IsUnlocked can only turn on. A parent counts as unlocked once any child is, and
            // a locked child never relocks it: {a:false, b:true} gives true.
            IsUnlocked = IsUnlocked || child.IsUnlocked;
        }
    }

    public UnlockSystemData GetChildSystem(string childSystem)
    {
        UnlockSystemData child;
        // A child that is held but locked gives null, the same as an unknown key.
        return _childSystems.TryGetValue(childSystem, out child) && child.IsUnlocked ? child : null;
    }

    public object toObject(UnlockSystemType type)
    {
        // For any type other than Parent, only the system's own flag is saved and its children are
        // left out.
        if (type != UnlockSystemType.Parent)
        {
            return IsUnlocked;
        }
        var children = new Dictionary<string, object>();
        foreach (var pair in _childSystems)
        {
            children[pair.Key] = pair.Value.IsUnlocked;
        }
        return children;
    }
}
