/*
 * Holds a fixed list that pairs key names with byte codes and marks which of them may be chosen,
 * and looks entries up in either direction. The list is built once per instance as a field
 * initializer. GetStringFromByte searches it by byte and GetByteFromString by name, and both take
 * the first match in list order. Only the letters A to Z and the digits 0 to 9 are marked
 * available, so only those names turn into a non-zero byte. Every other name, known or not, yields
 * 0, which also serves as the "no character selected" value.
 */
using System;
using System.Collections.Generic;

namespace WelleRel.Models
{
    /// <summary>
    /// This model provides a translation between a byte and a string representation of the character
    /// to be used for Serial ZXY.
    /// </summary>
    public class HID_Keyboard_Table
    {
        /// <summary>
        /// One table row holding the display name, its byte code and whether GetByteFromString may
        /// return that byte. The default value of this struct, with a null name, byte 0 and false,
        /// is what a failed lookup yields.
        /// </summary>
        public struct HIDCharacter
        {
            public string strCharacter;
            public byte byteCharacter;
            /// <summary>
            /// When false, GetByteFromString returns 0 for this name even though the row exists.
            /// GetStringFromByte ignores this flag.
            /// </summary>
            public bool isAvailable;

            // Constructor
            public HIDCharacter(string _str, byte _byte, bool _available) {
                strCharacter = _str;
                byteCharacter = _byte;
                isAvailable = _available;
            }
        }

        /// <summary>
        /// Byte codes run without gaps from 4 to 115 and each appears once, so a byte lookup has
        /// one answer. Names are not unique: "DELETE" sits at both 42 and 76, "ENTER" at 40 and 88,
        /// and "/" at 56 and 84. A name lookup finds the earlier row.
        /// </summary>
        public readonly List<HIDCharacter> HIDCharacterTable = new List<HIDCharacter>
        {
            new HIDCharacter("A",   4,  true),
            new HIDCharacter("B",   5,  true),
            new HIDCharacter("C",   6,  true),
            new HIDCharacter("D",   7,  true),
            new HIDCharacter("E",   8,  true),
            new HIDCharacter("F",   9,  true),
            new HIDCharacter("G",   10, true),
            new HIDCharacter("H",   11, true),
            new HIDCharacter("I",   12, true),
            new HIDCharacter("J",   13, true),
            new HIDCharacter("K",   14, true),
            new HIDCharacter("L",   15, true),
            new HIDCharacter("M",   16, true),
            new HIDCharacter("N",   17, true),
            new HIDCharacter("O",   18, true),
            new HIDCharacter("P",   19, true),
            new HIDCharacter("Q",   20, true),
            new HIDCharacter("R",   21, true),
            new HIDCharacter("S",   22, true),
            new HIDCharacter("T",   23, true),
            new HIDCharacter("U",   24, true),
            new HIDCharacter("V",   25, true),
            new HIDCharacter("W",   26, true),
            new HIDCharacter("X",   27, true),
            new HIDCharacter("Y",   28, true),
            new HIDCharacter("Z",   29, true),
            new HIDCharacter("1",   30, true),
            new HIDCharacter("2",   31, true),
            new HIDCharacter("3",   32, true),
            new HIDCharacter("4",   33, true),
            new HIDCharacter("5",   34, true),
            new HIDCharacter("6",   35, true),
            new HIDCharacter("7",   36, true),
            new HIDCharacter("8",   37, true),
            new HIDCharacter("9",   38, true),
            new HIDCharacter("0",   39, true),
            new HIDCharacter("ENTER",   40, false),
            new HIDCharacter("ESCAPE",  41, false),
            new HIDCharacter("DELETE",  42, false),
            new HIDCharacter("TAB",     43, false),
            new HIDCharacter("SPACE",   44, false),
            new HIDCharacter("-",       45, false),
            new HIDCharacter("=",       46, false),
            new HIDCharacter("[",       47, false),
            new HIDCharacter("]",       48, false),
            new HIDCharacter("\\",      49, false),
            new HIDCharacter("#",       50, false),
            new HIDCharacter(";",       51, false),
            new HIDCharacter("'",       52, false),
            new HIDCharacter("`",       53, false),
            new HIDCharacter(",",       54, false),
            new HIDCharacter(".",       55, false),
            new HIDCharacter("/",       56, false),
            new HIDCharacter("CAPSLOCK", 57, false),
            new HIDCharacter("F1",      58, false),
            new HIDCharacter("F2",      59, false),
            new HIDCharacter("F3",      60, false),
            new HIDCharacter("F4",      61, false),
            new HIDCharacter("F5",      62, false),
            new HIDCharacter("F6",      63, false),
            new HIDCharacter("F7",      64, false),
            new HIDCharacter("F8",      65, false),
            new HIDCharacter("F9",      66, false),
            new HIDCharacter("F10",     67, false),
            new HIDCharacter("F11",     68, false),
            new HIDCharacter("F12",     69, false),
            new HIDCharacter("PRTSCN",  70, false),
            new HIDCharacter("SCRLK",   71, false),
            new HIDCharacter("PAUSE",   72, false),
            new HIDCharacter("INSERT",  73, false),
            new HIDCharacter("HOME",    74, false),
            new HIDCharacter("PAGE_UP", 75, false),
            new HIDCharacter("DELETE",  76, false),
            new HIDCharacter("END",     77, false),
            new HIDCharacter("PAGE_DOWN" , 78, false),
            new HIDCharacter("RIGHT_ARROW", 79, false),
            new HIDCharacter("LEFT_ARROW", 80, false),
            new HIDCharacter("DOWN_ARROW", 81, false),
            new HIDCharacter("UP_ARROW", 82, false),
            new HIDCharacter("NUMLOCK", 83, false),
            new HIDCharacter("/",       84, false),
            new HIDCharacter("*",       85, false),
            new HIDCharacter("-",       86, false),
            new HIDCharacter("+",       87, false),
            new HIDCharacter("ENTER",   88, false),
            new HIDCharacter("KEYPAD 1", 89, false),
            new HIDCharacter("KEYPAD 2", 90, false),
            new HIDCharacter("KEYPAD 3", 91, false),
            new HIDCharacter("KEYPAD 4", 92, false),
            new HIDCharacter("KEYPAD 5", 93, false),
            new HIDCharacter("KEYPAD 6", 94, false),
            new HIDCharacter("KEYPAD 7", 95, false),
            new HIDCharacter("KEYPAD 8", 96, false),
            new HIDCharacter("KEYPAD 9", 97, false),
            new HIDCharacter("KEYPAD 0", 98, false),
            new HIDCharacter("KEYPAD DELETE", 99, false),
            new HIDCharacter("\\",      100, false),
            new HIDCharacter("APPLICATION", 101, false),
            new HIDCharacter("POWER",   102, false),
            new HIDCharacter("=",       103, false),
            new HIDCharacter("F13",     104, false),
            new HIDCharacter("F14",     105, false),
            new HIDCharacter("F15",     106, false),
            new HIDCharacter("F16",     107, false),
            new HIDCharacter("F17",     108, false),
            new HIDCharacter("F18",     109, false),
            new HIDCharacter("F19",     110, false),
            new HIDCharacter("F20",     111, false),
            new HIDCharacter("F21",     112, false),
            new HIDCharacter("F22",     113, false),
            new HIDCharacter("F23",     114, false),
            new HIDCharacter("F24",     115, false)
        };


