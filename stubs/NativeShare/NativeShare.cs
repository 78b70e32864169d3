// Stand-in for the NativeShare plug-in: prints what it would hand to the system's share sheet and
// answers its callback as if the user had shared.
using UnityEngine;

public class NativeShare
{
    public enum ShareResult
    {
        Shared
    }

    public delegate void ShareResultCallback(ShareResult result, string shareTarget);

    // The app the stand-in share sheet reports as chosen.
    private static readonly string SHARE_TARGET = "StandInShareSheet";

    private string text;
    private string url;
    private ShareResultCallback callback;

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public NativeShare SetUrl(string url)
    {
        this.url = url;
        return this;
    }

    public NativeShare SetCallback(ShareResultCallback callback)
    {
        this.callback = callback;
        return this;
    }

    public void Share()
    {
        Debug.Log("NativeShare: text=" + text + " url=" + url);
        callback?.Invoke(ShareResult.Shared, SHARE_TARGET);
    }
}
