// Stand-in for the unity-webview plug-in's WebViewObject: a native web view over the game; here it
// keeps the HTML it was given and whether it shows.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    // The last HTML given to LoadHTML.
    public string Html { get; private set; }

    public bool Visible { get; private set; }

    public void Init()
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void LoadHTML(string html, string baseUrl)
    {
        Html = html;
    }

    public void SetVisibility(bool visibility)
    {
        Visible = visibility;
    }
}
