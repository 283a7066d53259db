/*
 * Appends text to a file named at construction, "SelsaRex.ini" by default, and opens and closes
 * the file on every call, so no handle is held between writes. Write and WriteLine go through
 * appendToFile, which turns each '\n' into '\r\n'. WriteHeader and WriteDateLine build framed or
 * dated lines on top of that path. deleteExistingFile clears the file before a fresh set of
 * writes.
 */
using System;
using System.IO;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Writes text to a custom INI file
    /// </summary>
    public class ZyIniFile
    {
        public readonly string filePath;

        public ZyIniFile(string filename= "SelsaRex.ini")
        {
            filePath= filename;
        }

        public bool deleteExistingFile()
        {
            bool success= true;
            // An empty path or a missing file counts as success; only an exception from the delete
            // returns false.
            if (filePath != "" && File.Exists(filePath)){
                try{
                    File.Delete(filePath);
                    System.Threading.Thread.Sleep(1000);
                    success = true;
                }
                catch(Exception e){
                    success = false;
                    System.Console.WriteLine("e=" + e.ToString());
                }
            }
            return success;
        }

        public void Write(string s)
        {
            appendToFile(s);
        }

        public void WriteLine(string s)
        {
            appendToFile(s + "\n");
        }

        private void appendToFile(string s) 
        {
            string sTemp = s.Replace("\n", "\r\n"); // need to fix display problems with TextPad because it doesn't display error messages correctly. 

            using (StreamWriter streamWriter = File.AppendText(filePath))
            {
                if (streamWriter.BaseStream.CanWrite){
                    streamWriter.Write(sTemp);
                }
                streamWriter.Close();
                streamWriter.Dispose();
            }            
        }

        public void WriteHeader(string s)
        {
            int nLength= s.Length; // pad to length of first string +1
            string sLine = CommonFunctions.GetStringWithMinLength("=", nLength);
            // Any spaces in the padded string become '=' so the rule line is solid.
            sLine= sLine.Replace(' ', '=');

            // string version with no \n or r !
            s = s.Replace('\n', ' ');
            s = s.Replace('\r', ' ');
            appendToFile("\n" + sLine + "\n");
            appendToFile(s + "\n");
            appendToFile(sLine + "\n\n");
        }

        public void WriteDateLine()
        {
            string sDate = String.Format("{0:yyyy/MM/dd HH:mm:ss}", DateTime.Now);
            appendToFile(sDate + "\n");
        }

    }
}
