/*
 * Shows the boss fight's player total, boss total and goal on the HUD, updating the two totals
 * from the battle's revenue events. SetDependencies must run before Start, since Start reads the
 * goal from the config.
 */
using UnityEngine;

namespace PrisaLin
{
    public class BossBattleView : MonoBehaviour
    {
        [SerializeField]
        private RevenueTableHandler revenueHero;

        [SerializeField]
        private RevenueTableHandler revenueBoss;

        [SerializeField]
        private RevenueTableHandler goal;

        private BattleConfig _battleconfig;
        private IBossBattle _bossBattle;

        private string _goalString = string.Empty;

        public void SetDependencies(BattleConfig battleconfig, IBossBattle bossBattle)
        {
            _battleconfig = battleconfig;
            _bossBattle = bossBattle;
            _bossBattle.PlayerRevenueChanged += OnPlayerRevenueChanged;
            _bossBattle.BossRevenueChanged += OnBossRevenueChanged;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the battle, which outlives this panel, stops calling a destroyed
            // view.
            _bossBattle.PlayerRevenueChanged -= OnPlayerRevenueChanged;
            _bossBattle.BossRevenueChanged -= OnBossRevenueChanged;
        }

        private void OnPlayerRevenueChanged(object sender, EventArgsGeneric<double> e)
        {
            OnPlayerMoney(e.SomeObject);
        }

        private void OnBossRevenueChanged(object sender, EventArgsGeneric<double> e)
        {
            OnBossMoney(e.SomeObject);
        }

        protected void Start()
        {
            // The goal is formatted once and reused as the yellow denominator of both totals, e.g.
            // "250 / goal".
            _goalString = "<color=yellow> "+UnityUtils.GetText(_battleconfig.goal)+" </color>";
            // Sibling index 0 draws the panel behind the other HUD elements on its layer.
            transform.SetSiblingIndex(0);

            goal.UpdateText(_battleconfig.goal.ToString());
            revenueBoss.UpdateText("0 / " + _goalString);
            revenueHero.UpdateText("0 / " + _goalString);
        }

        private void OnBossMoney(double val)
        {
            revenueBoss.UpdateText(UnityUtils.GetText(val) + " / " + _goalString);
        }

        private void OnPlayerMoney(double val)
        {
            revenueHero.UpdateText(UnityUtils.GetText(val) + " / " + _goalString);
        }
    }
}
