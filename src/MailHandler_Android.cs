/*
 * Opens the Android email composer with a subject and a body read from the Texts/MailAndroid text
 * resource, after checking for an internet connection. A thank-you alert is scheduled by name
 * through Invoke one second later, on a timer rather than on any send result.
 */
using UnityEngine;

public class MailHandler_Android : MonoBehaviour
{
    internal static MailHandler_Android Instance;

	private void Awake()
	{
        Instance = this;
	}

	public void BtnMail()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("No internet!", "It seems like you are not connected to the internet, please check your connection.", "Ok");
            return;
        }

        string s_recipient = string.Empty;
        string s_subject = "Clash of Clones";
        string s_body = (Resources.Load("Texts/MailAndroid") as TextAsset).text;

        EtceteraAndroid.showEmailComposer(s_recipient, s_subject, s_body, true);

        Invoke("ShowRewardNotification", 1);
    }

    private void ShowRewardNotification()
    {
        EtceteraAndroid.showAlert("Mail sent!", "Thank you for recommending our game!", "Ok");
    }
}
