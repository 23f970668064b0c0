/*
 * Holds one crew member's game state: its data entry, occupation, cooldown and improvement level.
 * Visual and movement requests are forwarded to a CrewMediator once one is attached. Setting
 * Cooldown or Improvement raises the public Action callbacks, and Update counts the cooldown down
 * to zero. From this state it derives busy status, the cost to skip the cooldown, the improvement
 * price, bonus coefficients and the icon. Bonuses, improving and mission eligibility apply only
 * when the data's runtime type is exactly RegularMemberData.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Zenject;

namespace PrisaLin
{
    public class CrewMember : CrewStateMachine, ICrewMember
    {
        /// <summary>
        /// Shared by every instance and incremented in each constructor, so IDs run 1, 2, 3… in
        /// construction order. IDs are not part of what Crew saves.
        /// </summary>
        private static int counter = 0;
        public CrewMemberData data;
        public float _cooldown;
        public float CooldownStart;

        private readonly IConfigs _config;
        private ICrewMediator _crewMediator;
        private ITimersManager _timersManager;

        private double _improvementPrice;
        private int _improvement;
        private int _id;

        /// <summary>
        /// The defaults are empty lambdas, so these callbacks can be invoked without a null check.
        /// </summary>
        public Action<int> OnImpruvementChanged = (int a) => { return; };
        public Action<float> OnCoolDownChanged = (float a) => { return; };
        public Action<CrewMember> OnCrewBusy = (CrewMember a) => { return; };
        public Action<CrewMember> OnCrewFree = (CrewMember a) => { return; };
        
        /// <summary>
        /// string.Empty means free. Crew compares this field against business names by exact
        /// string.
        /// </summary>
        public string occupation = string.Empty;

        private MoneyData _skipPrice = new MoneyData();

        public CrewMember(IConfigs config, Common.IPoolManager poolManager)
        {
            _config = config;
            _PoolManager = poolManager;
            
            counter++;
            _id = counter;
        }

        public string Prefab
        {
            get { return data.prefab; }
        }

        public int ID
        {
            get
            {
                return _id;
            }
        }

        public int Improvement
        {
            get { return _improvement; }
            // The callback fires only when the value actually changes.
            set
            {
                int cur = _improvement;
                _improvement = value;
                if (cur != value)
                {
                    OnImpruvementChanged(value);
                }
            }
        }
       

        public void Remove()
        {
            _crewMediator.Remove();
        }

        public void MoveToPoint(int point, Action<CrewMember> onDone)
        {
            _crewMediator.MoveToPoint(point, () => { onDone(this); });
        }

        public float Cooldown
        {
            get { return _cooldown; }
            // Every assignment fires OnCrewBusy (value > 0) or OnCrewFree, even when the value is
            // unchanged, then fires OnCoolDownChanged. While Update counts down, this happens
            // every frame.
            set
            {
                _cooldown = value;
                if (value > 0)
                {
                    OnCrewBusy(this);
                }
                else
                {
                    OnCrewFree(this);
                }
                OnCoolDownChanged(value);
            }
        }

        public MoneyData SkipPrice
        {
            get
            {
                // The price is ceil(sqrt(minutes) / 2). Example: 900 s is 15 min, sqrt gives 3.87,
                // halved 1.94, ceil 2; a zero cooldown costs 0. The same MoneyData instance is
                // overwritten and returned on each read.
                _skipPrice.hardCurrency = Mathf.Ceil(Mathf.Sqrt(Cooldown / 60f) / 2f);
                return _skipPrice;
            }
        }
              

        /// <summary>
        /// Each bonus becomes a localized line whose &amp;value placeholder is replaced by the
        /// coefficient at the current level, and the icon key comes from GetIcon.
        /// </summary>
        public IBaseScrollItemModel GetModel()
        {
            ReadOnlyCollection<ModifierData> bonuses = GetBonusses();
            List<TextWithIconData> models = new List<TextWithIconData>();
            for (int i = 0; i < bonuses.Count; i++)
            {
                ModifierData modifier = bonuses[i];
                string badge = Localization.GetString("crew_modifier_" + modifier.type).Replace("&value", modifier.coef.ToString());
                TextWithIconData textWithIcon = new TextWithIconData();
                textWithIcon.key = badge;
                textWithIcon.imgKey = modifier.type.ToString();
                models.Add(textWithIcon);
            }
            string imgKey = GetIcon();
            CrewItemModel itemModel = new CrewItemModel(data.name, imgKey, string.Empty, imgKey, null, models);
            return itemModel;
        }
                
        public void Update ()
        {
            // Subtracts the frame time. When the result reaches zero or below it is pinned to
            // exactly 0, so the cooldown never stays negative.
            if (Cooldown > 0)
            {
                Cooldown -= Time.deltaTime;
                if (Cooldown <= 0)
                {
                    Cooldown = 0;
                }
            }
        }
        
        public void SkipCooldown()
        {
            Cooldown = 0;
        }

        /// <summary>
        /// Occupation wins: an occupied member is Busy even with cooldown left. Otherwise a
        /// positive cooldown gives Disable, and anything else gives Available. GetBusyString
        /// follows the same order.
        /// </summary>
        public SmallIcons GetBusyState()
        {
            if (string.IsNullOrEmpty(occupation))
            {
                if (Cooldown > 0)
                {
                    return SmallIcons.CrewMemberDisable;
                }
                return SmallIcons.CrewMemberAvailable;
            }
            return SmallIcons.CrewMemberBusy;
        }

        public string GetBusyString()
        {
            if (string.IsNullOrEmpty(occupation))
            {
                if (Cooldown > 0)
                {
                    return Localization.GetString("Restoring");
                }
                return Localization.GetString("Free");
            }
            return Localization.GetString("Busy");
        }

        /// <summary>
        /// Pushes the current improvement immediately, so the visual matches any level set before
        /// the mediator was attached.
        /// </summary>
        public void Initialize(CrewMediator crewMediator)
        {
            _crewMediator = crewMediator;
            _crewMediator.UpdateUpgrade(Improvement);
        }
       
        /// <summary>
        /// Locked when the member is assigned to a different business, still cooling down, or its
        /// data is not exactly RegularMemberData. Being assigned to this same business does not
        /// lock it.
        /// </summary>
        public bool IsLockedForMission(BusinessData businessData)
        {
            return (!string.IsNullOrEmpty(occupation) && occupation != businessData.name) || (Cooldown > 0) || data.GetType() != typeof(RegularMemberData);
        }

        public double GetImprovePrice()
        {            
            // Price is (level + 2)² / coef, computed in double. Example: level 1 with coef 3 gives
            // 9 / 3 = 3.
            _improvementPrice = ((Improvement + 2) * (Improvement + 2)) / (double)_config.CrewMemberImprovementCoef;
            return _improvementPrice;
        }

       
        public void Improve()
        {
            // Going through the property fires OnImpruvementChanged before the visual is updated.
            Improvement += 1;            
            UpdateUpgrade();            
        }

        public void UpdateUpgrade()
        {
            if (_crewMediator != null)
            {
                _crewMediator.UpdateUpgrade(Improvement);
            }
        }

               

        public bool CanImprove()
        {

            // Requires exact RegularMemberData and the Available state, meaning no occupation and
            // no cooldown.
            return data.GetType() == typeof (RegularMemberData) && GetBusyState() == SmallIcons.CrewMemberAvailable;
        }



        public void Show()
        {
            if (_crewMediator != null)
            {
                _crewMediator.Show();
            }
        }

        public void Hide()
        {
            if (_crewMediator != null)
            {
                _crewMediator.Hide();
            }
        }

        #region Get Params
        public ReadOnlyCollection<ModifierData> GetBonusses()
        {
            List<ModifierData> models = new List<ModifierData>();
            if (data.GetType() != typeof(RegularMemberData))
            {
                return models.AsReadOnly();
            }
            var memberData = (RegularMemberData)data;
            // Each coefficient is base + improvementCoeff × level. Example: base 0.1, coeff 0.05
            // and level 2 give 0.2. New ModifierData objects are built, so the config entries stay
            // unchanged.
            models.AddRange(memberData.bonuses.ConvertAll<ModifierData>(b => new ModifierData { coef = (b.coef + memberData.improvementCoeff * Improvement) , type = b.type }));            
            return models.AsReadOnly();
        }

        /// <summary>
        /// Same calculation at a given level instead of the current one, which lets a caller
        /// preview the next level.
        /// </summary>
        public ReadOnlyCollection<ModifierData> GetBonusses(int nextImpruve)
        {
            List<ModifierData> models = new List<ModifierData>();
            if (data.GetType() != typeof(RegularMemberData))
            {
                return models.AsReadOnly();
            }
            var memberData = (RegularMemberData)data;
            models.AddRange(memberData.bonuses.ConvertAll<ModifierData>(b => new ModifierData { coef = (b.coef + memberData.improvementCoeff * nextImpruve), type = b.type }));
            return models.AsReadOnly();
        }

        public string GetIcon()
        {
            // Uses the base sprite when the data is not exactly RegularMemberData or has no
            // upgrade sprites. Otherwise the current level picks one of the upgrade sprites.
            if (data.GetType() != typeof(RegularMemberData) || ((RegularMemberData) data).upgradeSprites.Count == 0)
            {
                return data.sprite.name;
            }
            int num = HeroAnimationController.GetUpgradeByLevel(Improvement, ((RegularMemberData)data).upgradeSprites.Count);
            return ((RegularMemberData)data).upgradeSprites[num].name;
        }

        #endregion
        #region ICrewMemberMediatorOwner

        /// <summary>
        /// Does nothing, and does not call back, while no mediator is attached.
        /// </summary>
        public void MoveToPoint(int point, Action<ICrewMember> callbackDone)
        {
            if (_crewMediator != null)
                _crewMediator.MoveToPoint(point, () => { callbackDone(this); });
        }

        public override void SetAnimation(TypeOfAnimation idle)
        {
            if (_crewMediator != null)
                _crewMediator.SetAnimation(idle);
        }

        /// <summary>
        /// Gives the base state machine access to this member through ICrewMember.
        /// </summary>
        protected override ICrewMember GetCrewMember()
        {
            return this;
        }
        #endregion
        public class Factory : Factory<ICrewMember>
        {
           
            private readonly DiContainer _container;

            public Factory(DiContainer container)
            {
                _container = container;
            }
        }
    }
}
