/*
 * Generates, stores and displays a timed event log for a mission. MissionLogData.Initialize makes
 * one MissionLogitem per tick of the mission's duration, picking at random a boost, a reward or a
 * flavour text key, and then saves the log. MissionLog.Initialize loads the saved log. On every
 * call, UpdateLog rebuilds the rows and reward icons for the entries that current progress has
 * reached. MissionLogitem converts to and from dictionaries, and MissionLogData converts to and
 * from JSON through MiniJSON. The tick length tickUpdateMissionLogs from Configs converts between
 * seconds and entry indices on both the generating and the display side.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;
using ValueType = PrisaLin.ValueType;

namespace PrisaLin
{
public class MissionLog : MonoBehaviour
{
    [SerializeField]
    private Transform parentMsgs;
    [SerializeField]
    private Transform itemTemplate;

    /// <summary>
    /// Keys are the bonus types that already got an icon during the current refresh; only the keys
    /// are ever read.
    /// </summary>
    private Dictionary<ValueType, int> _dicRewards = new Dictionary<ValueType, int>();

    private RewardPanelHandler _rewardPanel;

    private List<GameObject> _items = new List<GameObject>();

    private MissionLogData _logs;

    private bool _isInited;

    private IResourcesManager _resourcesManager;

    /// <summary>
    /// currentProgress is in the same units as tickUpdateMissionLogs, which UpdateLog treats as
    /// seconds. The first refresh happens here.
    /// </summary>
    public void Initialize(IResourcesManager resourcesManager, float currentProgress, float duration, RewardPanelHandler panel)
    {
        _resourcesManager = resourcesManager;
        _rewardPanel = panel;

        _logs = new MissionLogData(_resourcesManager);
        _logs.Load();

        // Set before UpdateLog is called, because UpdateLog returns at once while this flag is
        // false.
        _isInited = true;

        UpdateLog(currentProgress, duration);
    }

    void RemoveOldItems()
    {
        // Destroys right away, so the old rows are gone before the new ones are added in the same
        // frame.
        for(int a = (_items.Count - 1); a >= 0; --a)
        {
            DestroyImmediate(_items[a].gameObject);
        }
        _items.Clear();
    }

    public void UpdateLog(float currentProgress, float duration)
    {
        // Calls made before Initialize are ignored.
        if (!_isInited)
            return;

        _dicRewards.Clear();
        _rewardPanel.Clear();

        // Adding one tick before dividing counts the current tick's entry as reached. For example,
        // with a 10 s tick and progress 25 s, lastIndex = (25 + 10) / 10 = 3, so entries 0 to 2
        // are shown.
        currentProgress += Configs.Instance.common.tickUpdateMissionLogs;

        int lastIndex = (int)(currentProgress / Configs.Instance.common.tickUpdateMissionLogs);
        // Only reports a mismatch between the stored count and the list; display carries on.
        if((_logs == null) || (_logs.numberOfRecords != _logs.logItems.Count))
        {
            Debug.LogError("INVALID LOG!");
        }
        // Progress past the generated entries stops the refresh before old rows are removed. The
        // previous rows stay, but the reward panel is already cleared.
        if(_logs.logItems.Count < lastIndex)
        {
            Debug.LogError("INVALID LAST INDEX " + lastIndex + " " + _logs.logItems.Count + " " + currentProgress + " " + duration);
            return;
        }

        RemoveOldItems();
        // Instantiate copies the active state, so the template is activated while cloning and
        // deactivated after the loop.
        itemTemplate.gameObject.SetActive(true);
        for (int a = 0; a < lastIndex; ++a)
        {
            GameObject gTmp = Instantiate(itemTemplate.gameObject);
            _items.Add(gTmp);
            gTmp.transform.SetParent(parentMsgs);
            gTmp.transform.localScale = Vector3.one;
            gTmp.transform.localPosition = Vector3.zero;
            // Each new row moves to the top, so the newest entry appears first.
            gTmp.transform.SetSiblingIndex(0);
            LogItemComponent ltmp = gTmp.GetComponent<LogItemComponent>();
            // timeIndex times the tick length gives the entry's time, shown as H:MM:SS. For
            // example, index 7 with a 10 s tick gives 0:01:10.
            TimeSpan time = TimeSpan.FromSeconds(_logs.logItems[a].timeIndex * Configs.Instance.common.tickUpdateMissionLogs);
            string label = time.Hours.ToString() + ":" + time.Minutes.ToString().PadLeft(2, '0')+ ":" + time.Seconds.ToString().PadLeft(2, '0');
            MissionLogitem mitemTmp = _logs.logItems[a];
            string locale = Localization.GetString(mitemTmp.localeKey);
            if (mitemTmp.boostData != null)
            {
                // ValueType.count never gets an icon, and each bonus type adds at most one icon
                // per refresh.
                if ((mitemTmp.boostData.typeBonus != ValueType.count) && (!_dicRewards.ContainsKey(mitemTmp.boostData.typeBonus)))
                {
                    _dicRewards.Add(mitemTmp.boostData.typeBonus, 0);
                    // Boost icons are looked up by the boost sprite's name. Reward icons, below,
                    // are looked up by the reward's type string.
                    _rewardPanel.SetReward(mitemTmp.boostData.sprite.name);
                }
                // The &value placeholder in the localized text becomes the localized bonus type
                // name.
                if(mitemTmp.boostData.type != string.Empty)
                {
                    string typeBonus = Localization.GetString(mitemTmp.boostData.typeBonus.ToString());
                    locale = locale.Replace("&value", typeBonus);
                }
            }
            if(mitemTmp.rewardData != null)
            {
                if ((!_dicRewards.ContainsKey(mitemTmp.rewardData.typeBonus)) && (mitemTmp.rewardData.typeBonus != ValueType.count))
                {
                    _dicRewards.Add(mitemTmp.rewardData.typeBonus, 0);
                    _rewardPanel.SetReward(mitemTmp.rewardData.type);
                }

                if (mitemTmp.rewardData.type != string.Empty)
                {
                    string type = Localization.GetString(mitemTmp.rewardData.type);
                    // A positive coef is appended after the type name, formatted by
                    // UnityUtils.GetText; otherwise only the type name replaces &value.
                    if (mitemTmp.rewardData.coef > 0)
                    {
                        locale = locale.Replace("&value", type + " " + UnityUtils.GetText(mitemTmp.rewardData.coef));
                    }
					else
					{
						locale = locale.Replace("&value", type);
					}
					
                }
            }
            ltmp.Initialize(label, locale);
        }
        itemTemplate.gameObject.SetActive(false);
    }
}

/// <summary>
/// A single log entry: a time index in ticks, a localization key that may contain &amp;value, and
/// optional reward or boost data. rewardData starts as an empty ModifierData rather than null.
/// </summary>
[System.Serializable]
public class MissionLogitem : IDataSerializable
{
    public BoostData boostData;
    public int timeIndex;
    public string localeKey = string.Empty;
    public ModifierData rewardData = new ModifierData();

    /// <summary>
    /// Plain text entry: boostData is null, but rewardData keeps its default empty ModifierData.
    /// </summary>
    public static MissionLogitem Create(int idx, string _localeKey)
    {
        MissionLogitem ret = new MissionLogitem();
        ret.timeIndex = idx;
        ret.localeKey = _localeKey;
        ret.boostData = null;
        return ret;
    }

    public static MissionLogitem Create(int idx, string _localeKey, ModifierData data)
    {
        MissionLogitem ret = new MissionLogitem();
        ret.timeIndex = idx;
        ret.localeKey = _localeKey;
        ret.rewardData = data;
        ret.boostData = null;
        return ret;
    }

    /// <summary>
    /// Boost entry: rewardData is set to null, so code that tests rewardData first sees only the
    /// boost.
    /// </summary>
    public static MissionLogitem Create(int idx, string _localeKey, BoostData data)
    {
        MissionLogitem ret = new MissionLogitem();
        ret.timeIndex = idx;
        ret.localeKey = _localeKey;
        ret.boostData = data;
        ret.rewardData = null;
        return ret;
    }

    /// <summary>
    /// rewardData is checked first. Plain entries from the two-argument Create also take this
    /// branch, because their default rewardData is not null.
    /// </summary>
    public string GetLogValue()
    {
        if(rewardData != null)
        {
            return Localization.GetString(localeKey).Replace("&value", rewardData.GetDesc());
        }
        if(boostData != null)
        {
            return Localization.GetString(localeKey).Replace("&value", boostData.GetDesc());
        }
        return Localization.GetString(localeKey);
    }

    public void Initialize()
    {

    }

    /// <summary>
    /// Reward and boost are written only when non-null. DeSerialize reads a missing or empty
    /// dictionary as absent.
    /// </summary>
    public Dictionary<string, object> Serialize()
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();
        ret.Add("localeKey", localeKey);
        if (rewardData != null)
        {
            ret.Add("rewardData", rewardData.Serialize());
        }
        if (boostData != null)
        {
            ret.Add("boostData", boostData.Serialize());
        }
        ret.Add("timeIndex", timeIndex);
        return ret;
    }

    public void DeSerialize(Dictionary<string, object> dic)
    {
        // When rewardData or boostData is missing or empty, that field keeps its current value; on
        // a new instance that is an empty ModifierData and null.
        localeKey = ParseUtils.Parse<string>("localeKey", dic, string.Empty);
        Dictionary<string, object> rewardDataTmp = ParseUtils.Parse<Dictionary<string, object>>("rewardData", dic, new Dictionary<string, object>());
        if(rewardDataTmp.Count > 0)
        {
            rewardData = new ModifierData();
            rewardData.DeSerialize(rewardDataTmp);
        }

        Dictionary<string, object> boostDataTmp = ParseUtils.Parse<Dictionary<string, object>>("boostData", dic, new Dictionary<string, object>());
        if (boostDataTmp.Count > 0)
        {
            boostData = new BoostData();
            boostData.DeSerialize(boostDataTmp);
        }
        timeIndex = ParseUtils.Parse<int>("timeIndex", dic, 0);
    }
}

[System.Serializable]
public class MissionLogData : DataContext, IDataSerializable, IJsonContext
{
    /// <summary>
    /// Stored next to the list. UpdateLog compares it with logItems.Count to report a mismatch.
    /// </summary>
    [SerializeField]
    public int numberOfRecords = 0;

    [SerializeField]
    public List<MissionLogitem> logItems = new List<MissionLogitem>();

    public MissionLogData(IResourcesManager resourcesManager)
    {
        _ResourcesManager = resourcesManager;
    }

    /// <summary>
    /// Returns how many mission-specific text keys exist for the type. Any type not listed gives 0.
    /// </summary>
    public static int GetMaxLocaleByMissionType(string type)
    {
        int ret = 0;
        switch(type)
        {
            case "mission_rescue":
                ret = Configs.Instance.common.lastLocaleRescue;
                break;
            case "mission_conspiracy":
                ret = Configs.Instance.common.lastLocaleConspiracy;
                break;
            case "mission_diplomatic":
                ret = Configs.Instance.common.lastLocaleDiplomatic;
                break;
            case "mission_investigation":
                ret = Configs.Instance.common.lastLocaleInvestigation;
                break;
            case "mission_exploration":
                ret = Configs.Instance.common.lastLocaleExploration;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Replaces any previous entries and saves. It makes one entry per whole tick of the duration
    /// plus one. For example, a 95 s duration with a 10 s tick gives 1 + 9 = 10 entries, indexed 0
    /// to 9.
    /// </summary>
    public void Initialize(IPlayerWallet playerWallet, ICalculateClickRevenue calculateClickRevenue, MissionData missionData, ReadOnlyCollection<ModifierData> memberBonuses, float boostProbability)
    {
        logItems.Clear();
        int localeForThisMission = GetMaxLocaleByMissionType(missionData.type);

        // The text counters start at random positions and step forward, wrapping to 0, so later
        // flavour entries walk through the keys in order.
        int statMissionLocale = UnityEngine.Random.Range(0, localeForThisMission);
        int statGeneralLocale = UnityEngine.Random.Range(0, Configs.Instance.common.lastLocaleGeneralEvents);
        int timeIndex = 1 + (int)(missionData.Duration / Configs.Instance.common.tickUpdateMissionLogs);
        bool hasBoostsInLog = false;
        int numberOfRewards = 0;
        int index = 0;
        while (timeIndex > 0)
        {
            int propBoost = UnityEngine.Random.Range(0, 100);
            bool hasBoostsInThisRecord = false;
            bool hasActionThisRecord = false;
            // propBoost runs from 0 to 99, so a configured value p from 0 to 99 passes on p + 1 of
            // the 100 outcomes.
            if (propBoost <= Configs.Instance.common.probabilityInterimAward)
            {
                // At most one boost per whole log. Once one is added, later interim awards try the
                // reward list instead.
                if (!hasBoostsInLog)
                {
                    int statBoostIndex = UnityEngine.Random.Range(0, Configs.Instance.missionBoosts.Count);
                    BoostData  boostTmp = Configs.Instance.missionBoosts[statBoostIndex];
                    int chanceToGetBoost = UnityEngine.Random.Range(0, 100);
                    // boostProbability raises the roll before the <= test. For example, a roll of
                    // 40 with boostProbability 50 becomes 40 + 20 = 60.
                    chanceToGetBoost += (int)(chanceToGetBoost  * boostProbability / 100);
                    if(chanceToGetBoost <= Configs.Instance.missionChanceBoost)
                    {
                        Debug.Log("###################  ADD BOOST");
                        ++numberOfRewards;
                        hasBoostsInLog = true;
                        hasBoostsInThisRecord = true;
                        hasActionThisRecord = true;
                        logItems.Add(MissionLogitem.Create(index, "mission_reward", boostTmp));
                    }
                }

                if(!hasBoostsInThisRecord)
                {
                    // Rewards are tried in config order, and the first non-null GetReward result
                    // is used. If none returns a reward, the tick falls through to a text entry.
                    for (int a = 0; a < Configs.Instance.missionRewards.Count; ++a)
                    {
                        ModifierData data = Configs.Instance.missionRewards[a].GetReward(calculateClickRevenue, memberBonuses);
                        if (data != null)
                        {
                            ++numberOfRewards;
                            hasActionThisRecord = true;
                            logItems.Add(MissionLogitem.Create(index, "mission_reward", data));
                            break;
                        }
                    }
                }
                
            }
            // Ticks with no boost or reward get a flavour entry, split 50/50 between general keys
            // such as general_event_004 and mission keys such as mission_rescue_012.
            if (!hasActionThisRecord)
            {
                string locale = string.Empty;
                int randomGetLocale = UnityEngine.Random.Range(0, 100);
                if(randomGetLocale < 50)
                {
                    ++statGeneralLocale;
                    if (statGeneralLocale >= Configs.Instance.common.lastLocaleGeneralEvents)
                    {
                        statGeneralLocale = 0;
                    }
                    locale = "general_event_" + statGeneralLocale.ToString().PadLeft(3, '0');
                }
                else
                {
                    ++statMissionLocale;
                    // When localeForThisMission is 0, as for an unlisted type, the counter resets
                    // to 0 on every use.
                    if (statMissionLocale >= localeForThisMission)
                    {
                        statMissionLocale = 0;
                    }
                    locale = missionData.type+"_" + statMissionLocale.ToString().PadLeft(3, '0');
                }
                logItems.Add(MissionLogitem.Create(index, locale));
            }
            --timeIndex;
            ++index;
            
        }

        // Guarantees at least one reward: if none was rolled, the last entry becomes an InstantSc
        // reward with coef 10 under the mission_reward key. With a non-negative Duration, the list
        // has at least one entry here.
        if(numberOfRewards == 0)
        {
            ModifierData data = new ModifierData();
            data.type = PrisaLin.ValueType.InstantSc.ToString();
            data.coef = 10;
            logItems[logItems.Count - 1].rewardData = data;
            logItems[logItems.Count - 1].localeKey = "mission_reward";
        }

        // The stored count is set to match the list just before saving.
        numberOfRecords = logItems.Count;
        Save();
    }

    public void Initialize()
    {

    }

    public Dictionary<string, object> Serialize()
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();
        ret.Add("numberOfRecords", numberOfRecords);
        ParseUtils.SerializeArray<MissionLogitem>("logItems", ret, logItems);
        return ret;
    }

    /// <summary>
    /// numberOfRecords is read as stored, not recomputed, so it can differ from logItems.Count.
    /// </summary>
    public void DeSerialize(Dictionary<string, object> dic)
    {
        numberOfRecords = ParseUtils.Parse<int>("numberOfRecords", dic, 0);
        logItems = ParseUtils.ParseSerializeArray<MissionLogitem>("logItems", dic);
    }

    public override string ToJson()
    {
        return MiniJSON.jsonEncode(Serialize());
    }

    /// <summary>
    /// Any decode or parse exception is logged and returns false. By then, DeSerialize may already
    /// have set numberOfRecords.
    /// </summary>
    public override bool FromJson(string json)
    {
        try
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)MiniJSON.jsonDecode(json);
            DeSerialize(dic);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Error " + e.Message + " " + e.StackTrace);
            return false;
        }
    }
}
}
