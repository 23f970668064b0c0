/*
 * Holds the game's tuning values, each with a built-in default, and converts them to and from a
 * string-keyed dictionary. Serialize writes each field, or the output of a nested section's own
 * Serialize, under a key named after the field. DeSerialize reads them back through ParseUtils and
 * replaces the defaults. Initialize then derives state that is never serialized: it rebuilds the
 * level list from its text form and sorts the ad rewards by probability. Call Initialize after
 * DeSerialize, because DeSerialize replaces both the level string and the rewardsAd list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrisaLin
{
  [Serializable]
  public class CommonData : IDataSerializable
  {
    /// <summary>
    /// Each nested section reads and writes its own keys inside a sub-dictionary stored under the
    /// matching key here.
    /// </summary>
    public CrewStatesData crewStates = new CrewStatesData();
    public CameraData camera = new CameraData();
    public ShipSpeedData shipSpeed = new ShipSpeedData();
    public ResetGameData resetGame = new ResetGameData();
    public MissionsPoolData missionsPool = new MissionsPoolData();

    public int minCountVisibleInvestments = 4;
    /// <summary>
    /// Float settings like these are widened to double by Serialize and narrowed back to float by
    /// DeSerialize.
    /// </summary>
    public float firstVipAppearInterval = 20f;
    public float vipAppearInterval = 30f;
    public float firstPostAppearInterval = 45f;
    public float postAppearInterval = 75f;
    public float firstRedAlertInterval = 40f;
    public float redAlertInterval = 110f;
    public string guestShipPrefab;
    public float minMissionCooldown = 60;
    public float maxMissionCooldown = 240;
    public int resetStarSystemLevel = 20;
    public float shipUpgradeCoeff = 1f;
    public float tapRevenuCoeff = 1f;
    public float redAlertSuccessChance = 0.67f;
    public float investmentImprovementPriceCoef = 2f;
    public float investmentImprovementRevenuCoef = 2f;

    [NonSerialized]
    internal List<int> heroAnimationControllerLevelsForUpgrade = new List<int> { 0, 5, 10, 25, 50 };
    /// <summary>
    /// Serialized text form of the level list: integers separated by commas, with optional spaces
    /// around each one.
    /// </summary>
    public string heroAnimationControllerLevelsForUpgradeString = "0 , 5 , 10 , 25 , 50";

    public float crewMemberImprovementCoef = 4f;

    public int minDurationBossBattle = 25;
    public int maxDurationBossBattle = 35;

    public int saveUserInterval = 30;
    public float saveWalletInterval = 1f;
    public float dontSkipHintDelay = 1.0f;
    public BoostData boostAdsPanel = new BoostData();

    public int tickUpdateMissionProgress = 5;
    public int tickUpdateMissionLogs = 60;
    public int missionAccelerateMin = 10;
    public int missionAccelerateMax = 25;
    public int probabilityInterimAward = 10;

    public int lastLocaleGeneralEvents = 38;
    public int lastLocaleRescue = 9;
    public int lastLocaleExploration = 8;
    public int lastLocaleInvestigation = 9;
    public int lastLocaleDiplomatic = 11;
    public int lastLocaleConspiracy = 10;

    public int minStartShowAd;
    public int maxStartShowAd;
    public int minTimeShowAd;
    public int maxTimeShowAd;
    /// <summary>
    /// Starts with a single default entry. DeSerialize replaces the whole list, and Initialize
    /// sorts it by probability.
    /// </summary>
    public List<BoostData> rewardsAd = new List<BoostData> { new BoostData() };
    public int timerLastGameTime = 60;
    public float timeCameraZoom = 1f;

    public int ammountBossPhrases = 20;
    public int ammountStarsInClaster = 20;
    /// <summary>
    /// Serialized as a three-element float array in x, y, z order rather than as a Vector3.
    /// </summary>
    public Vector3 starMapStarOffset = Vector3.zero;
    public Vector3 starMapFirstStarOffset = Vector3.zero;
    public float distanceBetweenStars = 120f;
    public int countEnvironmentVisualSpaces = 20;
    public float minRadiusReachedStar = 350f;
    public float maxRadiusReachedStar = 450f;

    public void Initialize()
    {
      // Trim only strips the ends of the whole string, but int.TryParse accepts spaces around each
      // piece by default. So "0 , 5 , 10 , 25 , 50" splits into five pieces and parses to 0, 5,
      // 10, 25, 50.
      var strLvl = heroAnimationControllerLevelsForUpgradeString.Trim().Split(',');
      // Clearing first means repeated calls rebuild the list instead of appending duplicates.
      heroAnimationControllerLevelsForUpgrade.Clear();
      for (var i = 0; i < strLvl.Length; i++)
      {
        var lvl = 0;
        // A piece that does not parse is skipped, so "5,x,10" gives [5, 10]. An empty string
        // splits into one empty piece and leaves the list empty.
        if (int.TryParse(strLvl[i], out lvl))
        {
          heroAnimationControllerLevelsForUpgrade.Add(lvl);
        }
      }

      // Sorting happens here rather than in DeSerialize, so the order holds only once Initialize
      // has run after loading.
      rewardsAd.Sort(OnSortRewardsAd);
    }

    public virtual Dictionary<string, object> Serialize()
    {
      // Dictionary.Add throws on a repeated key, so every key written below must be unique.
      var o = new Dictionary<string, object>();

      // Nested sections are stored as their own dictionaries, which DeSerialize reads back with
      // the same key names.
      o.Add("crewStates", crewStates.Serialize());
      o.Add("camera", camera.Serialize());
      o.Add("shipSpeed", shipSpeed.Serialize());
      o.Add("resetGame", resetGame.Serialize());
      o.Add("missionsPool", missionsPool.Serialize());
      o.Add("minCountVisibleInvestments", minCountVisibleInvestments);
      o.Add("firstVipAppearInterval", (double)firstVipAppearInterval);
      o.Add("vipAppearInterval", (double)vipAppearInterval);
      o.Add("firstPostAppearInterval", (double)firstPostAppearInterval);
      o.Add("postAppearInterval", (double)postAppearInterval);
      o.Add("firstRedAlertInterval", (double)firstRedAlertInterval);
      o.Add("redAlertInterval", (double)redAlertInterval);
      o.Add("guestShipPrefab", guestShipPrefab);
      o.Add("minMissionCooldown", (double)minMissionCooldown);
      o.Add("maxMissionCooldown", (double)maxMissionCooldown);
      o.Add("resetStarSystemLevel", resetStarSystemLevel);
      o.Add("shipUpgradeCoeff", (double)shipUpgradeCoeff);
      o.Add("tapRevenuCoeff", (double)tapRevenuCoeff);
      o.Add("redAlertSuccessChance", (double)redAlertSuccessChance);
      o.Add("investmentImprovementPriceCoef", (double)investmentImprovementPriceCoef);
      o.Add("investmentImprovementRevenuCoef", (double)investmentImprovementRevenuCoef);
      o.Add("heroAnimationControllerLevelsForUpgradeString", heroAnimationControllerLevelsForUpgradeString);
      o.Add("crewMemberImprovementCoef", (double)crewMemberImprovementCoef);
      o.Add("minDurationBossBattle", minDurationBossBattle);
      o.Add("maxDurationBossBattle", maxDurationBossBattle);
      o.Add("saveUserInterval", saveUserInterval);
      o.Add("saveWalletInterval", (double)saveWalletInterval);
      o.Add("dontSkipHintDelay", (double)dontSkipHintDelay);
      o.Add("boostAdsPanel", boostAdsPanel.Serialize());
      o.Add("tickUpdateMissionProgress", tickUpdateMissionProgress);
      o.Add("tickUpdateMissionLogs", tickUpdateMissionLogs);
      o.Add("missionAccelerateMin", missionAccelerateMin);
      o.Add("missionAccelerateMax", missionAccelerateMax);
      o.Add("probabilityInterimAward", probabilityInterimAward);
      o.Add("lastLocaleGeneralEvents", lastLocaleGeneralEvents);
      o.Add("lastLocaleRescue", lastLocaleRescue);
      o.Add("lastLocaleExploration", lastLocaleExploration);
      o.Add("lastLocaleInvestigation", lastLocaleInvestigation);
      o.Add("lastLocaleDiplomatic", lastLocaleDiplomatic);
      o.Add("lastLocaleConspiracy", lastLocaleConspiracy);

      o.Add("minStartShowAd", minStartShowAd);
      o.Add("maxStartShowAd", maxStartShowAd);
      o.Add("minTimeShowAd", minTimeShowAd);
      o.Add("maxTimeShowAd", maxTimeShowAd);
      // Each reward becomes its own dictionary, and the collection is stored as an object array
      // under "rewardsAd".
      var serializeRewardAd = new List<object>();
      for (var i = 0; i < rewardsAd.Count; i++)
      {
        serializeRewardAd.Add(rewardsAd[i].Serialize());
      }
      o.Add("rewardsAd", serializeRewardAd.ToArray());
      o.Add("timerLastGameTime", timerLastGameTime);
      // Unlike the float settings above, this value and the star-map distances below are added as
      // float without widening to double.
      o.Add("timeCameraZoom", timeCameraZoom);

      o.Add("ammountBossPhrases", ammountBossPhrases);
      o.Add("ammountStarsInClaster", ammountStarsInClaster);

      // Offsets are flattened to [x, y, z] so they fit the dictionary format. DeSerialize reads
      // them back by index.
      var s = new List<float>() { starMapStarOffset.x, starMapStarOffset.y, starMapStarOffset.z };
      o.Add("starMapStarOffset", s.ToArray());
      s = new List<float>() { starMapFirstStarOffset.x, starMapFirstStarOffset.y, starMapFirstStarOffset.z };
      o.Add("starMapFirstStarOffset", s.ToArray());

      o.Add("distanceBetweenStars", distanceBetweenStars);
      o.Add("countEnvironmentVisualSpaces", countEnvironmentVisualSpaces);
      o.Add("minRadiusReachedStar", minRadiusReachedStar);
      o.Add("maxRadiusReachedStar", maxRadiusReachedStar);
      return o;
    }
    public virtual void DeSerialize(Dictionary<string, object> dic)
    {
      // If a section key is missing, an empty dictionary is passed on, so the nested DeSerialize
      // finds none of its keys.
      var d = ParseUtils.Parse<Dictionary<string, object>>("crewStates", dic, new Dictionary<string, object>());
      crewStates.DeSerialize(d);
      d = ParseUtils.Parse<Dictionary<string, object>>("camera", dic, new Dictionary<string, object>());
      camera.DeSerialize(d);
      d = ParseUtils.Parse<Dictionary<string, object>>("shipSpeed", dic, new Dictionary<string, object>());
      shipSpeed.DeSerialize(d);
      d = ParseUtils.Parse<Dictionary<string, object>>("resetGame", dic, new Dictionary<string, object>());
      resetGame.DeSerialize(d);
      d = ParseUtils.Parse<Dictionary<string, object>>("missionsPool", dic, new Dictionary<string, object>());
      missionsPool.DeSerialize(d);

      // Most keys fall back to 0 when absent, not to the field's initial value. A missing
      // "vipAppearInterval", for example, gives 0 rather than 30.
      firstVipAppearInterval = (float)ParseUtils.Parse<System.Double>("firstVipAppearInterval", dic, 0d);
      vipAppearInterval = (float)ParseUtils.Parse<System.Double>("vipAppearInterval", dic, 0d);
      firstPostAppearInterval = (float)ParseUtils.Parse<System.Double>("firstPostAppearInterval", dic, 0d);
      postAppearInterval = (float)ParseUtils.Parse<System.Double>("postAppearInterval", dic, 0d);
      firstRedAlertInterval = (float)ParseUtils.Parse<System.Double>("firstRedAlertInterval", dic, 0d);
      redAlertInterval = (float)ParseUtils.Parse<System.Double>("redAlertInterval", dic, 0d);
      minCountVisibleInvestments = ParseUtils.Parse<int>("minCountVisibleInvestments", dic, 0);
      guestShipPrefab = ParseUtils.Parse("guestShipPrefab", dic, string.Empty);
      minMissionCooldown = (float)ParseUtils.Parse<double>("minMissionCooldown", dic, 0d);
      maxMissionCooldown = (float)ParseUtils.Parse<double>("maxMissionCooldown", dic, 0d);
      // A few keys, such as this one, the boss-phrase and star counts, the zoom time and the
      // star-map distances, fall back to the same values as their field initializers.
      resetStarSystemLevel = ParseUtils.Parse("resetStarSystemLevel", dic, 20);
      shipUpgradeCoeff = (float)ParseUtils.Parse<double>("shipUpgradeCoeff", dic, 0d);
      tapRevenuCoeff = (float)ParseUtils.Parse<double>("tapRevenuCoeff", dic, 0d);
      redAlertSuccessChance = (float)ParseUtils.Parse<double>("redAlertSuccessChance", dic, 0d);
      investmentImprovementPriceCoef = (float)ParseUtils.Parse<double>("investmentImprovementPriceCoef", dic, 0d);
      investmentImprovementRevenuCoef = (float)ParseUtils.Parse<double>("investmentImprovementRevenuCoef", dic, 0d);
      // A missing key yields an empty string, which Initialize turns into an empty level list.
      heroAnimationControllerLevelsForUpgradeString = ParseUtils.Parse("heroAnimationControllerLevelsForUpgradeString", dic, string.Empty);
      crewMemberImprovementCoef = (float)ParseUtils.Parse<double>("crewMemberImprovementCoef", dic, 0d);
      minDurationBossBattle = ParseUtils.Parse("minDurationBossBattle", dic, 0);
      maxDurationBossBattle = ParseUtils.Parse("maxDurationBossBattle", dic, 0);
      saveUserInterval = ParseUtils.Parse("saveUserInterval", dic, 0);
      saveWalletInterval = (float)ParseUtils.Parse<double>("saveWalletInterval", dic, 0d);
      dontSkipHintDelay = (float)ParseUtils.Parse<double>("dontSkipHintDelay", dic, 0d);
      d = ParseUtils.Parse<Dictionary<string, object>>("boostAdsPanel", dic, new Dictionary<string, object>());
      boostAdsPanel.DeSerialize(d);
      tickUpdateMissionProgress = ParseUtils.Parse("tickUpdateMissionProgress", dic, 0);
      tickUpdateMissionLogs = ParseUtils.Parse("tickUpdateMissionLogs", dic, 0);
      missionAccelerateMin = ParseUtils.Parse("missionAccelerateMin", dic, 0);
      missionAccelerateMax = ParseUtils.Parse("missionAccelerateMax", dic, 0);
      probabilityInterimAward = ParseUtils.Parse("probabilityInterimAward", dic, 0);
      lastLocaleGeneralEvents = ParseUtils.Parse("lastLocaleGeneralEvents", dic, 0);
      lastLocaleRescue = ParseUtils.Parse("lastLocaleRescue", dic, 0);
      lastLocaleExploration = ParseUtils.Parse("lastLocaleExploration", dic, 0);
      lastLocaleInvestigation = ParseUtils.Parse("lastLocaleInvestigation", dic, 0);
      lastLocaleDiplomatic = ParseUtils.Parse("lastLocaleDiplomatic", dic, 0);
      lastLocaleConspiracy = ParseUtils.Parse<int>("lastLocaleConspiracy", dic, 0);
      minStartShowAd = ParseUtils.Parse<int>("minStartShowAd", dic, 0);
      maxStartShowAd = ParseUtils.Parse<int>("maxStartShowAd", dic, 0);
      minTimeShowAd = ParseUtils.Parse<int>("minTimeShowAd", dic, 0);
      maxTimeShowAd = ParseUtils.Parse<int>("maxTimeShowAd", dic, 0);
      // Replaces the list outright instead of merging it with the default entry.
      rewardsAd = ParseUtils.ParseSerializeArray<BoostData>("rewardsAd", dic);
      timerLastGameTime = ParseUtils.Parse<int>("timerLastGameTime", dic, 0);
      timeCameraZoom = ParseUtils.Parse("timeCameraZoom", dic, 1f);

      ammountBossPhrases = ParseUtils.Parse("ammountBossPhrases", dic, 20);
      ammountStarsInClaster = ParseUtils.Parse("ammountStarsInClaster", dic, 20);

      // Only indices 0 to 2 are read, so a stored list must have at least three entries. The
      // fallback list supplies a zero offset.
      var f3 = ParseUtils.ParseList("starMapStarOffset", dic, new List<float> { 0, 0, 0 });
      starMapStarOffset.x = f3[0];
      starMapStarOffset.y = f3[1];
      starMapStarOffset.z = f3[2];
      f3 = ParseUtils.ParseList("starMapFirstStarOffset", dic, new List<float> { 0, 0, 0 });
      starMapFirstStarOffset.x = f3[0];
      starMapFirstStarOffset.y = f3[1];
      starMapFirstStarOffset.z = f3[2];

      distanceBetweenStars = ParseUtils.Parse("distanceBetweenStars", dic, 120f);
      countEnvironmentVisualSpaces = ParseUtils.Parse("countEnvironmentVisualSpaces", dic, 20);
      // These two are read in the reverse order of Serialize. Order does not matter, since each
      // value is looked up by key.
      maxRadiusReachedStar = ParseUtils.Parse("maxRadiusReachedStar", dic, 450f);
      minRadiusReachedStar = ParseUtils.Parse("minRadiusReachedStar", dic, 350f);
    }

    /// <summary>
    /// Comparison for rewardsAd.Sort that orders rewards by ascending probability. Probabilities
    /// 0.5, 0.2 and 0.3 sort to 0.2, 0.3, 0.5.
    /// </summary>
    private int OnSortRewardsAd(BoostData b1, BoostData b2)
    {
      // Equal probabilities compare as equal, and List.Sort is not stable, so entries with the
      // same probability may come out in any order.
      if (b1.probability == b2.probability)
      {
        return 0;
      }
      return b1.probability > b2.probability ? 1 : -1;
    }
  }
}
