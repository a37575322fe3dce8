/*
 * Routes server messages to handlers. One map holds one-shot response callbacks keyed by request
 * id, and the other holds handler lists keyed by route name. InvokeCallBack finds the callback for
 * a message's "id", passes it the "body" parsed as JSON, then removes it. InvokeOnEvent passes the
 * whole message to every handler registered for its "route". Dispose empties both maps.
 */
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using SimpleJson;

namespace pomeloUnityClient {
public class EventManager: IDisposable {

	Dictionary<int, Action<JsonObject>> callBackMap;
	Dictionary<string, List<Action<JsonObject>>> eventMap;

	public EventManager() {
		callBackMap = new Dictionary<int, Action<JsonObject>>();
		eventMap = new Dictionary<string, List<Action<JsonObject>>>();
	}

	public void AddCallBack(int id, Action<JsonObject> callback) {

		if (callback == null)
		{
			return;
		}

		// Registering the same id again replaces the earlier callback.
		if (callBackMap.ContainsKey(id))
		{
			callBackMap.Remove(id);
		}
		callBackMap.Add(id, callback);
	}

	public void InvokeCallBack(JsonObject msg) {

		if (msg == null)
		{
			return;
		}

		Action<JsonObject> cb = null;
		object id = null, body = null;
		if (msg.TryGetValue("id", out id) &&
			callBackMap.TryGetValue(Convert.ToInt32(id), out cb))
		{
			// A response without a "body" skips the callback but still removes it, so it never
			// fires later.
			if (msg.TryGetValue("body", out body)) {
				// The body is turned back into text and parsed again, and the cast throws unless
				// the body parses to a JSON object.
				cb.Invoke((JsonObject)SimpleJson.SimpleJson.DeserializeObject(body.ToString()));
			}
			callBackMap.Remove(Convert.ToInt32(id));
		}
	}

	public void AddOnEvent(string eventName, Action<JsonObject> callback) {

		List<Action<JsonObject>> bucket = null;
		if (eventMap.TryGetValue(eventName, out bucket))
		{
			// Handlers are appended, so one registered twice runs twice; this class has no way to
			// remove one.
			bucket.Add(callback);
		}
		else
		{
			bucket = new List<Action<JsonObject>>();
			bucket.Add(callback);
			eventMap.Add(eventName, bucket);
		}
	}

	public void InvokeOnEvent(JsonObject msg) {

		List<Action<JsonObject>> bucket = null;
		object eventName = null;
		if (msg.TryGetValue("route", out eventName) &&
			eventMap.TryGetValue(eventName.ToString(), out bucket))
		{
			// The count is read once, so handlers added during dispatch first run on the next
			// message.
			int size = bucket.Count;
			for (int i = 0; i < size; i++)
			{
				Action<JsonObject> act = bucket[i];
				act.Invoke(msg);
			}
		}
	}

#region IDisposable Support
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected void Dispose(bool disposing) {
		callBackMap.Clear();
		eventMap.Clear();
	}
#endregion

}
}
