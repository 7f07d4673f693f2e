// Stand-in for the Android Native plug-in's Google Play sign-in. Sign-in stands in for the licence
// check, so Connect always refuses with LICENSE_CHECK_FAILED.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GP_ConnectionResultCode { SUCCESS = 0, LICENSE_CHECK_FAILED = 11 }

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;

	public GooglePlayConnectionResult(GP_ConnectionResultCode code)
	{
		this.code = code;
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static readonly List<string> Calls = new List<string>();
	public static GPConnectionState State { get; private set; }

	static GooglePlayConnection()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		Engine.OnReset += () => {
			ActionPlayerConnected = null;
			ActionPlayerDisconnected = null;
			ActionConnectionResultReceived = null;
			Calls.Clear();
			State = GPConnectionState.STATE_DISCONNECTED;
		};
	}

	public void Connect()
	{
		Calls.Add("Connect");
		// State stays disconnected and ActionPlayerConnected is never raised. The refusal reaches
		// listeners synchronously, inside Connect.
		State = GPConnectionState.STATE_DISCONNECTED;
		if (ActionConnectionResultReceived != null)
			ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.LICENSE_CHECK_FAILED));
	}
}
