// Stand-in for the web view plug-in's WebViewObject (unity-webview): a page laid over the game. It
// keeps the address it loads (printed once as "WebView: <url>"), its margins and its visibility;
// nothing is drawn.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public bool IsInitialized { get; private set; }
    public string Url { get; private set; }
    public int MarginLeft { get; private set; }
    public int MarginTop { get; private set; }
    public int MarginRight { get; private set; }
    public int MarginBottom { get; private set; }
    bool visibility;

    public void Init() => IsInitialized = true;
    public void LoadURL(string url)
    {
        if (string.IsNullOrEmpty(url)) return;
        Url = url;
        Console.WriteLine("WebView: " + url);
    }
    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left; MarginTop = top; MarginRight = right; MarginBottom = bottom;
    }
    public void SetVisibility(bool v) => visibility = v;
    public bool GetVisibility() => visibility;
}
