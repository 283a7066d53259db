using System.Runtime.CompilerServices;
namespace Bratetor
{
    namespace SolriTro
    {
        public static class BuildData_SolriTro
        {
            public static string Version { get { return "04.10.78"; } }
        }
    }
}
