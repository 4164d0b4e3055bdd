using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace MelraNo.Localization
{
	// The string table. Each language has one file, Resources/Localization/<Language>.txt, with one entry per line:
	// table, id, text and audio file name, separated by tabs (the audio name may be empty). A language without a
	// file falls back to English. Texts refer to entries with tokens written <stringid:table,id>.
	public static class LocalizationManager
	{
		public enum Language
		{
			English,
			French,
			Italian,
			German,
			Spanish,
			Polish,
			Russian,
			Ukrainian
		}

		private class Entry
		{
			public string m_Text;
			public string m_AudioFile;
		}

		private const string m_LanguagePref = "Language";
		private static readonly Regex m_StringIdToken = new Regex(@"<stringid:(\d+),(\d+)>");

		// The table that was read last, and the language it was read for.
		private static Dictionary<string, Entry> m_Table = null;
		private static Language m_TableLanguage = Language.English;

		/// <summary>
		/// The chosen language, as changeLanguage stored it in PlayerPrefs (English when none was chosen).
		/// </summary>
		public static Language m_CurrentLanguage
		{
			get { return (Language)PlayerPrefs.GetInt(m_LanguagePref, (int)Language.English); }
		}

		/// <summary>
		/// Stores the language in PlayerPrefs; the menu quits next, which writes PlayerPrefs out.
		/// </summary>
		public static void changeLanguage(Language language)
		{
			PlayerPrefs.SetInt(m_LanguagePref, (int)language);
			Debug.Log("Language changed to " + language);
		}

		/// <summary>
		/// The text of entry id in table; empty when the table has no such entry.
		/// </summary>
		public static string GetString(int table, int id)
		{
			Entry entry = FindEntry(table + "," + id);
			if (entry == null)
			{
				return string.Empty;
			}
			return entry.m_Text;
		}

		// Replaces every <stringid:T,N> token with its text. Other text, and tokens without an entry, stay as they are.
		public static string LocalizeString(string text)
		{
			return m_StringIdToken.Replace(text, delegate(Match match)
			{
				Entry entry = FindEntry(match.Groups[1].Value + "," + match.Groups[2].Value);
				if (entry == null)
				{
					return match.Value;
				}
				return entry.m_Text;
			});
		}

		// The audio file name of the first <stringid:T,N> token in stringID; empty when there is none.
		public static string GetAudioFileName(string stringID)
		{
			Match match = m_StringIdToken.Match(stringID);
			if (!match.Success)
			{
				return string.Empty;
			}
			Entry entry = FindEntry(match.Groups[1].Value + "," + match.Groups[2].Value);
			if (entry == null)
			{
				return string.Empty;
			}
			return entry.m_AudioFile;
		}

		private static Entry FindEntry(string key)
		{
			Entry entry;
			if (GetTable().TryGetValue(key, out entry))
			{
				return entry;
			}
			return null;
		}

		private static Dictionary<string, Entry> GetTable()
		{
			Language language = m_CurrentLanguage;
			if (m_Table != null && m_TableLanguage == language)
			{
				return m_Table;
			}

			TextAsset file = Resources.Load("Localization/" + language) as TextAsset;
			if (file == null)
			{
				file = Resources.Load("Localization/" + Language.English) as TextAsset;
			}

			m_Table = new Dictionary<string, Entry>();
			m_TableLanguage = language;
			foreach (string line in file.text.Split('\n'))
			{
				string[] fields = line.TrimEnd('\r').Split('\t');
				if (fields.Length < 4)
				{
					continue;
				}
				Entry entry = new Entry();
				entry.m_Text = fields[2];
				entry.m_AudioFile = fields[3];
				m_Table[fields[0] + "," + fields[1]] = entry;
			}
			return m_Table;
		}
	}
}
