/*
 * Opens a share link that carries shareMessage, URL-escaped, as its text parameter.
 */
using System;
using UnityEngine;

public class ShareApp : MonoBehaviour
{
    public string shareMessage = "Run with Bal Ganesha and collect his sweets!";

    public void shareText()
    {
        Application.OpenURL("https://plus.google.com/share?text=" + Uri.EscapeDataString(shareMessage));
    }
}
