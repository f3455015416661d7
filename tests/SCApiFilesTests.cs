/*
 * Drives SC_API's file work from Lua: reading and merging config.txt, and checking, moving and
 * deleting files under the data path with StreamingAssets as a fallback. It also covers MD5 checks
 * and zip unpacking, which report through Lua callbacks. The constructor starts the host and
 * exposes the data and streaming directories to Lua as D and S. Write creates fixtures, Json
 * decodes returned JSON with MiniJSON, and MakeZip builds an archive whose entries each hold 'text
 * of ' plus their name. Background jobs are awaited with TestHost.WaitFor polling a Lua-side flag
 * that the callback sets.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

// SC_API's file jobs (configs, files, md5, zip) driven from Lua through SC_APIWrap, on the test host's data paths.
public class SCApiFilesTests
{
    readonly string data;
    readonly string streaming;

    public SCApiFilesTests()
    {
        TestHost.Start();
        data = Util.GetDataPath();
        // The trailing slash lets both C# and Lua build paths by plain concatenation.
        streaming = Application.streamingAssetsPath + "/";
        API.env["D"] = data;
        API.env["S"] = streaming;
    }

    object[] Lua(string chunk)
    {
        return API.env.DoString(chunk);
    }

    void Write(string path, string text)
    {
        // Missing parent folders are created first, so nested fixtures like sub/d2.txt can be
        // written.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    static Hashtable Json(object text)
    {
        return MiniJSON.jsonDecode((string)text) as Hashtable;
    }

    string MakeZip(params string[] names)
    {
        // The name is always pack.zip and File.Create overwrites, so a later MakeZip replaces the
        // earlier archive.
        string zip = data + "pack.zip";
        using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
        {
            foreach (string name in names)
            {
                zs.PutNextEntry(new ZipEntry(name));
                byte[] b = Encoding.UTF8.GetBytes("text of " + name);
                zs.Write(b, 0, b.Length);
            }
        }
        return zip;
    }

    // SC_API keeps the parsed config in a static cache for the process, so the whole config job is one sequence.
    [Fact]
    public void ConfigsReadUpdateSaveAndListWhatNeedsUpdate()
    {
        // The bundle path contains the current platform, which matters below: .ab entries under
        // another platform's folder are skipped.
        string ab = "asset/" + API.GetTargetPlatform + "/s.ab";
        Write(streaming + "config.txt", "{\"module\": {\"m\": {\"a.lua\": {\"md5\": \"A\"}, \"b.lua\": {\"md5\": \"B\"}}}}");
        Write(data + "a.lua", "a");
        Write(data + "b.lua", "b");
        Write(streaming + ab, "s");

        // GetConfigs returns the modules as a JSON string and GetConfigsHt returns them as a
        // Hashtable; here both are read from the config.txt in StreamingAssets.
        object[] r = Lua("return SC_API.GetConfigs(), SC_API.GetConfigsHt()");
        Assert.Equal("B", ((Hashtable)((Hashtable)Json(r[0])["m"])["b.lua"])["md5"]);
        Assert.Equal("A", ((Hashtable)((Hashtable)((Hashtable)r[1])["m"])["a.lua"])["md5"]);

        // UpdateConfigs merges per file: b.lua takes the new md5 and size while a.lua keeps A, and
        // the size comes back from JSON as the string '3'. The saved file appears later, so the
        // test waits until it exists and parses.
        Lua("SC_API.UpdateConfigs('m', { ['b.lua'] = { md5 = 'B2', size = 3 }, ['" + ab + "'] = { md5 = 'S' } })");
        string saved = data + "config.txt";
        Assert.True(TestHost.WaitFor(() => File.Exists(saved) && Json(File.ReadAllText(saved)) != null));
        Hashtable m = (Hashtable)((Hashtable)Json(File.ReadAllText(saved))["module"])["m"];
        Assert.Equal("A", ((Hashtable)m["a.lua"])["md5"]);
        Assert.Equal("B2", ((Hashtable)m["b.lua"])["md5"]);
        Assert.Equal("3", ((Hashtable)m["b.lua"])["size"]);
        Assert.Contains("B2", (string)Lua("return SC_API.GetConfigs()")[0]);

        // b.lua's md5 differs from the saved one, c.lua has no file, another platform's .ab is skipped,
        // the .ab only in StreamingAssets matches.
        r = Lua(@"return SC_API.CheckNeedUpdateFiles({
            ['a.lua'] = { md5 = 'A' }, ['/b.lua'] = { md5 = 'B3' }, ['c.lua'] = { md5 = 'C' },
            ['asset/other/x.ab'] = { md5 = 'X' }, ['" + ab + "'] = { md5 = 'S' } }, 'm', 'md5')");
        Hashtable need = Json(r[0]);
        // Keys sorts ordinally because Hashtable order is undefined. The leading slash of '/b.lua'
        // is gone from the result key.
        Assert.Equal(new[] { "b.lua", "c.lua" }, Keys(need));
        Assert.Equal("B3", ((Hashtable)need["b.lua"])["md5"]);
    }

    static string[] Keys(Hashtable h)
    {
        string[] a = new string[h.Count];
        h.Keys.CopyTo(a, 0);
        Array.Sort(a, StringComparer.Ordinal);
        return a;
    }

    [Fact]
    public void FilesExistDeleteMoveProtoAndCacheFromLua()
    {
        Write(data + "m.lua", "m");
        Write(data + "d1.txt", "1");
        Write(data + "sub/d2.txt", "2");
        Write(data + "x/y.txt", "old");
        Write(data + "src/x/y.txt", "new");
        Write(data + "p.bin", "\u0001proto");
        Directory.CreateDirectory(Application.dataPath + "/Data");
        Write(data + "bits.txt", "01000001 stays as text");
        PlayerPrefs.SetString("k", "v");

        // isFileExist takes a script name without .lua, and DeleteFiles passes over absent.txt.
        // MoveFiles puts src/x/y.txt over x/y.txt and returns true before the src folder is
        // removed. The proto bytes are written both under the data path and under
        // Application.dataPath/Data. DeleteCache drops the PlayerPrefs key k, and
        // ChangeBtyeToString leaves this plain text file unchanged.
        object[] r = Lua(@"
            local e1, e2 = SC_API.isFileExist('m'), SC_API.CheckFileExist('none.txt')
            SC_API.DeleteFiles({ ['d1.txt'] = 1, ['sub/d2.txt'] = 1, ['absent.txt'] = 1 })
            local moved = SC_API.MoveFiles({ ['x/y.txt'] = true }, D .. 'src/')
            local removed = SC_API.DeleteDirctory(D .. 'src')
            SC_API.SetProtoBytes('q.bin', SC_API.GetProtoBytes('p.bin'))
            SC_API.DeleteCache('k')
            SC_API.CleanCache()
            SC_API.ChangeBtyeToString(D .. 'bits.txt')
            return e1, e2, moved, removed");
        Assert.Equal(new object[] { true, false, true, true }, r);
        Assert.False(File.Exists(data + "d1.txt") || File.Exists(data + "sub/d2.txt"));
        Assert.Equal("new", File.ReadAllText(data + "x/y.txt"));
        Assert.False(Directory.Exists(data + "src"));
        Assert.Equal(File.ReadAllBytes(data + "p.bin"), File.ReadAllBytes(data + "q.bin"));
        Assert.Equal(File.ReadAllBytes(data + "p.bin"), File.ReadAllBytes(Application.dataPath + "/Data/q.bin"));
        Assert.False(PlayerPrefs.HasKey("k"));
        Assert.Equal("01000001 stays as text", File.ReadAllText(data + "bits.txt"));
    }

    // A file only in StreamingAssets was looked up under streamingAssetsPath + AssetRoot + name.
    [Fact]
    public void CheckFileExistFallsBackToStreamingAssets()
    {
        Write(streaming + "only.txt", "s");
        Write(streaming + "game.lua", "g");
        // The lookup for game.lua, present only in StreamingAssets, succeeds with .lua added to
        // the name.
        Assert.Equal(new object[] { true, true }, Lua("return SC_API.CheckFileExist('only.txt'), SC_API.isFileExist('game')"));
    }

    // The data directory was tested with File.Exists, so nothing was ever deleted.
    [Fact]
    public void DeleteSurplusFilesKeepsListedAndStetFiles()
    {
        foreach (string f in new[] { "keep.lua", "asset/pc/a.ab", "stet.txt", "surplus.txt", "sub/surplus2.txt", "old.meta" })
            Write(data + f, f);
        // The kept files are every key of every table value in the first argument plus the listed
        // stet files. The string value under n is passed over, and .meta files are left in place.
        Lua("SC_API.DeleteSurplusFiles({ m = { ['keep.lua'] = {}, ['asset/pc/a.ab'] = {} }, n = 'not a table' }, { 'stet.txt' })");
        Assert.True(File.Exists(data + "keep.lua") && File.Exists(data + "asset/pc/a.ab") && File.Exists(data + "stet.txt"));
        Assert.True(File.Exists(data + "old.meta"));
        Assert.False(File.Exists(data + "surplus.txt") || File.Exists(data + "sub/surplus2.txt"));

        // Without the stet list, stet.txt goes too, and so does the bundle no longer listed.
        Lua("SC_API.DeleteSurplusFiles({ m = { ['keep.lua'] = {} } })");
        Assert.True(File.Exists(data + "keep.lua"));
        Assert.False(File.Exists(data + "stet.txt") || File.Exists(data + "asset/pc/a.ab"));
    }

    [Fact]
    public void ClearMemoryCollectsLuaGarbage()
    {
        // The table is created inside fill, so no live local holds it. The full collection that
        // ClearMemory runs empties the weak-valued slot.
        object[] r = Lua(@"
            local weak = setmetatable({}, { __mode = 'v' })
            local function fill() weak[1] = {} end
            fill()
            SC_API.ClearMemory()
            return weak[1] == nil");
        Assert.Equal(true, r[0]);
    }

    [Fact]
    public void MultiDelegatesHandOverAGameObjectDestroyedAfter()
    {
        // testMultiDelegate2 to 4 each pass a GameObject as the third callback argument. The first
        // carries no SC_LuaBehaviour and the other two do.
        object[] r = Lua(@"
            local got = {}
            for i, f in ipairs({ SC_API.testMultiDelegate2, SC_API.testMultiDelegate3, SC_API.testMultiDelegate4 }) do
                f('s' .. i, function(a, b, c) got[#got + 1] = c end)
            end
            return got[1], got[2], got[3]");
        GameObject[] gos = Array.ConvertAll(r, o => (GameObject)o);
        Assert.True(gos[0] && gos[0].GetComponent<SC_LuaBehaviour>() == null);
        Assert.True(gos[1].GetComponent<SC_LuaBehaviour>() && gos[2].GetComponent<SC_LuaBehaviour>());
        Engine.Frame();
        // All three objects are destroyed by the next frame, after which Unity's overloaded
        // equality makes them compare equal to null.
        Assert.True(Array.TrueForAll(gos, g => g == null));
    }

    [Fact]
    public void Md5ChecksCallBackAfterWorkOnLoom()
    {
        Write(data + "a.lua", "alpha");
        Write(data + "b.lua", "beta");
        Write(streaming + "s.lua", "streamed");
        // The hash is computed in C# with Util.md5file, so the Lua calls compare against the real
        // MD5 of a.lua.
        API.env["MA"] = Util.md5file(data + "a.lua");
        Lua(@"
            R = {}
            SC_API.CheckFileMD5(D .. 'a.lua', MA, function(eq) R.same = eq end)
            SC_API.CheckFileMD5(D .. 'b.lua', MA, function(eq) R.differs = eq end)
            SC_API.CheckFilesMD5({ ['a.lua'] = { md5 = MA }, ['/b.lua'] = { md5 = 'x' }, ['s.lua'] = { md5 = 'x' },
                ['missing.lua'] = { md5 = 'x' }, ['asset/other/o.ab'] = { md5 = 'x' } }, 'm', 'md5', function(s) R.changed = s end)
            SC_API.CheckFilesMD5({ ['a.lua'] = { md5 = MA } }, 'm', 'md5', function(s) R.none = s end)
            SC_API.CheckFilesMD5({ ['a.lua'] = { size = 5 } }, 'm', 'md5', function(s) R.failed = s == nil end)");
        // The wait polls every field in R, since each callback fires on its own. R.failed is
        // checked against true because a nil result stores true.
        Assert.True(TestHost.WaitFor(() => Lua("return R.same ~= nil and R.differs ~= nil and R.changed ~= nil and R.none ~= nil and R.failed == true")[0].Equals(true)));
        object[] r = Lua("return R.same, R.differs, R.changed, R.none");
        Assert.Equal(true, r[0]);
        Assert.Equal(false, r[1]);
        Hashtable changed = Json(r[2]);
        Assert.Equal(new[] { "b.lua", "s.lua" }, Keys(changed));
        Assert.Equal("x", ((Hashtable)changed["b.lua"])["md5"]);
        Assert.Equal("", r[3]);
    }

    [Fact]
    public void UnpackFilesReportsProgressThenFileAndSkipsEntriesOutsideDir()
    {
        // '../evil.txt' points out of the target folder. The checks show the in-folder entries
        // written under out/ and nothing written one level up. The last progress length equals the
        // archive's file size.
        string zip = MakeZip("a.txt", "sub/b.txt", "../evil.txt");
        API.env["Z"] = zip;
        Lua(@"
            P, DONE = {}, nil
            SC_API.UnpackFiles(Z, D .. 'out/', function(f, pos, len) P[#P + 1] = len end, function(f) DONE = f end)");
        Assert.True(TestHost.WaitFor(() => Lua("return DONE")[0] != null));
        Assert.Equal(zip, Lua("return DONE")[0]);
        Assert.Equal(new FileInfo(zip).Length, Convert.ToInt64(Lua("return P[#P]")[0]));
        Assert.Equal("text of a.txt", File.ReadAllText(data + "out/a.txt"));
        Assert.Equal("text of sub/b.txt", File.ReadAllText(data + "out/sub/b.txt"));
        Assert.False(File.Exists(data + "evil.txt"));

        // A cut-off archive ends the unpack with no file instead of waiting for ever.
        File.WriteAllBytes(zip, File.ReadAllBytes(MakeZip("a.txt")).AsSpan(0, 40).ToArray());
        Lua("DONE = nil; SC_API.UnpackFiles(Z, D .. 'cut/', nil, function(f) DONE = f or false end)");
        Assert.True(TestHost.WaitFor(() => Lua("return DONE")[0] != null));
        Assert.Equal(false, Lua("return DONE")[0]);
    }

    [Fact]
    public void UnpackAddFilesPlacesBundlesAndScriptsAndSkipsEntriesOutsideDir()
    {
        string zip = MakeZip("bundles/x.ab", "scripts/m.lua", "sub/c.txt", "../evil.txt");
        API.env["Z"] = zip;
        Lua(@"
            P, DONE = 0, nil
            SC_API.UnpackAddFiles(Z, D .. 'add/', function(f, pos, len) P = P + 1 end, function(f) DONE = f end)");
        Assert.True(TestHost.WaitFor(() => Lua("return DONE")[0] != null));
        Assert.True(Convert.ToInt64(Lua("return P")[0]) > 0);
        // UnpackAddFiles puts bundles/ entries under the asset sub path and scripts/ entries under
        // lua/. Other entries keep their own path, and the entry pointing outside is not written.
        Assert.Equal("text of bundles/x.ab", File.ReadAllText(data + "add/" + SC_LuaDefine.getAssetSubPath + "x.ab"));
        Assert.Equal("text of scripts/m.lua", File.ReadAllText(data + "add/lua/m.lua"));
        Assert.Equal("text of sub/c.txt", File.ReadAllText(data + "add/sub/c.txt"));
        Assert.False(File.Exists(data + "evil.txt"));
    }
}
