// Stand-in helper for the ad SDK stand-ins (MoPub, IronSource): runs their callbacks on the next frame, as the native SDKs answer later.
using System;
using System.Collections;
using UnityEngine;

internal class AdCallbackRunner : MonoBehaviour
{
	static AdCallbackRunner runner;

	internal static void NextFrame(Action callback)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("AdCallbackRunner");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<AdCallbackRunner>();
		}
		runner.StartCoroutine(Run(callback));
	}

	static IEnumerator Run(Action callback)
	{
		yield return null;
		callback();
	}
}
