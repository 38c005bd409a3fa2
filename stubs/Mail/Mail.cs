// Stand-in for the mail plug-in, which opens the phone's mail composer and can't be had here: each
// message is appended to the outbox file under persistentDataPath.
using System.IO;
using UnityEngine;

public static class Mail
{
    public static string OutboxPath => Path.Combine(Application.persistentDataPath, "outbox.txt");

    public static void SendMail(string subject, string email, string text, string imagePath)
    {
        File.AppendAllText(OutboxPath, "To: " + email + "\nSubject: " + subject + "\nAttachment: " + imagePath + "\n\n" + text + "\n----\n");
    }
}
