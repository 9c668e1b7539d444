// Stand-in of the GameAnalytics SDK, which would send events to the analytics server; this keeps them in its queue and sends nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameAnalyticsSDK
{
	// One queued event: its fields by server name, its category and the stack flag it was added with.
	public class GA_Item
	{
		public Hashtable Parameters;
		public GA_Submit.CategoryType Type;
		public bool Stack;
	}
}

public static class GA
{
	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}

public static class GA_Submit
{
	public enum CategoryType { GA_User, GA_Event }
}

public static class GA_Queue
{
	// Everything queued so far, oldest first; the real SDK would send and empty it.
	public static readonly Queue<GameAnalyticsSDK.GA_Item> Items = new Queue<GameAnalyticsSDK.GA_Item>();

	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack)
	{
		Items.Enqueue(new GameAnalyticsSDK.GA_Item { Parameters = parameters, Type = type, Stack = stack });
	}
}

public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk,
		InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword,
		EventID, X, Y, Z
	}

	// Server names in snake case, e.g. OsVersion is "os_version" and EventID "event_id".
	public static readonly Dictionary<FieldType, string> Fields = ((FieldType[])Enum.GetValues(typeof(FieldType)))
		.ToDictionary(f => f, f => Regex.Replace(f.ToString(), "(?<=[a-z])(?=[A-Z])", "_").ToLowerInvariant());
}
