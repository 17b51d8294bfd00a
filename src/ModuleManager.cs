/*
 * Reads module.json to register, per module name, the singleton config handler and data handler of
 * each listed class. It then fans game-wide operations out to them: reloading user data or config,
 * clearing prefixed data, dropping the database and switching language. Handlers are fetched
 * through each type's static Instance property, so the class names in the config must resolve with
 * System.Type.GetType. It also builds a device identifier by trying the telephony device id, the
 * Android id and the wlan0 address in turn. What it finds is hashed with MD5; otherwise it falls
 * back to a GUID kept in PlayerPrefs.
 */
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 模块管理
/// </summary>
public sealed class ModuleManager : ConfigHandler<ModuleManager> {
    private Dictionary<string, IConfigHandler> _moduleConfigs;
    public Dictionary<string, IConfigHandler> moduleConfigs { get { return _moduleConfigs; } }

    private Dictionary<string, IDataHandler> _moduleDatas;
    public Dictionary<string, IDataHandler> moduleDatas { get { return _moduleDatas; } }

    public const string DefaultMacString = "00000000000000000000000000000000";
    public const string DeviceUuidString = "DeviceUuidString";

    protected override void OnInit() {
        _configRelativeURL = "module.json";

        _moduleConfigs = new Dictionary<string, IConfigHandler>();
        _moduleDatas = new Dictionary<string, IDataHandler>();
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
        // Both maps are emptied so that reloading the config replaces every registration instead
        // of adding to it.
        _moduleConfigs.Clear();
        _moduleDatas.Clear();
        foreach (var moduleData in DictionaryConvert.listValue(_config, "config")) {
            var data = moduleData.toDictionary();
            var className = DictionaryConvert.stringValue(data, "class");
            var moduleName = DictionaryConvert.stringValue(data, "module");
            // 加载 config 的设定
            var configPath = DictionaryConvert.stringValue(data, "configPath");
            var type = System.Type.GetType(className);
            // An entry with configPath registers a config handler, and the first entry for a
            // module name wins. For a later duplicate, continue skips the whole entry, so its
            // tableName is not read either.
            if (!string.IsNullOrEmpty(configPath)) {
                if (_moduleConfigs.ContainsKey(moduleName)) {
                    continue;
                }

                var configHandler = type.getStaticProperty<IConfigHandler>("Instance");
                _moduleConfigs.Add(moduleName, configHandler);
            }
            // 加载 data 的设定
            var tableName = DictionaryConvert.stringValue(data, "tableName");
            // An entry with tableName registers the same Instance as a data handler, so one module
            // may appear in both maps.
            if (!string.IsNullOrEmpty(tableName)) {
                if (_moduleDatas.ContainsKey(moduleName)) {
                    continue;
                }

                var dataHandler = type.getStaticProperty<IDataHandler>("Instance");
                _moduleDatas.Add(moduleName, dataHandler);
            }
        }
    }

    public void ReloadGameData() {
        // User defaults reload before the module data, then each registered data handler reloads
        // its user data.
        UserDefaultsDataHandler.Instance.ReloadUserData();
        foreach (var item in _moduleDatas) {
            item.Value.ReloadUserData();
        }

        // 判断现在版本是否不同
        var lastAppVersion = Common.StringFromUserDefaults("AppVersion");
        var currentAppVersion = Application.version;
        // The running version is stored when none is saved or the saved one differs. Nothing else
        // reacts to the change here.
        if (string.IsNullOrEmpty(lastAppVersion) || !lastAppVersion.Equals(currentAppVersion)) {
            Common.SetStringToUserDefaults(currentAppVersion, "AppVersion");
        }
    }

    public void ClearGameDataByPrefix() {
        foreach (var item in _moduleDatas) {
            item.Value.ClearGameDataByPrefix();
        }
    }

    /// <summary>
    /// 重载配置
    /// </summary>
    public void ReloadGameConfigByPrefix() {
        foreach (var item in _moduleDatas) {
            item.Value.ReloadConfigByPrefix();
        }
    }

