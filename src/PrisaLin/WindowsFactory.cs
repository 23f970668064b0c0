/*
 * Maps a window type to its mediator class and builds that mediator through the Zenject container.
 * Create puts the window type first in the argument list and the caller's arguments after it. The
 * container injects those by type into the mediator's constructor and resolves all remaining
 * parameters from its bindings. Mediators therefore take a LogicAtomWindow first, as the confirm
 * mediators do.
 */
using UnityEngine;

using Zenject;
using System.Collections.Generic;

namespace PrisaLin
{
    /// <summary>
    /// This factory can create windows from a definitions instantiated by container injected
    /// from editor or setted manualy.
    /// </summary>
    public class WindowsFactory : IFactory<LogicAtomWindow, object[], IWindow>
    {
        private readonly DiContainer _container;

        public WindowsFactory(DiContainer container)
        {
            _container = container;
        }

        public IWindow Create(LogicAtomWindow windowType, object[] arr)
        {
            // For example, ConfirmPopupSingle with {message, reward} yields [ConfirmPopupSingle,
            // message, reward]. These match the windowtype, message and reward parameters of
            // ConfirmPopupSingleMediator, while the managers come from the container. A null arr
            // throws from AddRange.
            List<object> mas = new List<object>();
            mas.Add(windowType);
            mas.AddRange(arr);

            switch(windowType)
            {
                case LogicAtomWindow.AchievementsListPopup:
                    return _container.Instantiate<AchievementsMediator>(mas);
                case LogicAtomWindow.LootPopup:
                    return _container.Instantiate<LootPopupMediator>(mas);
				case LogicAtomWindow.ProfilePopup:
					return _container.Instantiate<ProfileMediator>(mas);
				case LogicAtomWindow.AdvertisementsPopupDouble:
					return _container.Instantiate<AdvertisementsPopupDoubleMediator>(mas);
				case LogicAtomWindow.AdvertisementsPopupSingle:
					return _container.Instantiate<AdvertisementsPopupSingleMediator>(mas);
                // BubbleEnemy, BubbleVip and TutorialHint all build TutorialHintMediator, and the
                // two message popup colors share MessagePopupMediator; these cases differ only in
                // the window type passed first.
                case LogicAtomWindow.BubbleEnemy:
                    return _container.Instantiate<TutorialHintMediator>(mas);
                case LogicAtomWindow.BubbleVip:
                    return _container.Instantiate<TutorialHintMediator>(mas);
				case LogicAtomWindow.BusinessListInvestmentsPopup:
					return _container.Instantiate<InvestmentMediator>(mas);
				case LogicAtomWindow.BusinessListStorePopup:
					return _container.Instantiate<StorePopupMediator>(mas);
				case LogicAtomWindow.BusinessTeamListPopup:
					return _container.Instantiate<BusinessTeamListPopupMediator>(mas);
				case LogicAtomWindow.ChoicePopup:
					return _container.Instantiate<ChoicePopupMediator>(mas);
				case LogicAtomWindow.ConfirmPopupDouble:
					return _container.Instantiate<ConfirmPopupDoubleMediator>(mas);
				case LogicAtomWindow.ConfirmPopupSingle:
					return _container.Instantiate<ConfirmPopupSingleMediator>(mas);
                case LogicAtomWindow.MessagePopupRed:
                    return _container.Instantiate<MessagePopupMediator>(mas);
                case LogicAtomWindow.MessagePopupGreen:
                    return _container.Instantiate<MessagePopupMediator>(mas);
				case LogicAtomWindow.MissionActivePopup:
					return _container.Instantiate<MissionActivePopupMediator>(mas);
				case LogicAtomWindow.MissionsListPopup:
					return _container.Instantiate<MissionListMediator>(mas);
				case LogicAtomWindow.ShipPopup:
					return _container.Instantiate<ShipPopupMediator>(mas);
				case LogicAtomWindow.SpaceMap:
					return _container.Instantiate<SpaceMapMediator>(mas);
                case LogicAtomWindow.TutorialHint:
                    return _container.Instantiate<TutorialHintMediator>(mas);
                case LogicAtomWindow.Hud:
                    return _container.Instantiate<HUDMediator>(mas);
                case LogicAtomWindow.Menu:
                    // Menu is built without the argument list, so its mediator receives neither
                    // the window type nor the caller's arguments.
                    return _container.Instantiate<MenuMediator>();
                case LogicAtomWindow.Settings:
                    return _container.Instantiate<SettingsMediator>(mas);
                case LogicAtomWindow.FacebookFriendsPopup:
                    // The Facebook friends and mail popups share the generic
                    // PopupDependenciesMediator, each closed over its own view type.
                    return _container.Instantiate<PopupDependenciesMediator<FacebookFriendsPopup>>(mas);
                case LogicAtomWindow.MailPopup:
                    return _container.Instantiate<PopupDependenciesMediator<MailPopup>>(mas);
                default:
                    // Any type without a case, including newly added ones, ends in a
                    // UnityException naming that type.
                    throw new UnityException("Invalid window type " + windowType);
            }
        }
    }

    // This empty class is needed because Zenject factory of object assume
    // that factory interface and class are the same. Please add new wnd definition with new name
    // and bind it on Installer!
    public class WndFactory : Zenject.Factory<LogicAtomWindow, object[], IWindow>
	{
    }
}
