/*
 * Reminder popup that blocks the go-back button while enabled. Remind stores the choice under
 * "setNotif", plays the exit animation, and when accepted schedules a local notification 6 minutes
 * ahead. It then re-enables go-back and deactivates the popup 2 s later, which destroys it through
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReminderPopupScript : MonoBehaviour
{
    public GameObject goBackButton;

    public void Remind(bool doRemind)
    {
        PushNotificationSystem.SetNotifications(doRemind, "setNotif");
        GetComponent<Animator>().Play("ReminderPopupExit");
        if(doRemind)
        {
            PushNotificationSystem.SendLocalNotification(360, "Come for your reward", "Your daily reward is available!", System.DateTime.Now.AddMinutes(6), 1);
        }
        goBackButton.GetComponent<Button>().interactable = true;
        Invoke("Delete", 2);
    }
    void Delete()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        goBackButton.GetComponent<Button>().interactable = false;
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }
}
