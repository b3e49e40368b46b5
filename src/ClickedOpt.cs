/*
 * Drives one options-menu button: the OptionsType chosen in the inspector decides both the sprite
 * Start shows and what PressedButton does on click. Start reads saved state, the "mute"
 * PlayerPrefs key (default 1) or the "setNotif" notification flag, to pick the first sprite from
 * onOff. PressedButton then restores purchases, opens one of the social links, shows the
 * achievements UI or toggles notifications.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickedOpt : MonoBehaviour
{
    public Image imagenDelBoton;
    public Options OptionsType;
    public Sprite[] onOff;
    public bool audioOn = true;
    
	void Start ()
    {
        if (OptionsType == Options.Mute && PlayerPrefs.GetInt("mute", 1) == 0)
        {
            audioOn = false;
            imagenDelBoton.sprite = onOff[1];
        }
        else if (OptionsType == Options.Notifications && PushNotificationSystem.NotificationsActive("setNotif"))
        {
            audioOn = false;
            imagenDelBoton.sprite = onOff[0];
        }
    }

    public enum Options
    {
        Mute,
        Language,
        RestorePurchases,
        Facebook,
        Twitter,
        Notifications,
        Achievments
    }

    public void PressedButton()
    {
        switch (OptionsType)
        {
            case Options.Mute:
                break;
            case Options.Language:
                break;
            case Options.RestorePurchases:
                print("Restore");
                DataManager.instance._charSelectionScript.RestoreTransct();
                break;
            case Options.Facebook:
                Application.OpenURL(VeltenixSocial.instance.FacebookUrl);
                break;
            case Options.Twitter:
                Application.OpenURL(VeltenixSocial.instance.TwitterUrl);
                break;
            case Options.Notifications:
                NotificationSys();
                break;
            case Options.Achievments:
                VeltenixSocial.instance.ShowAchievementsUI();
                break;
        }
    }

    void NotificationSys()
    {
        // The stored "setNotif" flag is flipped and then read back, so the sprite shows the state
        // after the toggle: onOff[0] when notifications end up on, onOff[1] when off.
        PushNotificationSystem.SetNotifications(!PushNotificationSystem.NotificationsActive("setNotif"), "setNotif");
        if (PushNotificationSystem.NotificationsActive("setNotif"))
        {
            imagenDelBoton.sprite = onOff[0];
        }
        else
        {
            imagenDelBoton.sprite = onOff[1];
        }
    }
}
