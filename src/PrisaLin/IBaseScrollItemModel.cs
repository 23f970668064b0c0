// Contract of the model behind a scroll-list item (CrewItemModel, LogItemModel, RoomItemModel, ShipItemModel).
using System;

namespace PrisaLin
{
    public interface IBaseScrollItemModel
    {
        event Action OnChanged;

        string SpriteName { get; }

        string Description { get; }

        string Name { get; }

        string ModelName { get; }

        object Data { get; }

        IPlayerData PlayerData { get; }
    }
}
