/*
 * Builds random nicknames for each language from a tab-separated table, and keeps a Bloom filter
 * of blocked words for checking names. Init turns each pair of adjacent columns into one
 * CSNickname, first names then last names, and appends them to m_Nickname in column order.
 * RoundName picks the entry whose index matches the current scene language and joins a random
 * first name with a random last name. FilterName needs LoadFilterData to have run first, and needs
 * it again after any RemoveFilterData, because that sets m_Filter to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class CSReadNickname : MonoBehaviour {
	public static CSReadNickname s_instance;
	
	public BloomFilter.Filter<string> m_Filter;

	private List<CSNickname> m_Nickname = new List<CSNickname>();
	
	private System.Action m_Callback;
	private System.Action m_FilterCallback;

	private void Awake() {
		s_instance = this;
	}

	public void Init(System.Action Callback) {
		m_Callback = Callback;

		string listString = CSDatabase.instance.LoadTextData("Nickname", "Local", true);
		ArrayList dataList = (ArrayList)CSDatabase.instance.ParseTextData(listString, FileSeparateType.TAB);

		var tempString = dataList[0] as string[];
		// The header row's width sets the language count. For example, 6 columns give 3 languages,
		// and an odd last column is ignored.
		for (int i = 0; i < tempString.Length / 2; i++) {
			CSNickname nickname = new CSNickname();
			// Row 0 is the header, so name rows start at 1.
			for (int j = 1; j < dataList.Count; j++) {
				var tempString2 = dataList[j] as string[];
				
				string firstName = tempString2[i * 2];
				if (!string.IsNullOrEmpty(firstName)) {
					nickname.m_FirstName.Add(firstName);
				}
				string lastName = tempString2[i * 2 + 1];
				if (!string.IsNullOrEmpty(lastName)) {
					nickname.m_LastName.Add(lastName);
				}
			}
			// An empty first name lets some results be only a last name.
			nickname.m_FirstName.Add(string.Empty);
			m_Nickname.Add(nickname);
		}

		if (m_Callback != null)
			m_Callback();
	}

	public string GetRandomName() {
		string temp = string.Empty;
		if (m_Nickname.Count == 0) {
			// Init calls its callback before returning, so temp is already set when it is
			// returned.
			Init(delegate() {
				temp = RoundName();
			});
		}
		else {
			temp = RoundName();
		}

		return temp;
	}

	private string ToRandomName() {
		string temp = RoundName();

		int count = 0;
		while (string.IsNullOrEmpty(temp)) {
			temp = RoundName();
			count++;
			// Gives up after 11 retries, so RoundName runs at most 12 times.
			if (count > 10) {
				break;
			}
		}

		return temp;
	}

	private string RoundName() {
		int languageIndex = (int)CSSceneManager.s_instance.m_Language;

		// A language with no column pair gets an empty name.
		if (m_Nickname.Count <= languageIndex) {
			return string.Empty;
		}

		CSNickname nickname = m_Nickname[languageIndex];

		int firstNameIndex = UnityEngine.Random.Range(0, nickname.m_FirstName.Count);
		int lastNameIndex = UnityEngine.Random.Range(0, nickname.m_LastName.Count);

		string name = m_Nickname[languageIndex].m_FirstName[firstNameIndex] + m_Nickname[languageIndex].m_LastName[lastNameIndex];

		return name;
	}
	
	public void LoadFilterData(System.Action Callback) {
		m_FilterCallback = Callback;
		int FILTER_DOMAIN_SIZE = 2000000;
		m_Filter = new BloomFilter.Filter<string>(FILTER_DOMAIN_SIZE);
		
		string listString = CSDatabase.instance.LoadTextData("filter", "UrlFile", true);
		CSDatabase.instance.ParseTextData(listString, delegate (string[] fields) {
			if (fields.Length >= 2) {
				// The second field holds words separated by the ideographic comma, and each word
				// becomes one filter entry.
				foreach (string item in fields[1].Split(new string[] {"、"}, StringSplitOptions.None)) {
					m_Filter.Add(item);
				}
			}
		});
		if (m_FilterCallback != null) {
			m_FilterCallback();
			m_FilterCallback = null;
		}
	}

	public string FilterGdName(string orgString) {
		string output = string.Empty;
		// Keeps only runs of letters and digits, so "a_b c!" becomes "abc".
		var tmp = "[^\\W_]+";
		foreach (Match m in Regex.Matches(orgString, tmp, RegexOptions.IgnoreCase)) {
			output += m.Value;
		}
		return output;
	}
	//Check Filter
	public int FilterName(string Text) {
		// Returns 2 for a hit and 0 otherwise. A Bloom filter can report false positives, so an
		// allowed name may still return 2.
		if (m_Filter.Contains(Text))
		{
			return 2;
		}
		return 0;
	}
	public void RemoveFilterData() {
		m_Filter = null;
	}
}
