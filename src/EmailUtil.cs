/*
 * Opens the mail client with a message addressed and titled from GameConfiguration.
 */
using UnityEngine;

public class EmailUtil
{
    public static void SendEmail(string body)
    {
        GameConfiguration configuration = GameConfiguration.Instance;
        // EscapeURL writes spaces as '+', so they become %20.
        body = WWW.EscapeURL(body).Replace("+", "%20");
        Application.OpenURL("mailto:" + configuration.ContactEmail + "?" + "subject=" + configuration.ContactSubject + "&" + "body=" + body);
    }
}
