/*
 * View for the question shown before an ad is offered. It only exposes its cancel and show-double
 * buttons as binder sources and fills three texts from localization keys, while the mediator
 * handles the clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace PrisaLin
{
    public class AdvertisementsPopupSingle : BaseView, IAdvertisementsPopupSingle
    {
        [SerializeField] private TextExt doubleRewardText;
        [SerializeField] private Button _buttonShowDouble;
        [SerializeField] private Button _buttonCancel;

        [SerializeField]
        private TextExt _first;
        [SerializeField]
        private TextExt _second;
        [SerializeField]
        private Text _third;

        /// <summary>
        /// The mediator binds its actions to these same two keys after this call.
        /// </summary>
        public void SetDependencies(IBinder<LogicAtomEnumConfirm> binder)
        {
            binder.BindSource(LogicAtomEnumConfirm.ButtonCancel, new ButtonEventSource(_buttonCancel));
            binder.BindSource(LogicAtomEnumConfirm.ButtonShowDouble, new ButtonEventSource(_buttonShowDouble));
        }

        

        public void Initialize()
        {
            _first.text = Localization.GetString("wnd_ad_start_desc_1");
            _second.text = Localization.GetString("wnd_ad_start_desc_2");
            _third.text = Localization.GetString("confirm_wnd_question");
            
        }
    }
}
