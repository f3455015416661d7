/*
 * Static helpers, exposed to Lua, that manage a local file store for updates. They read and write
 * files under the data path, compare MD5 hashes, keep a JSON config of per-module file records,
 * unpack zip archives, and send HTTP requests for images, forms and resumable downloads. Slow work
 * (hashing, unzipping) runs inside Loom.RunAsync. A coroutine on the _SC_API instance polls bool
 * flags shared with that lambda once per frame, then calls the caller's callback from the
 * coroutine. The config's "module" section is decoded once into the static configsHt, which
 * UpdateConfigs then changes in place and writes back through SetConfigs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;
using SLua;
using LuaInterface;
using ICSharpCode.SharpZipLib.Zip;
using BestHTTP;
using Framework;
using Proto;
using BestHTTP.Forms;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BestHTTP.Caching;
using DG.Tweening;
using System.Linq;
using System.Runtime.InteropServices;


/// <summary>
/// CustomLuaClass is the SLua attribute that generates bindings, so Lua scripts can call these
/// public members directly.
/// </summary>
[CustomLuaClass]
public class SC_API : API
{
    public const string GAME_CONFIGS = "GameConfigs";
    /// <summary>
    /// Library name that the DllImport on rc4 at the end of the class resolves against.
    /// </summary>
    const string SCDLL = "sc_core";
	public delegate void OnUnpackOkDelegate(string file);
	/// <summary>
	/// Reports the position recorded by the worker against the archive's file length, both in
	/// bytes.
	/// </summary>
	public delegate void OnUnpackProgressDelegate(string file, long downloaded, long downloadLength);
    /// <summary>
    /// Callback shape used by the testMultiDelegate methods; the third argument is an object, so
    /// Lua receives strings or GameObjects through the same slot.
    /// </summary>
    public delegate void callBackString(string a, string b, object c);

    public static System.Collections.Hashtable bundleLoadingQueue = new System.Collections.Hashtable();

    public static long getTimeTick()
    {
        // Ticks count 100-nanosecond intervals of local time, so the value jumps when the device
        // clock or time zone changes.
        return System.DateTime.Now.Ticks;
    }

    public static void CleanCache()
    {
        // Unity's Caching.CleanCache clears the engine's AssetBundle cache, not files written by
        // the methods below.
        UnityEngine.Caching.CleanCache();
    }

    //强制回收内存
    public static void ClearMemory()
    {
        // Managed references are collected first so Resources.UnloadUnusedAssets can find assets
        // that nothing reachable still holds; the Lua collector runs last.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        env.LuaGC();
    }

    /// <summary>
    /// 读取本地协议文件
    /// </summary>
    public static ByteArray GetProtoBytes(string protoName)
    {
        // No separator is inserted, so protoName must already start with one unless the data path
        // ends with one.
        string filePath = Util.GetDataPath() + protoName;
        byte[] classByte = File.ReadAllBytes(filePath);

        Debug.LogError(filePath);

        ByteArray result = new ByteArray(classByte);

        Debug.LogError(result);
        return result;
    }

    public static void SetProtoBytes(string protoName, ByteArray bytes)
    {
        // The copy under Application.dataPath is written first; if that write throws, the
        // persistent copy is not written.
        string filePath = Application.dataPath + "/Data/" + protoName;
        // Unlike GetProtoBytes, a "/" is inserted here, so a name like "a.pb" lands directly under
        // the data path.
        string persistentPath = Util.GetDataPath() + "/" + protoName;

        File.WriteAllBytes(filePath, bytes.data);
        File.WriteAllBytes(persistentPath, bytes.data);
    }

    public static bool isFileExist(string filename)
    {
        // A bare module name such as "ui/main" is checked as "ui/main.lua".
        if (!filename.EndsWith(".lua"))
            filename += ".lua";

        return CheckFileExist(filename);
    }

    public static bool CheckFileExist(string filename)
    {
        // The asset root wins; the streaming assets folder is only the fallback. AssetRoot is
        // concatenated without a separator.
        bool isExist = File.Exists(AssetRoot + filename);

        if (!isExist)
        {
            filename = UnityEngine.Application.streamingAssetsPath + "/" + filename;
            isExist = File.Exists(filename);
        }

        return isExist;
    }

    /// <summary>
    /// 清理残余文件
    /// </summary>
    public static void DeleteSurplusFiles(LuaTable data)
    {
        // With no keep list beyond data, every file not named in data is deleted.
        DeleteSurplusFiles(data, null);
    }

    /// <summary>
    /// data is a table of tables whose inner keys are the relative paths to keep; stetFiles holds
    /// further keep paths as values. If data is null nothing is deleted at all.
    /// </summary>
    public static void DeleteSurplusFiles(LuaTable data, LuaTable stetFiles)
    {
        System.Collections.Generic.List<string> UpdateList = null;

        if (data != null)
        {
            UpdateList = new System.Collections.Generic.List<string>();

            foreach (LuaTable.TablePair item in data)
            {
                LuaTable paths = item.value as LuaTable;

                if (paths == null)
                    continue;

                foreach (LuaTable.TablePair assetName in paths)
                {
                    UpdateList.Add((string)assetName.key);
                }
            }
        }

        System.Collections.Generic.List<string> stetList = null;

        if (stetFiles != null)
        {
            stetList = new System.Collections.Generic.List<string>();

            foreach (LuaTable.TablePair item in stetFiles)
            {
                stetList.Add((string)item.value);
            }
        }

        // Returning here means a missing update list never triggers deletion, even when stetFiles
        // was given.
        if (UpdateList == null)
            return;


        System.Collections.Generic.List<FileInfo> filelists = new System.Collections.Generic.List<FileInfo>();

        string path = Util.GetDataPath();

        if (!Directory.Exists(path))
            return;

        // Collects every non-.meta file under the data path, at any depth.
        getSubFiles(path, filelists, 1);

        for (int i = 0; i < filelists.Count; i++)
        {

            FileInfo fileInfo = filelists[i];
            if (fileInfo != null)
            {

                string fullName = fileInfo.FullName;
                // The relative path is FullName minus the data path prefix; if path is "/d/" and
                // the file is "/d/lua/a.lua", cPath is "lua/a.lua". The match below is exact and
                // case-sensitive, so list keys must be spelled the same way.
                string cPath = fullName.Substring(path.Length);

                // A file is deleted only when it appears in neither list. Each IndexOf is a linear
                // scan, so cost grows with files times list length.
                if (UpdateList.IndexOf(cPath) == -1)
                {
                    if (stetList == null)
                    {
                        File.Delete(fileInfo.FullName);
                    }
                    else if (stetList.IndexOf(cPath) == -1)
                    {
                        File.Delete(fileInfo.FullName);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 通过相对路径删除文件
    /// </summary>
    /// <param name="data">相对路径</param>
    public static void DeleteFiles(LuaTable data)
    {
        if (data != null)
        {
            string path = Util.GetDataPath();

            foreach (LuaTable.TablePair item in data)
            {
                // Keys, not values, are the relative paths here; files already absent are skipped
                // silently.
                string filePath = path + item.key.ToString();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

    }

    /// <summary>
    /// type 1 treats path as a directory and recurses; type 2 treats it as a file; any other type
    /// does nothing.
    /// </summary>
    protected static void getSubFiles(string path, System.Collections.Generic.List<FileInfo> fileList, int type)
    {

        if (type == 1)
        {
            DirectoryInfo dirinfo = new DirectoryInfo(path);

            DirectoryInfo[] subDirs = dirinfo.GetDirectories();
            FileInfo[] files = dirinfo.GetFiles();

            for (int i = 0; subDirs != null && i < subDirs.Length; i++)
            {
                getSubFiles(subDirs[i].FullName, fileList, 1);
            }

            for (int i = 0; files != null && i < files.Length; i++)
            {
                getSubFiles(files[i].FullName, fileList, 2);
            }

        }
        else if (type == 2)
        {
            FileInfo fileInfo = new FileInfo(path);
            // The extension test is case-sensitive, so only the exact ".meta" suffix is excluded.
            if (!fileInfo.Extension.Equals(".meta"))
            {
                fileList.Add(fileInfo);
            }
        }
    }

    /// <summary>
    /// 检查文件的md5
    /// </summary>
    public static void CheckFileMD5(string sourcePath, string md5, System.Action<bool> callback)
    {
        // The coroutine runs on the _SC_API instance, so that object must be active for the
        // callback to fire.
        _SC_API _sc_api = _SC_API.GetInstance();
        _sc_api.StartCoroutine(checkFileMD5(sourcePath, md5, callback));
    }

    static IEnumerator checkFileMD5(string sourcePath, string md5, System.Action<bool> callback)
    {
        bool isComplete = false;
        // isEqual starts true, so a file that does not exist reports true to the callback.
        bool isEqual = true;
        Loom.RunAsync(() =>
        {
            try
            {
                if (File.Exists(sourcePath))
                {
                    string fileMd5 = Util.md5file(sourcePath);
                    isEqual = md5.Equals(fileMd5);
                }
                // Set last, so the coroutine only reads isEqual after the hash comparison is done.
                isComplete = true;
            }
            catch (System.Exception)
            {
                // A file that cannot be read does not match.
                isEqual = false;
                isComplete = true;
                // The flags are set before the rethrow, so the waiting coroutine still finishes
                // and calls back with false.
                throw;
            }

        });

        // Polls the flags captured by the lambda once per frame; the callback therefore runs from
        // the coroutine rather than the worker.
        while (true)
        {
            if (isComplete)
            {
                if (callback != null)
                {
                    callback(isEqual);
                }
                break;
            }
            else
            {
                yield return null;
            }

        }
    }

    /// <summary>
    /// 检查表中的文件md5
    /// </summary>
    public static void CheckFilesMD5(LuaTable list, string moduleKey, string md5Key, System.Action<string> callback)
    {
        _SC_API _sc_api = _SC_API.GetInstance();
        _sc_api.StartCoroutine(checkFilesMD5(list, moduleKey, md5Key, callback));
    }
    private static IEnumerator checkFilesMD5(LuaTable list, string moduleKey, string md5Key, System.Action<string> callback)
    {
        bool isComplete = false;
        bool isFailed = false;
        Hashtable changeMd5Data = new Hashtable();
        Hashtable newList = new Hashtable();
        // The Lua tables are copied into Hashtables of strings before the worker starts, because
        // the worker reads only newList.
        foreach (LuaTable.TablePair item in list)
        {
            Hashtable fileHt = new Hashtable();
            LuaTable fileData = item.value as LuaTable;

            foreach (LuaTable.TablePair field in fileData)
            {
                fileHt[field.key] = field.value.ToString();
            }

            newList[item.key.ToString()] = fileHt;
        }
        // Both roots are read into locals here so the worker uses plain strings rather than
        // calling Unity properties.
        string assetRoot = API.AssetRoot;
        string streamingAssetsPath = Application.streamingAssetsPath;

        Loom.RunAsync(() =>
        {
            try
            {
                foreach (DictionaryEntry item in newList)
                {
                    string key = item.Key.ToString();
                    Hashtable fileData = item.Value as Hashtable;

                    if (fileData == null)
                    {
                        continue;
                    }


                    // Bundle keys whose path does not contain API.GetTargetPlatform belong to
                    // another platform and are not hashed.
                    if (key.EndsWith(".ab") && key.IndexOf(API.GetTargetPlatform) == -1)
                    {
                        continue;
                    }

                    // One leading slash is removed, so "/lua/a.lua" becomes "lua/a.lua" before
                    // joining with either root.
                    if (key.StartsWith("/"))
                        key = key.Substring(1);
                    string sourcePath = assetRoot + key;

                    if (!File.Exists(sourcePath))
                    {
                        sourcePath = streamingAssetsPath + "/" + key;
                    }
                    // A file found in neither root is left out of the result, not reported as
                    // changed.
                    if (File.Exists(sourcePath))
                    {
                        // Each entry must carry md5Key; otherwise ToString throws and the check
                        // ends as failed.
                        string md5 = fileData[md5Key].ToString();
                        string fileMd5 = Util.md5file(sourcePath);
                        if (!md5.Equals(fileMd5))
                        {
                            // Mismatches are stored under the slash-stripped key together with the
                            // entry's full field table.
                            changeMd5Data[key] = fileData;

                        }
                    }
                }
                isComplete = true;
            }
            catch (System.Exception)
            {
                isFailed = true;
                throw;
            }


        });

        while (true)
        {

            // Reached on success or failure; on failure changeMd5Data may hold only the entries
            // checked before the exception.
            if (isComplete || isFailed)
            {
                Hashtable refreshHt = new Hashtable();


                foreach (DictionaryEntry de in changeMd5Data)
                {
                    refreshHt[de.Key] = de.Value;
                }

                string needRefresh = MiniJSON.jsonEncode(refreshHt);
                // Removes every space, including any inside keys or values.
                needRefresh = needRefresh.Replace(" ", string.Empty);
                if (needRefresh == "{}")
                {
                    // An empty object becomes an empty string, so callers test for emptiness
                    // instead of "{}".
                    needRefresh = string.Empty;
                }
                if (callback != null)
                {
                    // A check that failed part way calls back with no list.
                    callback(isFailed ? null : needRefresh);
                }

                Debug.LogError("检查md5完成---------------------needRefresh---------" + needRefresh);
                break;
            }
            else
            {
                yield return null;
            }

        }

    }

    public static void DeleteCache(string key)
    {
        // Also removes keys such as the src + "DownloadProgress" entries that DownLoad keeps for
        // resuming.
        PlayerPrefs.DeleteKey(key);
    }


    /// <summary>
    /// 检查指定的文件，该文件是否需要更新
    /// </summary>
    public static string CheckNeedUpdateFiles(LuaTable list, string moduleKey, string md5Key)
    {
        // Builds a JSON object of entries that need updating, comparing each entry's md5 against
        // the md5 recorded in the config module, not against a hash of the file itself.
        string needUpdateStr = string.Empty;
        Hashtable configHt = GetConfigsHt();
        Hashtable configMHt = new Hashtable();

        // With no record for moduleKey the module table stays empty, so every file that exists
        // locally is marked for update.
        if (configHt.ContainsKey(moduleKey))
        {
            configMHt = configHt[moduleKey] as Hashtable;
        }

        Hashtable needUpdateHt = new Hashtable();

        foreach (LuaTable.TablePair item in list)
        {
            string key = item.key.ToString();

            if (key == null) continue;


            if (key.EndsWith(".ab") && key.IndexOf(API.GetTargetPlatform) == -1)
            {
                continue;
            }

            if (key.StartsWith("/"))
                key = key.Substring(1);
            bool needUpdate = false;
            string sourcePath = API.AssetRoot + key;

            if (!File.Exists(sourcePath))
            {
                sourcePath = UnityEngine.Application.streamingAssetsPath + "/" + key;
            }

            Hashtable value = null;
            LuaTable fileData = item.value as LuaTable;

            // A file missing from both roots always needs updating, whatever the config says.
            if (!File.Exists(sourcePath))
            {
                needUpdate = true;
            }

            if (!needUpdate)
            {
                if (configMHt.ContainsKey(key))
                {
                    value = configMHt[key] as Hashtable;
                }

                if (value == null)
                {
                    needUpdate = true;
                }
                else
                {
                    // Convert.ToString turns null into an empty string, so an entry lacking md5Key
                    // on both sides compares equal and is not updated.
                    string md5 = System.Convert.ToString(fileData[md5Key]);
                    string configMd5 = System.Convert.ToString(value[md5Key]);
                    if (!md5.Equals(configMd5))
                    {
                        needUpdate = true;
                    }
                }
            }

            if (needUpdate)
            {
                // The result carries all of the entry's fields as strings, not only the md5.
                value = new Hashtable();
                if (fileData != null)
                {
                    foreach (LuaTable.TablePair field in fileData)
                    {
                        value[field.key] = field.value.ToString();

                    }
                }

                needUpdateHt[key] = value;
            }


        }

        // Unlike checkFilesMD5, an empty result is returned as "{}" rather than an empty string.
        needUpdateStr = MiniJSON.jsonEncode(needUpdateHt);
        needUpdateStr = needUpdateStr.Replace(" ", string.Empty);
        Debug.LogError(moduleKey + "==>needUpdateStr-----------------------" + needUpdateStr);
        return needUpdateStr;
    }

    /// <summary>
    /// Decoded "module" section of config.txt, loaded on first use and afterwards changed only by
    /// UpdateConfigs.
    /// </summary>
    private static Hashtable configsHt;

    public static Hashtable GetConfigsHt()
    {
        if (configsHt == null)
        {
            string configString = GetConfigs();
            // Decoded once; later calls return the cached table without rereading the file.
            configsHt = MiniJSON.jsonDecode(configString) as Hashtable;
        }

        // Empty or undecodable config leaves an empty table that is itself cached, so the file is
        // not read again.
        if (configsHt == null)
            configsHt = new Hashtable();
        return configsHt;
    }

    public static string GetConfigs()
    {
        // A copy under the data path takes priority over the one in streaming assets.
        string configFile = Util.GetDataPath() + "/config.txt";

        if (!File.Exists(configFile))
        {
            configFile = Application.streamingAssetsPath + "/config.txt";
        }
        Debug.Log("configPath====>" + configFile);
        if (File.Exists(configFile))
        {
            string config = File.ReadAllText(configFile, Encoding.UTF8);
            // Spaces are stripped before decoding, including any inside values.
            config = config.Replace(" ", string.Empty);
            Hashtable configHt = MiniJSON.jsonDecode(config) as Hashtable;
            // Only the "module" child is returned, re-encoded as JSON; GetConfigsHt decodes it
            // back into configsHt.
            config = MiniJSON.jsonEncode(configHt["module"]);
            return config;
        }
        return string.Empty;
    }

    public static void SetConfigs(string config)
    {
        // The path is resolved before the worker starts.
        string configPath = Util.GetDataPath() + "/config.txt";

        Loom.RunAsync(() =>
        {
            Hashtable configRoot = new Hashtable();
            // Wrapped under "module" again so the file has the shape that GetConfigs reads.
            configRoot["module"] = MiniJSON.jsonDecode(config);

            config = MiniJSON.jsonEncode(configRoot);
            config = config.Replace(" ", string.Empty);

            // The write happens on the worker and overwrites the whole file; GetConfigsHt keeps
            // serving the cached table meanwhile.
            File.WriteAllText(configPath, config);
        });

    }

    /// <summary>
    /// Merges each file's fields from table into the module's records: fields present in table
    /// overwrite, fields absent from table are kept.
    /// </summary>
    public static void UpdateConfigs(string moduleKey, LuaTable table)
    {
        if (table == null)
        {
            return;
        }

        Hashtable configHt = GetConfigsHt();

        if (configHt == null)
        {
            return;
        }

        // A module not yet recorded starts as an empty table and is added below.
        Hashtable moduleHt = new Hashtable();
        if (configHt.ContainsKey(moduleKey))
        {
            moduleHt = configHt[moduleKey] as Hashtable;
        }

        foreach (LuaTable.TablePair item in table)
        {
            string key = item.key.ToString();
            LuaTable fileTable = item.value as LuaTable;

            Hashtable fileHt = null;
            if (moduleHt.ContainsKey(key))
            {
                fileHt = moduleHt[key] as Hashtable;
            }

            if (fileHt == null)
            {
                fileHt = new Hashtable();
            }


            foreach (LuaTable.TablePair field in fileTable)
            {
                fileHt[field.key.ToString()] = field.value.ToString();
            }
            moduleHt[key] = fileHt;
        }

        // configHt is the cached table itself, so the merged module is visible to GetConfigsHt
        // before the file is written.
        configHt[moduleKey] = moduleHt;

        configsHt = configHt;

        // Encodes the whole module map; SetConfigs then nests it under "module".
        string config = MiniJSON.jsonEncode(configsHt);
        config = config.Replace(" ", string.Empty);
        SetConfigs(config);
    }

    private static bool IsUnderDir(string dir, string target)
    {
        // Both paths are made absolute, so ".." segments are resolved before comparing.
        string root = Path.GetFullPath(dir);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
            !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            // The trailing separator makes "/data/ab/x" fail the prefix test for root "/data/a/".
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(target);
        // The second clause accepts the directory itself, e.g. target "/d" against root "/d/". The
        // ordinal comparison is case-sensitive.
        return full.StartsWith(root, StringComparison.Ordinal) ||
               (full + Path.DirectorySeparatorChar).Equals(root, StringComparison.Ordinal);
    }

    //本地文件解压
    public static bool UnpackFiles(string file, string dir,
                                   OnUnpackProgressDelegate Progress,
                                   OnUnpackOkDelegate callback)
    {
        _SC_API _sc_api = _SC_API.GetInstance();
        // Returns true at once; the outcome arrives only through callback.
        _sc_api.StartCoroutine(unpackFiles(file, dir, Progress, callback));

        return true;
    }

    static IEnumerator unpackFiles(string file, string dir,
                                   OnUnpackProgressDelegate Progress,
                                   OnUnpackOkDelegate callback)
    {

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // The archive's size on disk is the total passed to Progress.
        long fileLen = new System.IO.FileInfo(file).Length;
        long pos = 0;
        bool isComplete = false;
        bool isFailed = false;

        Loom.RunAsync(() =>
        {
            ZipInputStream s = null;
            FileStream streamWriter = null;
            try
            {
                s = new ZipInputStream(File.OpenRead(file));
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Entries whose joined path resolves outside dir are skipped. The name is
                    // appended to dir without a separator, so dir should end with one.
                    if (!IsUnderDir(dir, dir + theEntry.Name))
                    {
                        continue;
                    }

                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);

                    // Directory parts of the entry name are created before the file is opened.
                    if (directoryName != String.Empty)
                    {
                        Directory.CreateDirectory(dir + directoryName);
                    }
                    Debug.Log(fileName);
                    // Directory entries have an empty file name and produce no file.
                    if (fileName != String.Empty)
                    {
                        // File.Create truncates any existing file of that name.
                        streamWriter = File.Create(dir + theEntry.Name);

                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // pos is written here and read by the coroutine for Progress.
                            pos = s.Position;

                            int size = s.Read(data, 0, data.Length);

                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }

                        streamWriter.Close();
                    }
                }
                isComplete = true;
                s.Close();
            }
            catch (System.Exception)
            {
                if (streamWriter != null)
                    streamWriter.Close();
                if (s != null)
                    s.Close();
                isFailed = true;
                throw;
            }

        });

        while (true)
        {
            // Progress is reported every frame, including the frame that finishes.
            if (Progress != null)
            {
                Progress(file, pos, fileLen);
            }

            if (isComplete || isFailed)
            {
                if (callback != null)
                {
                    // A failed unpack calls back with no file.
                    callback(isFailed ? null : file);
                }
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Like UnpackFiles, but .ab and .lua entries are redirected into their fixed sub-paths.
    /// </summary>
    public static bool UnpackAddFiles(string file, string dir,
                                      OnUnpackProgressDelegate Progress,
                                      OnUnpackOkDelegate callback)
    {
        _SC_API _sc_api = _SC_API.GetInstance();
        _sc_api.StartCoroutine(unpackAddFiles(file, dir, Progress, callback));
        return true;
    }

    static IEnumerator unpackAddFiles(string file, string dir,
                                      OnUnpackProgressDelegate Progress,
                                      OnUnpackOkDelegate callback)
    {

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        long fileLen = new System.IO.FileInfo(file).Length;
        long pos = 0;
        bool isComplete = false;
        bool isFailed = false;
        Loom.RunAsync(() =>
        {
            ZipInputStream s = null;
            FileStream streamWriter = null;
            try
            {
                s = new ZipInputStream(File.OpenRead(file));
                ZipEntry theEntry;

                string assetPath = SC_LuaDefine.getAssetSubPath;
                string luaPath = SC_LuaDefine.getLuaSubPath;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    string fName = theEntry.Name;

                    // The test looks only at the file name, so an entry such as "x/ui.ab" is
                    // stored as assetPath + "ui.ab", dropping its folder.
                    if (fileName.EndsWith(".ab") && fileName.IndexOf(assetPath) < 0)
                    {
                        directoryName = assetPath;
                        fName = directoryName + fileName;
                    }

                    if (fileName.EndsWith(".lua") &&
                        fileName.IndexOf(luaPath) < 0)
                    {
                        directoryName = luaPath;
                        fName = directoryName + fileName;
                    }
                    // The file path and its directory are both checked, because the redirect above
                    // can change the directory independently of the name.
                    if (!IsUnderDir(dir, dir + fName) || !IsUnderDir(dir, dir + directoryName))
                    {
                        continue;
                    }
                    if (directoryName != String.Empty)
                    {
                        Directory.CreateDirectory(dir + directoryName);
                    }

                    if (fileName != String.Empty)
                    {
                        // Any existing file is removed before File.Create writes the entry.
                        if (File.Exists(dir + fName))
                        {
                            File.Delete(dir + fName);
                        }

                        streamWriter = File.Create(dir + fName);
                        int size = 2048;
                        byte[] data = new byte[size];

                        while (true)
                        {
                            pos = s.Position;
                            size = s.Read(data, 0, data.Length);

                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();
                isComplete = true;
            }
            catch (System.Exception)
            {
                if (streamWriter != null)
                    streamWriter.Close();
                if (s != null)
                    s.Close();
                isFailed = true;
                throw;
            }

        });

        while (true)
        {
            if (Progress != null)
                Progress(file, pos, fileLen);

            if (isComplete || isFailed)
            {
                if (callback != null)
                    callback(isFailed ? null : file);
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    // 移除Cache在外Image
    public void RemoveCacheImage(string url)
    {
        // An instance method, unlike the rest; it removes the BestHTTP cache entry for url, and
        // new Uri throws on a malformed url.
        HTTPCacheService.DeleteEntity(new Uri(url), true);
    }

    public static HTTPRequest LoadImage(string url, GameObject go)
    {
        // Caching is on unless a caller says otherwise.
        return LoadImage(url, go, true);
    }

    public static HTTPRequest LoadImage(string url, GameObject go, bool useCache)
    {
        return LoadImage(url, go, null, useCache);
    }

    /// <summary>
    /// A GameObject with RuntimeImage delegates the download to that component and gets null back.
    /// Otherwise the call goes through the two-argument overload, so caching stays on.
    /// </summary>
    public static HTTPRequest LoadImage(string url, GameObject go, String sceneName)
    {
        HTTPRequest request = null;
        RuntimeImage runtimeImg = go.GetComponent<RuntimeImage>();
        if (runtimeImg != null)
        {
            runtimeImg.Download(url, sceneName);
        }
        else
        {
            request = LoadImage(url, go);
        }
        return request;
    }

    public static HTTPRequest LoadImage(string url, GameObject go, System.Action<bool> callback, bool useCache)
    {
        RuntimeImage runtimeImg = go.GetComponent<RuntimeImage>();
        if (runtimeImg != null)
        {
            // The RuntimeImage path uses the scene name "hall", and callback is never called on
            // that path.
            return LoadImage(url, go, "hall");
        }
        var request = new HTTPRequest(new System.Uri(url), (req, resp) =>
        {
            // A request that ends with no response returns here without logging or calling back.
            if (resp == null) return;
            string status = "";
            switch (req.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    // Unity's bool conversion on go skips objects destroyed while the request was
                    // in flight.
                    if (resp.IsSuccess && go)
                    {
                        RawImage image = go.GetComponent<RawImage>();
                        if (image)
                        {
                            // A 0x0 texture is a placeholder; LoadImage resizes it to the decoded
                            // image.
                            Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                            tex.wrapMode = TextureWrapMode.Clamp;
                            tex.LoadImage(resp.Data);
                            image.texture = tex;
                            // callback is called only on success; error, abort and timeout states
                            // only log.
                            if (callback != null)
                            {
                                callback(true);
                            }
                        }
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case HTTPRequestStates.Error:
                    status = "Request Finished with Error! " + (req.Exception != null ?
                                (req.Exception.Message + "\n" + req.Exception.StackTrace) :
                                "No Exception");
                    Debug.LogError(status + req.Uri);
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    status = "Request Aborted!" + req.Uri;
                    Debug.LogWarning(status);
                    break;

                // Ceonnecting to the server is timed out.
                case HTTPRequestStates.ConnectionTimedOut:
                    status = "Connection Timed Out!" + req.Uri;
                    Debug.LogError(status);
                    break;

                // The request didn't finished in the given time.
                case HTTPRequestStates.TimedOut:
                    status = "Processing the request Timed Out!" + req.Uri;
                    Debug.LogError(status);
                    break;
            }
            return;
        });
        // useCache is inverted because BestHTTP's flag disables the cache.
        request.DisableCache = !useCache;
        request.Send();
        return request;
    }

    public static void testMultiDelegate(string text, callBackString cb)
    {
        // The same string fills all three arguments, the last one as object.
        cb(text, text, text);
    }

    public static void testMultiDelegate2(string text, callBackString cb)
    {
        GameObject go = new GameObject();
        cb(text, text, go);
        // Destroy takes effect at the end of the frame, so the callback can use the object only
        // while it runs.
        GameObject.Destroy(go);
    }

    public static void testMultiDelegate3(string text, callBackString cb)
    {
        GameObject go = new GameObject();
        // Same as testMultiDelegate2 but with an SC_LuaBehaviour on the object passed to Lua.
        go.AddComponent<SC_LuaBehaviour>();
        cb(text, text, go);
        GameObject.Destroy(go);
    }

    public static void testMultiDelegate4(string text, callBackString cb)
    {
        GameObject go = new GameObject();
        go.AddComponent<SC_LuaBehaviour>();
        cb(text, text, go);
        GameObject.Destroy(go);
    }


    public static HTTPRequest SendRequest(string url, LuaTable data, OnRequestFinishedDelegate onRequestFinished)
    {
        // GET by default; SendRequest1 is the POST form.
        return SendRequest(url, data, onRequestFinished, HTTPMethods.Get);
    }

    public static HTTPRequest SendRequest1(string url, LuaTable data, OnRequestFinishedDelegate onRequestFinished)
    {
        return SendRequest(url, data, onRequestFinished, HTTPMethods.Post);
    }

    public static HTTPRequest SendRequest(string url, LuaTable data, OnRequestFinishedDelegate onRequestFinished, HTTPMethods method)
    {

        // For GET, the table is URL-encoded into the query string instead of the body.
        if (method == HTTPMethods.Get && data != null)
        {
            HTTPUrlEncodedForm form = new HTTPUrlEncodedForm();

            foreach (LuaTable.TablePair item in data)
            {
                form.AddField((string)item.key, item.value.ToString());
            }

            if (form.Fields != null)
            {
                Uri uri = new System.Uri(url);
                string separator = uri.Query.Length == 0 ? "?" : "&";
                url = uri.AbsoluteUri + separator + Encoding.UTF8.GetString(form.GetData());
                // Cleared so the loop below does not also attach these fields to the request.
                data = null;
            }
        }

        HTTPRequest request = new HTTPRequest(new System.Uri(url), method, onRequestFinished);

        if (data != null)
        {
            foreach (LuaTable.TablePair item in data)
            {
                // byte[] values are sent as binary parts; every other value is sent as a string
                // field.
                if (item.value.GetType() == typeof(byte[]))
                {
                    request.AddBinaryData((string)item.key, (byte[])item.value);
                }
                else
                {
                    request.AddField((string)item.key, item.value.ToString());
                }

            }
        }
        request.Send();
        return request;
    }

    public static bool MoveFiles(LuaTable list, string SourceDir)
    {
        if (list == null)
        {
            return false;
        }
        string desPath = Util.GetDataPath();

        foreach (LuaTable.TablePair item in list)
        {

            // Keys are relative paths appended directly to both the destination and the source
            // root.
            string destFilePath = desPath + item.key;
            string dirPath = Path.GetDirectoryName(destFilePath);


            // The destination is deleted even if the source is absent, so a missing source leaves
            // no file there.
            if (File.Exists(destFilePath))
            {
                File.Delete(destFilePath);
            }
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            string sourceFilePath = SourceDir + item.key;
            if (File.Exists(sourceFilePath))
            {
                // File.Move fails if the destination exists, which is why it was deleted above.
                File.Move(sourceFilePath, destFilePath);
            }

        }
        // Returns true for any non-null list, whether or not files were actually moved.
        return true;
    }

    public static bool DeleteDirctory(string SourceDir)
    {
        DirectoryInfo directoryInfo = new DirectoryInfo(SourceDir);
        // Deletes recursively; a missing directory throws instead of returning false.
        directoryInfo.Delete(true);
        return true;
    }

    public static void ChangeBtyeToString(string path)
    {
        string protectStr = File.ReadAllText(path);

        // Captures every 8-character run of 0s and 1s within the first matching stretch of the
        // text.
        System.Text.RegularExpressions.CaptureCollection capColl = System.Text.RegularExpressions.Regex.Match(protectStr, "([01]{8})+").Groups[1].Captures;
        byte[] bytes = new byte[capColl.Count];
        for (int k = 0; k < capColl.Count; k++)
        {
            // Each run is read as base 2, e.g. "01000001" gives 65.
            bytes[k] = System.Convert.ToByte(capColl[k].Value, 2);
        }
        // The file is rewritten with the text as read, re-encoded as UTF-8.
        File.WriteAllText(path, protectStr, Encoding.UTF8);
    }

    public static HTTPRequest DownLoad(string src, string SavePath, OnDownloadProgressDelegate progressHandler,
                                       System.Action<bool> callback)
    {

        // The temp file is named by the MD5 of the URL, so a repeated download of the same URL
        // appends to the same file.
        string tmpFile = Util.GetDataPath() + Util.md5(src);

        Debug.Log(tmpFile);
        Debug.Log(src);
        string status = string.Empty;


        string dir = Path.GetDirectoryName(SavePath);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        var request = new HTTPRequest(new System.Uri(src),
         (req, resp) =>
         {
             try
             {
                 // With streaming on, this callback runs repeatedly; each batch of fragments is
                 // appended to the temp file.
                 List<byte[]> fragments = resp.GetStreamedFragments();

                 if ((fragments != null) && (fragments.Count > 0))
                 {
                     using (System.IO.FileStream fs = new System.IO.FileStream(tmpFile, System.IO.FileMode.Append))
                     {
                         for (int i = 0; i < fragments.Count; ++i)
                             fs.Write(fragments[i], 0, fragments[i].Length);
                     }

                     // The byte count is kept in PlayerPrefs under src + "DownloadProgress", e.g.
                     // three 1024-byte fragments add 3072, so a later call can resume from there.
                     int progress = PlayerPrefs.GetInt(src + "DownloadProgress");
                     for (int i = 0; i < fragments.Count; ++i)
                     {
                         progress += fragments[i].Length;
                     }

                     PlayerPrefs.SetInt(src + "DownloadProgress", progress);
                     PlayerPrefs.Save();
                 }
             }
             catch (Exception ex)
             {
                 // Write errors are only logged; state handling below still runs.
                 Debug.LogWarning(ex.ToString());
             }
             switch (req.State)
             {

                 // The request finished without any problem.
                 case HTTPRequestStates.Finished:
                     if (resp.IsSuccess)
                     {
                         Debug.Log("success");
                         // Finished callbacks that arrive before streaming ends do nothing; the
                         // file is moved and the callback fired only once.
                         if (resp.IsStreamingFinished)
                         {
                             // SavePath was deleted before Send, so the move does not collide with
                             // an older file.
                             File.Move(tmpFile, SavePath);
                             PlayerPrefs.DeleteKey(src + "DownloadProgress");
                             PlayerPrefs.Save();
                             callback(true);
                         }
                     }
                     else
                     {
                         status = string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                                     resp.StatusCode,
                                                     resp.Message,
                                                     resp.DataAsText);
                         Debug.LogWarning(status);
                         callback(false);
                     }
                     break;

                 // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                 case HTTPRequestStates.Error:
                     status = "Request Finished with Error! " + (req.Exception != null ?
                                 (req.Exception.Message + "\n" + req.Exception.StackTrace) :
                                 "No Exception");
                     Debug.LogError(status);
                     callback(false);
                     break;

                 // The request aborted, initiated by the user.
                 case HTTPRequestStates.Aborted:
                     status = "Request Aborted!";
                     Debug.LogWarning(status);
                     callback(false);
                     break;

                 // Ceonnecting to the server is timed out.
                 case HTTPRequestStates.ConnectionTimedOut:
                     status = "Connection Timed Out!";
                     Debug.LogError(status);
                     callback(false);
                     break;

                 // The request didn't finished in the given time.
                 case HTTPRequestStates.TimedOut:
                     status = "Processing the request Timed Out!";
                     Debug.LogError(status);
                     callback(false);
                     break;
             }
             return;
         });
        // A resume needs both the temp file and a stored count; the Range header then asks the
        // server for bytes from that offset.
        if (File.Exists(tmpFile))
        {
            if (PlayerPrefs.HasKey(src + "DownloadProgress"))
            {
                Debug.LogWarning(PlayerPrefs.GetInt(src + "DownloadProgress"));
                request.SetRangeHeader(PlayerPrefs.GetInt(src + "DownloadProgress"));
            }
            else
            {
                PlayerPrefs.SetInt(src + "DownloadProgress", 0);
            }
        }
        else
        {
            // Without a temp file the count restarts at zero.
            PlayerPrefs.SetInt(src + "DownloadProgress", 0);
        }
        if (File.Exists(SavePath))
        {
            File.Delete(SavePath);
        }
        // The cache is disabled so a resumed range comes from the server, delivered in 1024-byte
        // fragments.
        request.DisableCache = true;
        request.UseStreaming = true;
        request.EnableTimoutForStreaming = true;
        request.StreamFragmentSize = 1024;
        request.OnProgress = progressHandler;
        request.Send();
        return request;
    }

    public static void RC4(ref byte[] input)
    {
        // Passes the whole array and its length to the native rc4; the [In, Out] marshaling writes
        // changes back into the same array, and the returned int is discarded.
        int test = rc4(input, input.Length);
    }

    /// <summary>
    /// Cdecl must match how the function is exported from sc_core, or the call corrupts the stack.
    /// </summary>
    [DllImport(SCDLL, CallingConvention = CallingConvention.Cdecl)]
    extern static int rc4([In, Out] byte[] filestr, int filelen);
}
