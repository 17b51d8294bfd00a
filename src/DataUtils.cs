/*
 * Builds objects by reflection from class names and holds a shared map of skill configs keyed by
 * string.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Creates units, rules and other game objects from their class names.
/// </summary>
public sealed class DataUtils : SingletonData<DataUtils>
{
    private readonly Dictionary<string, SkillConfigObject> _unitSkillConfig = new Dictionary<string, SkillConfigObject>();

    public Dictionary<string, SkillConfigObject> unitSkillConfig
    {
        get { return _unitSkillConfig; }
    }

    public static Type getType(string className)
    {
        // Passing true makes an unresolved name throw instead of returning null.
        return Type.GetType(className, true);
    }

    public T getObject<T>(string className) where T : class
    {
        // Needs a public parameterless constructor; an object that is not a T gives null instead
        // of an exception.
        return Activator.CreateInstance(getType(className)) as T;
    }

    public T getSkillActivator<T>(Type type, object args) where T : class
    {
        return Activator.CreateInstance(type, args) as T;
    }
}
