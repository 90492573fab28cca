/*
 * Holds the player's runtime and saved state as a singleton. Counters live in intData keyed by
 * event IDs, unlock flags live in per-kind maps, and extra text lives in stringdata; all of it is
 * stored as strings through ArchiveManager under userId. The Set and Get overloads turn lists and
 * maps into '|'-separated text and back. Init reads launch flags, then Load fills the maps and
 * applies defaults, then the locked-weapon list is built; Save writes everything back. Each
 * SetValue also dispatches an event whose ID is the key, and coin, combo and spin changes push
 * messages to UI windows.
 */
using System;
using System.Collections.Generic;
using Data.Beans;
using Data.Containers;
using UnityEngine;
public partial class GameData : SingletonTemplate<GameData>
{
    /// <summary>
    /// The one member takes its number from EventID.DataCurLevel, so it can stand in for that event
    /// ID as an intData key.
    /// </summary>
    public enum KEY
    {
        CUR_BIG_LEVEL_INDEX = EventID.DataCurLevel
    }
    /// <summary>
    /// Cursor into notUnlockWeaponList used by GetNextUnlcokWeaponOld. Load restores it from
    /// EXTRA_WEAPON_DATA and Save writes it back there.
    /// </summary>
    public int DataCurWeaponUnlockIndex = 0;

    public LeanTweenType easeType = LeanTweenType.easeInCubic;
    public float dropYRate = 0.25f;
    public float dropXRate = 0.5f;
    public int maxFreeSpinCount = 5;
    public int maxSpinCoinCount = 10;

    public int maxXifuCount = 10;

    public int comboCd = 3;

    /// <summary>
    /// Archive slot name passed to ArchiveManager.Load and Save, so every key below is read from
    /// and written to this one slot.
    /// </summary>
    public string userId = "999999";

    //data
    private Dictionary<int, int> intData = new Dictionary<int, int>();
    private Dictionary<int, int> tempData = new Dictionary<int, int>();

    /// <summary>
    /// Weapon id to flag map. An entry equal to 1 marks the weapon as unlocked; unlockSkin and
    /// unlockMotion follow the same rule.
    /// </summary>
    private Dictionary<int, int> unlockWeapon = new Dictionary<int, int>();

    /// <summary>
    /// Per-weapon unlock levels that take precedence over the weapon table's unlockLevel.
    /// SetUnlockWeapon drops an entry once that weapon is unlocked.
    /// </summary>
    private Dictionary<int, int> notUnlockWeaponLevel = new Dictionary<int, int>();

    private Dictionary<int, int> unlockSkin = new Dictionary<int, int>();
    private Dictionary<int, int> unlockMotion = new Dictionary<int, int>();

    //划分解锁阶段的区间
    public List<t_weaponBean> notUnlockWeaponList = new List<t_weaponBean>();
    public int weaponUnlockInterval = 10;
    public int levelMaxGreenCoin = 80;
    //是否打开过转盘窗口
    public bool isSpinWindowOpen;


    public bool isAdShow = false;

