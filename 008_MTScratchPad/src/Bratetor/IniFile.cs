/*
 * Ini file handling for the touch_test application.
 * 
 * When you launch the touch test application, the current working directory may contain
 * a file named after the application's product name with the extension .ini,
 * which holds configuration options for the application.
 * 
 * When the application is a program launched by the factory software, firmware development software, etc,
 * adding a .ini file does not ordinarily take place.  
 * This ini regime is file specific only and it is up to the application developer to create a mechanism which conforms
 * to the established windows environment for a seeting up an application with the default behaviours.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Bratetor
{
    public class IniFile
    {
        /// <summary>
        /// Use a list of key value types to represent the settings of our ini file
        /// </summary>
        private Dictionary<String, String> keyValues;

        private String filename = ".\\" + Application.ProductName + ".ini";

        // Whitespace characters are one of these 2, and in terms of our desired string splitting, that should be all we need to accommodate for
        private readonly char[] delimiterChars = { ' ', '\t'};

        // Comment character is necessarily a string for the string operations which occur upon it, all the delimiter characters will be defined in char for their handling
        private readonly string commentChar = "#";

        //
        // Constructor (non default)
        //
        /// <summary>
        /// The user will initialse the object with this constructor
        /// </summary>
        /// <param name="s">The name of the ini file</param>
        public IniFile(string s)
        {
            this.filename = s;
            this.setDefaults();
        }
        /// <summary>
        /// The default constructor
        /// </summary>
        public IniFile()
        {
            this.setDefaults();
        }

        /// <summary>
        /// The default values used in the event that a user did not set a value or produce an option for the software
        /// </summary>
        private void setDefaults()
        {
            this.keyValues = new Dictionary<string, string>();
            this.keyValues.Add("BackColour", "");
            this.keyValues.Add("BackImage", "");
            this.keyValues.Add("FixedColours", "0");
            this.keyValues.Add("StrokeColour", "");
            this.keyValues.Add("StrokeWidth", "3");
            this.keyValues.Add("MaxLength", "0");
            this.keyValues.Add("SmoothLines", "1");
            this.keyValues.Add("FullScreen", "0");
            this.keyValues.Add("ClearScreenTimer", "3");
            this.keyValues.Add("ShowTotalTouches", "0");
            this.keyValues.Add("StraightLineTest", "0");            // Added for version 1.1.2, no UI manipulation of this component existed previously.
            this.keyValues.Add("disableTouchToClose", "0");         // Added for version 1.1.2, no UI manipulation of this component existed previously.
        }

        public Boolean fileExists()
        {
            return System.IO.File.Exists(this.filename);
        }
        /// <summary>
        /// Sets out to find whether the ini file exists, but setting up the keyValuesPairings which we might want to
        /// validate the usage with later.
        /// 
        /// Returns true if the file exists.
        /// </summary>
        public bool loadFile()
        {
            setDefaults();
            if (File.Exists(this.filename) == false)
            {
                return false;
            }
            string[] lines = File.ReadAllLines(this.filename);
            if (lines.Length == 0)
            {
                return (false);
            }

            string[] splitStrings;

            foreach (string line in lines)
            {
                if (line.StartsWith(commentChar) == false
                    && line != "")
                {
                    splitStrings = line.Trim().Split(delimiterChars, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (splitStrings.Length >= 2) // we assume that the provided ini file will conform to a Setting    Value type layout.
                    {
                        splitStrings[1] = splitStrings[1].Trim();
                        String value;
                        if (this.keyValues.TryGetValue(splitStrings[0], out value) == true)
                        { // Edit the default definitions with a read value
                            this.keyValues[splitStrings[0]] = splitStrings[1];
                        }
                        else
                        {   // This is really a new option, recognised in the ini file but not in the set defaults adding a value to the dictionary
                            this.keyValues.Add(splitStrings[0], splitStrings[1]);
                        }
                    }
                }
            }

            return (this.keyValues.Count > 0);
        }

        /// <summary>
        /// Writes defaults setting to the inifile.
        /// Defines known settings, and add a comment to provide a degree of information to the user
        /// </summary>
        public void writeDefaults()
        {
            // Set our defaults first, to make sure we're coping up to date.
            setDefaults();
            int space = 0;
            foreach (KeyValuePair<String, String> kvp in this.keyValues)
            {
                int length = kvp.Key.Length;
                if (length > space)
                {
                    space = length;
                }
            }
            space += 4; // Four spaces on the newly formed name space
            using (StreamWriter sw = new StreamWriter(this.filename))
            {
                foreach (KeyValuePair<String, String> kvp in this.keyValues)
                {
                    String sLine = kvp.Key.PadRight(space) + kvp.Value;
                    sw.WriteLine(sLine);
                }
                // add comment - Title (perhaps with a blank space)
                sw.WriteLine("");
                sw.WriteLine(commentChar);
                sw.WriteLine(commentChar + " Keyboard actions ...");
                sw.WriteLine(commentChar + " 'ESC' ... exit");
                sw.WriteLine(commentChar + " 'C' ... Clear screen");
                sw.WriteLine(commentChar + " 'B' ... change Back colour");
                sw.WriteLine(commentChar + " 'S' ... change Stroke colour");
                // Add comment - finish
            }
        }

        public int getInt(string s)
        {
            int r = -1;
            String value;
            if (this.keyValues.TryGetValue(s, out value) == true)
            {
                try
                {
                    r = (Int32.Parse(this.keyValues[s]));
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee.ToString());
                }
            }
            return r;
        }
        public string getString(string s)
        {
            string r = "";
            String value;
            if (this.keyValues.TryGetValue(s, out value) == true)
            {
                r = this.keyValues[s];
            }
            return r;
        }
        public double getDouble(string s)
        {
            double r = -1;
            String value;
            if (this.keyValues.TryGetValue(s, out value) == true)
            {
                try
                {
                    r = (Double.Parse(this.keyValues[s]));
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee.ToString());
                }
            }
            return r;
        }
    }
}
