/*
 * A map view behind ISpaceMap: the caller fills the galaxy, boss and coin texts through the
 * setters and adds one star entry per CreatedStar call. SetDependencies registers the close button
 * with the binder as the CloseButton event source, and Destroy hands teardown to the base view's
 * CloseView.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using PrisaLin;

namespace PrisaLin {
    public class SpaceMap : BaseView, ISpaceMap {

		[SerializeField]
		private Transform _starsParent;
		[SerializeField]
		private Text _galaxyName;
		[SerializeField]
		private Text _galaxyInfo;
		[SerializeField]
		private Text _ammountToReachNext;
		[SerializeField]
		private Text _ammount;
		[SerializeField]
		private Text _bossName;
		[SerializeField]
		private Text _bossPower;
		
		[SerializeField]
		private Button _closeButton;

        [SerializeField]
        private GameObject starTemplate;

        public void SetDependencies(IBinder<LogicAtomEnumSpaceMap> binder)
		{
			// Call this once after the view exists, so the binder receives close-button clicks.
			binder.BindSource(LogicAtomEnumSpaceMap.CloseButton, new ButtonEventSource(_closeButton), null);
		}

		public void SetGalaxyName(string galaxyName)
        {
			_galaxyName.text = galaxyName;
		}

        public void SetGalaxyInfo(string galaxyInfo)
        {
			_galaxyInfo.text = galaxyInfo;
		}

        public void SetGalaxyCoinsAmount(string text, double amount)
        {
			_ammountToReachNext.text = text;
			// The number is formatted with default double.ToString, so it follows the current
			// culture.
			_ammount.text = amount.ToString();
		}
		
		public void SetGalaxyBossName(string bossName)
        {
			_bossName.text = bossName;
		}

        public void SetGalaxyBossPower(string power)
        {
			_bossPower.text = power;
		}

        public void CreatedStar(StarVisData visData)
        {
			var star = GameObject.Instantiate(starTemplate);
			// SetParent keeps the world transform by default, so local scale and position are
			// reset to one and zero afterwards. Initialize then moves the star to its StarOffset.
			star.transform.SetParent(_starsParent);
			star.transform.localScale = Vector3.one;
			star.transform.localPosition = Vector3.zero;

			// The template must carry a StarComponent, or component is null and Initialize throws.
			var component = star.GetComponent<StarComponent>(); 
			component.Initialize(visData);
		}

        public void Destroy()
        {
			CloseView();
		}
    }
}
