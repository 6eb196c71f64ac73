/*
 * Stores values under a pair of keys: the first key selects an inner dictionary, and the second
 * key looks up the value inside it.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	/// <summary>
	/// Reading a missing first key adds an empty inner dictionary and returns it, so this getter
	/// never throws but does grow the map.
	/// </summary>
	public new Dictionary<T2, T3> this[T1 key]
	{
		get 
		{ 
			if (!base.ContainsKey(key)) 
				base.Add(key, new Dictionary<T2, T3>()); 

			Dictionary<T2, T3>		outDict;
			base.TryGetValue(key, out outDict);
			
			return outDict;
		}
	}
	
	/// <summary>
	/// Unlike the indexer, this check adds nothing when the first key is missing.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3>		dict;
		base.TryGetValue(key1, out dict);

		if (dict == null)
			return false;
					
		return dict.ContainsKey(key2);
	}
}
