namespace Bratetor.SolriTro {
   using System;
   using System.Drawing;
   using System.Windows.Forms;
   using System.Security.Principal;
   using System.Text.RegularExpressions;

   /// <summary>
   /// A rectangle in touch coordinates given by two corner points; subclasses add their own fields
   /// and text format.
   /// </summary>
   public abstract class VirtualHardwareDefinition {
      public Point TopLeft;
      public Point BottomRight;

      /// <summary>
      /// The plain difference of the X values, so a button from X 10 to 20 has width 10 even though
      /// Contains accepts 11 columns.
      /// </summary>
      public int Width() {
         return (BottomRight.X - TopLeft.X);
      }

      /// <summary>
      /// Both edges are inclusive, for example with corners (10,10) and (20,20) the point (20,20)
      /// is inside.
      /// </summary>
      public bool Contains(int x, int y) {
         if (
            x >= TopLeft.X &&
            x <= BottomRight.X &&
            y >= TopLeft.Y &&
            y <= BottomRight.Y
         ) {
            return true;
         }
         return false;
      }
   }

   /// <summary>
   /// A virtual key area: touching the rectangle sends KeyCode with KeyModifier. The four reserved
   /// bytes are only stored and printed.
   /// </summary>
   public class VirtualButtonDefinition : VirtualHardwareDefinition {
      public byte Id;
      public byte KeyModifier;
      public byte KeyCode;
      public byte Reserved0;
      public byte Reserved1;
      public byte Reserved2;
      public byte Reserved3;
      /// <summary>
      /// Fixed-width row: Id as 3 digits, coordinates as 5 digits, each byte as two hex digits, in
      /// the same order as getColumnHeader.
      /// </summary>
      public override String ToString() {
         return  Id.ToString("D3") + " "
               + TopLeft.X.ToString("D5") + " " + TopLeft.Y.ToString("D5") + " "
               + BottomRight.X.ToString("D5") + " " + BottomRight.Y.ToString("D5")
               + " 0x" + KeyModifier.ToString("X2")
               + " 0x" + KeyCode.ToString("X2")
               + " 0x" + Reserved0.ToString("X2")
               + " 0x" + Reserved1.ToString("X2")
               + " 0x" + Reserved2.ToString("X2")
               + " 0x" + Reserved3.ToString("X2")
               ;
      }
      public static string getColumnHeader() {
         return "Id" + " " + "TopLeft.X"
               + " " + "TopLeft.Y" + " " + "BottomRight.X" + " " + "BottomRight.Y"
               + " " + "KeyModifier" + " " + "KeyCode"
               + " " + "Reserved0" + " " + "Reserved1" + " " + "Reserved2" + " " + "Reserved3"
               ;
      }
      /// <summary>
      /// Converts a key name into HID keyboard codes. Each match assigns KeyCode or KeyModifier,
      /// replacing the earlier value rather than adding to it, so one key and one modifier need two
      /// calls. Null or empty input returns without changing anything.
      /// </summary>
      public void SetKeyCodeAndModifiers(String s) {
         if (s == null) return;
         if (s.Length == 0) return;
         if (s.Length == 1) {
            if (Regex.IsMatch(s, "[a-zA-Z]")) {
               char character = s.ToLower()[0];
               // Letters map in a row from 0x04, for example "c" gives 0x04 + 2 = 0x06.
               KeyCode = (byte)(0x04 + ((byte)character - (byte)'a'));
               if (Regex.IsMatch(s, "[A-Z]")) {
                  KeyModifier = 0xE1; //Left-SHIFT
               }
            }
            else if (Regex.IsMatch(s, "[1-9]")) {
               char character = s[0];
               // Digits 1 to 9 map in a row from 0x1E, for example "3" gives 0x20; "0" comes after
               // 9 and is handled in the switch.
               KeyCode = (byte)(0x1E + ((byte)character - (byte)'1'));
            }
            else {
               switch (s) {
                  case "0": KeyCode = (byte)(0x27); break;
                  case "-": KeyCode = (byte)(0x2D); break;
                  // Shifted symbols reuse the code of their unshifted key and set modifier 0x02,
                  // the same value the SHIFT name sets below.
                  case "_": KeyCode = (byte)(0x2D); KeyModifier = (byte)0x02; break;
                  case "=": KeyCode = (byte)(0x2E); break;
                  case "+": KeyCode = (byte)(0x2E); KeyModifier = (byte)0x02; break;
                  case "[": KeyCode = (byte)(0x2F); break;
                  case "{": KeyCode = (byte)(0x2F); KeyModifier = (byte)0x02; break;
                  case "]": KeyCode = (byte)(0x30); break;
                  case "}": KeyCode = (byte)(0x30); KeyModifier = (byte)0x02; break;
                  case ";": KeyCode = (byte)(0x33); break;
                  case ":": KeyCode = (byte)(0x33); KeyModifier = (byte)0x02; break;
                  case "'": KeyCode = (byte)(0x34); break;
                  case "@": KeyCode = (byte)(0x34); KeyModifier = (byte)0x02; break;

                  //UK specific keys
                  case "#": KeyCode = (byte)(0x32); break;
                  case "~": KeyCode = (byte)(0x32); KeyModifier = (byte)0x02; break;
                  //UK specific keys - END

                  case ",": KeyCode = (byte)(0x36); break;
                  case "<": KeyCode = (byte)(0x36); KeyModifier = (byte)0x02; break;
                  case ".": KeyCode = (byte)(0x37); break;
                  case ">": KeyCode = (byte)(0x37); KeyModifier = (byte)0x02; break;
                  case "/": KeyCode = (byte)(0x38); break;
                  case "?": KeyCode = (byte)(0x38); KeyModifier = (byte)0x02; break;

                  //UK specific keys
                  case "\\": KeyCode = (byte)(0x64); break;
                  case "|": KeyCode = (byte)(0x64); KeyModifier = (byte)0x02; break;
                  //UK specific keys - END

                  default: break;
               }
            }
         }
         else {
            // Handles F1 to F9 and also F10 to F12, since the match need not cover the whole text;
            // "F10" gives 0x3A + 9 = 0x43.
            if (Regex.IsMatch(s, "F[1-9]")) {
               int number = Int32.Parse(s.Replace("F", ""));
               KeyCode = (byte)(0x3A + number - 1);
            }
            else {
               switch (s.ToUpper()) {
                  case "ADD": case "PLUS": KeyCode = (byte)(0x57); break;
                  // Modifier names set only KeyModifier, using separate bits: left Ctrl 0x01,
                  // Shift 0x02, Alt 0x04, Win 0x08, with the right-hand keys at 0x10 to 0x80.
                  case "ALT": case "LALT": KeyModifier = (byte)0x04; break;
                  case "BKSP": case "BACKSPACE": KeyCode = (byte)(0x2A); break;
                  case "CAPS": KeyCode = (byte)(0x39); break;
                  case "CTRL": case "LCTRL": KeyModifier = (byte)0x01; break;
                  case "DEL": case "DELETE": KeyCode = (byte)(0x4C); break;
                  case "DIV": case "SLASH": KeyCode = (byte)(0x54); break;
                  case "DOWN": KeyCode = (byte)(0x51); break;
                  case "END": KeyCode = (byte)(0x4D); break;
                  case "ENT": case "ENTER": KeyCode = (byte)(0x28); break;
                  case "ESC": case "ESCAPE": KeyCode = (byte)(0x29); break;
                  case "HOME": KeyCode = (byte)(0x4A); break;
                  case "INST": case "INSERT": KeyCode = (byte)(0x49); break;
                  case "LEFT": KeyCode = (byte)(0x50); break;
                  case "LSHFT": case "LSHIFT": case "SHFT": case "SHIFT": KeyModifier = (byte)0x02; break;
                  case "LWIN": case "WIN": KeyModifier = (byte)0x08; break;
                  case "MIN": case "SUB": KeyCode = (byte)(0x56); break;
                  case "MULT": KeyCode = (byte)(0x55); break;
                  case "PGDN": KeyCode = (byte)(0x4E); break;
                  case "PGUP": KeyCode = (byte)(0x4B); break;
                  case "PRNT": case "PRINT": KeyCode = (byte)(0x46); break;
                  case "RALT": KeyModifier = (byte)0x40; break;
                  case "RCTRL": KeyModifier = (byte)0x10; break;
                  case "RIGHT": KeyCode = (byte)(0x4F); break;
                  case "RSHFT": case "RSHIFT": KeyModifier = (byte)0x20; break;
                  case "RWIN": KeyModifier = (byte)0x80; break;
                  case "SPACE": case "SPACEBAR": KeyCode = (byte)(0x2C); break;
                  case "TAB": KeyCode = (byte)(0x2B); break;
                  case "UP": KeyCode = (byte)(0x52); break;
                  default: break;
               }
            }
         }
         // The check reads the fields as they stand after any earlier calls, so it throws only
         // when neither a key code nor a modifier has ever been set.
         if (KeyCode == 0 && KeyModifier == 0) {
            throw new Exception("HidKeyboardCodes-Don't know how to convert '" + s +"'");
         }
      }
   }

