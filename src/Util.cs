/*
 * Static helpers shared by the other classes. They cover a lazily opened log file written through
 * Log and its level wrappers, and reflection shortcuts that reach non-public fields and methods by
 * name. They also dump the call stack, read the game executable's file version, and convert
 * between DateTime and Unix-second integers. All log writes pass through one lock, and the file is
 * opened on the first write.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Elrevex
{
    internal static class Util
	{
		/// <summary>
		/// Native function from the loader library that fills the buffer with a base directory. A
		/// return of zero is treated as success below.
		/// </summary>
		[DllImport("kjloader.dll", EntryPoint = "_GetBaseDir@8", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		static extern int GetBaseDir(StringBuilder dir, uint size);

        static void InitLogFile()
		{
			try
			{
				StringBuilder builder = new StringBuilder(1024);
                if (GetBaseDir(builder, 1024) == 0)
                {
                    string baseDir = builder.ToString();
					Trace.WriteLine("[HS:Elrevex] Dir: " + baseDir);

                    string logDir = Path.Combine(baseDir, "Log");
					if (!Directory.Exists(logDir))
					{
						Directory.CreateDirectory(logDir);
					}

                    string logFilePath = Path.Combine(logDir, "Elrevex.log");
					// FileMode.Create truncates any existing file, so each session starts with an
					// empty Elrevex.log in the base directory's Log folder.
					s_logsw = new StreamWriter(new FileStream(logFilePath, FileMode.Create));
                }
			}
			catch (Exception e)
			{
				Trace.WriteLine("[HS:Elrevex] Init Log File Exception: " + e.Message);
			}
			finally
			{
				// Set in finally so the open is tried only once. If it failed, s_logsw stays null
				// and later Log calls write nothing.
				s_inited = true;
			}
        }

        /// <summary>
        /// Opens the file on demand, then writes a line of local time, four spaces, tag, a space
        /// and the message. It flushes at once so the file stays current. The lock serialises the
        /// first open and writes from different threads, and failures go to Trace instead of
        /// reaching the caller.
        /// </summary>
        public static void Log(string tag, string str)
        {
            try
            {
                lock (s_logMutex)
                {
                    // 只有在调用这个函数时才进行打开
                    if (!s_inited)
                    {
                        InitLogFile();
                    }

                    s_logsw?.WriteLine(string.Format("{0}    {1} {2}", DateTime.Now.ToString(), tag, str));
                    s_logsw?.Flush();
                }
            }
            catch (Exception e)
            {
				Trace.WriteLine("[HS:Elrevex] Log Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls and their argument evaluation are dropped at
        /// compile time unless the calling code defines DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogDebug(string str)
        {
            Log("[DEBUG]", str);
        }

        public static void LogInfo(string str)
        {
            Log("[INFO]", str);
        }

        public static void LogErr(string str)
        {
            Log("[ERR]", str);
        }

        /// <summary>
        /// Looks the field up on M rather than on the runtime type, which lets it reach private
        /// fields declared on a base class. Reflection with NonPublic does not return a base
        /// class's private fields. A missing field leaves GetField null, and the call then throws
        /// NullReferenceException.
        /// </summary>
        public static T GetPrivateField<T, M>(this object instance, string fieldname)
        {
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;
			return (T)(typeof(M).GetField(fieldname, bindingFlags).GetValue(instance));
        }

		public static void SetPrivateField<T>(this object instance, string fieldname, T value)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;
			instance.GetType().GetField(fieldname, bindingFlags).SetValue(instance, value);
		}

		public static T GetPrivateField<T>(this object instance, string fieldname)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;
			return (T)(instance.GetType().GetField(fieldname, bindingFlags).GetValue(instance));
		} 

		/// <summary>
		/// Searches the runtime type's static non-public fields. The instance only supplies the
		/// type, and GetValue ignores it for a static field.
		/// </summary>
		public static T GetPrivateStaticField<T>(this object instance, string fieldname)
		{
			BindingFlags bindingFlags = BindingFlags.Static | BindingFlags.NonPublic;
			return (T)(instance.GetType().GetField(fieldname, bindingFlags).GetValue(instance));
		}

		/// <summary>
		/// Finds only public static methods. An overloaded name makes GetMethod throw
		/// AmbiguousMatchException, and Invoke wraps exceptions thrown by the target in
		/// TargetInvocationException.
		/// </summary>
		public static object CallStaticMethod(Type type, string name, params object[] param)
		{
			BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Static;
			return type.GetMethod(name, bindingFlags).Invoke(null, param);
		}

		/// <summary>
		/// Logs each method name before invoking it. The result is cast to T; methods with no
		/// return value go through CallPrivateVoidReturnMethod.
		/// </summary>
		public static T CallPrivateMethod<T>(this object instance, string name, params object[] param)
		{
            LogInfo(string.Format("CallPrivateMethod name: {0}", name));
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;
			return (T)(instance.GetType().GetMethod(name, bindingFlags).Invoke(instance, param));
		}

		public static void CallPrivateVoidReturnMethod(this object instance, string name, params object[] param)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;
			instance.GetType().GetMethod(name, bindingFlags).Invoke(instance, param);
		}

		// 打印调用栈
		public static void PrintCallStack()
		{
			StackTrace st = new StackTrace(true);
			Util.LogInfo("Stack Trace Begin:");
			// File names and line numbers come from debug symbols. Without them, GetFileName
			// returns null and the line is 0.
			foreach (var frame in st.GetFrames())
			{
				MethodBase method = frame.GetMethod();
				Util.LogInfo(string.Format("    {0}::{1} ({2}:{3})", method.ReflectedType.FullName, method.Name, frame.GetFileName(), frame.GetFileLineNumber()));
			}
			Util.LogInfo("Stack Trace End.");
		}  

		public static string GetGameVersion()
		{
			try
			{
				FileVersionInfo version = FileVersionInfo.GetVersionInfo("Hearthstone.exe");
				string versionString = string.Format("{0}.{1}.{2}.{3}", 
                                                version.FileMajorPart, version.FileMinorPart, version.FileBuildPart, version.FilePrivatePart);

			    LogInfo(string.Format("Game Version : {0}", versionString));
                return versionString;
			}
			catch (Exception e)
			{
			    LogInfo("Get Game Version Err : " + e.ToString());
				// Any failure, such as the file not being found, returns this fixed string instead
				// of throwing.
				return "UnknowVersion";
			}
		}

        /// <summary>
        /// The epoch is taken as UTC and shifted to local time, so a local DateTime gives seconds
        /// since the Unix epoch. In UTC+8 the start is 08:00:00 local, so 08:01:30 that day gives
        /// 90. Fractions are truncated, and times beyond about 68 years after the epoch exceed int
        /// range.
        /// </summary>
        public static int ConvertDateTimeInt(DateTime time)
		{
			DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
			return (int)(time - startTime).TotalSeconds;
		}

		/// <summary>
		/// Inverse of ConvertDateTimeInt: the same local epoch plus timestamp seconds, so 90 in
		/// UTC+8 gives 08:01:30 local on the epoch day.
		/// </summary>
		public static DateTime ConverTimestampToDateTime(int timestamp)
		{
			System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
			return startTime.AddSeconds(timestamp);
		}

		private static object s_logMutex = new object();

		private static StreamWriter s_logsw = null;
        private static bool s_inited = false;
	}
}
