using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Facebook.Unity;
using LuaInterface;
using UnityEngine;
using Xunit;

public class AppCenterFbTests
{
    static UniWebView Open()
    {
        TestHost.Start();
        Application.OpenedURLs.Clear();
        ExternalInterface.Calls.Clear();
        ExternalInterface.Answers.Clear();
        AppCenter.show("http://127.0.0.1/center");
        return AppCenter.webViewObject;
    }

    // The page calls callProxy("setData_<index>"), which navigates to uniwebview://setData_<index>|<json> (escaped).
    static int Send(UniWebView view, int index, string json)
    {
        // Taking the script count first lets Answer treat the one script added after this point as
        // the reply; no reply or two replies both fail there.
        int before = view.EvaluatedJavaScripts.Count;
        // The payload is percent-escaped, so quotes, spaces and the ampersand in "uid=5&t=9 x"
        // survive the trip through the URL.
        Assert.True(view.ReceiveMessage("uniwebview://setData_" + index + "|" + Uri.EscapeDataString(json)));
        return before;
    }

    // The one script evaluated since `before`: App.Utils.getNativeProxy()._dataCb(index, json) -> the decoded json.
    static Hashtable Answer(UniWebView view, int before, int index)
    {
        Assert.Equal(before + 1, view.EvaluatedJavaScripts.Count);
        // Group 1 is the index digits; group 2 runs to the final closing parenthesis and is the
        // JSON; the anchors reject any text before or after the call.
        Match m = Regex.Match(view.EvaluatedJavaScripts[before], @"^App\.Utils\.getNativeProxy\(\)\._dataCb\((\d+),(.*)\)$");
        Assert.True(m.Success, view.EvaluatedJavaScripts[before]);
        Assert.Equal(index.ToString(), m.Groups[1].Value);
        // MiniJSON yields numbers as doubles, which is why ret is compared with 1.0.
        Hashtable answer = (Hashtable)MiniJSON.jsonDecode(m.Groups[2].Value);
        Assert.Equal(1.0, answer["ret"]);
        return answer;
    }

    [Fact]
    public void ShowOpensOneWebViewAndBreakWebClosesIt()
    {
        // Forcing portrait before show lets the test check that breakWeb restores the orientation
        // in force at show; the original setting is put back at the end.
        ScreenOrientation start = Screen.orientation;
        Screen.orientation = ScreenOrientation.Portrait;
        UniWebView view = Open();
        Assert.Equal(("http://127.0.0.1/center", true), (view.url, view.isShowing));
        Assert.Contains("function callProxy(n)", Assert.Single(view.AddedJavaScripts));

        // Landscape and a raised HUD flag before a second show: the open view is reused with its
        // url and single injected script, yet breakWeb still restores portrait and clears the
        // flag.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SVHUDManager.IsShowing = true;
        AppCenter.show("http://127.0.0.1/other");
        Assert.Same(view, AppCenter.webViewObject);
        Assert.Equal("http://127.0.0.1/center", view.url);
        Assert.Single(view.AddedJavaScripts);

        AppCenter.breakWeb();
        // Unity's overloaded equality makes a destroyed object compare equal to null while the
        // reference is still held.
        Assert.True(view == null);
        Assert.True(AppCenter.webViewObject == null);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.False(SVHUDManager.IsShowing);

        // Closed from its toolbar, the view is let go, so the next show opens a new one.
        AppCenter.show("http://127.0.0.1/again");
        view = AppCenter.webViewObject;
        Assert.Equal("http://127.0.0.1/again", view.url);
        // If AppCenter kept its reference here, the next show would reuse the closed view and keep
        // the old url.
        view.RequestClose();
        Assert.True(AppCenter.webViewObject == null);
        AppCenter.show("http://127.0.0.1/third");
        Assert.Equal("http://127.0.0.1/third", AppCenter.webViewObject.url);
        AppCenter.breakWeb();
        Screen.orientation = start;
    }