   /// <summary>
   /// A touchpad area; its text row prints LeftButtonWidth before LeftButtonHeight, matching the
   /// column header.
   /// </summary>
   public class TouchpadDefinition : VirtualHardwareDefinition {
      public byte LeftButtonHeight;
      public byte LeftButtonWidth;
      public override String ToString() {
         return TopLeft.X.ToString("D5") + " " + TopLeft.Y.ToString("D5")
         + " " + BottomRight.X.ToString("D5") + " " + BottomRight.Y.ToString("D5")
         + " " + LeftButtonWidth.ToString("D3") + " " + LeftButtonHeight.ToString("D3")
         ;
      }

      public static string getColumnHeader() {
         return "TopLeft.X" + " " + "TopLeft.Y"
               + " " + "BottomRight.X" + " " + "BottomRight.Y" + " "
               + "LeftButtonWidth" + " " + "LeftButtonHeight"
               ;
      }
   }

   /// <summary>
   /// A plain display rectangle printed as four 5-digit coordinates.
   /// </summary>
   public class DisplayAreaDefinition : VirtualHardwareDefinition {
      public override String ToString() {
         return TopLeft.X.ToString("D5") + " " + TopLeft.Y.ToString("D5")
         + " " + BottomRight.X.ToString("D5") + " " + BottomRight.Y.ToString("D5")
         ;
      }

      public static string getColumnHeader() {
         return "TopLeft.X" + " " + "TopLeft.Y"
               + " " + "BottomRight.X" + " " + "BottomRight.Y"
               ;
      }
   }

}
