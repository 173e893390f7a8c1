using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace CSharpTest.Net.Collections
{
	/// <summary> Represents an IDictionary and IConcurrentDictionary </summary>
	public interface IDictionaryEx<TKey, TValue> : IDictionary<TKey, TValue>, IDisposable
	{
		/// <summary> Gets the current value or adds and returns the provided value if none exists </summary>
		TValue GetOrAdd(TKey key, TValue value);
		/// <summary> Attempts to add the key and value, returning false if it already exists </summary>
		bool TryAdd(TKey key, TValue value);
		/// <summary> Updates an existing value to the new value </summary>
		bool TryUpdate(TKey key, TValue value);
		/// <summary> Updates an existing value to the new value if its current value equals the comparisonValue </summary>
		bool TryUpdate(TKey key, TValue value, TValue comparisonValue);
		/// <summary> Removes the item stored under key </summary>
		bool TryRemove(TKey key, out TValue value);
	}
}
