/*
 * Resizes a UI panel to the current ad banner height and moves it back to its saved anchored
 * position when the advertisement system resets. SetDependencies must run before any banner or
 * reset event, because it subscribes the handlers and stores the command processor they use.
 * Resizes are queued as commands instead of being applied at once.
 */
using System;
using UnityEngine;
using Common;
using PrisaLin;

public class AdCorrectPosition : UnityEngine.MonoBehaviour {
    IAdvertisement _advertisement;
    ICommandProcessor _commands;

    /// <summary>
    /// Anchored position captured in Awake, so Reset can put the panel back where it started.
    /// </summary>
    Vector3 defaultPos = Vector3.zero;

    [SerializeField]
    RectTransform rectBg;

    /// <summary>
    /// Time of the last accepted banner change; it starts at Awake time, so changes within the
    /// first 10 seconds are ignored as well.
    /// </summary>
    float tm;
    public void SetDependencies(IAdvertisement _advertisement,ICommandProcessor commands) {
        this._advertisement = _advertisement;
        _commands = commands;
        _advertisement.BannerChanged += OnBannerChanged;
        _advertisement.Reset += OnReset;
    }

    private static bool isInited = false;

    void OnApplicationQuit()
    {
        isInited = false;
    }

	private void Awake()
	{
        defaultPos = transform.GetComponent<RectTransform>().anchoredPosition;

        tm = Time.time;
        isInited = true;
    }

    public void Reset() {
        transform.GetComponent<RectTransform>().anchoredPosition = defaultPos;
    }

    public void SetPadding() {
        _commands.AddCommand(TypeOfCommand.CorrectGui, new CommandCallMethod(TypeOfCommand.CorrectGui.ToString(), (Action clb) => {
            // Fixed height in canvas units, no matter how large the banner is.
            int padding = 100;
            RectTransform rt = transform.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, padding);
            clb();
        }));
    }

    void OnReset(object sender, EventArgs e) {
        Reset();
    }

	private void OnBannerChanged(object sender, EventArgs e)
    {
        // At most one resize per 10 seconds; a change inside that window is dropped, not deferred.
        if(Time.time - tm >10f) {
            tm = Time.time;

            _commands.AddCommand(TypeOfCommand.Banner, new CommandCallMethod("banner", (Action clb) => {
                int bannerHeight = AdHandler.Instance.GetBannerHeight(); //pix

                RectTransform canvasTm = (RectTransform)GameObject.FindObjectOfType<Canvas>().transform;
                // Converts banner pixels to canvas units: on a 1920-pixel-tall screen with a
                // 960-unit-tall canvas the factor is 2, so a 100-pixel banner becomes 50 units.
                float changeFac = (Screen.height / canvasTm.sizeDelta.y);
                float bannerSize = (bannerHeight / changeFac);

                RectTransform rt = transform.GetComponent<RectTransform>();
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bannerSize);

                // The background takes the same height and keeps its width.
                rectBg.sizeDelta = new Vector2(rectBg.sizeDelta.x,bannerSize);

                // Invokes the completion callback that the command processor passes in.
                clb();
            }));
        }
    }
}
