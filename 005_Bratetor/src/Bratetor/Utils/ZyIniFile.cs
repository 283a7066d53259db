using System;
using System.IO;
using System.Threading;

namespace Bratetor.Utils
{
    /// <summary>
    /// Class to manage a simple text (ini) file
    /// </summary>
    public class ZyIniFile
    {
        /// <summary>
        /// The absolute file path to this file
        /// </summary>
        public readonly string filePath;
        
        /// <summary>
        /// Pass in the full file path and name in windows style, eg c:\test\report.txt
        /// </summary>
        /// <param name="filename">full absolute windows style file path</param>
        public ZyIniFile(string filename = "SelsaRex.ini")
        {
            filePath = filename;       
            
        }
        public bool deleteExistingFile()
        {
            bool success = true;
            if ((filePath != "") && File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                    Thread.Sleep(1000);
                    success = true;
                }
                catch (Exception e)
                {
                    success = false;
                    Console.WriteLine("e=" + e.ToString());
                }
            }
            return success;
        }

        /// <summary>
        /// Write raw string to the end of the file
        /// </summary>
        /// <param name="s"></param>
        public void Write(string s)
        {
            appendToFile(s);
        }

        /// <summary>
        /// Write a string and \n to the end of the file
        /// </summary>
        /// <param name="s"></param>
        public void WriteLine(string s)
        {
            appendToFile(s + (char)10);
        }

        /// <summary>
        /// Appends some raw text to the file
        /// </summary>
        /// <param name="s"></param>
        private void appendToFile(string s)
        {
            // We want 'newlines' to be valid in windows
            string s2 = s.Replace("\r\n", "\n").Replace("\n", "\r\n");

            using (StreamWriter w = File.AppendText(filePath))
            {
                if (w.BaseStream.CanWrite)
                {
                    w.Write(s2);
                }
                w.Close();
                w.Dispose();
            }
        }

        /// <summary>
        /// Writes large header text to the file
        /// </summary>
        /// <param name="s"></param>
        public void WriteHeader(string s)
        {
            int l = s.Length;
            string lineS = CommonFunctions.GetStringWithMinLength("=", l);
            lineS = lineS.Replace(' ', '='); 
            s = s.Replace('\n', ' ');
            s = s.Replace('\r', ' ');
            appendToFile("\n" + lineS + "\n");
            appendToFile(s + "\n");
            appendToFile(lineS + "\n\n");
        }

        /// <summary>
        /// Write the time and date to the file
        /// </summary>
        public void WriteDateLine()
        {
            string DateOut = String.Format("{0:yyyy/MM/dd HH:mm:ss}", DateTime.Now);
            appendToFile(DateOut + "\r\n");
        }
    }
}
