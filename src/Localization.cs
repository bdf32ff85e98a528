/*
 * Loads a newline-separated text resource picked by a language index, keeps its lines in a static
 * array and hands them out by 1-based id. GetText calls Initialize itself the first time it is
 * used. It then resolves inline markers of the form #singular|plural# through FilterPlural and
 * PickPlural. GetCapitalized builds rich text from the same lines, wrapping uppercase characters
 * in size tags.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Localization {
	public static string[] texts;
	
	/// <summary>
	/// Splitting on '\n' makes line k of the resource id k+1. Filter runs only after the split, so
	/// a literal backslash-n inside an entry becomes a line break within that entry instead of
	/// starting a new one.
	/// </summary>
	public static void Initialize(){
		string fileName = FileName(Options.language);
		TextAsset asset = Resources.Load(fileName) as TextAsset;
		texts = asset.text.Split('\n');
		Filter();
	}

	/// <summary>
	/// Obtiene el fichero desde el Resources
	/// </summary>
	/// <param name="_lang">Lang.</param>
	public static string FileName(int _lang){
		// Any index other than 1, 3 or 7 falls back to "L_EN". For example, index 2 loads "L_EN".
		string fileName = "L_EN";
		switch (_lang) {
			case 0:
				fileName = "L_EN";
			break;
		case 1:
			fileName = "L_ES";
			break;
		case 3:
			fileName = "L_FR";
			break;
		case 7:
			fileName = "L_CT";
			break;
		}
		return fileName;
	}

	static void Filter(){
		for (int t = 0; t < texts.Length; t++) {
			texts [t] = texts [t].Replace ("\\n", "\n");
		}
	}

	/// <summary>
	/// Ids are 1-based and id 0 returns "ERR". The bounds check only guards the upper end: with 100
	/// lines, id 100 reads texts[99] and id 101 gives "NOT FOUND". The add flag picks the plural
	/// form of any marker.
	/// </summary>
	public static string GetText(int _id, bool add=false){
		if(_id==0){ Debug.LogError ("!!!");return "ERR"; }
		if(texts==null){
			Initialize();
		}
		string r = "NOT FOUND";
		if (texts.Length > _id - 1) {
			r = texts [_id - 1];
			r = FilterPlural (r, add);
		}
		return r;
	}

	/// <summary>
	/// A character is treated as uppercase when ToUpper leaves it unchanged, so digits and
	/// punctuation are wrapped too, while newline and space are not. For example, "Ab 1" becomes
	/// "&lt;size=N&gt;A&lt;/size&gt;b &lt;size=N&gt;1&lt;/size&gt;". With _special, the size scales
	/// with screen height: _size 20 at height 1494 gives 40.
	/// </summary>
	public static string GetCapitalized(int _id, int _size, bool _special = false){
		List<char> capiMinus = new List<char> ();
		List<char> excludeMinus = new List<char> ();
		capiMinus.AddRange (new char[]{'A','B','C','D','F','G','H','I','J','K','L','M','N','O','P','Q','R','S','T','U','V','X','Y','Z','Ñ','Ç','¡','!','É'});
		excludeMinus.AddRange (new char[]{'\n',' '});
		string message = GetText(_id);
		string result = string.Empty;
		float size = _size;
		if(_special){
			size = _size * (Screen.height / 747f);
		}
		string incSize = "<size="+Mathf.RoundToInt(size)+">";
		for (int i = 0; i < message.Length; i++) {
			string addChar = string.Empty;
			if(message[i].ToString().ToUpper()==message[i].ToString() && !excludeMinus.Contains( message[i] )){
				addChar = incSize + message[i].ToString() + "</size>";
			}else{
				addChar = message[i].ToString() ;
			}
			result += addChar;
		}
		return result;
	}



	/// <summary>
	/// le pasamos un texto (id) y te quita las partes de los plurales #lion|lions#
	/// </summary>
	/// <returns>The plural.</returns>
	/// <param name="_s">The s.</param>
	/// <param name="_plural">If set to <c>true</c> _plural.</param>
	static string FilterPlural(string _s, bool _plural){

		// Pairs up '#' characters in order and captures each span with both marks included. A
		// final unpaired '#' stays in the text.
		if (!_s.Contains ("#"))
			return _s;

		List<string> mats = new List<string>();
		List<string> repls = new List<string>();

		int init = -1;
		bool checking = false;
		for (int t = 0; t < _s.Length; t++) {
			if(_s[t] == '#'){
				if(!checking){
					init = t;
					checking = true;
				}else{
					string s = _s.Substring(init, t + 1 - init);
					mats.Add(s);
					repls.Add(PickPlural(s, _plural));
					checking = false;
				}
			}
		}
		for (int rr = 0; rr < mats.Count; rr++) {
			// Replace swaps every occurrence of a span, so a marker that appears twice is resolved
			// by its first entry.
			_s = _s.Replace(mats[rr], repls[rr]);
		}
		return _s;
	}

	//pick plural parts
	static string PickPlural(string _morce, bool _plural){
		// The split happens at the last '|'. For "#lion|lions#" (length 12, '|' at 5), plural
		// gives Substring(6, 5) = "lions" and singular gives Substring(1, 4) = "lion". For
		// "#a|b|c#", singular keeps "a|b".
		int lastInit = -1;
		for (int t = 1; t < _morce.Length; t++) {
			if(_morce[t] == '|'){
				lastInit = t;
			}
		}

		string r = string.Empty;
		if (_plural) {
			r = _morce.Substring (lastInit + 1, _morce.Length - (2 + lastInit));
		} else {
			r = _morce.Substring (1, lastInit - 1);
		}
		return r;
	}

}