    /// <summary>
    /// Stored in PlayerPrefs and on by default (missing key reads as 1). The setter mutes or
    /// restores AudioListener.volume globally and stops the BGM when turned off.
    /// </summary>
    public static bool toggleAudio
    {
        get
        {
            return PlayerPrefs.GetInt("toggleAudio", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("toggleAudio", value ? 1 : 0);
            // toggleMusic and toggleSound write the same global AudioListener.volume, so turning
            // any one of the three on restores full volume for all audio.
            if (value)
            {
                AudioListener.volume = 1;
            }
            else
            {
                AudioListener.volume = 0;
                ResHelper.StopBGM();
            }
        }
    }

    public static bool toggleMusic
    {
        get
        {
            return PlayerPrefs.GetInt("toggleMusic", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("toggleMusic", value ? 1 : 0);
            if (value)
            {
                AudioListener.volume = 1;

            }
            else
            {
                AudioListener.volume = 0;
                ResHelper.StopBGM();
            }
        }
    }
    public static bool toggleSound
    {
        get
        {
            return PlayerPrefs.GetInt("toggleSound", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("toggleSound", value ? 1 : 0);
            if (value)
            {
                AudioListener.volume = 1;

            }
            else
            {
                AudioListener.volume = 0;
                ResHelper.StopBGM();
            }
        }
    }
    /// <summary>
    /// Only persisted; unlike the audio toggles its setter changes no engine state.
    /// </summary>
    public static bool toggleShake
    {
        get
        {
            return PlayerPrefs.GetInt("toggleShake", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("toggleShake", value ? 1 : 0);

        }
    }
    /// <summary>
    /// Produces "a|b|" with a trailing separator. The deserializers skip empty pieces, so that
    /// trailing '|' reads back harmlessly.
    /// </summary>
    private string serializeArray<T>(List<T> array)
    {
        string result = "";
        foreach (T v in array)
        {
            result += v.ToString() + "|";
        }
        return result;

    }
    private string serializeIntArray(List<int> array)
    {
        string result = "";
        foreach (int v in array)
        {
            result += v.ToString() + "|";
        }
        return result;

    }

    /// <summary>
    /// Each entry becomes key&amp;json|, for example {2: bean} gives "2&amp;{...}|". deserializeMap
    /// splits on '&amp;' to get the key and the JSON back.
    /// </summary>
    private string serializeMap<T>(Dictionary<int, T> map)
    {
        string result = "";
        foreach (var pair in map)
        {
            result += pair.Key.ToString() + "&" + JsonUtility.ToJson(pair.Value) + "|";
        }
        return result;
    }
    private string serializeIntMap(Dictionary<int, long> map)
    {
        string result = "";
        foreach (var pair in map)
        {
            result += pair.Key.ToString() + "," + pair.Value.ToString() + "|";
        }
        return result;
    }
    private string serializeStringMap(Dictionary<int, string> map)
    {
        string result = "";
        foreach (var pair in map)
        {
            result += pair.Key.ToString() + "," + pair.Value + "|";
        }
        return result;
    }
    /// <summary>
    /// For example {3:7, 5:2} gives "3,7|5,2|". deserializeIntMap reverses this, and a repeated key
    /// keeps the last value read.
    /// </summary>
    private string serializeIntMap(Dictionary<int, int> map)
    {
        string result = "";
        foreach (var pair in map)
        {
            result += pair.Key.ToString() + "," + pair.Value.ToString() + "|";
        }
        return result;
    }
    private string serializeLongMap(Dictionary<int, long> map)
    {
        string result = "";
        foreach (var pair in map)
        {
            result += pair.Key.ToString() + "," + pair.Value.ToString() + "|";
        }
        return result;
    }

    private List<int> deserializeIntArray(string data)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(data))
        {
            return list;
        }
        // An empty or null string yields an empty collection rather than an exception. A piece
        // that is not a number makes int.Parse throw.
        string[] pieces = data.Split('|');
        foreach (string v in pieces)
        {
            if (string.IsNullOrEmpty(v))
            {
                continue;
            }

            list.Add(int.Parse(v));

        }
        return list;
    }
    private Dictionary<int, int> deserializeIntMap(string data)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(data))
        {
            return map;
        }
        string[] pieces = data.Split('|');
        foreach (string v in pieces)
        {
            if (string.IsNullOrEmpty(v))
            {
                continue;
            }
            string[] pair = v.Split(',');
            map[int.Parse(pair[0])] = int.Parse(pair[1]);

        }
        return map;
    }
    private Dictionary<int, long> deserializeLongMap(string data)
    {
        Dictionary<int, long> map = new Dictionary<int, long>();
        if (string.IsNullOrEmpty(data))
        {
            return map;
        }
        string[] pieces = data.Split('|');
        foreach (string v in pieces)
        {
            if (string.IsNullOrEmpty(v))
            {
                continue;
            }
            string[] pair = v.Split(',');

            map[int.Parse(pair[0])] = long.Parse(pair[1]);
        }
        return map;
    }
    private Dictionary<int, string> deserializeStringMap(string data)
    {
        Dictionary<int, string> map = new Dictionary<int, string>();
        if (string.IsNullOrEmpty(data))
        {
            return map;
        }
        string[] pieces = data.Split('|');
        foreach (string v in pieces)
        {
            if (string.IsNullOrEmpty(v))
            {
                continue;
            }
            // A value is read back whole only when it holds neither ',' nor '|', since both are
            // split on and only pair[1] is kept.
            string[] pair = v.Split(',');

            map[int.Parse(pair[0])] = pair[1];
        }
        return map;
    }

