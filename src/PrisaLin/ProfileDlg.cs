namespace PrisaLin
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Profile dialog view. SetAvatar loads avatar.png from persistentDataPath into the avatar
    /// image and hides the default avatar. SetPlayerMoney passes one MoneyData to the soft, hard,
    /// prestige and intel panels. SetUserName fills the name field, or shows a localized hint if
    /// there is no name. OnNameChanged checks the typed name with CheckName and shows or clears a
    /// localized error. InitFriends sizes the friends group to hold one template-sized row for each
    /// friend.
    /// </summary>
    public class ProfileDlg : BaseView, IProfileDlg
    {
        [SerializeField]
	    private FriendTemplate friendTemplate = null;

	    [SerializeField]
        private Text placeHolder = null;
            
	    [SerializeField]
        private Text errorHolder = null;

	    [SerializeField]
        private InputField input = null;

        [SerializeField]
        private RawImage avatar = null;

        [SerializeField]
        private Transform defaultAvatar = null;

	    [SerializeField]
	    private CurrencyPanel softPanel = null;
		
	    [SerializeField]
	    private CurrencyPanel hardPanel = null;

	    [SerializeField]
		private CurrencyPanel prestigePanel = null;

	    [SerializeField]
		private CurrencyPanel intelPanel = null;
        
        [SerializeField]
        private Image facebookBindImg = null;

        [SerializeField]		
	    private LocalizedText facebookBindText = null;
        
        [SerializeField]
        private Image mailBindImg = null;
        
        [SerializeField]
        private Text mailBindText = null;

        [SerializeField]
        private RectTransform expantGroup = null;

        [SerializeField]
        public ProfileStatistics statistics = null;

        public void SetDependencies(Common.IBinder<LogicAtomEnumSettingsPopup> binder)
        {
        }

		public void SetAvatar()
		{
            // The file path is fixed, so only one avatar is kept for each device install.
            string path = Application.persistentDataPath + "/avatar.png";
            
            if (File.Exists(path))
			{
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
					byte[] data = new byte[fs.Length];
					fs.Read(data, 0, data.Length);

					// The 100x100 size is a start value only: LoadImage replaces it with the
					// image's own size. Its true argument makes the texture non-readable after
					// upload.
					Texture2D texture = new Texture2D(100, 100, TextureFormat.ARGB32, false);
					texture.LoadImage(data, true);
				    Debug.LogError("AVA");

				    this.avatar.texture = texture;
                    this.defaultAvatar.gameObject.SetActive(false);
				}
			}
			else
			{
				Debug.LogError("Error file not exist : " + path);
			}
		}
        
        public void SetPlayerMoney(MoneyData money)
		{
			// All four panels get the same MoneyData, and each panel picks what it shows.
			softPanel.SetMoney(money);
			hardPanel.SetMoney(money);
			prestigePanel.SetMoney(money);
			intelPanel.SetMoney(money);
		}

        public void SetUserName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // The hint's &value1 and &value2 placeholders are replaced with 1 and 128.
                placeHolder.text = Localization.GetString("profile_input_name").Replace("&value1", 1.ToString()).Replace("&value2", 128.ToString());
            }
            else
            {
                input.text = name;
            }
        }

		private void InitFriends()
		{
			List<FriendData> friends = FriendsManager.GetFriends();
			if (friends.Count > 0)
			{
				Vector2 friendSize = friendTemplate.transform.GetComponent<RectTransform>().sizeDelta;
                Debug.LogError(friendSize);
				// Height scales with the count: a 60-unit template and 3 friends give a height of
				// 180; with no friends the size is left unchanged.
				expantGroup.sizeDelta = new Vector2(friendSize.x, friendSize.y * friends.Count);
			}
		}

        public void OnNameChanged()
        {
            if (!CheckName(input.text))
            {
                errorHolder.text = Localization.GetString("profile_name_error").Replace("&value1", 1.ToString()).Replace("&value2", 128.ToString());
            }
            else
            {
                errorHolder.text = string.Empty;
            }
        }
        
        /// <summary>
        /// Accepts lengths 2 to 127 only: "A" and null fail, "AB" passes.
        /// </summary>
        private bool CheckName(string name)
        {
            return name != null && name.Length > 1 && name.Length < 128;
        }

		public void OnFriendsClick()
		{

		}

        public void OnMailChanged()
        {

        }
    }
}
