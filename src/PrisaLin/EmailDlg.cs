/*
 * Email login panel for a popup: it fills the fields from player data, validates the address
 * format on each edit, and runs login, logout and password reset through the backend service. Each
 * button queues one asynchronous command in commandsActions, and Update drains that queue and the
 * commands queue once per frame. A command's callback is called when the backend answers.
 * SetDependencies supplies the services from the popup context, and Start and OnDestroy use
 * _playerData, so SetDependencies has to run before either of them.
 */
using Common;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class EmailDlg : BaseView,IPopupDependencies
    {
        [SerializeField]
        InputField emailInput;
        [SerializeField]
        Text errorHolder;
        [SerializeField]
        InputField passInput;
        [SerializeField]
        Image checkMailSuccess;

        [SerializeField]
        Button loginButton;
        [SerializeField]
        Button logoutButton;
        [SerializeField]
        Button forgottButton;

        private IPlayerEventsListener _playerEventsListener;
        private IBackendService _dataServer;
        private IPlayerData _playerData;
        private IPlayerWallet _playerWallet;
        private ICalculateIndexStar _calculateIndexStar;

        public Action _closeAction = () => { };

        /// <summary>
        /// commands holds the delayed clearing of a failed login's error text; commandsActions
        /// holds at most one pending backend action.
        /// </summary>
        Common.ProcessingSequenceCommands commands = new Common.ProcessingSequenceCommands();
        Common.ProcessingSequenceCommands commandsActions = new Common.ProcessingSequenceCommands();

        void Update()
        {
            commands.Execute(false);
            commandsActions.Execute(false);
        }

        void OnUpdateValues(object sender, EventArgs e)
        {
            Debug.Log("OnUpdateValues");
        }

        void OnDestroy()
        {
            // Removes the handler that Start added, so the player-data event does not keep calling
            // into a destroyed dialog.
            _playerData.UpdateOtherComponets -= OnUpdateValues;
        }

        void Start()
        {
            _playerData.UpdateOtherComponets += OnUpdateValues;

            emailInput.text = _playerData.Mail;
            passInput.text = string.Empty;
            UpdateButtonState();
            // Green when the stored address is confirmed and red otherwise; this is set once in
            // Start and not updated later.
            checkMailSuccess.color = _playerData.IsMailConfirm ? Color.green : Color.red;
        }

        void UpdateButtonState()
        {
            var p = _playerData;
            // Reads the stored player data, not the input fields, so the buttons show whether an
            // account is already bound. Logout gets the same state as login.
            loginButton.interactable = p.Mail != string.Empty && p.Password != string.Empty;
            logoutButton.interactable = loginButton.interactable;
        }

        public void OnMailEndClick()
        {
            passInput.ActivateInputField();
        }

        public void OnPassEndClick()
        {
            // Leaving the password field validates the address. When the address is valid and both
            // fields are filled, login starts at once, so the button need not be pressed.
            if (!CheckMail(emailInput.text))
            {
                errorHolder.text = Localization.GetString("email_format_error");
                loginButton.interactable = false;
            }
            else
            {
                errorHolder.text = string.Empty;
                if (passInput.text!=string.Empty)
                {
                    loginButton.interactable = true;
                }
                if (emailInput.text!=string.Empty && passInput.text!=string.Empty)
                {
                    OnLoginClick();
                }
            }
        }

        public void OnMailChanged()
        {
            // An invalid address always locks login. A valid one unlocks it only when a password
            // is also typed; an empty password leaves the current state.
            if (!CheckMail(emailInput.text))
            {
                errorHolder.text = Localization.GetString("email_format_error");
                loginButton.interactable = false;
            }
            else
            {
                errorHolder.text = string.Empty;
                if (passInput.text!=string.Empty)
                {
                    loginButton.interactable = true;
                }
            }
        }

        public void OnPassChanged()
        {
            if (!CheckMail(emailInput.text))
            {
                errorHolder.text = Localization.GetString("email_format_error");
                loginButton.interactable = false;
            }
            else
            {
                errorHolder.text = string.Empty;
                if (passInput.text!=string.Empty)
                {
                    loginButton.interactable = true;
                }
            }
        }

        bool CheckMail(string email)
        {
            var regex = new System.Text.RegularExpressions.Regex(@"^([a-zA-Z0-9\.\-_]+)@([a-zA-Z0-9\-_]+)((\.([a-zA-Z0-9]){2,4})+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return regex.IsMatch(email);        }

        public void OnCloseClick()
        {
            CloseView();
        }

        void TrackEventEmail( string mail)
        {
            var other = new System.Collections.Generic.Dictionary<string, object>();
            other.Add("location", "profile");
            other.Add("mail",mail);
            // Values are converted to strings here, while the wallet amounts below are added
            // without conversion.
            other.Add("level_number", _calculateIndexStar.Calculate().ToString());
            other.Add("session_number", _playerData.SessionNumber.ToString());
            other.Add("restart_number", _playerData.RestartNumber.ToString());
            other.Add("coins", _playerWallet.MoneyData.softCurrency);
            other.Add("Unobtanium",  _playerWallet.MoneyData.hardCurrency);
            other.Add("Intel", _playerWallet.MoneyData.intelCurrency);
            other.Add("Prestige_points", _playerWallet.MoneyData.prestigeCurrency);
            AnalyticsComponent.TrackEvent("rewarded_ad_presented", other);
        }

        public void OnLoginClick()
        {
            // The command is added only while the action queue is empty, so a click while a login,
            // logout or reset is pending is ignored.
            if (commandsActions.Count == 0)
            {
                commandsActions.AddCommand(new Common.CommandCallMethod("login", (clb_0) =>
                {
                    TrackEventEmail(emailInput.text);

                    var md5 = new MD5();
                    // Only the FingerPrint computed from the typed password goes to the backend,
                    // never the plain text.
                    md5.Value = passInput.text;

                    _dataServer.BindEmailOrLoginUser(emailInput.text, md5.FingerPrint, () =>
                    {
                        UpdateButtonState();
                        clb_0();

                    }, (status, tmp) =>
                    {
                        // When the flag is false, the status message is shown and a queued command
                        // clears it after one second. When the flag is true, any pending clear is
                        // dropped so the status stays visible.
                        if (!tmp)
                        {
                            errorHolder.text = Localization.GetString(status);

                            commands.AddCommand(new CommandCallMethod("email", (clb) =>
                            {
                                UtilsMono.Wait<int>(1.0f, (p) => { errorHolder.text = string.Empty; clb(); }, 0);
                            }));
                        }
                        else
                        {
                            commands.Clear();
                            errorHolder.text = Localization.GetString(status);
                        }
                    });
                }));
            }
        }

        public void OnLogoutClick()
        {
            if (commandsActions.Count == 0)
            {
                commandsActions.AddCommand(new Common.CommandCallMethod("logout", (clb_0) =>
                {
                    _dataServer.LogoutEmail(() =>
                    {
                        UpdateButtonState();
                        clb_0();
                    });
                }));
            }
        }

        public void OnForgottClick()
        {
            if (commandsActions.Count == 0)
            {
                commandsActions.AddCommand(new Common.CommandCallMethod("forgott", (clb_0) =>
                {
                    _dataServer.ResetEmailPassword(() =>
                    {
                        UpdateButtonState();
                        clb_0();
                    });
                }));
            }
        }

        /// <summary>
        /// The windowsManager argument is not used here; only backend, player data, wallet, event
        /// listener and level calculator are taken from the context.
        /// </summary>
        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
        {
            _dataServer = context.BackendService;
            _playerData = context.PlayerData;
            _playerWallet = context.PlayerMoney;
            _playerEventsListener = context.PlayerEventsListener;
            _calculateIndexStar = context.CalculateIndexStar;
        }
    }
}