    [Fact]
    public void BridgeAnswersSigAndPlainActsWithRetOne()
    {
        UniWebView view = Open();
        int before = Send(view, 3, "{\"act\":\"getSig\",\"type\":\"get\",\"params\":\"uid=5&t=9 x\"}");
        // The expected signature is the lower-case hex MD5 of the params string with a fixed
        // suffix appended, computed here the same way.
        string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("uid=5&t=9 xabc"))).ToLowerInvariant();
        Assert.Equal(md5, Answer(view, before, 3)["data"]);

        int index = 4;
        // Three known actions and an unknown one all answer ret 1 with empty data; the index grows
        // each round so each reply is matched to its own request.
        foreach (string act in new[] { "reloadUserInfo", "quickJoin", "clearCache", "notKnownYet" })
        {
            before = Send(view, index, "{\"act\":\"" + act + "\",\"type\":\"set\",\"params\":{}}");
            Assert.Equal("", Answer(view, before, index++)["data"]);
        }
        AppCenter.breakWeb();
    }

    [Fact]
    public void BridgeOpensAppsAsksTheShellAndCloses()
    {
        UniWebView view = Open();
        int before = Send(view, 1, "{\"act\":\"installApp\",\"type\":\"set\",\"params\":\"https://apps.test/get\"}");
        Answer(view, before, 1);
        before = Send(view, 2, "{\"act\":\"runApp\",\"type\":\"set\",\"params\":\"game2://open\"}");
        Answer(view, before, 2);
        Assert.Equal(new[] { "https://apps.test/get", "game2://open" }, Application.OpenedURLs);

        // A runApp param that is not a URL goes to the shell as call 18; no URL is opened and no
        // reply script is evaluated.
        before = Send(view, 5, "{\"act\":\"runApp\",\"type\":\"set\",\"params\":\"com.test.game2\"}");
        Assert.Equal(new KeyValuePair<int, string>(18, "com.test.game2"), Assert.Single(ExternalInterface.Calls));
        Assert.Equal(before, view.EvaluatedJavaScripts.Count);
        Assert.Equal(2, Application.OpenedURLs.Count);

        // The shell's canned answer for call 17 is set before the request; the reply is read after
        // one engine frame.
        ExternalInterface.Answers[17] = "{\"game2://\":1,\"game3://\":0}";
        before = Send(view, 6, "{\"act\":\"checkIOSApps\",\"type\":\"get\",\"params\":[\"game2://\",\"game3://\"]}");
        // Index 1 because the runApp call above is Calls[0]; the app list reaches the shell as a
        // JSON array string.
        Assert.Equal(new KeyValuePair<int, string>(17, "[\"game2://\",\"game3://\"]"), ExternalInterface.Calls[1]);
        Engine.Frame();
        Hashtable apps = (Hashtable)Answer(view, before, 6)["data"];
        Assert.Equal((1.0, 0.0, 2), (apps["game2://"], apps["game3://"], apps.Count));

        SVHUDManager.IsShowing = true;
        // close returns no reply to check; it must drop the view and clear the HUD flag, as
        // breakWeb does.
        Send(view, 7, "{\"act\":\"close\",\"type\":\"set\",\"params\":{}}");
        Assert.True(AppCenter.webViewObject == null);
        Assert.False(SVHUDManager.IsShowing);
    }

    [Fact]
    public void FbUtilsHandsEachRequestToTheServiceAndItsAnswerBack()
    {
        TestHost.Start();
        // With no user logged in every request ends in a Not logged in error, yet each result
        // carries the parameters it was given in ResultDictionary, which the asserts read.
        List<IResult> answers = new List<IResult>();
        FbUtils.callFbLogin(r => answers.Add(r));
        FbUtils.getFbInAppFriends(r => answers.Add(r));
        FbUtils.getFbInvitableFriends(r => answers.Add(r));
        FbUtils.sendFbInviteFriends("1001", r => answers.Add(r));
        // The Lua list mixes a string and a number; both come back as string ids, and the table is
        // disposed before the frame that delivers the answer.
        LuaTable to = (LuaTable)API.env.DoString("return { '1001', 1002 }")[0];
        FbUtils.AppRequest("Join me", to, "d1", "Invite", r => answers.Add(r));
        to.Dispose();
        FbUtils.AppRequest("Join us", null, "d2", "Invite", r => answers.Add(r));
        FbUtils.FeedShare("https://game.test/", "Caption", "About", "https://game.test/p.png", r => answers.Add(r));
        // All seven results are read after one frame; the count shows each call answered exactly
        // once.
        Engine.Frame();

        Assert.Equal(7, answers.Count);
        Assert.All(answers, r => Assert.Contains("Not logged in", r.Error));
        Assert.Equal(new[] { "public_profile", "email", "user_friends" }, (List<string>)answers[0].ResultDictionary["permissions"]);
        Assert.Equal(("/me/friends", "GET"), ((string)answers[1].ResultDictionary["query"], (string)answers[1].ResultDictionary["method"]));
        Assert.Equal("/me/invitable_friends", answers[2].ResultDictionary["query"]);
        Assert.Equal(new[] { "1001" }, (List<string>)answers[3].ResultDictionary["to"]);
        // sendFbInviteFriends passes only an id, so this message is its own default.
        Assert.Equal("Come play this great game!", answers[3].ResultDictionary["message"]);
        Assert.Equal(new[] { "1001", "1002" }, (List<string>)answers[4].ResultDictionary["to"]);
        Assert.Equal(("Join me", "d1", "Invite"), ((string)answers[4].ResultDictionary["message"],
            (string)answers[4].ResultDictionary["data"], (string)answers[4].ResultDictionary["title"]));
        // A null recipient list stays null rather than becoming an empty list.
        Assert.Null(answers[5].ResultDictionary["to"]);
        IDictionary<string, object> share = answers[6].ResultDictionary;
        Assert.Equal(("https://game.test/", "https://game.test/p.png", "Caption", "About"),
            ((string)share["contentURL"], (string)share["photoURL"], (string)share["contentTitle"], (string)share["contentDescription"]));
    }
}
