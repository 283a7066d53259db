/*
 * Writes the controller's state to a text file on a background thread. The file starts with
 * comment lines for the header, date, time and operating system, then has VERSIONS, STATUS and
 * CONFIG lines of hex address and value, and ends with a '# Validation' line holding the CRC. Only
 * data lines go through writeToConfigFile into the CRC, the same lines the loader feeds to its own
 * CRC. The filename defaults to a timestamped name unless setFilename changes it before
 * saveConfiguration. The caller's thread shares progress and the abort flag with the worker.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Bratetor.Comms;

namespace ZXY200_Config_Tool
{
    /// <summary>
    /// This class writes the touch controller's version, status and configuration
    /// parameters to a configuration file, followed by a validation check.
    /// </summary>
    class SaveConfigurationFile : ConfigurationFile
    {
        private string filename = "";
        private StreamWriter sw;
        private string headerString = "";
        private ZXYController TouchController;
        private bool bAbort;
        private int progress;

        public SaveConfigurationFile(ref ZXYController newTouchController)
        {
            setDefaultFilename();
            string labelStr = "$Label: 01.02.12 $";
            string prefix = "$" + "Label: ";
            // Example: "$Label: 01.02.12 $" loses the prefix to become "01.02.12 $", TrimEnd drops
            // the '$' and Trim the trailing space, leaving "01.02.12". A string of any other shape
            // gives "UNKNOWN".
            if (labelStr.StartsWith(prefix))
            {
                labelStr = labelStr.Replace(prefix, "");
                labelStr = labelStr.TrimEnd(new char[] { '$' });
                labelStr = labelStr.Trim();
            }
            else
            {
                labelStr = "UNKNOWN";
            }
            headerString = "# This information collected by SelsaRex for ZXY200 "
                + "(App: " + labelStr + " Library: " + Bratetor.Utils.BratetorSDKDetails.RevisionVersion.ToString() + ")";
            TouchController = newTouchController;
        }

        private string getDefaultFilename()
        {
            string defaultFilename = "";
            DateTime currentDT = DateTime.Now;
            string currentYear;
            string currentMonth;
            string currentDay;
            string currentHourMinSec;
            currentYear = currentDT.Year.ToString("0000");
            currentMonth = currentDT.Month.ToString("00");
            currentDay = currentDT.Day.ToString("00");
            currentHourMinSec = currentDT.ToLongTimeString();
            // Colons from the long time string are replaced because Windows does not allow them in
            // file names.
            currentHourMinSec = currentHourMinSec.Replace(":", "_");
            defaultFilename = "company_name_" + currentYear + "_"
                + currentMonth + "_" + currentDay + "_" + currentHourMinSec + ".zys";

            return defaultFilename;
        }

        private void setDefaultFilename()
        {
            this.filename = getDefaultFilename();
        }

        public string getFilename()
        {
            return this.filename;
        }

        public void setFilename(string newFilename)
        {
            this.filename = newFilename;
        }

        private void writeToConfigFile(string textToWrite)
        {
            // Only lines written through this method count toward the validation CRC.
            updateCRC(textToWrite);
            sw.WriteLine(textToWrite);
        }

        private void writeCommentToConfigFile(string textToWrite)
        {
            // Comment lines bypass the CRC, so the header, date and system info can differ without
            // affecting validation.
            sw.WriteLine(textToWrite);
        }

        public void abortSaveConfiguration()
        {
            bAbort = true;
        }

        public int getProgress()
        {
            return progress;
        }

        public void saveConfiguration()
        {
            bAbort = false;

            // Run a new thread to save the configuration parameters.
            System.Threading.Thread worker = new System.Threading.Thread(saveConfigurationWorker);
            worker.Start();
        }

        private void saveConfigurationWorker()
        {
            sw = new StreamWriter(this.filename, false);

            progress = 0;

            // Reset before the first data line so the CRC covers only this file's lines.
            crcByteCounter = 0;

            writeCommentToConfigFile(headerString);
            writeCommentToConfigFile("# Date " + DateTime.Now.ToShortDateString() + " (" + DateTime.Now.DayOfWeek + ")");
            writeCommentToConfigFile("# Time " + DateTime.Now.ToLongTimeString());

            string systemInfo = "";
            // Each non-empty OS field is added after a space, and Version is added in parentheses
            // when it is not null.
            if (Bratetor.SolriTro.OSInfo.Name != "")
            {
                systemInfo += Bratetor.SolriTro.OSInfo.Name;
            }
            if (Bratetor.SolriTro.OSInfo.Edition != "")
            {
                systemInfo = systemInfo + " " + Bratetor.SolriTro.OSInfo.Edition;
            }
            if (Bratetor.SolriTro.OSInfo.Bits != "")
            {
                systemInfo = systemInfo + " " + Bratetor.SolriTro.OSInfo.Bits;
            }
            var buildVersion = Bratetor.SolriTro.OSInfo.BuildVersion;
            if (Bratetor.SolriTro.OSInfo.ServicePack != "")
            {
                systemInfo = systemInfo + " " + Bratetor.SolriTro.OSInfo.ServicePack;
            }
            if (Bratetor.SolriTro.OSInfo.Version != null)
            {
                systemInfo = systemInfo + " (" + Bratetor.SolriTro.OSInfo.Version + ") ";
            }
            writeCommentToConfigFile("# System Info: " + "Operating System: " + systemInfo);

            // Version entries 0 to 3 report progress 0, 6, 12 and 18 through integer division.
            for (int paramIter = 0; paramIter < 4 && bAbort == false; paramIter++)
            {
                string versionInfo = TouchController.GetVersionStringId((byte)paramIter);
                writeToConfigFile("VERSIONS" + " " + paramIter.ToString("X2") + " " + versionInfo);
                progress = (25 * paramIter) / 4;
                Application.DoEvents();
            }

            // The values read at these four status addresses become the loop bounds of the status
            // and configuration sections below.
            int totalFlashParams = TouchController.GetStatusParam(0x0F).Value;
            int totalFlashParams2 = TouchController.GetStatusParam(0xEC).Value;
            int totalStatusParams = TouchController.GetStatusParam(0x10).Value;
            int totalStatusParams2 = TouchController.GetStatusParam(0xED).Value;

            int i;
            // Progress is split into quarters across the four sections; a zero count skips its
            // loop, so its division is never reached.
            for (i = 0; i < totalStatusParams && bAbort == false; i++)
            {
                UInt16 statusValue = TouchController.GetStatusParam((byte)(i)).Value;
                writeToConfigFile("STATUS" + " " + i.ToString("X2") + " " + statusValue.ToString("X4"));
                progress = (25 * i) / totalStatusParams;
                Application.DoEvents();
            }
            for (i = 0; i < totalStatusParams2 && bAbort == false; i++)
            {
                // The second range ends at address FF: with a count of 4, addresses FC, FD, FE and
                // FF are read.
                UInt16 statusValue = TouchController.GetStatusParam((byte)(256 - totalStatusParams2 + i)).Value;
                writeToConfigFile("STATUS" + " " + (256 - totalStatusParams2 + i).ToString("X2") + " " + statusValue.ToString("X4"));
                progress = 25 + (25 * i) / totalStatusParams2;
                Application.DoEvents();
            }

            for (i = 0; i < totalFlashParams && bAbort == false; i++)
            {
                UInt16 flashValue = TouchController.GetFlashParam((byte)(i)).Value;
                writeToConfigFile("CONFIG" + " " + i.ToString("X2") + " " + flashValue.ToString("X4"));
                progress = 50 + (25 * i) / totalFlashParams;
                Application.DoEvents();
            }
            for (i = 0; i < totalFlashParams2 && bAbort == false; i++)
            {
                UInt16 flashValue = TouchController.GetFlashParam((byte)(256 - totalFlashParams2 + i)).Value;
                writeToConfigFile("CONFIG" + " " + (256 - totalFlashParams2 + i).ToString("X2") + " " + flashValue.ToString("X4"));
                progress = 75 + (25 * i) / totalFlashParams2;
                Application.DoEvents();
            }

            // A blank line separates the data from the validation line, which is written as a
            // comment so it is not part of its own CRC.
            writeCommentToConfigFile("");
            writeCommentToConfigFile("# Validation " + computeCRC().ToString("X4"));

            sw.Close();
            sw.Dispose();

            // Set once the file is closed, so a poller can treat 100 as completion.
            progress = 100;
        }
    }
}
