using UnityEngine;
using System.Runtime.InteropServices;

public static class CheckInstalledApp {
	
	#if UNITY_IPHONE || UNITY_IOS
	[DllImport("__Internal", EntryPoint="CheckURLScheme")]
	static extern bool CheckURLScheme(string url);
    #endif
	
	public static bool Check (string urlScheme){
		#if !UNITY_EDITOR && (UNITY_IPHONE || UNITY_IOS)
		return CheckURLScheme(urlScheme);

		#else

		return false;
        #endif

	}
	
}
