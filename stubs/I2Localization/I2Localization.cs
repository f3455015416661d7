// Stand-in for I2 Localization (I2.Loc): LocalizationManager looks terms up in the LanguageSource components
// the host adds to the scene; a source imports its terms from CSV ("Key,Name [code],...") or from its Google
// web service (a JSON object of sheet name -> CSV text; other values, such as "version", are skipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { Replace, Merge }

    public static class LocalizationManager
    {
        public static List<LanguageSource> Sources = new List<LanguageSource>();
        static string mCurrentLanguage;

        // Raised by LocalizeAll, where the real library relocalises every Localize component.
        public static event Action OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get
            {
                List<string> all = GetAllLanguages();
                // When no language has been chosen, or the chosen one is in no source any more,
                // this takes the first language of the first source that has one. The library
                // first tries a saved choice or the device language before it falls back to the
                // first language.
                if ((mCurrentLanguage == null || !all.Contains(mCurrentLanguage)) && all.Count > 0) mCurrentLanguage = all[0];
                return mCurrentLanguage ?? string.Empty;
            }
        }

        // Setting a code no source knows keeps the current language.
        public static string CurrentLanguageCode
        {
            get { return GetLanguageCode(CurrentLanguage); }
            set
            {
                foreach (LanguageSource source in Sources)
                {
                    foreach (LanguageSource.LanguageData lang in source.mLanguages)
                    {
                        if (!string.Equals(lang.Code, value, StringComparison.OrdinalIgnoreCase)) continue;
                        mCurrentLanguage = lang.Name;
                        LocalizeAll(false);
                        return;
                    }
                }
            }
        }

        // The translation in the current language, or null when no source has the term.
        public static string GetTermTranslation(string Term)
        {
            string language = CurrentLanguage;
            foreach (LanguageSource source in Sources)
            {
                string[] values;
                if (!source.mTerms.TryGetValue(Term, out values)) continue;
                int index = source.mLanguages.FindIndex(l => l.Name == language);
                if (index >= 0) return index < values.Length ? values[index] ?? string.Empty : string.Empty;
            }
            return null;
        }

        public static string GetLanguageCode(string Language)
        {
            foreach (LanguageSource source in Sources)
            {
                LanguageSource.LanguageData lang = source.mLanguages.Find(l => l.Name == Language);
                if (lang != null) return lang.Code;
            }
            return string.Empty;
        }

        public static List<string> GetAllLanguages()
        {
            List<string> names = new List<string>();
            foreach (LanguageSource source in Sources)
            {
                foreach (LanguageSource.LanguageData lang in source.mLanguages)
                {
                    if (!names.Contains(lang.Name)) names.Add(lang.Name);
                }
            }
            return names;
        }

        public static void LocalizeAll(bool Force = false)
        {
            if (OnLocalizeEvent != null) OnLocalizeEvent();
        }
    }

    public class LanguageSource : MonoBehaviour
    {
        public class LanguageData
        {
            public string Name;
            public string Code;
        }

        public string Google_WebServiceURL;
        public string Google_SpreadsheetKey;
        internal readonly List<LanguageData> mLanguages = new List<LanguageData>();
        internal readonly Dictionary<string, string[]> mTerms = new Dictionary<string, string[]>();

        void Awake()
        {
            LocalizationManager.Sources.Add(this);
        }

        void OnDestroy()
        {
            LocalizationManager.Sources.Remove(this);
        }

        // Asks the web service for the sheets of this spreadsheet; null when no web service is set.
        public WWW Import_Google_CreateWWWcall(bool ForceUpdate = false)
        {
            if (string.IsNullOrEmpty(Google_WebServiceURL) || string.IsNullOrEmpty(Google_SpreadsheetKey)) return null;
            return new WWW(Google_WebServiceURL + "?key=" + Uri.EscapeDataString(Google_SpreadsheetKey) + "&action=GetLanguageSource&version=0");
        }

        // Imports every sheet of the answer ("Default" holds the terms without a category); returns an error or "".
        public string Import_Google_Result(string JsonString, eSpreadsheetUpdateMode UpdateMode)
        {
            Hashtable data = MiniJSON.jsonDecode(JsonString) as Hashtable;
            if (data == null) return "Invalid JSON from the Google web service";
            List<string> sheets = new List<string>();
            foreach (DictionaryEntry e in data)
            {
                if (e.Value is string && (string)e.Key != "version") sheets.Add((string)e.Key);
            }
            sheets.Sort(StringComparer.Ordinal);
            if (UpdateMode == eSpreadsheetUpdateMode.Replace) Clear();
            foreach (string sheet in sheets)
            {
                string error = Import_CSV(sheet == "Default" ? string.Empty : sheet, (string)data[sheet],
                    UpdateMode == eSpreadsheetUpdateMode.Replace ? eSpreadsheetUpdateMode.Merge : UpdateMode, ',');
                if (!string.IsNullOrEmpty(error)) return error;
            }
            return string.Empty;
        }

        // Header: Key, then one column per language named "Name [code]" (Type and Desc columns are skipped).
        public string Import_CSV(string Category, string CSVstring, eSpreadsheetUpdateMode UpdateMode = eSpreadsheetUpdateMode.Replace, char Separator = ',')
        {
            List<List<string>> rows = ReadCSV(CSVstring ?? string.Empty, Separator);
            if (rows.Count == 0 || rows[0].Count < 2 || rows[0][0].Trim() != "Key") return "Bad spreadsheet: the first column must be Key";
            if (UpdateMode == eSpreadsheetUpdateMode.Replace) Clear();
            List<string> header = rows[0];
            int[] column = new int[header.Count];
            for (int c = 1; c < header.Count; c++)
            {
                string h = header[c].Trim();
                column[c] = -1;
                if (h == "Type" || h == "Desc" || h.Length == 0) continue;
                string name = h, code = string.Empty;
                int open = h.LastIndexOf('[');
                if (open > 0 && h.EndsWith("]"))
                {
                    name = h.Substring(0, open).Trim();
                    code = h.Substring(open + 1, h.Length - open - 2).Trim();
                }
                column[c] = mLanguages.FindIndex(l => l.Name == name);
                if (column[c] < 0)
                {
                    mLanguages.Add(new LanguageData { Name = name, Code = code });
                    column[c] = mLanguages.Count - 1;
                }
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                string key = row[0].Trim();
                if (key.Length == 0) continue;
                if (!string.IsNullOrEmpty(Category)) key = Category + "/" + key;
                string[] values;
                mTerms.TryGetValue(key, out values);
                if (values == null || values.Length < mLanguages.Count) Array.Resize(ref values, mLanguages.Count);
                for (int c = 1; c < header.Count && c < row.Count; c++)
                {
                    if (column[c] >= 0) values[column[c]] = row[c];
                }
                mTerms[key] = values;
            }
            return string.Empty;
        }

        void Clear()
        {
            mLanguages.Clear();
            mTerms.Clear();
        }

        // RFC 4180 style: quoted cells may hold separators, line breaks and doubled quotes.
        static List<List<string>> ReadCSV(string text, char separator)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                any = true;
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == separator) { row.Add(cell.ToString()); cell.Length = 0; }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString());
                    cell.Length = 0;
                    rows.Add(row);
                    row = new List<string>();
                    any = false;
                }
                else cell.Append(c);
            }
            if (any)
            {
                row.Add(cell.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
