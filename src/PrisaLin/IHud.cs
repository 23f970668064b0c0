/*
 * Heads-up display: it exposes its GameObject and per-element GameObjects and shows or hides
 * elements. It displays money, currency and revenue given as MoneyData or doubles, and switches
 * visuals for flight, travel and boss battle. User actions come back through the IBinder keyed by
 * LogicAtomHUD that SetDependencies supplies.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public interface IHud
    {
        GameObject GameObject { get; }

        GameObject GetElement(HudElements elt);

        void ShowElement(HudElements hudElement, bool isShow);

        void SetActive(bool enabled);
        /// <summary>
        /// Takes a start position, an icon type, a single-or-many flag, an amount and an action run
        /// when finished, so callers can chain work after the animation.
        /// </summary>
        void ShowFlying(Vector3 fromPos, SmallIcons tpCurrency, bool isSingle, double amount, Action onFinishAction);

        void StartBossBattle();

        void ShowFlyProgress(bool isShowProgress);

        void OnFinishBossBattle(bool result);

        void SetFlyState(FlyState state);

        void SetPlayer(MoneyData e);

        void UpdateCurrency(MoneyData moneyData);

        void SetRevenueForClickScreen(MoneyData money1, MoneyData money2);
        void SetRevenuePerTime(double val);

		void SetMoney(MoneyData money);

        void BeginFlightToAnotherSystem();

        void EndFlightToAnotherSystem();

        void OnShowElement(HudElements tp, bool isShow);

        /// <summary>
        /// Receives a raw value together with normalizedProgress, so the caller supplies both
        /// rather than one being derived from the other here.
        /// </summary>
        void SetTravellingProgress(double value, double normalizedProgress);

        void SetDependencies(IBinder<LogicAtomHUD> binder);

        void SetBattleProgress(double someFirstObject, double someSecondObject);
        void ShowBossBattleProgress(bool v);
    }
}
