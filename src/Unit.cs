/*
 * Unit is the base for scene objects such as tables, plates and foods, created by class name
 * through DataUtils and driven by UnitManager. getUnit sets mainNode and calls createNow, which
 * runs Awake, keeps the parameters in _config and then calls the overridable creation steps in
 * order. deleteNow runs the three delete steps, drops mainNode and calls OnDestroy. The accessors
 * forward to mainNode, so they work only between getUnit and deleteNow. The other types parse
 * animation and splice entries from dictionaries and map group ids to class names.
 */
using System.Collections.Generic;
using GameLib.NotificationCenter;
using FairyGUI;

public class Unit : NSObject
{
    public SkillManager skillManager{ get; private set;}
    /// <summary>
    /// Read in Awake to build the SkillManager; a subclass can override it to supply a different
    /// skill table.
    /// </summary>
    virtual public Dictionary<string, SkillConfigObject> skillConfigPlist{
        get{return SingletonData<DataUtils>.Instance.unitSkillConfig;}
    }
    protected Dictionary<string, object> _config;
    
    public int group;
    public bool deleteLater;
    public GComponent node;

    Dictionary<string, object> _otherInfo;
    public UnitOtherData otherData;
    public EducationUI.EducationNode mainNode;

    public static Unit getUnit(EducationUI.EducationNode mainNode, string className, Dictionary<string, object> userInfo)
    {
        Unit unitInstance = SingletonData<DataUtils>.Instance.getObject<Unit>(className);
        unitInstance.mainNode = mainNode;
        unitInstance.createNow(userInfo);
        return unitInstance;
    }

    /// <summary>
    /// Called by createNow, so each createNow call replaces skillManager and the info store. An
    /// override that skips the base call leaves skillManager null, and update then throws.
    /// </summary>
    protected virtual void Awake()
    {
        skillManager = new SkillManager(skillConfigPlist);
        skillManager.unit = this;
        _otherInfo = new Dictionary<string, object>();
        otherData = new UnitOtherData();
        deleteLater = false;
    }

    virtual public void createNow(Dictionary<string, object> parameters)
    {
        // Awake must come first so the creation steps find a SkillManager, and _config is set
        // before prepareCreate so every step can read the parameters.
        Awake();
        this._config = parameters;
        prepareCreate();
        createNode();
        createBody();
        createExtraParts();
    }

    virtual protected void prepareCreate()
    {
    }

    virtual protected void createNode()
    {
    }

    virtual protected void createBody()
    {
    }

    virtual protected void createExtraParts()
    {
    }

    virtual protected void createSkeletonNode()
    {
    }

    /// <summary>
    /// Called each frame by UnitManager.update; update runs before midUpdate.
    /// </summary>
    virtual public void update(float dt)
    {
        skillManager.update(dt);
        skillManager.midUpdate(dt);
    }

    virtual protected void deleteExtraParts()
    {
        // Skills stop before the body and node are removed, and the info store is emptied.
        skillManager.stop();
        _otherInfo.Clear();
        otherData.clear();
    }

    virtual protected void deleteBody()
    {
    }

    virtual protected void deleteNode()
    {
    }

    virtual public void deleteNow()
    {
        deleteExtraParts();
        deleteBody();
        deleteNode(); //删除Node依赖最后unload
        // From here on, noticeCenter, ruleMgr, mainData and unitMgr throw NullReferenceException.
        mainNode = null;
        OnDestroy();
    }

    virtual protected void OnDestroy()
    {
    }

    public NotificationCenter noticeCenter
    {
        get
        {
            return mainNode.noticeCenter;
        }
    }

    public RuleManager ruleMgr
    {
        get
        {
            return mainNode.ruleMgr;
        }
    }

    public EducationData mainData
    {
        get
        {
            return mainNode.mainData;
        }
    }

    public UnitManager unitMgr
    {
        get
        {
            return mainNode.unitMgr;
        }
    }

    public void setOtherInfo(string key, object value)
    {
        _otherInfo[key] = value;
    }

    public object getOtherInfo(string key)
    {
        return DictionaryConvert.objectValue(_otherInfo, key);
    }

    public int getIntFromOtherInfo(string key)
    {
        return DictionaryConvert.intValue(_otherInfo, key);
    }

    public float getFloatFromOtherInfo(string key)
    {
        return DictionaryConvert.floatValue(_otherInfo, key);
    }

    public bool getBoolFromOtherInfo(string key)
    {
        return DictionaryConvert.boolValue(_otherInfo, key);
    }