        /// <summary>
        /// Returns corresponding string for the byte passed in
        /// </summary>
        /// <param name="_byte"></param>
        /// <returns></returns>
        public string GetStringFromByte(byte _byte)
        {

            // List.Find returns the first row whose byte matches, or the default struct when none
            // does. A byte outside 4 to 115, such as 0, therefore returns null rather than
            // throwing. For example, 4 gives "A" and 39 gives "0". Availability is not checked, so
            // 40 gives "ENTER".
            return HIDCharacterTable.Find(Item => Item.byteCharacter == _byte).strCharacter;
        }


        /// <summary>
        /// Returns corresponding byte for the string passed in.
        /// </summary>
        /// <param name="_str"></param>
        /// <returns></returns>
        public Byte GetByteFromString(string _str)
        {
            // Names are compared with ordinal, case-sensitive string equality, so "a" finds no
            // row. A missing name gives the default struct, which has byte 0 and is marked not
            // available.
            HIDCharacter _byte = HIDCharacterTable.Find(Item => Item.strCharacter == _str);
            
            // Both tests are needed. A missing row fails on the byte check, and a known but
            // unavailable row such as "ENTER" (40) fails on the flag. For "A" the row holds 4 and
            // true, so 4 is returned.
            if ((_byte.byteCharacter != 0) && (_byte.isAvailable == true))
            {
                return _byte.byteCharacter;
            }
            // not a character we recognise or can or can be returned
            // Return no character selected
            return 0;
        }
    }
}
