/*
 * Wraps the localization manager for Lua and .NET callers: it switches the language, translates
 * keys with format arguments, lists languages, and reloads translations from Google spreadsheets
 * or a local CSV file. Language codes use underscores outside and hyphens inside, so SetLanguage
 * and CurrentLanguage convert between the two forms. A shared LangHandler tells registered
 * listeners after each language change. Both refresh paths replace every source's data and then
 * re-localize everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SLua;
using LuaInterface;
using I2.Loc;
using System.Text;
using System.IO;

namespace I2.Loc
{
	[CustomLuaClass]
	public static class LanguageManager
	{
		/// <summary>
		/// One shared instance backs AddHandler and RemoveHandler, and its listeners are raised
		/// only from SetLanguage.
		/// </summary>
		static LangHandler langHandler = new LangHandler();
		
		public static void SetLanguage(string LangCode)
		{
			// For example, "zh_CN" becomes "zh-CN". The code is stored before Handle runs, so
			// listeners already see the new language.
			LangCode = LangCode.Replace("_", "-");
			LocalizationManager.CurrentLanguageCode = LangCode;
			langHandler.Handle();
		}
		
		public static string CurrentLanguage
		{
			get
			{
				string str = I2.Loc.LocalizationManager.CurrentLanguageCode;
				str = str.Replace("-", "_");
				return str;
			}
		}
		
		public static string CurrentLanguageName
        {
			get
			{
				return LocalizationManager.CurrentLanguage;
			}
		}

		public static void AddHandler(LangHandler.LangChangeHandler handler)
		{
		 langHandler.handler += handler;
		}
		public static void RemoveHandler(LangHandler.LangChangeHandler handler)
		{
		 langHandler.handler -= handler;
		}
		//根据key转到不同语言 arg为替换参数
		public static string GetLang(string key, params object[] args)
		{
			string str=LocalizationManager.GetTermTranslation(key);
			
			// Formatting runs only when arguments are given, so a translation with literal braces
			// passes through untouched when there are no args.
			bool have = args.Length>0;
			if(have)
				str=string.Format(str, args);
			// Runs after formatting, so a literal backslash-n coming from an argument also becomes
			// a real newline.
			str = str.Replace("\\n", "\n");
			return str;
		}

       
        public static string GetCodeFromLang(string lang)
        {
			string str = I2.Loc.LocalizationManager.GetLanguageCode(lang);
			str = str.Replace("_", "-");
			return str;
		}
        //获取所有可用语言不包括自己
		public static LuaTable GetAllLangExceptCurr()
		{
			List<string> langList= LocalizationManager.GetAllLanguages();
			LuaTable tab = new LuaTable(Lua.main);
			//lua 脚本用ipair迭代时索引从1开始,只能这么传了
			int k = 1;
			for (int i = 0; i < langList.Count; i++)
			{
				string name = langList[i];							
				// Compares by language name, not by code.
				if (name != LocalizationManager.CurrentLanguage)
				{
					tab[k] = name;
					k++;
				}
			}
			return tab;
		}

		public static LuaTable GetAllLang()
		{	//获取所有可用語言
			List<string> langList = LocalizationManager.GetAllLanguages();
			LuaTable tab = new LuaTable(Lua.main);
			//lua 脚本用ipair迭代时索引从1开始,只能这么传了
			int k = 1;
			for (int i = 0; i < langList.Count; i++)
			{
				string name = langList[i];
					tab[k] = name;
					k++;

			}
			return tab;
		}
        //.NET方法调用
		public static List<string> GetAllLanguages()
		{
			List<string> langList = LocalizationManager.GetAllLanguages();
			List<string> langCodeList = new List<string>();
			for (int i = 0, n = langList.Count; i < n; i++)
			{
				// Returns codes rather than names, without the underscore-to-hyphen conversion
				// that GetCodeFromLang applies.
				langCodeList.Add(I2.Loc.LocalizationManager.GetLanguageCode(langList[i]));
			}
			return langCodeList;
		}

		//google
		public static void RefreshGoogleLan()
		{
				var languageValue = I2.Loc.LocalizationManager.CurrentLanguage;
				var sources = I2.Loc.LocalizationManager.Sources;
				if (null != sources)
			{
				for (int i = 0, n = sources.Count; i < n; i++)
				{
					var source = sources[i];					
					// Null sources are skipped. Each remaining source gets its own request and
					// coroutine.
					if (source)
					{
						WWW www = source.Import_Google_CreateWWWcall(true);
						CoroutineManager.pInstance.StartCoroutine(Import_Google_Coroutine(source,www));							  
					}
				}
			}
		}
		
		//本地表
		public static void RefreshLocalLan(string FileName="")
		{
			var languageValue = I2.Loc.LocalizationManager.CurrentLanguage;
			string path = null;
			if (string.IsNullOrEmpty(FileName))
				FileName = "Localization.txt";
			//Localization 这里和目录存在依赖关系
           {
				if (Application.platform == RuntimePlatform.OSXEditor && API.usingDebug)
				{
					path = Application.dataPath + "/Data/" + FileName;
				}
				else if (!Path.IsPathRooted(FileName))
					path = Util.GetDataPath() + string.Empty + FileName;
				else
					path = FileName;
			}

			// If the first path does not exist, the file is looked up under streaming assets.
			// File.ReadAllBytes throws if that file is also missing.
			if (!File.Exists(path))
			{
				path = Application.streamingAssetsPath + "/" + FileName;
			}

			byte[] bytes = File.ReadAllBytes(path);
			// The bytes are transformed in place before they are decoded as UTF-8 text.
			API.EncryptAll(ref bytes);
			var csvString = System.Text.Encoding.UTF8.GetString(bytes);

			Debug.Log("CSVstring==>" + csvString);
          Debug.Log("LocalizationManager.Sources-->" + LocalizationManager.Sources.Count);
	
		var sources = LocalizationManager.Sources;
			if (null != sources)
			{
				for (int i = 0, n = sources.Count; i < n; i++)
				{
					var source = sources[i];
					///data file don't need language code,it's csv file
					string error=source.Import_CSV(string.Empty, csvString, eSpreadsheetUpdateMode.Replace, ',');
					if (!string.IsNullOrEmpty(error))
					{
						Debug.LogError(error);
					}
				}
			}



LocalizationManager.LocalizeAll(false);


		}




		private static IEnumerator Import_Google_Coroutine(LanguageSource source,  WWW www)
		{
			if (www == null) yield break;
			// Polls once per frame until the request finishes.
			while (!www.isDone)
				yield return null;
		 Debug.LogError("Google Result: " + www.text);
			// An error, or a body of just two quote characters, is treated as nothing new to
			// import.
			if (string.IsNullOrEmpty(www.error)&&(www.text!="\"\""))
			{

				// Caches the raw response under a key built from the spreadsheet key before
				// importing it.
				PlayerPrefs.SetString("I2Source_" + source.Google_SpreadsheetKey, www.text);
				PlayerPrefs.Save();
				source.Import_Google_Result(www.text, eSpreadsheetUpdateMode.Replace);
				LocalizationManager.LocalizeAll(false);
				Debug.Log("Done Google Sync '" + www.text + "'");
			}
			else
            {
				Debug.Log("Language Source was up-to-date with Google Spreadsheet");
			}			
			// Disposes the request in both branches once it completes.
			www.Dispose();
		}
    }

    public class LangHandler
    {
		public LangHandler()
		{ 
       
		}
		#region API

		//事件
		public delegate void LangChangeHandler();
        public event LangChangeHandler handler;// 在lua中可以直接传递函数
       	public void Handle()
		{
			// With no subscribers, raising the event would throw, so it returns early.
			if (handler == null)
				return;
			handler();
		}
		#endregion
	}
}
