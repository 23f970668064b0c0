/*
 * Runs the tutorial hint as a modal window: Initialize creates the TutorialHint view on the
 * tutorial-hint layer under the name of the window enum value, then binds both close buttons to
 * close this window and report close_mentor. ShowContent loads the character by name through the
 * resources manager and, in the load callback, fills the hint with the character sprite, text,
 * rewards and button label.
 */
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    public class TutorialHintMediator : Window, IWindowContent
    {
        private readonly IWindowsManager _windowsManager;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly Common.IResourcesManager _resourcesManager;
        private readonly Common.IPoolManager _poolManager;

        private ITutorialHint _tutorialHint;
        private string _nameView;

        public TutorialHintMediator(LogicAtomWindow winEnum, IWindowsManager windowsManager,
            IPlayerEventsListener playerEventsListener, Common.IResourcesManager resourcesManager, Common.IPoolManager poolManager)
        {
            _nameView = winEnum.ToString();
            _windowsManager = windowsManager;
            _playerEventsListener = playerEventsListener;
            _resourcesManager = resourcesManager;
            _poolManager = poolManager;

            Initialize();
        }

        public override bool IsModal { get { return true; } }

        public override LogicAtomWindow TypeWindow
        {
            // Reports BubbleVip regardless of the enum value passed to the constructor.
            get { return LogicAtomWindow.BubbleVip; }
        }

        protected override Common.IResourcesManager _ResourcesManager { get { return _resourcesManager; } }

        private void Initialize()
        {
            CreateView<TutorialHint>(_nameView, GuiLayer.TUTORIAL_HINT, hint =>
            {
                _tutorialHint = hint;
                // The binder comes from the pool manager; the view registers its buttons in it
                // before the actions are bound.
                var binder = _poolManager.Create<Common.Binder<TutorialEnum>>();
                _tutorialHint.SetDependencies(binder);
                binder.BindAction(TutorialEnum.CloseMessageButton, IsValid, OnCloseButonClick);
                binder.BindAction(TutorialEnum.CloseRewardButton, IsValid, OnCloseButonClick);
            });
        }

        private bool IsValid(string name, string buttonName, System.Action<object[]> args)
        {
            // Accepts every click, so the close actions always run.
            return true;
        }

        private void OnCloseButonClick()
        {
            _windowsManager.CloseWindow(this);
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.close_mentor);
        }

        public void ShowContent(string characterName, bool isEnemy, string text, BoostData reward, MoneyData money, string buttonLocaleKey)
        {
            _resourcesManager.GetResource(characterName, resource =>
            {
                // The resource is used as a WWW holding an asset bundle, from which a game object
                // named after the character is loaded.
                var wwwResource = (WWW)resource;
                var obj = (GameObject)wwwResource.assetBundle.LoadAsset(characterName, typeof(GameObject));
                // Unity's Unload(false) frees the bundle but keeps assets already loaded from it,
                // so obj stays usable.
                wwwResource.assetBundle.Unload(false);
                var sprite = obj.GetComponentInChildren<SpriteRenderer>().sprite;
                sprite.name = characterName;
                _tutorialHint.SetCharacterImage(sprite);
                _tutorialHint.ShowText(text);
                _tutorialHint.ShowRewards(reward, money);
                _tutorialHint.SetButtonText(buttonLocaleKey);
                // The loaded object is destroyed once its sprite has been passed to the hint.
                UnityUtils.Destroy(obj, true);
            });
        }
    }
}