    public string getStringFromOtherInfo(string key, string defaultValue = null)
    {
        return DictionaryConvert.stringValue(_otherInfo, key, defaultValue);
    }

    public void removeOtherInfo(string key)
    {
        if(!_otherInfo.ContainsKey(key))
        {
            return;
        }
        _otherInfo.Remove(key);
    }

    public void triggerSkillInterval(string t, string tag, bool needReset, Dictionary<string, object> parameters, bool needRemove = false)
    {
        // Forwards to SkillManager, filling in 0 for the argument between parameters and
        // needRemove.
        skillManager.triggerSkillInterval(t, tag, needReset, parameters, 0, needRemove);
    }

    public void removeSkillByTag(string tag)
    {
        skillManager.removeSkillByTag(tag);
    }
}

public class UnitOtherData
{
    public void clear()
    {
    }
}

public class UnitAnimeObject
{
    public string animateName;
    public bool loop;
    public bool setupPose;
    public bool spliceAnimate;
    public string configKey;
    public float timeScale;

    public List<object> skills;
    public string[] next;
    public List<string> preventBy;

    public bool animateNameExist;
    public bool skillsExist;
    public bool nextExist;
    public bool preventByExist;
    public bool effectExist;

    /// <summary>
    /// animateName and loop are read with the indexer, so a missing key throws
    /// KeyNotFoundException; the other fields go through DictionaryConvert, and timeScale defaults
    /// to 1.
    /// </summary>
    public UnitAnimeObject(Dictionary<string, object> parameters)
    {
        // Turns the "%@" placeholder into "{0}" for string.Format; for example, "walk_%@" becomes
        // "walk_{0}".
        this.animateName = ObjectConvert.toString(parameters["animateName"]).Replace("%@", "{0}");
        this.loop = ObjectConvert.toBool(parameters["loop"]);
        this.setupPose = DictionaryConvert.boolValue(parameters, "setupPose");
        this.spliceAnimate = DictionaryConvert.boolValue(parameters, "spliceAnimate");
        this.configKey = DictionaryConvert.stringValue(parameters, "configKey");
        this.timeScale = DictionaryConvert.floatValue(parameters, "timeScale", 1.0f);

        this.skills = DictionaryConvert.listValue(parameters, "skill");
        List<string> nextStrings = getStrings(parameters, "next");
        this.next = nextStrings == null ? null : nextStrings.ToArray();
        this.preventBy = getStrings(parameters, "preventBy");

        // The string "none" counts as no animation.
        this.animateNameExist = this.animateName != null && this.animateName != "none";
        this.skillsExist = this.skills != null;
        this.nextExist = this.next != null;
        this.preventByExist = this.preventBy != null;
    }

    /// <summary>
    /// Drops null entries and entries equal to Lowercase.None, and returns null rather than an
    /// empty list, so each *Exist flag means at least one usable string. Every element is cast to
    /// string, so a non-string entry throws InvalidCastException. For example, ["a", null] gives
    /// ["a"], while [null] gives null.
    /// </summary>
    private List<string> getStrings(Dictionary<string, object> parameters, string key)
    {
        List<object> temp = DictionaryConvert.listValue(parameters, key);
        if(temp != null && temp.Count > 0)
        {
            List<string> _data = new List<string>();
            foreach(string str in temp)
            {
                if(str == null || StringConvert.equals(str, Lowercase.None))
                {
                    continue;
                }
                _data.Add(str);
            }
            if(_data.Count > 0)
            {
                return _data;
            }
        }
        return null;
    }
}

public class UnitSpliceObject
{
    public string key;
    public string defaultValue;

    public UnitSpliceObject(Dictionary<string, object> parameters)
    {
        this.key = DictionaryConvert.stringValue(parameters, "key");
        // A missing "default" entry becomes an empty string.
        this.defaultValue = DictionaryConvert.stringValue(parameters, "default", string.Empty);
    }
}

public static class UnitGroup
{
    public const int Table = 0;
    public const int Plate = 1;
    public const int Food = 2;
    public const int PlateFill = 3;

    /// <summary>
    /// Sizes the per-group arrays in UnitManager, so it must stay one more than the highest group
    /// id, which is 3.
    /// </summary>
    public static int Max = 4;

    /// <summary>
    /// Default class name per group, used by UnitManager.createUnit; PlateFill units are Gourmet
    /// unless a class name is passed.
    /// </summary>
    public static Dictionary<int, string> ClassNames = new Dictionary<int, string>
    {
        {
            Table, "Table"
        },
        {
            Plate, "Plate"
        },
        {
            Food, "Food"
        },
        {
            PlateFill, "Gourmet"
        },
    };
}
