/*
 * Popup for the running mission. It is set from MissionData and shows money, skip price, progress
 * text and sprite, and member info, and it can enable or disable claiming and clear rewards.
 * InitLogs and UpdateLog both take progress and duration floats: InitLogs also receives a
 * resources manager, and UpdateLog carries later values.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
    public interface IMissionActivePopup
    {
        void SetMission(MissionData data);
        void ShowProgressGroup(bool isShow);
        void SetDependencies(IBinder<LogicAtomEnumActiveMission> binder);
        void SetMoney(MoneyData money);
        void SetSkipPrice(MoneyData money);
        void UpdateLog(float progress, float duration);
        void UpdateProgressText(string localizedText);
        void UpdateProgressSprite(float progress);
        void UpdateMember(string dataStr, Sprite sprite);
        void MissionComplete();
        void InitLogs(Common.IResourcesManager resourcesManager, float progress, float duration);
        void DisableClaimButton();
        void EnableClaimButton();
        void ClearRewards();
    }
}
