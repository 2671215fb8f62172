using System;
using System.Collections.Generic;

namespace SeldaRel.Services
{
	/// <summary>
	/// Groups callbacks by request key. Callers of the same key share one response.
	/// </summary>
	public class ServiceCallbacks<T>
	{
		// Store callbacks to support multiple requests to the same service
		private Dictionary<string, IList<Action<T>>> callbacks = new Dictionary<string, IList<Action<T>>>();

		public void AddCallback(string key, Action<T> callback)
		{
			// Loads add and answer from the UI thread and from response threads at once.
			lock (callbacks)
			{
				if (callbacks.ContainsKey(key))
				{
					callbacks[key].Add(callback);
				}
				else
				{
					List<Action<T>> callbackList = new List<Action<T>>();
					callbackList.Add(callback);
					callbacks.Add(key, callbackList);
				}
			}
		}

		/// <summary>
		/// Takes the key's callbacks out, then runs them in registration order outside the lock. A
		/// later call for the same key does nothing.
		/// </summary>
		public void invokeCallbacks(string key, T o)
		{
			IList<Action<T>> keyCallbacks;
			lock (callbacks)
			{
				if (!callbacks.TryGetValue(key, out keyCallbacks))
				{
					return;
				}
				callbacks.Remove(key);
			}

			foreach (var callback in keyCallbacks)
			{
				callback(o);
			}
		}
	}
}
