/*
 * Describes a purchasable boost: a bonus kind named by the string type, two coefficients, a drop
 * probability, a sprite and a description template, on top of the price, name and duration held by
 * the parent classes. Data moves as string-keyed dictionaries: Serialize writes this class's keys
 * and then appends the parents' keys, while DeSerialize fills the parents first. CreateProcess
 * builds a Boost through the DI container and gives it a separate BoostData rebuilt from that
 * dictionary. The text methods turn type and coef into strings, and the InstantModSc kind is
 * priced through HelpersUtils.
 */
using System;
using System.Collections.Generic;

using Zenject;
namespace PrisaLin
{
	[Serializable]
	public class BoostData: PayProcessData, IDataSerializable
	{

		/// <summary>
		/// ValueType.count marks the bonus kind as not yet parsed.
		/// </summary>
		private ValueType tp = ValueType.count;
		public ValueType typeBonus
		{
			get
			{
				// Parses type on first read and caches it, so later reads skip Enum.Parse; an
				// empty type leaves count, and a name that is not a ValueType member makes
				// Enum.Parse throw.
				if (tp == ValueType.count && !string.IsNullOrEmpty (type))
					tp = (ValueType)Enum.Parse(typeof(ValueType), type);
				return tp;
			}
		}

		public SpriteData sprite = new SpriteData();
		public string type = string.Empty;
		public string desc = string.Empty;
		
		public float coef;
		public float coef2;
		public int probability;
		public bool isFree;

		public BoostData()
		{

		}

		/// <summary>
		/// MemberwiseClone is shallow: the clone shares the same SpriteData object.
		/// </summary>
		public BoostData GetClone()
		{
			return (BoostData)MemberwiseClone();
		}

		public static BoostData GetDefault()
		{
			return new BoostData{ 
				coef = 1, 
				coef2 = 1,
				type =  "InstantSc",
                isFree = true,
				sprite = new SpriteData {name = "Coins-150"}
			};
		}

		public static BoostData GetTutorial(TutorialData tutorialData)
		{
			return  new BoostData {
				type = "TutorialInstantSc",
				coef = tutorialData.steps.Find (s => s.stepType == TutorialStepType.show_asteroid).count,
				isFree = true,
				sprite = new SpriteData {name = "Coins-150"}
			};
		}

		public string GetDesc()
		{
			return string.Format("{0} {1} {2}", Localization.GetString(typeBonus.ToString()), coef, Duration);

		}

		public string GetDescription(IModifiedMoneyByCrewMembers valueModifier, ICalculateIndexStar calculateIndexStar, IPlayerData playerData, IConfigs configs)
		{
			double value;

			switch (typeBonus)
			{
				case ValueType.TutorialInstantSc:
				case ValueType.InstantPc:
				case ValueType.InstantIc:
				case ValueType.InstantSc:
				case ValueType.InstantHc:
					return desc.Replace("&value", coef.ToString());

				case ValueType.InstantModSc:
                    value = HelpersUtils.GetInstantMoney(this, valueModifier, calculateIndexStar, playerData, configs).softCurrency;
					return desc.Replace("&value", value.ToString());
				
				default:
					// Duration is in seconds, and only the hours and minutes parts are shown,
					// without padding: 5400 gives "1:30", 3900 gives "1:5", and 90000 drops its
					// day part to give "1:0".
					TimeSpan ts = TimeSpan.FromSeconds(Duration);
					return desc.Replace("&value", coef.ToString()).Replace("&time", ts.Hours + ":" + ts.Minutes);
			}
		}

		public override IProcess CreateProcess (DiContainer container)
		{
			Boost boost = container.Instantiate<Boost>();

            // The process gets its own BoostData, filled from this one's dictionary, rather than a
            // reference to this object.
            boost.Data = new BoostData();
            var dic = Serialize();
            boost.Data.DeSerialize(dic);
			return boost;
		}

		public override void Initialize ()
		{
		}

		public override Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object>();
			dic.Add ("sprite", sprite.Serialize());
            // Floats are stored as doubles and cast back to float in DeSerialize.
            dic.Add("coef", (double)coef);
            dic.Add("coef2", (double)coef2);
            dic.Add("type", type);
            dic.Add("desc", desc);
            dic.Add("probability", probability);
            dic.Add("isFree", isFree);

            // add parent class params to existed dictionary
            var dic2 = base.Serialize();
            foreach (var pair in dic2)
            {
                // Dictionary.Add throws on a repeated key, so no key above may match a parent key
                // such as price, name or duration.
                dic.Add(pair.Key, pair.Value);
            }
            return dic;
		}

		public override void DeSerialize (Dictionary<string, object> dic)
		{
            base.DeSerialize(dic);

            var sprite_dic = ParseUtils.Parse("sprite", dic, new Dictionary<string, object>());
			sprite.DeSerialize(sprite_dic);
            coef = (float)ParseUtils.Parse<double>("coef", dic, 0);
            coef2 = (float)ParseUtils.Parse<double>("coef2", dic, 0);
            type = ParseUtils.Parse("type", dic, string.Empty);
            desc = ParseUtils.Parse("desc", dic, string.Empty);
            probability = ParseUtils.Parse("probability", dic, 0);
            isFree = ParseUtils.Parse("isFree", dic, false);
		}

        internal string GetReward(IModifiedMoneyByCrewMembers valueModifier, PlayerData playerData, ICalculateIndexStar calculateIndexStar, IConfigs configs)
        {
            if (typeBonus == ValueType.InstantModSc)
            {
                var value = HelpersUtils.GetInstantMoney(this, valueModifier, calculateIndexStar, playerData, configs).softCurrency;
                return value.ToString();
            }
            else
            {
                return coef.ToString();
            }
        }
    }
}
