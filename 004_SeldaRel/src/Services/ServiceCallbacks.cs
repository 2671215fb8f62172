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

		/// <summary>
		/// Runs every callback for the key in registration order, then removes the key. A later
		/// call for the same key does nothing. An exception in a callback leaves the key
		/// registered.
		/// </summary>
		public void invokeCallbacks(string key, T o)
		{
			if (callbacks.ContainsKey(key))
			{
				foreach (var callback in callbacks[key])
				{
					callback(o);
				}
				callbacks.Remove(key);
			}
		}
	}
}
