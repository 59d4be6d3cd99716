// Stand-in for the analytics plug-in: an event's category and action are written to the log;
// nothing is sent.
using UnityEngine;

public class EventHitBuilder
{
	public string category, action;
	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("Analytics event " + builder.category + " " + builder.action);
	}
}
