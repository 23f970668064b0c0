/*
 * Keeps a fixed array of mission slots. The slots are restored from player data when the ship
 * loads or the player changes, and the non-empty ones are written back before each save. Generate
 * fills every empty slot through CreateMission, using the slot index as both name suffix and
 * difficulty, and saves if anything was created. CreateMission builds a random mission: its level
 * comes from the player's best success counter and its text from three localized parts. CalcRating
 * and GetRewardIdx turn a mission and the assigned crew into an index into the configured rewards.
 */
using Common;
using PrisaLin;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace PrisaLin
{
public class MissionsPool : IMissionsPool
{

    private ISaveManager _saveManager;
    private IConfigs _configs;
    private IAchievements _achievements;
    private IShip _ship;
    private IPlayerData _playerData;
    private IProcessOwner _processOwner;

    /// <summary>
    /// Slot index i holds a mission of difficulty i, named "Mission" plus i.
    /// </summary>
    private MissionData[] _missions = new MissionData[MissionData.NUMBER];

    [Inject]
    public MissionsPool(ISaveManager saveManager, IConfigs configs, IAchievements achievements, IShip ship, IPlayerData playerData)
    {
        _saveManager = saveManager;
        _configs = configs;
        _achievements = achievements;
        _ship = ship;
        _playerData = playerData;

        _saveManager.BeforeSaving += OnBeforeSaving;
        _ship.AfterShipLoaded += OnShipLoaded;

        _playerData.PlayerChanged += OnPlayerChanged;
    }

    private void OnBeforeSaving(object sender, EventArgs e)
    {
        Save(_playerData);
    }

    private void OnPlayerChanged(object sender, EventArgs e)
    {
        Load();
    }

    private void OnShipLoaded(object sender, EventArgs e)
    {
        Load();
    }

    public MissionsPoolData GetMissionPoolData()
    {
        return _configs.MissionsPoolProperty;
    }

    public List<Task> getPlayerTasks()
    {
        return _achievements.GetTasks();
    }

    public void Save(IPlayerData playerData)
    {
        // Resets the stored list, then appends non-empty slots in order. An empty slot is skipped,
        // so Load puts later missions into earlier slots.
        playerData.SetMissionsPoolLst(new MissionData[0]);
        for (int i = 0; i < _missions.Length; i++)
        {
            if (_missions[i] != null)
            {
                playerData.AddMissionsPoolLst(_missions[i]);
            }
        }
    }

    public void Load()
    {
        // Slots beyond the saved count are cleared so they get refilled on demand.
        for (int i = 0; i < _missions.Length; i++)
        {
            // Slots past the stored count become null and are filled by the next Generate.
            if (i < _playerData.MissionsPoolLst.Count)
            {
                _missions[i] = _playerData.MissionsPoolLst[i];
            }
            else
            {
                _missions[i] = null;
            }
        }
    }

    /// <summary>
    /// For each configured substitution, replaces the text placeholders with a random localized
    /// nickname, or a nickname and its description. Returns only the chosen keys and values; the
    /// substituted text itself is not returned.
    /// </summary>
    public static TextKeysData ApplySubs(string str, Func<MissionsPoolData> getConfig)
    {
        TextKeysData textKeysData = new TextKeysData();
        MissionsPoolData config = getConfig();
        foreach (MissionsPoolData.SubData sub in config.subs)
        {
            string key = "(" + sub.name + ")";
            if (str.Contains(key) && sub.nicks.Count > 0)
            {
                int idx = Random.Range(0, sub.nicks.Count);
                string value = sub.nicks[idx];
                // Replace changes every occurrence of the placeholder, so all of them get the same
                // nickname.
                str = str.Replace(key, Localization.GetString(value));
                textKeysData.textKeys.Add(new Pair { Key = key, Value = new List<string>() { value } });
            }

            key = "(" + sub.name + "+description)";
            if (str.Contains(key) && sub.nicks.Count > 0 && sub.descs.Count > 0)
            {
                // The index is drawn over nicks but also used for descs, so descs needs at least
                // as many entries as nicks.
                int idx = Random.Range(0, sub.nicks.Count);
                string nick = sub.nicks[idx];
                string desc = sub.descs[idx];
                str = str.Replace(key, Localization.GetString(nick) + " " + Localization.GetString(desc));
                textKeysData.textKeys.Add(new Pair { Key = key, Value = new List<string>() { nick, desc } });
            }
        }
        return textKeysData;
    }

    public MissionData CreateMission(int missionIndex, int dificult)
    {
        MissionsPoolData config = GetMissionPoolData();
        MissionData data = new MissionData();
        data.name = "Mission" + missionIndex;

        int typeIdx = Random.Range(0, config.types.Count);
        MissionsPoolData.TypeDescription type = config.types[typeIdx];
        data.type = type.name;
        // The float Range result is truncated; with a range of 10 to 20, a draw of 14.8 gives a
        // duration of 14.
        data.Duration = (int)Random.Range(config.difficulties[dificult].minDuration, config.difficulties[dificult].maxDuration);
        data.price = config.difficulties[dificult].startPrice;
        data.skipPrice = config.difficulties[dificult].skipPrice;
        data.price = config.difficulties[dificult].startPrice;
        data.skipPrice = config.difficulties[dificult].skipPrice;
        data.dificult = dificult;

        int succeeds = 0;
        // The mission level comes from the highest counter among achievement tasks named after the
        // type in lower case plus "_succeed".
        List<Task> missions = getPlayerTasks().FindAll(t => t.data.name == data.type.ToLower() + "_succeed");
        foreach (Task mission in missions)
        {
            if (succeeds < mission.Counter)
            {
                succeeds = (int)mission.Counter;
            }
        }
        
        data.level = 0;
        for (int i = 0; i < config.succeedsForLevel.Length; i++)
        {
            // Ends on the last threshold exceeded. With thresholds [0, 5, 20] and 7 successes, the
            // level is 1. Each level passed is also written to player data.
            if (succeeds > config.succeedsForLevel[i])
            {
                data.level = i;
                _playerData.SetLevelMissionLevel(data.type, i);
            }
        }

        data.sprite = new SpriteData { name = type.icon };

        string beg = type.beginnings[Random.Range(0, type.beginnings.Count)];
        string mid = type.middles[Random.Range(0, type.middles.Count)];
        string end = type.endings[Random.Range(0, type.endings.Count)];

        data.textData = ApplySubs(Localization.GetString(beg) + Localization.GetString(mid) + Localization.GetString(end), GetMissionPoolData);

        data.desc_keys.Clear();
        data.desc_keys.Add(beg);
        data.desc_keys.Add(mid);
        data.desc_keys.Add(end);

        List<RegularMemberData> regulars = new List<RegularMemberData>(_configs.Regulars);
        // The int Range excludes maxHumans, so the count lies between minHumans and maxHumans - 1.
        int humansCount = Random.Range(config.minHumans, config.maxHumans);
        for (int i = 0; i < humansCount; i++)
        {
            RegularMemberData regular = regulars[Random.Range(0, regulars.Count)];
            data.humans.Add(regular.name);
            // Picked entries are removed, so names never repeat; Regulars must hold at least
            // humansCount entries.
            regulars.Remove(regular);
        }

        return data;
    }

    public static float CalcRating(MissionData data, List<CrewMember> members)
    {
        // Reads the first digit after "Mission": "Mission2" gives n = 2.
        int n = int.Parse(data.name.Substring(7, 1));

        if (n >= 0)
        {
            // Example: n = 2, 3 humans of whom 2 are on the crew, bonus 1 and level 0 give 3 * (3
            // + 2 + 1 + 0) = 18.
            return (n + 1) *
                   (data.humans.Count +
                    data.humans.FindAll(h => members.Find(m => m.data.name == h) != null).Count +
                    ModifierUtils.GetMissionRewardBonuses(members.AsReadOnly()) + data.level);
        }
        else
        {
            Debug.LogError("Unknown mission " + data.name);
        }
        return 0;
    }

    static int GetRewardIdx(float rating, MissionsPoolData config)
    {
        int idx = 0;
        // Takes the last threshold the rating exceeds; with [0, 10, 20] a rating of 18 gives 1,
        // and a rating of 0 or below stays at 0.
        for (int i = 0; i < config.ratingsForRewards.Length; i++)
        {
            if (rating > config.ratingsForRewards[i])
            {
                idx = i;
            }
        }
        return idx;
    }

    public int GetRewardIndex(MissionData data, List<CrewMember> members)
    {
        float rating = CalcRating(data, members);
        return GetRewardIdx(rating, GetMissionPoolData());
    }

    public string GetRewardName(MissionData data, List<CrewMember> members)
    {
        return GetMissionPoolData().rewards[GetRewardIndex(data, members)].name;
    }

    public void OnComplete(MissionData data)
    {
        for (int i = 0; i < _missions.Length; i++)
        {
            // Clears the finished slot and refills it at once with a new mission of the same
            // difficulty.
            if (_missions[i].name == data.name)
            {
                _missions[i] = null;
                Generate();
            }
        }
    }

    public void Generate()
    {
        bool result = false;
        for (int i = 0; i < _missions.Length; i++)
        {
            if (_missions[i] == null)
            {
                _missions[i] = CreateMission(i, i);
                result = true;
            }
        }
        if (result)
        {
            _saveManager.Save(false, false);
        }
    }

    public List<MissionData> GetMissions()
    {
        Generate();
        // A new list over the same mission objects, so changes to the list do not touch the slots.
        return new List<MissionData>(_missions);
    }

    private void OnMissionComplete(object sender, EventArgs e)
    {        
    }
}
}
