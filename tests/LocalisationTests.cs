/*
 * Tests LanguageManager over I2 LanguageSource components built from a CSV in the scene, driving
 * it from Lua through API.env and from C#, and checks the components that follow the current
 * language. xUnit builds a new instance for each test, so every test gets its own TestHost.Start
 * and a closing Engine.Reset. The Google refresh test serves the web service from LocalServer and
 * waits on PlayerPrefs and console output, because that reply arrives off the test thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Localisation: LanguageManager over I2 sources the test adds as a scene would, the Google
// refresh against a local web service, RefreshLocalLan's read path (it stops at the native decoder),
// SimpleLocal and LangImage with its Lua file.
public class LocalisationTests : IDisposable
{
    /// <summary>
    /// Four languages with codes en-US, zh-CN, zh-TW and ja. HELLO holds {0} and {1} placeholders
    /// and a literal backslash-n, which GetLang returns as a newline; BRACES is {x} in every
    /// language and comes back unchanged.
    /// </summary>
    const string Csv = "Key,Type,English [en-US],Chinese (Simplified) [zh-CN],Chinese (Traditional) [zh-TW],Japanese [ja]\n" +
        "HELLO,Text,Hello {0}\\n{1},\"你好 {0}\\n{1}\",你好 {0},こんにちは\n" +
        "BRACES,Text,{x},{x},{x},{x}\n";

    public LocalisationTests()
    {
        TestHost.Start();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    static LanguageSource AddSource(string csv)
    {
        LanguageSource source = new GameObject("I2Languages").AddComponent<LanguageSource>();
        // The empty first argument leaves the imported terms without a category.
        source.Import_CSV(string.Empty, csv);
        return source;
    }

    [Fact]
    public void LanguageManagerFromLua()
    {
        AddSource(Csv);
        // SetLanguage takes underscore codes such as zh_CN, while GetAllLanguages reports the
        // hyphenated codes.
        object[] r = API.env.DoString(@"
            local LM = I2.Loc.LanguageManager
            local calls, seen = 0, nil
            local h = function() calls = calls + 1; seen = LM.CurrentLanguage end
            LM.AddHandler(h)
            LM.SetLanguage('zh_CN')
            local cur, name, text = LM.CurrentLanguage, LM.CurrentLanguageName, LM.GetLang('HELLO', 'Ann', 3)
            LM.RemoveHandler(h)
            LM.SetLanguage('en_US')
            local all, others = LM.GetAllLang(), LM.GetAllLangExceptCurr()
            return calls, seen, cur, name, text, LM.GetLang('BRACES'), LM.GetCodeFromLang('Japanese'),
                #all, all[1], all[4], #others, others[1], others[3], LM.GetLang('HELLO', 'Bo', 'x'),
                pcall(function() LM.CurrentLanguage = 'x' end)");
        // The handler ran once because it was removed before the switch back to en_US. pcall also
        // returns its error message as a 16th value, so only the first 15 are compared; its false
        // shows that assigning CurrentLanguage from Lua raises an error.
        Assert.Equal(new object[] { 1L, "zh_CN", "zh_CN", "Chinese (Simplified)", "你好 Ann\n3", "{x}", "ja",
            4L, "English", "Japanese", 3L, "Chinese (Simplified)", "Japanese", "Hello Bo\nx", false }, r[..15]);
        Assert.Equal(new List<string> { "en-US", "zh-CN", "zh-TW", "ja" }, LanguageManager.GetAllLanguages());
    }

    [Fact]
    public void RefreshGoogleLanImportsAnswerAndSkipsEmptyOne()
    {
        string sheet = "Key,English [en-US],Chinese (Simplified) [zh-CN]\nHELLO,Hi from the sheet,表格\n";
        // The reply is JSON with a version and a Default field holding the sheet, with its
        // newlines escaped.
        string json = "{\"version\":\"7\",\"Default\":\"" + sheet.Replace("\n", "\\n") + "\"}";
        List<string> asked = new List<string>();
        LocalServer server = new LocalServer();
        server.Answer = query =>
        {
            lock (asked) asked.Add(query["key"] + " " + query["action"]);
            // Only the key fresh receives the sheet. same receives an empty JSON string, and the
            // wait below expects the up-to-date message it leads to.
            return query["key"] == "fresh" ? json : "\"\"";
        };
        string url = server.Url + "exec";
        StringWriter log = new StringWriter();
        TextWriter oldOut = Console.Out;
        try
        {
            LanguageSource fresh = AddSource(Csv), same = AddSource(Csv);
            fresh.Google_WebServiceURL = same.Google_WebServiceURL = url;
            fresh.Google_SpreadsheetKey = "fresh";
            same.Google_SpreadsheetKey = "same";
            LanguageManager.SetLanguage("en_US");
            int localized = 0;
            Action onLocalize = () => localized++;
            LocalizationManager.OnLocalizeEvent += onLocalize;
            // Output is redirected so the wait can spot the "up-to-date with Google" line.
            Console.SetOut(log);
            try
            {
                API.env.DoString("I2.Loc.LanguageManager.RefreshGoogleLan()");
                // Both requests finish asynchronously, so the test polls until the stored sheet
                // and the log line are both present.
                Assert.True(TestHost.WaitFor(() => PlayerPrefs.GetString("I2Source_fresh") != ""
                    && log.ToString().Contains("up-to-date with Google")));
            }
            finally
            {
                Console.SetOut(oldOut);
                LocalizationManager.OnLocalizeEvent -= onLocalize;
            }
            // The two requests arrive in no fixed order, so the keys are sorted before comparing.
            Assert.Equal(new[] { "fresh GetLanguageSource", "same GetLanguageSource" }, Sorted(asked));
            // The downloaded JSON is stored under I2Source_ plus the spreadsheet key, and the
            // up-to-date source stores nothing.
            Assert.Equal(json, PlayerPrefs.GetString("I2Source_fresh"));
            Assert.Equal("", PlayerPrefs.GetString("I2Source_same", ""));
            Assert.Equal(1, localized);
            // The first source now holds the sheet; the up-to-date one still answers for terms it alone has.
            Assert.Equal("Hi from the sheet", LanguageManager.GetLang("HELLO"));
            Assert.Equal("{x}", LanguageManager.GetLang("BRACES"));
        }
        finally
        {
            server.Dispose();
        }
    }

    [Fact]
    public void RefreshLocalLanReadsTheNamedFileUpToTheNativeDecoder()
    {
        string data = Util.GetDataPath(), streaming = Application.streamingAssetsPath;
        AddSource(Csv);
        // Nothing anywhere: the default name is looked for in StreamingAssets (not the folder itself).
        FileNotFoundException missing = Assert.Throws<FileNotFoundException>(() => LanguageManager.RefreshLocalLan());
        // Both paths go through GetFullPath so that differences in separators or relative segments
        // don't matter.
        Assert.Equal(Path.GetFullPath(streaming + "/Localization.txt"), Path.GetFullPath(missing.FileName));
        // Only in StreamingAssets: read, then the bytes reach API.EncryptAll and the missing native sc_core.
        File.WriteAllText(streaming + "/Localization.txt", Csv);
        // The read succeeds and the failure comes only when the native library can't be loaded,
        // which shows up as a TypeLoadException.
        Assert.ThrowsAny<TypeLoadException>(() => LanguageManager.RefreshLocalLan());
        // A relative name is read under the data path.
        Directory.CreateDirectory(data + "lang");
        File.WriteAllText(data + "lang/other.txt", Csv);
        Assert.ThrowsAny<TypeLoadException>(() => LanguageManager.RefreshLocalLan("lang/other.txt"));
        // A rooted name is read as given (it used to leave the path null).
        string rooted = Path.Combine(Path.GetDirectoryName(data.TrimEnd('/')), "elsewhere.txt");
        File.WriteAllText(rooted, Csv);
        Assert.ThrowsAny<TypeLoadException>(() => LanguageManager.RefreshLocalLan(rooted));
    }

    [Fact]
    public void SimpleLocalShowsTheCurrentLanguageOnly()
    {
        AddSource(Csv);
        LanguageManager.SetLanguage("zh_CN");
        GameObject go = new GameObject("local");
        // Awake and OnEnable don't run on an inactive object, so the fields are all set before the
        // component first runs.
        go.SetActive(false);
        GameObject tw = new GameObject("tw"), cn = new GameObject("cn"), en = new GameObject("en");
        SimpleLocal local = go.AddComponent<SimpleLocal>();
        local.objTW = tw;
        local.objCN = cn;
        local.objEN = en;
        go.SetActive(true);
        Assert.Equal("False True False", Shown(tw, cn, en));
        LanguageManager.SetLanguage("en_US");
        Assert.Equal("False False True", Shown(tw, cn, en));
        LanguageManager.SetLanguage("ja");
        // ja has no object of its own, so all three are turned off.
        Assert.Equal("False False False", Shown(tw, cn, en));
        UnityEngine.Object.Destroy(local);
        // The frame completes the deferred Destroy, after which language changes no longer reach
        // the component.
        Engine.Frame();
        LanguageManager.SetLanguage("zh_TW");
        Assert.Equal("False False False", Shown(tw, cn, en));
    }

    [Fact]
    public void LangImageSetsTheBundleSpriteOfTheLanguage()
    {
        AddSource(Csv);
        string lua = Util.GetDataPath() + "lua/com/util/LangImage.lua";
        Directory.CreateDirectory(Path.GetDirectoryName(lua));
        // The Lua script is copied from the source tree, found relative to this file's path, into
        // the data path where LangImage loads it.
        File.Copy(Path.Combine(Path.GetDirectoryName(SourceFile()), "../src/lua/com/util/LangImage.lua"), lua);
        string dir = Util.GetDataPath() + "asset/flags";
        Directory.CreateDirectory(dir);
        // The flags are 2x3 and 4x5, so the Image's sizeDelta shows which sprite last set the
        // native size.
        File.WriteAllBytes(dir + "/flag_zh_CN.png", TestPng.Encode(2, 3, (x, y) => new Color32()));
        File.WriteAllBytes(dir + "/flag_en_US.png", TestPng.Encode(4, 5, (x, y) => new Color32()));
        AssetBundle bundle = AssetBundle.LoadFromFile(dir);
        API.BundleTable["flags"] = bundle;
        try
        {
            GameObject go = new GameObject("flag");
            Image image = go.AddComponent<Image>();
            LangImage li = go.AddComponent<LangImage>();
            li.bundleName = "flags";
            li.assetKey = "flag";
            // A frame runs first so that the component's setup happens before the language
            // changes.
            Engine.Frame();
            LanguageManager.SetLanguage("zh_CN");
            Assert.Same(bundle.LoadAsset("flag_zh_CN", typeof(Sprite)), image.sprite);
            Assert.Equal(new Vector2(2, 3), image.rectTransform.sizeDelta);
            li.isSetNativeSize = false;
            LanguageManager.SetLanguage("en_US");
            Assert.Same(bundle.LoadAsset("flag_en_US", typeof(Sprite)), image.sprite);
            // With isSetNativeSize off, the en_US sprite is applied but the size stays at the
            // earlier 2x3.
            Assert.Equal(new Vector2(2, 3), image.rectTransform.sizeDelta);
            // No asset for the language: the sprite stays. After OnDestroy the handler is gone.
            LanguageManager.SetLanguage("ja");
            Assert.Same(bundle.LoadAsset("flag_en_US", typeof(Sprite)), image.sprite);
            UnityEngine.Object.Destroy(li);
            Engine.Frame();
            LanguageManager.SetLanguage("zh_CN");
            Assert.Same(bundle.LoadAsset("flag_en_US", typeof(Sprite)), image.sprite);
        }
        finally
        {
            API.BundleTable.Remove("flags");
        }
    }

    static string Shown(params GameObject[] gos)
    {
        // Prints activeSelf for each object, in argument order, as "True"/"False" words.
        return string.Join(" ", Array.ConvertAll(gos, g => g.activeSelf.ToString()));
    }

    static string[] Sorted(List<string> list)
    {
        // The server thread adds to the list under the same lock, so the copy is taken inside it.
        lock (list)
        {
            string[] a = list.ToArray();
            Array.Sort(a, StringComparer.Ordinal);
            return a;
        }
    }

    /// <summary>
    /// [CallerFilePath] fills in the path of this source file at the call site, so the caller
    /// passes nothing.
    /// </summary>
    static string SourceFile([CallerFilePath] string path = "")
    {
        return path;
    }
}
