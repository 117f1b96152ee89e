// Stand-in for the NativeShare plugin: logs the share and records the file path; the share sheet
// takes the player out of the app and back on the next frame.
using System.Collections.Generic;
using UnityEngine;

public static class NativeShare
{
    // File paths shared so far (host/tests read this).
    public static List<string> Shares = new List<string>();

    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText, bool toFacebook)
    {
        Debug.Log("NativeShare: " + filePath + " (" + mimeType + ") " + body);
        Shares.Add(filePath);
        Engine.Post(() =>
        {
            Engine.Focus(false);
            Engine.Focus(true);
        });
    }
}
