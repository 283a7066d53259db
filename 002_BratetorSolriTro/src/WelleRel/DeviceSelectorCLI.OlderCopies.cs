namespace Bratetor.SolriTro {
   using System;
   using System.Drawing;
   using System.Windows.Forms;
   using System.Security.Principal;
   using System.Text.RegularExpressions;


   /// <summary>
   /// The library version that the application's Version text and its expiry message include.
   /// </summary>
   public static class BuildData {
      public static string Version = "04.11.82";
   }

   public static class CommonFunctions {
      /// <summary>
      /// Pads on the right with spaces until minLength is reached; longer strings are returned
      /// unchanged, for example "ab" with 4 gives "ab  ".
      /// </summary>
      public static String GetStringWithMinLength(String s, int minLength) {
         String result = s;
         while (result.Length < minLength) {
            result = result + " ";
         }
         return result;
      }

      /// <summary>
      /// Checks whether the current Windows identity is in the built-in Administrators role.
      /// </summary>
      public static bool UserHasAdminRights() {
         WindowsIdentity wId = WindowsIdentity.GetCurrent();
         WindowsPrincipal wp = new WindowsPrincipal(wId);
         return wp.IsInRole(WindowsBuiltInRole.Administrator);
      }

      /// <summary>
      /// Prints the text black on white with a blank line above and below, then sets the colours to
      /// gray on black, not to whatever was in use before.
      /// </summary>
      public static void Banner(String s) {
         Console.BackgroundColor = ConsoleColor.White;
         Console.ForegroundColor = ConsoleColor.Black;
         Console.WriteLine("\n" + s + "\n");
         Console.BackgroundColor = ConsoleColor.Black;
         Console.ForegroundColor = ConsoleColor.Gray;
      }

      /// <summary>
      /// Collapses runs of spaces only, not tabs, and leaves one trailing space, for example "  a
      /// b " gives "a b ".
      /// </summary>
      public static String MinimiseWhiteSpace(String s) {
         String result = "";
         char[] splitChars = { ' ' };
         String[] tokens = s.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
         foreach (String token in tokens) {
            result += token + " ";
         }
         return result;
      }

      /// <summary>
      /// Compares process names exactly and with case, and a process name has no ".exe" ending.
      /// </summary>
      public static bool processIsActive(String name) {
         Boolean active = false;
         System.Diagnostics.Process[] pList = System.Diagnostics.Process.GetProcesses();
         foreach (System.Diagnostics.Process p in pList) {
            if (p.ProcessName == name) {
               active = true;
               break;
            }
         }
         return active;
      }

      /// <summary>
      /// Writes a message and returns when no process has the name; any exception is caught and
      /// printed, and a failure stops the remaining kills because the whole loop is inside the try.
      /// </summary>
      public static void killAllProcesses(String name) {
         try {
            System.Diagnostics.Process[] array = System.Diagnostics.Process.GetProcessesByName(name);
            if (array == null || array.Length == 0) {
               Console.WriteLine("Cannot find process '" + name + "'");
               return;
            }
            foreach (System.Diagnostics.Process p in array) {
               p.Kill();
            }
         }
         catch (Exception ex) {
            Console.WriteLine("Failed to kill " + name);
            Console.WriteLine(ex);
         }
      }
   }
}
