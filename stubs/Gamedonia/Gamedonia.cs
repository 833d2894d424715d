// Stand-in for the Gamedonia cloud SDK (the game's server and its sign-in): plain, keeping the
// entities in a JSON file (or only in memory). Every call answers later through a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Gamedonia : MonoBehaviour
{
	public static Gamedonia INSTANCE;

	public string AuthenticationMode = "device";
	public string StorePath;				// JSON file; null = memory only
	public string DeviceId = "device";
	public float ResponseDelay = 0.1f;		// seconds of game time before a callback runs

	private JObject _store;

	private void Awake()
	{
		INSTANCE = this;
		DontDestroyOnLoad(this);
		GamedoniaUsers.me = null;
	}

	// Runs work after the delay, or fail when offline or (if needed) nobody is signed in.
	internal static void Answer(bool needsSession, Action fail, Action work)
	{
		INSTANCE.StartCoroutine(INSTANCE.Later(needsSession, fail, work));
	}

	private IEnumerator Later(bool needsSession, Action fail, Action work)
	{
		yield return new WaitForSeconds(ResponseDelay);
		if (Application.internetReachability == NetworkReachability.NotReachable || (needsSession && GamedoniaUsers.me == null))
			fail();
		else
			work();
	}

	internal JArray Collection(string name, bool create)
	{
		if (_store == null)
			_store = StorePath != null && File.Exists(StorePath)
				? JsonConvert.DeserializeObject<JObject>(File.ReadAllText(StorePath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
				: new JObject();
		JArray list = _store[name] as JArray;
		if (list == null && create)
			_store[name] = list = new JArray();
		return list ?? new JArray();
	}

	internal void Save()
	{
		if (StorePath == null)
			return;
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StorePath)));
		File.WriteAllText(StorePath, _store.ToString());
	}
}

public class GamedoniaUser
{
	public string _id;
}

public static class GamedoniaUsers
{
	public static GamedoniaUser me;

	public static bool isLoggedIn() { return me != null; }

	// Only the device mode: finds or creates the "users" entity for Gamedonia.INSTANCE.DeviceId.
	public static void Authenticate(string mode, Dictionary<string, object> credentials, Action<bool> callback)
	{
		Gamedonia.Answer(false, () => callback?.Invoke(false), () =>
		{
			if (mode != "device") { callback?.Invoke(false); return; }
			Gamedonia server = Gamedonia.INSTANCE;
			JArray users = server.Collection("users", true);
			JObject user = users.OfType<JObject>().FirstOrDefault(u => GamedoniaData.Text(u["deviceId"]) == server.DeviceId);
			if (user == null)
			{
				user = new JObject { ["_id"] = Guid.NewGuid().ToString("N"), ["deviceId"] = server.DeviceId };
				users.Add(user);
				server.Save();
			}
			me = new GamedoniaUser { _id = (string)user["_id"] };
			callback?.Invoke(true);
		});
	}
}

public static class GamedoniaData
{
	public static void Search(string collection, string query, Action<bool, IList> callback)
	{
		Search(collection, query, 0, null, 0, callback);
	}

	// query: {'Field': value | {'$gt': n}}; sort: {'Field': 1 | -1}; limit <= 0 = no limit.
	// Answers null (with success) when the page is empty.
	public static void Search(string collection, string query, int limit, string sort, int skip, Action<bool, IList> callback)
	{
		JObject q = JObject.Parse(string.IsNullOrEmpty(query) ? "{}" : query);
		List<JProperty> keys = string.IsNullOrEmpty(sort) ? new List<JProperty>() : JObject.Parse(sort).Properties().ToList();
		Gamedonia.Answer(true, () => callback?.Invoke(false, null), () =>
		{
			IEnumerable<JObject> found = Gamedonia.INSTANCE.Collection(collection, false).OfType<JObject>().Where(e => Matches(e, q));
			if (keys.Count > 0)
				found = found.OrderBy(e => e, Comparer<JObject>.Create((a, b) =>
				{
					foreach (JProperty k in keys)
					{
						int c = Order(a[k.Name], b[k.Name]) * ((double)k.Value < 0 ? -1 : 1);
						if (c != 0) return c;
					}
					return 0;
				}));
			found = found.Skip(Math.Max(skip, 0));
			if (limit > 0)
				found = found.Take(limit);
			List<object> list = found.Select(e => (object)Plain(e)).ToList();
			callback?.Invoke(true, list.Count == 0 ? null : list);
		});
	}

	public static void Create(string collection, Dictionary<string, object> entity, Action<bool, IDictionary> callback)
	{
		JObject given = JObject.FromObject(entity);
		Gamedonia.Answer(true, () => callback?.Invoke(false, null), () =>
		{
			given["_id"] = Guid.NewGuid().ToString("N");
			Gamedonia.INSTANCE.Collection(collection, true).Add(given);
			Gamedonia.INSTANCE.Save();
			callback?.Invoke(true, (IDictionary)Plain(given));
		});
	}

	// Finds the stored entity by entity["_id"]; overwrite replaces all its fields, else merges.
	public static void Update(string collection, Dictionary<string, object> entity, Action<bool, IDictionary> callback, bool overwrite)
	{
		JObject given = JObject.FromObject(entity);
		string id = Text(given["_id"]);
		Gamedonia.Answer(true, () => callback?.Invoke(false, null), () =>
		{
			JObject stored = Gamedonia.INSTANCE.Collection(collection, false).OfType<JObject>().FirstOrDefault(e => id != null && Text(e["_id"]) == id);
			if (stored == null) { callback?.Invoke(false, null); return; }
			if (overwrite)
				stored.RemoveAll();
			foreach (JProperty p in given.Properties())
				stored[p.Name] = p.Value.DeepClone();
			stored["_id"] = id;
			Gamedonia.INSTANCE.Save();
			callback?.Invoke(true, (IDictionary)Plain(stored));
		});
	}

	private static bool Matches(JObject entity, JObject query)
	{
		foreach (JProperty p in query.Properties())
		{
			JToken have = entity[p.Name];
			if (!(p.Value is JObject ops))
			{
				if (have == null || !Same(have, p.Value)) return false;
				continue;
			}
			// Only the greater-than operator: the game asks for nothing else.
			foreach (JProperty op in ops.Properties())
				if (op.Name != "$gt" || !IsNumber(have) || !IsNumber(op.Value) || (double)have <= (double)op.Value) return false;
		}
		return true;
	}

	private static bool IsNumber(JToken t) { return t != null && (t.Type == JTokenType.Integer || t.Type == JTokenType.Float); }

	private static bool Same(JToken a, JToken b)
	{
		return IsNumber(a) && IsNumber(b) ? (double)a == (double)b : Text(a) == Text(b);
	}

	// Missing values sort first; numbers numerically, anything else as ordinal text.
	private static int Order(JToken a, JToken b)
	{
		if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
		return IsNumber(a) && IsNumber(b) ? ((double)a).CompareTo((double)b) : string.CompareOrdinal(Text(a), Text(b));
	}

	internal static string Text(JToken t)
	{
		return t == null ? null : t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
	}

	// JSON to plain .NET values: Dictionary<string, object>, long, double, string, bool.
	private static object Plain(JToken t)
	{
		switch (t.Type)
		{
			case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
			case JTokenType.Integer: return (long)t;
			case JTokenType.Float: return (double)t;
			default: return ((JValue)t).Value;
		}
	}
}
