/*
 * Localization tables. Initialize loads a key-value table for each supported language from a
 * "Languages/<id>" resource. It then picks the saved language, or falls back to the system one:
 * Chinese variants map to zh_CN and all others to en. GetValue looks keys up in the current
 * language's table and returns null for a missing key. SetLanguage switches by display name, saves
 * the id in PlayerPrefs and queues LANGUAGE_CHANGE. The instance must come from BeanFactory, so
 * that Initialize runs before any other call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.Domain;
using Game.Util;

namespace Game.Logic
{
	public class LanguageItem
	{
		public string id { get; }
		
		public string name { get; }
		
		public LanguageItem(string id, string name)
		{
			this.id = id;
			this.name = name;
		}
	}
	
	public class LanguageManager : IInitialize
	{
		private static readonly string PREFS_KEY = "language";
		
		private static readonly IList<LanguageItem> LANGS = new List<LanguageItem>
		{
			new LanguageItem("en", "English"),
			new LanguageItem("zh_CN", "中文")
		};
		
		private LanguageItem language;
		
		private IDictionary<string, IDictionary<string, string>> dicts;
		
		private GameEventManager gameEventManager;
		
		public void Initialize()
		{
			// A saved id that is not in LANGS makes FindById throw, and Initialize then fails.
			language = FindById(PlayerPrefs.GetString(PREFS_KEY, GetSysLanguage()));
			dicts = new Dictionary<string, IDictionary<string, string>>();
			foreach (LanguageItem lang in LANGS)
			{
				dicts.Add(lang.id, Load(lang.id));
			}
			gameEventManager = BeanFactory.GetBean<GameEventManager>();
		}
		
		private string GetSysLanguage()
		{
			if (Application.systemLanguage.ToString().StartsWith("Chinese"))
			{
				return "zh_CN";
			}
			return "en";
		}
		
		private IDictionary<string, string> Load(string id)
		{
			IDictionary<string, string> dict = new Dictionary<string, string>();
			
			TextAsset textAsset = ResourceLoader.Load<TextAsset>("Languages/" + id);
			if (textAsset == null)
			{
				Debug.Log("can not find language resource : " + id);
				return dict;
			}
			
			// Each line holds key=value, and lines starting with # are comments; Trim below also
			// removes a trailing carriage return left by CRLF files.
			string[] lines = textAsset.text.Split('\n');
			foreach (string line in lines)
			{
				if (line.StartsWith("#"))
					continue;
				
				int position = line.IndexOf('=');
				// Lines without '=' or starting with it are skipped; e.g. "title = Hi" gives key
				// "title" and value "Hi".
				if (position <= 0)
					continue;
				
				string key = line.Substring(0, position).Trim();
				string value = line.Substring(position + 1).Trim();
				// A literal backslash followed by n in the file becomes a real line break.
				value = value.Replace("\\n", "\n");
				// A later duplicate key overrides an earlier one.
				dict[key] = value;
			}
			
			return dict;
		}
		
		public void SetLanguage(string name)
		{
			Debug.Log("set language : " + name);
			// An unknown name throws here, before anything is saved or broadcast.
			language = FindByName(name);
			PlayerPrefs.SetString(PREFS_KEY, language.id);
			gameEventManager.Broadcast(GameEvent.LANGUAGE_CHANGE);
		}
		
		public string GetLanguage()
		{
			return language.name;
		}
		
		public string GetValue(string key)
		{
			IDictionary<string, string> dict = dicts[language.id];
			if (!dict.ContainsKey(key))
				return null;
			return dict[key];
		}
		
		private LanguageItem FindByName(string name)
		{
			foreach (LanguageItem item in LANGS)
			{
				// The comparison ignores case, so "english" selects English.
				if (item.name.ToLower().Equals(name.ToLower()))
				{
					return item;
				}
			}
			throw new Exception("not supported language name : " + name);
		}
		
		private LanguageItem FindById(string id)
		{
			foreach (LanguageItem item in LANGS)
			{
				if (item.id.Equals(id))
				{
					return item;
				}
			}
			throw new Exception("not supported language id : " + id);
		}
	}
}
