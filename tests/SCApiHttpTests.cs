/*
 * These tests run SC_API's HTTP calls, both from Lua and directly from C#, against a LocalServer
 * on the loopback address, then check what the server received and what the callbacks, textures,
 * sprites and files ended up holding. Each test sets Lua globals, runs a chunk, and then calls
 * TestHost.WaitFor to run frames until the callback results appear. The constructor sets up the
 * engine and temporary paths before starting the server, and Dispose closes the server and resets
 * the engine, so no test sees another test's files, cache or atlas.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Threading;
using BestHTTP;
using RuntimeAtlas;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// SC_API's HTTP jobs against a server on 127.0.0.1; callbacks come from the frame loop.
public class SCApiHttpTests : IDisposable
{
    readonly LocalServer server;

    public SCApiHttpTests()
    {
        TestHost.Start();
        server = new LocalServer();
    }

    public void Dispose()
    {
        server.Dispose();
        // The engine is reset after the server is closed, so no request is still pending when the
        // engine state is cleared.
        Engine.Reset();
    }

    static object[] Lua(string chunk)
    {
        // The results of DoString are returned but the tests mostly ignore them, because callbacks
        // run later and report back through Lua globals.
        return API.env.DoString(chunk);
    }

    [Fact]
    public void SendRequestFromLuaPutsFieldsInTheQuery()
    {
        // server.Url is used with a path appended directly, as in 'plain' becoming "/plain", so it
        // ends with a slash.
        API.env["base"] = server.Url;
        Lua(@"plain, joined = nil, nil
            SC_API.SendRequest(base .. 'plain', {a = 'b c'}, function(req, resp) plain = resp end)
            SC_API.SendRequest(base .. 'joined?x=1', {a = '2'}, function(req, resp) joined = resp end)");
        // Both requests are in flight at once, and the test passes only after both callbacks have
        // set their globals.
        Assert.True(TestHost.WaitFor(() => API.env["plain"] != null && API.env["joined"] != null));

        Assert.Equal("GET", server.Find("/plain").Method);
        // The space in 'b c' goes out URL-encoded and comes back decoded by the server.
        Assert.Equal("b c", server.Find("/plain").Query["a"]);
        // A url with a query gets the fields after '&'.
        NameValueCollection q = server.Find("/joined").Query;
        Assert.Equal("1", q["x"]);
        Assert.Equal("2", q["a"]);
        Assert.Equal("got /plain", ((HTTPResponse)API.env["plain"]).DataAsText);

        // An answer the server says not to store is asked for again.
        int polls = 0;
        // The counter is changed with Interlocked because the answer delegate runs on the server's
        // side rather than in the test's own loop.
        server.Answer = query => "poll " + Interlocked.Increment(ref polls);
        for (int i = 1; i <= 2; i++)
        {
            Lua("plain = nil SC_API.SendRequest(base .. 'poll', {}, function(req, resp) plain = resp end)");
            Assert.True(TestHost.WaitFor(() => API.env["plain"] != null));
            // The first pass expects "poll 1" and the second "poll 2", so the second answer must
            // have reached the server again.
            Assert.Equal("poll " + i, ((HTTPResponse)API.env["plain"]).DataAsText);
        }
    }

    [Fact]
    public void SendRequest1PostsFieldsAndBinaryData()
    {
        API.env["base"] = server.Url;
        API.env["bin"] = new byte[] { 1, 2, 250, 0, 7 };
        Lua(@"form, multi = nil, nil
            SC_API.SendRequest1(base .. 'form', {name = 'v w'}, function(req, resp) form = resp end)
            SC_API.SendRequest1(base .. 'multi', {name = 'v', file = bin}, function(req, resp) multi = resp end)");
        Assert.True(TestHost.WaitFor(() => API.env["form"] != null && API.env["multi"] != null));

        Request form = server.Find("/form");
        Assert.Equal("POST", form.Method);
        // The form body encodes the space as %20, not '+'.
        Assert.Equal("name=v%20w", Encoding.UTF8.GetString(form.Body));
        Request multi = server.Find("/multi");
        Assert.StartsWith("multipart/form-data", multi.ContentType);
        // Latin-1 maps each byte to one character, so bytes such as 250 and 0 survive as text and
        // the raw file bytes can be searched for inside the multipart body.
        string body = Encoding.Latin1.GetString(multi.Body);
        Assert.Contains("name=file", body);
        Assert.Contains(Encoding.Latin1.GetString(new byte[] { 1, 2, 250, 0, 7 }), body);
        Assert.Equal(200, ((HTTPResponse)API.env["multi"]).StatusCode);
    }

    [Fact]
    public void LoadImageFillsRawImageAndRemoveCacheImageDropsTheCachedCopy()
    {
        server.Files["/raw.png"] = TestPng.Encode(3, 2, (x, y) => new Color32((byte)(x * 80), (byte)(y * 200), 9, 255));
        GameObject go = new GameObject("raw");
        RawImage raw = go.AddComponent<RawImage>();
        API.env["go"] = go;
        API.env["url"] = server.Url + "raw.png";
        Lua("SC_API.LoadImage(url, go)");
        Assert.True(TestHost.WaitFor(() => raw.texture != null));
        Texture2D tex = (Texture2D)raw.texture;
        Assert.Equal(3, tex.width);
        Assert.Equal(2, tex.height);
        // The PNG's top row is the texture's row 1 (rows go bottom-up).
        Assert.Equal(new Color32(160, 0, 9, 255), (Color32)tex.GetPixels(2, 1, 1, 1)[0]);

        // A second load comes from the cache; after RemoveCacheImage it is fetched again.
        bool? done = null;
        // This C# overload takes a completion callback, so the test can wait for a load whose
        // texture is already set.
        SC_API.LoadImage(server.Url + "raw.png", go, ok => done = ok, true);
        Assert.True(TestHost.WaitFor(() => done == true));
        // The count is still 1, which shows the second load never reached the server.
        Assert.Equal(1, server.Count("/raw.png"));
        Lua("SC_API.New():RemoveCacheImage(url)");
        done = null;
        SC_API.LoadImage(server.Url + "raw.png", go, ok => done = ok, true);
        Assert.True(TestHost.WaitFor(() => done == true));
        Assert.Equal(2, server.Count("/raw.png"));
    }

    [Fact]
    public void LoadImageWithRuntimeImagePacksIntoTheSceneAtlasAndGivesViewsBack()
    {
        string scene = "http_scene";
        server.Files["/a.png"] = TestPng.Encode(4, 3, (x, y) => new Color32(200, (byte)(x * 10), (byte)(y * 10), 255));
        server.Files["/b.png"] = TestPng.Encode(5, 5, (x, y) => new Color32(1, 2, (byte)(x + y), 255));
        GameObject first = new GameObject("first", typeof(Image), typeof(RuntimeImage));
        GameObject second = new GameObject("second", typeof(Image), typeof(RuntimeImage));
        API.env["first"] = first;
        API.env["second"] = second;
        API.env["base"] = server.Url;
        API.env["scene"] = scene;
        Lua("SC_API.LoadImage(base .. 'a.png', first, scene)");
        Assert.True(TestHost.WaitFor(() => first.GetComponent<Image>().sprite != null));
        Sprite a = first.GetComponent<Image>().sprite;
        // The sprite's texture is the 2048-wide scene atlas, not a 4×3 texture of its own.
        Assert.Equal(2048, a.texture.width);
        Assert.Equal(new Rect(a.rect.x, a.rect.y, 4, 3), a.rect);
        // Rows go bottom-up, so rect.y is PNG row 2, and pixel x=3 gives (200, 30, 20, 255).
        Assert.Equal(new Color32(200, 30, 20, 255), (Color32)a.texture.GetPixels((int)a.rect.x + 3, (int)a.rect.y, 1, 1)[0]);

        // The same url again is taken from the atlas at once, without a request.
        Lua("SC_API.LoadImage(base .. 'a.png', second, scene)");
        // No wait is needed here, because an atlas hit sets the sprite during the call itself.
        Assert.Same(a, second.GetComponent<Image>().sprite);
        Assert.Equal(1, server.Count("/a.png"));

        // Replacing gives back second's view of a; destroying first gives back the last one.
        Lua("SC_API.LoadImage(base .. 'b.png', second, scene)");
        Assert.True(TestHost.WaitFor(() => second.GetComponent<Image>().sprite != a));
        UnityEngine.Object.Destroy(first);
        // Destroy takes effect only at the end of a frame, so a frame is run before the atlas is
        // checked.
        Engine.Frame();
        Assert.Equal(1, AtlasManager.Get(scene)[0].sprites.Count);
        UnityEngine.Object.Destroy(second);
        Engine.Frame();
        Assert.Null(AtlasManager.Get(scene));
    }

    [Fact]
    public void DownLoadFromLuaStreamsToSavePath()
    {
        byte[] content = Content(5000);
        server.Files["/file.bin"] = content;
        string url = server.Url + "file.bin";
        string save = Path.Combine(Application.persistentDataPath, "sub", "file.bin");
        API.env["url"] = url;
        API.env["save"] = save;
        Lua(@"got, result = 0, nil
            SC_API.DownLoad(url, save, function(req, n, total) got = n end, function(ok) result = ok end)");
        Assert.True(TestHost.WaitFor(() => API.env["result"] != null));

        Assert.Equal(true, API.env["result"]);
        // Convert.ToInt64 accepts whatever numeric type the Lua global comes back as, and the last
        // progress value must equal the full 5000 bytes.
        Assert.Equal(5000L, Convert.ToInt64(API.env["got"]));
        Assert.Equal(content, File.ReadAllBytes(save));
        // A successful download leaves no temporary file (named by the md5 of the url) and no
        // progress key behind.
        Assert.False(File.Exists(Util.GetDataPath() + Util.md5(url)));
        Assert.False(PlayerPrefs.HasKey(url + "DownloadProgress"));
    }

    [Fact]
    public void DownLoadResumesFromSavedProgressAndFailsOn404OrRefused()
    {
        byte[] content = Content(3000);
        server.Files["/resume.bin"] = content;
        string url = server.Url + "resume.bin";
        // This fakes an interrupted download: the first 1200 bytes are in the temporary file and
        // the progress pref says 1200.
        File.WriteAllBytes(Util.GetDataPath() + Util.md5(url), content.AsSpan(0, 1200).ToArray());
        PlayerPrefs.SetInt(url + "DownloadProgress", 1200);
        string save = Path.Combine(Application.persistentDataPath, "resume.bin");
        bool? done = null;
        SC_API.DownLoad(url, save, null, ok => done = ok);
        Assert.True(TestHost.WaitFor(() => done != null));
        Assert.True(done);
        // The request asks only for the rest, and the saved file is the stored part joined with
        // the remainder, 3000 bytes in all.
        Assert.Equal("bytes=1200-", server.Find("/resume.bin").Range);
        Assert.Equal(content, File.ReadAllBytes(save));

        done = null;
        // No file is registered for this path, so the download must report false and write
        // nothing.
        SC_API.DownLoad(server.Url + "missing.bin", save + "2", null, ok => done = ok);
        Assert.True(TestHost.WaitFor(() => done != null));
        Assert.False(done);
        Assert.False(File.Exists(save + "2"));

        done = null;
        // Nothing listens on a free port, so the connection is refused, and the longer 30-second
        // wait allows the failure to surface.
        SC_API.DownLoad("http://127.0.0.1:" + LocalServer.FreePort() + "/x.bin", save + "3", null, ok => done = ok);
        Assert.True(TestHost.WaitFor(() => done != null, 30000));
        Assert.False(done);
    }

    static byte[] Content(int n)
    {
        byte[] b = new byte[n];
        // Each 256-byte block is shifted by i/256, so blocks differ and a wrong offset shows up;
        // for example, i=300 gives 2101, which is byte 53.
        for (int i = 0; i < n; i++) b[i] = (byte)(i * 7 + i / 256);
        return b;
    }
}
