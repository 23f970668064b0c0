/*
 * Tutorial hint window contract bound to TutorialEnum actions, showing a character sprite, text,
 * rewards with money, and a button label from a locale key.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
    public interface ITutorialHint
    {
        void SetDependencies(Binder<TutorialEnum> binder);
        void Close();
        void SetCharacterImage( Sprite sprite );
        void ShowText( string text);
        void ShowRewards(BoostData reward, MoneyData money);
        void SetButtonText( string buttonLocaleKey );
    }
}
