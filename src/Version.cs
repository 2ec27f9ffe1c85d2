/*
 * Answers the version request with the executing assembly's file version string, read from its
 * AssemblyFileVersion attribute. If the attribute is absent, the cast yields null and reading
 * Version throws. The exception is then logged and rsp.Result is left as it was.
 */
using System;
using System.Reflection;

namespace Elrevex
{
    class Version
    {
        private static Version s_instance = new Version();

        public static Version Get()
        {
            return s_instance;
        }

        // 外部接口
        public void OnGetVersion(RequestMsg req, ResponMsg rsp)
        {
			try
            {
				var fileVersion = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(),
					                                                                         typeof(AssemblyFileVersionAttribute),
				                                                                             false);
                
				string version = fileVersion.Version;

				GetVersionRsp versionRsp = new GetVersionRsp
				{ 
                    Version = version
				};

				rsp.GetVersion = versionRsp;
				rsp.Result = true;
            }
			catch (Exception e)
			{
				Util.LogInfo(string.Format("OnGetVersion Exception: {0}", e.ToString()));
			}
        }
    }
}
