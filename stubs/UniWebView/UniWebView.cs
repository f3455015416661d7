// Stand-in for UniWebView: a web view with no browser. Load reports the load on the next engine frame,
// AddJavaScript and EvaluatingJavaScript keep the scripts (AddedJavaScripts, EvaluatedJavaScripts), and the
// host part delivers a message a page sends to uniwebview:// with ReceiveMessage, raising OnReceivedMessage.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge { None }

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public class UniWebViewMessage
{
    public string rawMessage;
    public string scheme;
    public string path;

    // "scheme://path?query": path is kept as sent.
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        int sep = rawMessage.IndexOf("://", StringComparison.Ordinal);
        scheme = sep < 0 ? string.Empty : rawMessage.Substring(0, sep);
        string rest = sep < 0 ? rawMessage : rawMessage.Substring(sep + 3);
        int q = rest.IndexOf('?');
        path = q < 0 ? rest : rest.Substring(0, q);
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public UniWebViewEdgeInsets insets;
    public bool toolBarShow;
    public string url;
    public bool isShowing;
    public readonly List<string> AddedJavaScripts = new List<string>();
    public readonly List<string> EvaluatedJavaScripts = new List<string>();

    // Only absolute http, https or file urls load.
    public void Load()
    {
        string target = url;
        Uri uri;
        bool ok = Uri.TryCreate(target, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "file");
        Engine.Post(() =>
        {
            if (this && OnLoadComplete != null) OnLoadComplete(this, ok, ok ? null : "Cannot load " + target);
        });
    }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        isShowing = true;
        if (finishAction != null) Engine.Post(finishAction);
    }

    public void AddJavaScript(string javaScript)
    {
        AddedJavaScripts.Add(javaScript);
    }

    public void EvaluatingJavaScript(string javaScript)
    {
        EvaluatedJavaScripts.Add(javaScript);
    }

    // Host part: the page navigated to rawUrl; a uniwebview:// url raises OnReceivedMessage. Returns whether it did.
    public bool ReceiveMessage(string rawUrl)
    {
        UniWebViewMessage message = new UniWebViewMessage(rawUrl);
        if (message.scheme != "uniwebview") return false;
        if (OnReceivedMessage != null) OnReceivedMessage(this, message);
        return true;
    }

    // Host part: the user closes the view; it is destroyed when OnWebViewShouldClose allows it.
    public void RequestClose()
    {
        if (OnWebViewShouldClose == null || OnWebViewShouldClose(this)) Destroy(gameObject);
    }
}
