using System;
using System.Collections.Generic;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// Items made ahead by a factory per key; Get hands one out and makes another when none is left.
	/// </summary>
	public class ProceduralPool
	{
		readonly Dictionary<string, Func<object>> factories = new Dictionary<string, Func<object>>();
		readonly Dictionary<string, Queue<object>> items = new Dictionary<string, Queue<object>>();

		public void AddItemType<T>(string key, Func<T> factory, int count)
		{
			factories[key] = () => factory();
			items[key] = new Queue<object>();
			for (int i = 0; i < count; i++)
				items[key].Enqueue(factory());
		}

		public T Get<T>(string key)
		{
			Queue<object> free = items[key];
			return (T)(free.Count > 0 ? free.Dequeue() : factories[key]());
		}
	}
}