    /// <summary>
    /// 重新读取玩家数据
    /// </summary>
    public void ReloadGameDataByPrefix() {
        foreach (var item in _moduleDatas) {
            item.Value.ReloadUserDataByPrefix();
        }
    }

    /// <summary>
    /// 刪除資料庫
    /// </summary>
    public void DropDB() {
        // The shared database is dropped first, then each non-null data handler drops its own
        // part.
        DatabaseManager.Instance.Drop();
        if (!moduleDatas.isNull()) {
            foreach (var item in _moduleDatas) {
                if (!item.Value.isNull()) {
                    item.Value.DropDB();
                }
            }
        }
    }

    /// <summary>
    /// 改变使用语言
    /// </summary>
    public override void ChangeLanguage() {
        // Data handlers switch language before config handlers, and the date formatter follows
        // last.
        foreach (var item in _moduleDatas) {
            if (!item.Value.isNull()) {
                item.Value.ChangeLanguage();
            }
        }

        foreach (var item in _moduleConfigs) {
            if (!item.Value.isNull()) {
                item.Value.ChangeLanguage();
            }
        }

        DateTimeFormatter.ChangeLanguage();
    }

    private static string GetMd5Hash(string input)
    {
        // Empty input returns an empty string instead of a hash.
        if (input == string.Empty)
        {
            return string.Empty;
        }

        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
        byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

        StringBuilder sBuilder = new StringBuilder();
        // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a 32-character string.
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }

    public static string GenerateGlobalUniqueIdentifier()
    {
        // Every Java call sits inside this outer try, so any exception returns the PlayerPrefs
        // GUID instead.
        try
        {
            string identifier = string.Empty;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass context = new AndroidJavaClass("android.content.Context");
            string context_TELEPHONY_SERVICE = context.GetStatic<string>("TELEPHONY_SERVICE");
            AndroidJavaObject telephonyManager = activity.Call<AndroidJavaObject>("getSystemService", context_TELEPHONY_SERVICE);
            bool useAndoridID = false;
            // If getDeviceId throws, the Android id from Settings.Secure is used instead. A null
            // result from either call becomes empty.
            try
            {
                identifier = telephonyManager.Call<string>("getDeviceId");
            }
            catch
            {
                useAndoridID = true;
            }
            if (identifier == null) identifier = string.Empty;

            if (useAndoridID)
            {
                AndroidJavaClass settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
                string settingsSecure_ANDROID_ID = settingsSecure.GetStatic<string>("ANDROID_ID");
                AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
                identifier = settingsSecure.CallStatic<string>("getString", contentResolver, settingsSecure_ANDROID_ID);
                if (identifier == null) identifier = string.Empty;
            }

            // With no identifier, the first line of the wlan0 address file is read and its colons
            // removed. If reading fails, DefaultMacString is kept.
            if (identifier == string.Empty)
            {
                string macAddress = DefaultMacString;
                try
                {
                    StreamReader f = new StreamReader("/sys/class/net/wlan0/address");
                    macAddress = f.ReadLine();
                    f.Close();
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(e);
                }
                identifier = macAddress.Replace(":", string.Empty);
            }

            // Only an identifier equal to DefaultMacString goes to the GUID path; every other
            // value is MD5-hashed.
            return identifier == DefaultMacString ? GetDeviceUniqueIdentifier() : GetMd5Hash(identifier);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
            return GetDeviceUniqueIdentifier();
        }
    }

    public static string GetDeviceUniqueIdentifier()
    {
        // The first call creates a GUID and saves it under DeviceUuidString at once. Later calls,
        // in this or later sessions, return that same value.
        if (PlayerPrefs.HasKey(DeviceUuidString))
        {
            return PlayerPrefs.GetString(DeviceUuidString);
        }
        else
        {
            string ret = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString(DeviceUuidString, ret);
            PlayerPrefs.Save();
            return ret;
        }
    }
}
