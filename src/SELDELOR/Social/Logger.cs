/*
 * Passes the four Debug.Log forms through unchanged, but only while the SocialSettings asset has
 * mEnableLog set. The flag is read on each call, so changing it takes effect at once.
 */
using UnityEngine;

namespace SELDELOR.Social{
	public static class Logger {

		public static void Log(object message){
			if (!SocialSettings.Instance.mEnableLog)
				return;
			Debug.Log(message);
		}
		public static void Log(object message, Object context){
			if (!SocialSettings.Instance.mEnableLog)
				return;
			Debug.Log(message, context);
		}
		public static void LogFormat(string format, params object[] args){
			if (!SocialSettings.Instance.mEnableLog)
				return;
			Debug.LogFormat(format, args);
		}
		public static void LogFormat(Object context, string format, params object[] args){
			if (!SocialSettings.Instance.mEnableLog)
				return;
			Debug.LogFormat(context, format, args);
		}
	}
}