    private List<string> deserializeStringArray(string data)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(data))
        {
            return list;
        }
        string[] pieces = data.Split('|');
        foreach (string v in pieces)
        {
            if (string.IsNullOrEmpty(v))
            {
                continue;
            }
            list.Add(v);
        }


        return list;
    }





    private Dictionary<int, T> deserializeMap<T>(string data)
    {
        Dictionary<int, T> map = new Dictionary<int, T>();
        if (string.IsNullOrEmpty(data))
        {
            return map;
        }
        string[] pieces = data.Split('|');
        foreach (string v in pieces)
        {
            if (string.IsNullOrEmpty(v))
            {
                continue;
            }
            string[] pair = v.Split('&');

            map[int.Parse(pair[0])] = JsonUtility.FromJson<T>(pair[1]);
        }
        return map;
    }

    #region Value
    /// <summary>
    /// Every Set overload ends here, so all persisted values are strings in the archive until the
    /// matching Get parses them.
    /// </summary>
    public void Set(string key, string value)
    {
        SingletonTemplate<ArchiveManager>.Singleton.Set(key, value);
    }
    public void Set(string key, int value)
    {
        Set(key, value.ToString());
    }
    public void Set(string key, float value)
    {
        Set(key, value.ToString());
    }
    public void Set(string key, long value)
    {
        Set(key, value.ToString());
    }
    public void Set(string key, bool isTrue)
    {
        Set(key, isTrue ? "1" : "0");
    }
    public void Set(string key, List<int> array)
    {
        Set(key, serializeIntArray(array));
    }
    public void Set(string key, Dictionary<int, long> map)
    {
        Set(key, serializeLongMap(map));
    }
    /// <summary>
    /// Non-generic overloads are preferred over Set&lt;T&gt;, so Dictionary&lt;int,int&gt;,
    /// &lt;int,long&gt; and &lt;int,string&gt; arguments use the comma format here rather than
    /// JSON.
    /// </summary>
    public void Set(string key, Dictionary<int, int> map)
    {
        Set(key, serializeIntMap(map));
    }
    public void Set(string key, Dictionary<int, string> map)
    {
        Set(key, serializeStringMap(map));
    }
    public void Set<T>(string key, Dictionary<int, T> map)
    {
        Set(key, serializeMap<T>(map));
    }

    public void Set(string key, List<string> array)
    {
        Set(key, serializeArray(array));
    }
    #endregion



    #region Get
    public string GetString(string key, string defaultValue = "")
    {
        return SingletonTemplate<ArchiveManager>.Singleton.Get(key, defaultValue);
    }
    /// <summary>
    /// int.TryParse sets its out argument to 0 on failure, so a stored string that is not an
    /// integer returns 0 rather than defaultValue. GetFloat and GetLong behave the same way.
    /// </summary>
    public int GetInt(string key, int defaultValue = 0)
    {
        int value = defaultValue;
        int.TryParse(GetString(key, value.ToString()), out value);
        return value;
    }
    public float GetFloat(string key, float defaultValue = 0f)
    {
        float value = defaultValue;
        float.TryParse(GetString(key, value.ToString()), out value);
        return value;
    }
    public long GetLong(string key, long defaultValue = 0L)
    {
        long value = defaultValue;
        long.TryParse(GetString(key, value.ToString()), out value);
        return value;
    }
    /// <summary>
    /// Only the exact string "1" reads as true; any other stored text reads as false.
    /// </summary>
    public bool GetBool(string key, bool isTrue = false)
    {
        return GetString(key, isTrue ? "1" : "0") == "1";
    }
    public List<string> GetStringArray(string key)
    {
        return deserializeStringArray(GetString(key, ""));
    }

    public List<int> GetIntArray(string key)
    {
        return deserializeIntArray(GetString(key, ""));
    }
    public Dictionary<int, T> GetMap<T>(string key)
    {
        return deserializeMap<T>(GetString(key, ""));
    }
    public Dictionary<int, long> GetLongMap(string key)
    {
        return deserializeLongMap(GetString(key, ""));
    }
    public Dictionary<int, int> GetIntMap(string key)
    {
        return deserializeIntMap(GetString(key, ""));
    }
    public Dictionary<int, string> GetStringMap(string key)
    {
        return deserializeStringMap(GetString(key, ""));
    }

    public void InitConfigValue()
    {

    }

    public static t_anythingBean GetConfigBean(int id)
    {
        return GameDataManager.Instance.t_anythingContainer.GetBean(id);
    }

    /// <summary>
    /// Reads the value column of the t_anything config row with this id, falling back to
    /// defaultValue when no row exists.
    /// </summary>
    public static float GetConfig(int id, int defaultValue = 0)
    {
        var bean = GameDataManager.Instance.t_anythingContainer.GetBean(id);
        if (bean == null)
        {
            return defaultValue;
        }

        return bean.value;
    }

    public static string GetConfigText(int id)
    {
        var bean = GameDataManager.Instance.t_anythingContainer.GetBean(id);
        if (bean == null)
        {
            return string.Empty;
        }

        return bean.text;
    }
    #endregion

    #region 存数据
    /// <summary>
    /// Catch-all for other types, such as BuffList, which are stored as JsonUtility JSON.
    /// </summary>
    public void Set<T>(string key, T value)
    {
        string json = JsonUtility.ToJson(value);
        Set(key, json);
    }
    /// <summary>
    /// Falls back to a fresh new T() when deserialization yields null, so callers such as Load
    /// always get an object.
    /// </summary>
    public T Get<T>(string key) where T : new()
    {
        T value = JsonUtility.FromJson<T>(GetString(key));
        if (value != null)
        {
            return value;
        }
        return new T();
    }
    #endregion


    #region life circle
    private int mRemainFreeSpinCount = 0;
    /// <summary>
    /// Every assignment, including the ones in UpdateFreeSpinData during Load, sends a data-change
    /// message to the slot window.
    /// </summary>
    public int remainFreeSpinCount
    { 
        get { return mRemainFreeSpinCount; } 
        set
        {
            mRemainFreeSpinCount = value;
            SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.SlotWindow.comName,
                (int)LayoutCommand.LayoutCommand_DataChange, null);
        }
    }

    public int freeSpinCoinPool = 0;

    private int _greenCoin;

    public int greenCoin
    {
        get => _greenCoin;
        set
        {
            // Kept within 0..99: setting 120 stores 99 and setting -5 stores 0. The clamped value
            // goes to the main and slot windows and to GREEN_COIN listeners.
            _greenCoin = Mathf.Clamp(value, 0, 99);
            SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName,
                (int)LayoutCommand.LayoutCommand_ShowGreenCoin, _greenCoin);
            SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.SlotWindow.comName,
                (int)LayoutCommand.LayoutCommand_LevelUpdate, _greenCoin);
            SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int)EVENT.GREEN_COIN, null);
        }
    }

    public float energy;

    public bool isFirstLaunch;

    /// <summary>
    /// Startup sequence. Load must run before CheckUnlockWeapon, because the latter reads
    /// unlockWeapon and TAP_NUM from the loaded data.
    /// </summary>
    public void Init()
    {
        // True only on the first run: the flag is read with default 1 and immediately cleared to
        // 0.
        isFirstLaunch = PlayerPrefs.GetInt("isFirstLaunch", 1) == 1;
        PlayerPrefs.SetInt("isFirstLaunch", 0);
        // Written once, when no value is stored yet, and never overwritten afterwards.
        if (string.IsNullOrEmpty(GetString("firstLoginTime", "")))
        {
            Set("firstLoginTime", DateTime.Now.ToFileTimeUtc().ToString());
        }
        
        // Self-assignment runs the setters so the stored preferences are applied to AudioListener
        // at startup.
        toggleAudio = toggleAudio;

        toggleShake = toggleShake;

        Load();
        CheckUnlockWeapon();
    }
    public int OneGameMaxCount;
    public int comboCount;
    public int oneGameMaxCombo;
    public Dictionary<int, string> stringdata;
    public BuffList buffs;
    /// <summary>
    /// Pulls the archive for userId into memory, then fills in defaults and unlocks for anything
    /// missing.
    /// </summary>
    public void Load()
    {
        SingletonTemplate<ArchiveManager>.Singleton.Load(userId);
        // The string values hold the day marker that UpdateFreeSpinData reads and writes, so they
        // come back from the archive, as Save writes them.
        stringdata = GetStringMap("stringdata");

        // Expired buffs are pruned right after loading.
        buffs = Get<BuffList>("buffs");
        buffs.CheckBuffIsEnd();


        intData = GetIntMap("intData");

        unlockWeapon = GetIntMap("unlockWeapoin");
        notUnlockWeaponLevel = GetIntMap("notUnlockWeaponLevel");

        unlockSkin = GetIntMap("unlockSkin");
        unlockMotion = GetIntMap("unlockMotion");

        UpdateFreeSpinData();

        // When the stored TAP_NUM equals MAX_TAP_NUM and both exceed 1, TAP_NUM is moved one
        // higher. For example, 7 and 7 become TAP_NUM 8.
        int lastTap = GetValue((int)EVENT.MAX_TAP_NUM, 0); // TAP计数
        int curTap = GetValue((int)EVENT.TAP_NUM, 1); // 最新的Tap
        if (curTap == lastTap && lastTap > 1)
        {
            // 达到TAP上限，TAP计数回退至上一 Tap
            SetLevel(curTap + 1, 0);
        }
        // Goes through the greenCoin setter, so the loaded value is clamped and broadcast to the
        // windows.
        greenCoin = GetValue((int)EVENT.GREEN_COIN, 0);
        // Each SetValue(GetValue(k, d)) pair keeps a stored value or writes the DebugTool default
        // into intData and dispatches its event. The weapon default is at least 1.
        SetValue((int)EVENT.CUR_WEAPON, GetValue((int)EVENT.CUR_WEAPON, Mathf.Max(1, DebugTool.Singleton.weaponId)));
        SetValue((int)EVENT.CUR_SKIN, GetValue((int)EVENT.CUR_SKIN, DebugTool.Singleton.skinId));
        SetValue((int)EVENT.CUR_MOTION, GetValue((int)EVENT.CUR_MOTION, DebugTool.Singleton.motionId));
        SetValue((int)EVENT.CUR_WEAPON_UNLOCK_LEVEL, GetValue((int)EVENT.CUR_WEAPON_UNLOCK_LEVEL, 1));
        DataCurWeaponUnlockIndex = GetValue((int)EVENT.EXTRA_WEAPON_DATA, 0);
        SetValue((int)EVENT.EXTRA_WEAPON_DATA, DataCurWeaponUnlockIndex);
        SetValue((int)EVENT.DIAMOND, GetValue((int)EVENT.DIAMOND, DebugTool.Singleton.Diamond));

        // Marks the default weapon, skin and motion as unlocked, so those are always available
        // after a load.
        SetUnlockWeapon(Mathf.Max(1, DebugTool.Singleton.weaponId));
        SetUnlockSkin(DebugTool.Singleton.skinId);
        SetUnlockMotion(DebugTool.Singleton.motionId);
        ResetEnergy();
        LoadConfigValue();
    }

    /// <summary>
    /// These values are set from the config table every time Load runs; for example, a missing row
    /// makes weaponUnlockInterval 5 in place of its field initializer 10.
    /// </summary>
    public void LoadConfigValue()
    {
        maxXifuCount = (int)GetConfig(2, 0);
        weaponUnlockInterval = (int)GetConfig(4, 5);
        levelMaxGreenCoin = (int)GetConfig(6, 0);
        Debug.LogError("max :" + maxXifuCount);
    }

    /// <summary>
    /// Fields kept outside intData are copied into it before intData itself is written, so their
    /// latest values reach the archive.
    /// </summary>
    public void Save()
    {
        Set("remainFreeSpinCount", remainFreeSpinCount);
        Set("freeSpinCoinPool", freeSpinCoinPool);
        Set("buffs", buffs);
        Set("stringdata", stringdata);

        SetValue((int)EVENT.EXTRA_WEAPON_DATA, DataCurWeaponUnlockIndex);
        SetValue((int)EVENT.GREEN_COIN, greenCoin);

        Set("intData", intData);
        Set("unlockWeapoin", unlockWeapon);
        Set("notUnlockWeaponLevel", notUnlockWeaponLevel);
        Set("unlockSkin", unlockSkin);
        Set("unlockMotion", unlockMotion);
        SingletonTemplate<ArchiveManager>.Singleton.Save(userId);
    }

    
    /// <summary>
    /// Writes the level to TAP_NUM, which the weapon unlock checks read as the current level.
    /// </summary>
    public void SetLevel(int level,int index)
    {
        SetValue((int)EVENT.TAP_NUM, level);
    }

    public void SetCurWeaponUnlockLevel(int level)
    {
        SetValue((int)EVENT.CUR_WEAPON_UNLOCK_LEVEL, level);
    }

    /// <summary>
    /// The string store shares key space with intData but is a separate map. stringdata must be
    /// loaded before these calls.
    /// </summary>
    public void SetValue(int key, string value)
    {
        stringdata[key] = value;
    }
    /// <summary>
    /// Returns null for a key that has never been set.
    /// </summary>
    public string GetStringValue(int key)
    {
        string value = null;
        stringdata.TryGetValue(key, out value);
      

        return value;
    }

    /// <summary>
    /// Stores value only when it exceeds the current one (missing reads as 0). For example, current
    /// 5 with value 8 stores 8 and returns true.
    /// </summary>
    public bool MaxValue(int key, int value)
    {
        bool isChange = false;
        if (value > GetValue(key)) 
        {
            SetValue(key, value);
            isChange = true;
        }
        return isChange;
    }

    /// <summary>
    /// A missing key counts as 0, so the first AddValue(k, 3) stores 3. Each call dispatches the
    /// key's event through SetValue.
    /// </summary>
    public void AddValue(int key, int value)
    {
        SetValue(key, value + GetValue(key));
    }
    public void SubValue(int key, int value)
    {
        AddValue(key, -value);
    }

    /// <summary>
    /// The key doubles as the event ID, so listeners for that event fire after each write, even
    /// when the value is unchanged.
    /// </summary>
    public void SetValue(int key, int value)
    {
        intData[key] = value;
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(key, null);
    }

    /// <summary>
    /// Distinguishes a missing key (defaultValue) from a stored 0.
    /// </summary>
    public int GetValue(int key, int defaultValue = 0)
    {
        int value = 0;
        if (!intData.TryGetValue(key, out value))
        {
            value = defaultValue;
        }
        return value;
    }

    public void ResetEnergy() {
        SetEnergy(0,false);
    }

    public void AddEnergy(float addEnergy)
    {
        SetEnergy(energy + addEnergy);
    }

    public void SetEnergy(float energy,bool isAnim = true)
    {
        // While the player has infinite energy, the stored energy never drops below 100. The value
        // is also pushed to Player when one exists.
        this.energy = Player.Singleton != null && Player.Singleton.isInfEnergy ? Mathf.Max(100f, energy) : energy;
        if (Player.Singleton != null)
        {
            Player.Singleton.SetEnergy(this.energy,isAnim);
        }
    }

    /// <summary>
    /// Clears the per-run stats: peak combo, CUR_GOLD_NUM and oneGameGold.
    /// </summary>
    public void ResetOneGameData()
    {
        ResetOneGameMaxCombo();
        SetValue((int)EVENT.CUR_GOLD_NUM,0);
        oneGameGold = 0;
        
    }

    public int oneGameGold;

    public void ResetOneGameMaxCombo() {
        oneGameMaxCombo = 0;
    }

    /// <summary>
    /// Folds the finishing combo into the run's peak before zeroing it.
    /// </summary>
    public void ResetCombo() {
        if(comboCount > oneGameMaxCombo) {
            oneGameMaxCombo = comboCount;
        }
        comboCount = 0;
    }

    /// <summary>
    /// Tracks the run's peak as combos accumulate and sends the new count to the main window.
    /// </summary>
    public void AddCombo(int combo) {
        comboCount += combo;
        if (comboCount > oneGameMaxCombo) {
            oneGameMaxCombo = comboCount;
        }
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)LayoutCommand.LayoutCommand_ComboUpdate, comboCount);
    }

    /// <summary>
    /// Gold is added both to this run's total and to the persistent DIAMOND counter, then the new
    /// DIAMOND total is shown and GET_GOLD is raised.
    /// </summary>
    public void AddGold(int value)
    {
        oneGameGold += value;
        AddValue((int)EVENT.DIAMOND, value);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)LayoutCommand.LayoutCommand_ShowDiamond, GetValue((int)EVENT.DIAMOND));
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int)DataEvent.GET_GOLD, null);
    }

    public void SubGold(int value)
    {
        SubValue((int)EVENT.DIAMOND, value);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)LayoutCommand.LayoutCommand_ShowDiamond, GetValue((int)EVENT.DIAMOND));
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int)DataEvent.GET_GOLD, null);
    }

    public void SetGold(int value)
    {
        SetValue((int)EVENT.DIAMOND, value);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)LayoutCommand.LayoutCommand_ShowDiamond, GetValue((int)EVENT.DIAMOND));
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int)DataEvent.GET_GOLD, null);
    }

    public void SetCombo(int combo) {
        this.comboCount = combo;
    }

   


    /// <summary>
    /// Persistent best combo across runs, as opposed to oneGameMaxCombo, which resets each run.
    /// </summary>
    public void UpdateMaxCombo(int combo)
    {
        var max = GetValue((int)EVENT.MAX_COMBO_NUM, 0);
        if (combo > max)
        {
            SetValue((int)EVENT.MAX_COMBO_NUM, combo);
        }
    }


    /// <summary>
    /// Non-positive ids or levels are ignored.
    /// </summary>
    public void SetUnlockWeaponLevel(int id, int level)
    {
        if (id > 0 && level > 0)
        {
            notUnlockWeaponLevel[id] = level;
        }
        
    }

    /// <summary>
    /// Highest override level when overrides exist; otherwise the unlockLevel of the last row in
    /// the weapon table. For example, overrides {3:20, 4:35} give 35.
    /// </summary>
    public int GetUnlockWeaponMaxLevel()
    {
        if (notUnlockWeaponLevel.Count > 0)
        {
            int maxlevel = 0;
            
            foreach (var level in notUnlockWeaponLevel.Values)
            {
                if (level > maxlevel)
                {
                    maxlevel = level;
                }
            }
            return maxlevel;
        }
        else
        {
            var weap = GameDataManager.Instance.t_weaponContainer.getList();
            return weap[weap.Count - 1].unlockLevel;
        }
    }

    /// <summary>
    /// Override first, then the table; -1 when the id has neither.
    /// </summary>
    public int GetUnlockWeaponLevel(int id)
    {
        if (notUnlockWeaponLevel.ContainsKey(id))
        {
            return notUnlockWeaponLevel[id];
        }
        else
        {
            var weap = GameDataManager.Instance.t_weaponContainer.GetBean(id);
            if (weap == null)
            {
                return -1;
            }
            return weap.unlockLevel;
        }
        
    }

    public bool IsUnlockWeapon(int id)
    {
        return unlockWeapon.Get(id) == 1;
    }
    public bool IsUnlockSkin(int id)
    {
        return unlockSkin.Get(id) == 1;
    }
    public bool IsUnlockMotion(int id)
    {
        return unlockMotion.Get(id) == 1;
    }

    /// <summary>
    /// Besides setting the flag, takes the weapon out of the pending list and the override map so
    /// later lookups no longer offer it.
    /// </summary>
    public void SetUnlockWeapon(int id)
    {
        unlockWeapon[id] = 1;
        if (notUnlockWeaponList != null)
        {
            for (int i = 0; i < notUnlockWeaponList.Count; i++)
            {
                if (notUnlockWeaponList[i].t_id == id)
                {
                    notUnlockWeaponList.RemoveAt(i);
                    break;
                }
            }
        }

        if (notUnlockWeaponLevel != null)
        {
            notUnlockWeaponLevel.TryRemove(id);
        }
        
    }
    public void SetUnlockSkin(int id)
    {
        unlockSkin[id] = 1;
    }
    public void SetUnlockMotion(int id)
    {
        unlockMotion[id] = 1;
    }

    /// <summary>
    /// Rebuilds notUnlockWeaponList from the weapon table. A weapon unlocked during this pass is
    /// added first and then removed by SetUnlockWeapon, so the list ends up holding only weapons
    /// still locked.
    /// </summary>
    public void CheckUnlockWeapon()
    {
        var alllist = GameDataManager.Instance.t_weaponContainer.getList();
        var curMaxUnlockLevel = SingletonTemplate<GameData>.Singleton.GetValue((int) EVENT.TAP_NUM, 0);
        notUnlockWeaponList = new List<t_weaponBean>();
        for (int i = 0; i < alllist.Count; i++)
        {
            var weap = alllist[i];
            if (!IsUnlockWeapon(weap.t_id))
            {
                notUnlockWeaponList.Add(weap);

            }

            if (DebugTool.Singleton.IsDebug && DebugTool.Singleton.IsUnlockAllWeapon)
            {
                SetUnlockWeapon(weap.t_id);
                continue;
            }

            // The unlock test is strict: with TAP_NUM 10, weapons whose unlockLevel is 9 or less
            // unlock, and level 10 does not.
            if (!DebugTool.Singleton.UseOldUnlockWeapon)
            {
                if (weap.unlockLevel < curMaxUnlockLevel)
                {
                    SetUnlockWeapon(weap.t_id);
                }
            }
        }
    }

    public void UnlockAllWeapon()
    {
        var alllist = GameDataManager.Instance.t_weaponContainer.getList();
        notUnlockWeaponList = new List<t_weaponBean>();
        for (int i = 0; i < alllist.Count; i++)
        {
            var weap = alllist[i];
            SetUnlockWeapon(weap.t_id);
        }
    }

    /// <summary>
    /// Among pending weapons, picks the one with the lowest unlock level that is at least TAP_NUM -
    /// 1; on ties the earlier entry wins. For example, TAP_NUM 12 with levels 10, 15 and 20 returns
    /// the level 15 weapon.
    /// </summary>
    public t_weaponBean GetNextUnlcokWeapon()
    {
        var curLevel = SingletonTemplate<GameData>.Singleton.GetValue((int)EVENT.TAP_NUM, 0) - 1;
        t_weaponBean unlockWeap = null;
        int unlockLevel = 0;
        foreach (var weap in notUnlockWeaponList)
        {
            var unlockWeaponLevel = GetUnlockWeaponLevel(weap.t_id);
            if (unlockWeaponLevel >= curLevel)
            {
                if (unlockWeap == null)
                {
                    unlockWeap = weap;
                    unlockLevel = unlockWeaponLevel;
                }
                else
                {
                    if (unlockWeaponLevel < unlockLevel)
                    {
                        unlockWeap = weap;
                        unlockLevel = unlockWeaponLevel;
                    }
                }


            }
        }

        return unlockWeap;
    }

    /// <summary>
    /// With an override, returns that level minus weaponUnlockInterval (30 - 5 = 25). Otherwise
    /// returns the table unlockLevel of id - 1, or 0 when that row is missing.
    /// </summary>
    public int GetPreUnlockWeaponLevel(int curWeaponId)
    {
        if (notUnlockWeaponLevel.ContainsKey(curWeaponId))
        {
            return GetUnlockWeaponLevel(curWeaponId) - weaponUnlockInterval;
        }
        else
        {
            var preweap = GameDataManager.Instance.t_weaponContainer.GetBean(curWeaponId - 1);
            if (preweap == null)
            {
                return 0;
            }
            return preweap.unlockLevel;
        }
    }

    /// <summary>
    /// Returns null when nothing is pending. An index past the end wraps to 0.
    /// </summary>
    public t_weaponBean GetNextUnlcokWeaponOld()
    {
        if (notUnlockWeaponList == null || notUnlockWeaponList.Count <= 0)
        {
            return null;
        }
        var curLevel = SingletonTemplate<GameData>.Singleton.GetValue((int)EVENT.TAP_NUM, 0) - 1;
        if (DataCurWeaponUnlockIndex >= notUnlockWeaponList.Count)
        {
            DataCurWeaponUnlockIndex = 0;
        }
        var unlockWeap = notUnlockWeaponList[DataCurWeaponUnlockIndex];
        // Also falls back to index 0 when the weapon at the cursor needs a level above TAP_NUM -
        // 1.
        if (unlockWeap.unlockLevel > curLevel && DataCurWeaponUnlockIndex != 0)
        {
            DataCurWeaponUnlockIndex = 0;
            unlockWeap = notUnlockWeaponList[DataCurWeaponUnlockIndex];
        }
        
        return unlockWeap;
    }

    /// <summary>
    /// Runs during Load after stringdata is filled. It restores the coin pool and spin count,
    /// refills spins to maxFreeSpinCount on a new day, and then stamps the current time.
    /// </summary>
    public void UpdateFreeSpinData()
    {
        var strLastTime = GetStringValue((int)EVENT.TIME_LAST_DATA);
        // With no stored timestamp, the current time is used, so a first run counts as the same
        // day.
        var isCrossDay = Tools.IsCrossDay(string.IsNullOrEmpty(strLastTime) ? System.DateTime.Now : System.DateTime.FromFileTime(long.Parse(strLastTime)));
        freeSpinCoinPool = GetInt("freeSpinCoinPool", maxSpinCoinCount);
        if (isCrossDay)
        {
            remainFreeSpinCount = maxFreeSpinCount;
        }
        else
        {
            remainFreeSpinCount = GetInt("remainFreeSpinCount", maxFreeSpinCount);
        }

        // Refreshing the stamp means the next check compares against this load.
        SetValue((int)EVENT.TIME_LAST_DATA, DateTime.Now.ToFileTimeUtc().ToString());
    }
    #endregion
}
