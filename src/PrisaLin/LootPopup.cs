/*
 * A BaseView popup whose OnSelectClick runs the _success callback, empty by default, and then
 * closes the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class LootPopup : BaseView
    {
        
        [SerializeField] 
        private UnityEngine.UI.Button _buttonClose;
        [SerializeField] private IconAndTextComponent _description;

        private Action _success = () => { };
        private Action close = () => { };

        
        public void OnSelectClick()
        {
            _success();
            CloseView();
        }

    }
}
