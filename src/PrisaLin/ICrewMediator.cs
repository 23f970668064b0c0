// Contract of CrewMediator: moves and shows one crew member's visual on the rooms map
// (also the walkability test of Map<ICrewMediator>, which requires INodeWalkable).
using System;
using UnityEngine;

namespace PrisaLin
{
    public interface ICrewMediator : Common.INodeWalkable
    {
        void CreateCrewVisual(string namePrefab, Transform parent, int spawnIndex);

        void Remove();

        void Show();

        void Hide();

        void UpdateUpgrade(int improvement);

        void SetAnimation(TypeOfAnimation animation);

        void MoveToPoint(int point, Action callBack);
    }
}
