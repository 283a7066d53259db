/*
 * Exposes a fixed revision string for the SDK through a read-only static property.
 */
using System.Runtime.CompilerServices;


namespace Bratetor.Utils
{
    public static class BratetorSDKDetails
    {
        public static string RevisionVersion
        {
            get
            {
                string rev = "04.07.25";
                return rev;
            }
        }
   }
}
