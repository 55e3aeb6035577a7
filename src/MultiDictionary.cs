using System;
using System.Collections.Generic;

/// <summary>
/// Maps each key to a list of values. The list is created on the first Add for that key.
/// </summary>
public class MultiDictionary<TKey, TValue> {
	/// <summary> 本体 </summary>
	private readonly Dictionary<TKey, List<TValue>> MultiDic = new Dictionary<TKey, List<TValue>>();

	//	this演算子
	public List<TValue> this[TKey _key]{
		// The getter throws KeyNotFoundException for an unknown key. The setter replaces the whole
		// list.
		get {return MultiDic[_key];}
		set {MultiDic[_key]	=	value;}
	}
	/// <summary> キー群 </summary>
	public Dictionary<TKey, List<TValue>>.KeyCollection Keys {get {return MultiDic.Keys;}}
	/// <summary> 値群 </summary>
	public Dictionary<TKey, List<TValue>>.ValueCollection Values {get {return MultiDic.Values;}}
	//	数
	public int Count { get { return MultiDic.Count; } }

	//	キーで指定して、値の数を取得
	public int GetValuesCount(TKey _key){
		// Throws for an unknown key instead of returning 0.
		return MultiDic[_key].Count;
	}
	private void EntryDictionary(TKey _key){
		if(!(MultiDic.ContainsKey(_key))){
			MultiDic.Add(_key,new List<TValue>());
		}
	}
	/// <summary> ペアを追加 </summary>
	public void Add(TKey _key, TValue _value) {
		EntryDictionary(_key);
		MultiDic[_key].Add(_value);
	}
	/// <summary> ペアを複数追加 </summary>
	public void AddRange(TKey _key, params TValue[] _values) {
		EntryDictionary(_key);
		int _count = _values.Length;
		for(int i = 0 ; i < _count ; ++i){
			// Duplicate values are kept.
			MultiDic[_key].Add(_values[i]);
		}
	}
	/// <summary> ペアを複数追加 </summary>
	public void AddRange(TKey _key, IEnumerable<TValue> _values) {
		EntryDictionary(_key);
		foreach(var _val in _values){
			MultiDic[_key].Add(_val);
		}
	}

	/// <summary> ペアを削除　指定Value先頭のみ削除 </summary>
	public bool Remove(TKey _key, TValue _value) {
		// Removes only the first equal value, and an emptied list stays under its key. Throws for
		// an unknown key.
		return MultiDic[_key].Remove(_value);
	}
	///<summary> ペアを削除 </summary>
	public bool RemoveKey(TKey _key) { return MultiDic.Remove(_key); }

	/// <summary> 全削除 </summary>
	public void Clear() {
		MultiDic.Clear();
	}

	/// <summary> 指定したペアが含まれているか(Valueも指定) </summary>
	public bool Contains(TKey _key, TValue _value) { return MultiDic[_key].Contains(_value); }
	/// <summary> 指定したペアが含まれているか(Valueは指定しない) </summary>
	public bool ContainsKey(TKey _key) { return MultiDic.ContainsKey(_key); }

	//	ここより下は　内部辞書のKeyValuePair<,>　のため、必要になったらまた

	//	GetEnumerator
	/// <summary> foreachで全ペアの針挙動作 </summary>
	public IEnumerator<KeyValuePair<TKey, List<TValue>>> GetEnumerator() {
		// Yields the live lists. Adding or removing keys during a foreach throws
		// InvalidOperationException.
		foreach (KeyValuePair<TKey, List<TValue>> value in MultiDic) {
			yield return value;
		}
	}





}
