/*
 * Loads key=value text tables from the Resources path LocalizationText/<lang> into two static
 * dictionaries and answers text lookups from them. Before the first scene loads, Initialize fills
 * one table for the system language and one for English, then fires the update event. GetText
 * checks the first table, then the English one, and finally returns the key itself.
 * LoadLocalization(lang) refills only the first table and fires the event again, so listeners
 * registered with AddListener can redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Localization
{
	public sealed class LocalizationManager {
		
		public LocalizationManager() {}
        private static UnityEvent OnUpdateLocalizationEvent = new UnityEvent ();

		/// <summary>
		/// Searched first by GetText; LoadLocalization(lang) can fill it with any language.
		/// </summary>
		private static Dictionary<string, string> systemDictionary = new Dictionary<string, string>();
		private static Dictionary<string, string> engDictionary = new Dictionary<string, string>();

		private static string getSysLang
		{
			get
			{
				switch (Application.systemLanguage)
				{
					case SystemLanguage.Russian: return "rus";
					case SystemLanguage.Ukrainian: return "ukr";
					case SystemLanguage.Belarusian: return "bel";
					case SystemLanguage.Lithuanian: return "lit";
					case SystemLanguage.Latvian: return "lat";
					case SystemLanguage.Estonian: return "est";
					default: return "eng";
				}
			}
		}

		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		static void Initialize () {
			Debug.Log("LocalizationManager start");
			LoadLocalization(getSysLang, systemDictionary);
			LoadLocalization("eng", engDictionary);

            OnUpdateLocalizationEvent.Invoke ();
		}

		public static void LoadLocalization(string lang)
		{
			LoadLocalization(lang, systemDictionary);
			OnUpdateLocalizationEvent.Invoke ();
		}

		/// <summary>
		/// Clears the target only after the asset is found, so a missing asset keeps the old
		/// entries.
		/// </summary>
		public static void LoadLocalization(string lang, Dictionary<string, string> dictionary)
		{
			string path = "LocalizationText/" + lang;
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			if (!textAsset)
			{
				Debug.LogWarning("Text asset not found at path " + path);
				return;
			}

			dictionary.Clear();
			string[] lines = textAsset.text.Split('\n');
			foreach (string line in lines)
			{
				// Only the parts before the first '=' and between the first and second are kept,
				// so 'A=b=c' stores b under A.
				string[] keyValue = line.Split('=');
				if (keyValue.Length < 2)
				{
					Debug.LogWarning("There no = in line " + line);
					continue;
				}
				// A repeated key keeps its last value.
				dictionary[keyValue[0].Trim()] = keyValue[1].Trim();
			}
		}

		public static string GetText(string key)
		{
			if (systemDictionary.ContainsKey(key))
				return systemDictionary[key];
			if (engDictionary.ContainsKey(key))
				return engDictionary[key];
			Debug.LogWarning(key + " key not found.");
			return key;
		}

        public static void AddListener(UnityAction call)
        {
            OnUpdateLocalizationEvent.AddListener(call);
        }

        public static void RemoveListener(UnityAction call)
        {
            OnUpdateLocalizationEvent.RemoveListener(call);
        }
	}
}
