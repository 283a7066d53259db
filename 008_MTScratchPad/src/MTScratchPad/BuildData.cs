using System.Linq;
using System.Diagnostics;
using System.Reflection;

namespace MTScratchPad
{
    /// <summary>
    /// This BuildData class was added after code freeze for DSO348_XXA_1.1.2_A01.
    /// 
    /// It allows this application to access the versioning info read from the assemblyies ...
    /// This allows the developer to simply change the asssembly value in one place and see this change in many different places.    
    /// </summary>
    /// <remarks>
    /// Demonstrated in SelsaRex, but allocated to its own file so that it could be adopted easily by the main touchtest application.
    /// </remarks>
    class BuildData
    {
        public static string versionString
        {
            get
            {
                string runningPath = Assembly.GetExecutingAssembly().Location;
                FileVersionInfo ztInfo = FileVersionInfo.GetVersionInfo(runningPath);
                return ztInfo.FileVersion;
            }
        }
    }
}
