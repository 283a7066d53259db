/*
 * Checks a firmware image file against a touch controller, then flashes it through the
 * controller's serial or USB bootloader on a background thread and reports through one shared
 * progress object. A caller runs FirmwareUpdate_FileChecks first, which sets the encoding style
 * and loads the file into static fields. runFirmwareUpdate then stores the controller and starts
 * the supervisor, which repeats the worker up to 30 times. Each try cuts out the image for each
 * processor, enters bootloader mode, sends any signature data and a download command, streams
 * 64-byte blocks and reboots into the application. Any progress message containing "ERR" stops the
 * reporting thread for good.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;

namespace Bratetor.SolriTro
{
   /// <summary>
   /// Every field is static and shared by all calls, so the controller, the loaded file bytes and
   /// Progress are the same for every caller of this class.
   /// </summary>
   public static class FirmwareUpdate
   {
      /// <summary>
      /// Set by runFirmwareUpdate before the supervisor thread starts and cleared at the end of
      /// FirmwareUpdate_Supervisor.
      /// </summary>
      public static bool bFirmwareUpdateInProgress = false;
      /// <summary>
      /// The supervisor creates a new instance at its start, and every later step changes that same
      /// object in place. OnBootloaderProgressEvent reads and appends to its Message, so no
      /// progress can be reported before the supervisor has created it.
      /// </summary>
      public static BootloaderProgressEventArgs Progress = null;

      /// <summary>
      /// Set by runFirmwareUpdate and by StartBootloader(ref). For USB,
      /// FirmwareUpdate_ConnectToBootloader can dispose it and put a newly connected instance in
      /// its place, so each method reads the field again instead of keeping an earlier reference.
      /// </summary>
      private static TouchController touchController = null;

      /// <summary>
      /// Set by OnBootloaderProgressEvent when a message contains "ERR". Nothing in this class sets
      /// it back to false.
      /// </summary>
      public static bool bFirmwareUpdateError = false;

      /// <summary>
      /// Path passed to runFirmwareUpdate. Only its file name is used, to tell a merged
      /// multi-processor file from a single image.
      /// </summary>
      private static string firmwareUpdateFilename = "";



      /// <summary>
      /// Log level passed to ElroNia.tsLog for the per-block messages in the send loop and the
      /// progress lines.
      /// </summary>
      private const int FWU_LOG_LEVEL = 2;


      /// <summary>
      /// Adds the "\tFWU\t" lead to the text. Text containing "ERROR" or "WARNING" goes to
      /// ElroNia.ConsoleWrite, and everything else goes to ElroNia.tsLog at level 1.
      /// </summary>
      private static void tsLog( string s )
      {
         string lead = "\tFWU\t";
         string ss = lead + s;
         if( s.Contains( "ERROR" ) || s.Contains( "WARNING" ) ) {
            ElroNia.ConsoleWrite( ss, false );
         }
         else {
            ElroNia.tsLog( 1, ss );
         }
      }


      /// <summary>
      /// Stays NULL until FirmwareUpdate_FileChecks sees a .zyf or .zyfs name. A ZYFS file starts
      /// with a header that holds offsets to a hash, an RSA signature, an optional application
      /// version string and the start of the data. ZYF data starts at byte 0.
      /// </summary>
      private enum FirmwareEncodingStyle { NULL, ZYF, ZYFS };
      private static FirmwareEncodingStyle fes = FirmwareEncodingStyle.NULL;


      /// <summary>
      /// Holds the supervisor thread so Delegate_DeviceRemoved can abort it and wait for it to end.
      /// </summary>
      static Thread firmwareUpdateSupervisor_Thread = null;


      /// <summary>
      /// Per-try state of the worker. Because it is a struct, each helper gets a copy. A helper's
      /// changes survive only when the worker assigns the returned value back, as in fud =
      /// SendBootloaderDownloadCommand(fud). The list and dictionary inside are references, so
      /// every copy shares them.
      /// </summary>
      private struct FirmwareUpdateDetails
      {
         public bool result;
         public byte[] fwFileBytes;
         public string zyfName;
         /// <summary>
         /// bStallError asks for HandleStallError on the next pass of the send loop.
         /// bStallErrorSeen stays set for the rest of the try once a stall has happened, and it
         /// turns off the fixed sleeps before response polling.
         /// </summary>
         public bool bStallError, bStallErrorSeen;
         public int stallCounter;
         /// <summary>
         /// The single byte HandleStallError writes on a serial port. The send loop sets it to 4
         /// before each data block.
         /// </summary>
         public byte byteToSendForStallError;
         public int numStallErrors;
         /// <summary>
         /// Offset into the current processor's image of the next 64-byte block. It starts at the
         /// value returned by JumpToStartOfZYFData.
         /// </summary>
         public uint zyfFileIndex;
         public uint ui32CodeSize;
         public bool bProgrammingComplete;
         public List<string> processorTypesToUpdate;
         /// <summary>
         /// Keyed by the two-character processor code. Each value is either the whole file or that
         /// processor's slice of a merged file.
         /// </summary>
         public Dictionary<string, byte[]> allZyfBytes;
         public string processorBeingUpdated;
         /// <summary>
         /// Sum over all processors of image length minus data start minus the 4 trailing bytes.
         /// Only the progress display uses it.
         /// </summary>
         public int totalBytesToSend;
      }

      /// <summary>
      /// Makes "Bootloader found: Starting download ..." appear the first time
      /// SendBootloaderDownloadCommand runs in the process. Nothing sets it back to true.
      /// </summary>
      private static bool bDisplayBootloaderFoundMessage = true;


      /// <summary>
      /// Every progress report goes through this method. A message without "ERR" returns at once. A
      /// message with "ERR" sets bFirmwareUpdateError, appends the re-plug advice to
      /// Progress.Message and then sleeps in a loop with no exit, so the calling thread stops here.
      /// Both "ERROR-" and "ERR-" match; "WARNING-" does not.
      /// </summary>
      private static void OnBootloaderProgressEvent( BootloaderProgressEventArgs e )
      {
         if( e.Message.Contains( "ERR" ) ) {
            bFirmwareUpdateError = true;
            Progress.Message = Progress.Message + "\nPlease unplug and re-plug the controller, then restart this program.";
            while( true ) {
               Thread.Sleep( 1000 );
            }
         }
      }
        /// <summary>
        /// Stores the controller and file name and starts FirmwareUpdate_Supervisor on a new
        /// thread, then returns at once. It does not read the file: the worker uses ZyfFileBytes
        /// and fes as the last FirmwareUpdate_FileChecks call left them, so that check must pass
        /// for the same file first. The ref parameter is only read.
        /// </summary>
        public static void runFirmwareUpdate(string newFirmwareUpdateFilename, ref TouchController newTouchController)
        {
            tsLog( "rFU (" + newFirmwareUpdateFilename + ")" );

            touchController = newTouchController;

            // The flag is raised before the thread starts, so a caller that polls it right after
            // this call already sees an update in progress.
            bFirmwareUpdateInProgress = true;

            firmwareUpdateSupervisor_Thread = new Thread( new ThreadStart( FirmwareUpdate_Supervisor ) );
            firmwareUpdateSupervisor_Thread.Name = "zy firmwareUpdate_Supervisor_Thread";

            firmwareUpdateFilename = newFirmwareUpdateFilename;

            firmwareUpdateSupervisor_Thread.Start();
        }


        #region StartBootloader

        /// <summary>
        /// Replaces the static controller with tc, then behaves exactly like StartBootloader().
        /// </summary>
        public static bool StartBootloader( ref TouchController tc )
        {
            touchController = tc;
            return StartBootloader();
        }
        /// <summary>
        /// Tries to put the controller into bootloader mode and returns whether it believes this
        /// worked. BL mode returns true without sending anything. In APP mode the start command is
        /// sent: serial links and HID ETS devices are confirmed by a ping, with up to 10 tries.
        /// Other USB devices get one command and an immediate true, and
        /// FirmwareUpdate_ConnectToBootloader later looks for them as a new device.
        /// </summary>
        public static bool StartBootloader()
        {
            tsLog( "START, SB" );

            bool result = false;
            CommsPort.CommsPortType cpt = touchController.commsPort.commsPortType;
            // Only serial and USB port types are accepted; any other type throws before anything
            // is sent.
            if( cpt != CommsPort.CommsPortType.SERIAL &&
                cpt != CommsPort.CommsPortType.USB ) {
                throw new Exception( "tc.StartBL(): touchController.commsPort.commsPortType=" + touchController.commsPort.commsPortType.ToString() );
            }
            // Modes other than BL and APP throw.
            switch( touchController.commsPort.commsPortMode ) {
                case CommsPort.CommsPortMode.BL:
                    result = true;  //  Already in BL mode
                    break;

                case CommsPort.CommsPortMode.APP:
                    break;

                default:
                    throw new Exception( "tc.StartBL(): touchController.commsPort.commsPortMode=" + touchController.commsPort.commsPortMode.ToString() );
            }
            if( !result && touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP ) {
                if( touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL || touchController.commsPort.isElvezaHidEtsDevice() ) {
                    byte count = 0;
                    byte numTries = 10;
                    while( count < numTries ) {
                        count++;
                        // The mode before the command is kept so a failed ping can restore it. The
                        // next try then starts again from the same mode, while a successful try
                        // leaves the mode set to BL.
                        CommsPort.CommsPortMode cpm = touchController.commsPort.commsPortMode;
                        tsLog( "SB, In app mode, sending 'Start Bl' ..., numTries: " + count.ToString() + "/" + numTries.ToString() );
                        SendStartBootloaderFromApplication();
                        touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                        // Each failed try waits about 6 s (3 s before the ping and 3 s after it),
                        // so ten failed tries take about a minute plus the time spent pinging.
                        Thread.Sleep( 3000 );
                        result = touchController.PingBootloader( 10 );
                        if( result ) {
                            break;
                        }
                        else {
                            touchController.commsPort.commsPortMode = cpm;
                            tsLog( "Sleep(3000) ..." );
                            Thread.Sleep( 3000 );
                        }
                    }
                    // This extra 3 s wait happens whether or not a ping succeeded.
                    Thread.Sleep( 3000 );
                }
                else if( touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB ) {
                    // Nothing confirms the mode change here: the result is true as soon as the
                    // command has been sent.
                    SendStartBootloaderFromApplication();
                    result = true;
                }
            }
            tsLog( "END, SB, result=" + result.ToString() );
            return result;
        }
        #endregion

        #region FirmwareUpdate_getFilePrefix
        /// <summary>
        /// Builds the file-name prefixes accepted for this controller. For the ZXY500 family the
        /// processor code comes from the version string, or from the hardware string when it reads
        /// "UNKNOWN". "07" gives ZXY500_H7_ and ZXY500_FW_. "04" or "05" gives the size-specific
        /// prefixes found in the hardware string, then ZXY500_FW_. Any other code gives only
        /// ZXY500_FW_. Other types use their enum name. For example, "04" with hardware containing
        /// "500-U-OFF-128-" gives ZXY500_128w_ and ZXY500_FW_.
        /// </summary>
        public static List<string> FirmwareUpdate_getFilePrefix(ref TouchController touchController)
        {
            List<string> thePrefixList = new List<string>();
            // The test looks at the start of the enum name, so every type whose name begins with
            // ZXY500 takes this branch.
            if( touchController.touchControllerType.ToString().StartsWith( "ZXY500" ) ) {
                string processorString = touchController.GetVersionStringId( VersionStringId.PROCESSOR_TYPE );
                if( processorString == "UNKNOWN" ) {
                    string controllerHardwareString = touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );
                    processorString = GetProcessorTypeFromHardwareString( controllerHardwareString );
                }
                if( processorString == "07" ) {
                    thePrefixList.Add( "ZXY500_H7" );
                    thePrefixList.Add( "ZXY500_FW" );
                }
                else if( processorString == "04" || processorString == "05" ) {
                    string refBoardString = touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );
                    if( refBoardString.Contains( "500-U-OFF-256-" ) ) {
                        thePrefixList.Add( "ZXY500_256w" );
                    }
                    if( refBoardString.Contains( "500-U-OFF-128-" ) ) {
                        thePrefixList.Add( "ZXY500_128w" );
                    }
                    if( refBoardString.Contains( "500-U-OFF-64-" ) ) {
                        thePrefixList.Add( "ZXY500_64w" );
                    }
                    // Include ZXY500_FW_ as well for backwards compatibility
                    thePrefixList.Add( "ZXY500_FW" );
                }
                else {
                    // Add generic prefix to allow updating for devices where numBanks = 0
                    thePrefixList.Add( "ZXY500_FW" );
                }

            }
            else {
                thePrefixList.Add( touchController.touchControllerType.ToString() );
            }
            // The underscore is added here, so FirmwareUpdate_FileChecks needs it right after the
            // prefix. After upper-casing, "zxy500_fw_a.zyf" matches ZXY500_FW_, while
            // "ZXY500_FWA.zyf" does not.
            for( int i = 0; i < thePrefixList.Count; i++ ) {
                if( thePrefixList[i] != "" ) {
                    thePrefixList[i] += "_";
                }
            }
            return thePrefixList;
        }
        #endregion

        /// <summary>
        /// Uses the cache in videoWallControllerState: -1 means not known and 1 means video wall.
        /// Only a ZXY500 that supports video walls and reports VW mode status 1 sets it to 1. Any
        /// other outcome leaves it at -1, so the controller is asked again on the next call. Once
        /// the value is 1 it stays 1 for every later call, whatever controller is passed.
        /// </summary>
        private static bool IsVideoWallController( TouchController _touchController )
        {
            bool retValue = false;
            if( videoWallControllerState == -1 ) {
                if( _touchController.touchControllerType == TouchController.TouchControllerType.ZXY500 ) {
                    if( _touchController.VideoWalls_isSupported ) {
                        TouchController.StatusValue statusData = _touchController.GetStatusValue( (byte)MultiTouchController.StatusValueIds.STATUS_VALUE_ID__VW_MODE );
                        if( statusData.Value == 1 ) {
                            videoWallControllerState = 1;
                        }
                    }
                }
            }
            if( videoWallControllerState == 1 ) {
                retValue = true;
            }
            return retValue;
        }


        /// <summary>
        /// Shared by every call; IsVideoWallController reads and sets it.
        /// </summary>
        private static int videoWallControllerState = -1;

        #region FirmwareUpdate_FileChecks
        /// <summary>
        /// Returns "" when the file can be used, otherwise a reason to show the user. The checks
        /// run in this order: the video-wall rule, null, existence, size of at least 2000 bytes,
        /// name prefix, extension, the -C rule, CRC and processor coverage. Once the extension
        /// check passes, fes and ZyfFileBytes are set even if a later check fails, and the update
        /// uses those values.
        /// </summary>
        public static string FirmwareUpdate_FileChecks(string fileName, ref TouchController touchController)
        {
            // Expected extension: ZXY100 HID ETS devices need .zyfs, every other case needs .zyf.
            string ZYFEXT = ".zyf";
            // H7: Validate video wall firmware on H4 devices only
            if( IsVideoWallController( touchController ) ) {
                if( fileName != null && fileName.Contains( "04.09.24" ) &&
                    touchController.GetVersionStringId( VersionStringId.PROCESSOR_TYPE ).Contains( "07" ) ) {
                    return "Selected file is not compatible with this hardware";
                }
            }
            if( fileName == null ) {
                return "File selection problem";
            }
            if( !File.Exists( fileName ) ) {
                return "Selected file does not exist";
            }
            // Files under 2000 bytes are refused before any parsing. This keeps the fixed header
            // reads later on inside the array: the largest merged table entry (count 255) ends at
            // byte 7 + 6 × 255 + 5 = 1542.
            if( new FileInfo( fileName ).Length < 2000 ) {
                return "Selected file is too small";
            }
            string fuFilename;
            bool bBadFilename = false;
            string selectedFwFilename = System.IO.Path.GetFileName( fileName );
            List<string> theAcceptableFilePrefix = new List<string>();
            List<bool> theAcceptableFileResult = new List<bool>();

            if( touchController.touchControllerType == TouchController.TouchControllerType.ZXY100 ) {
                if( !selectedFwFilename.StartsWith( "ZXY100" ) ) {
                    bBadFilename = true;
                }
                if( touchController.commsPort.isElvezaHidEtsDevice() ) {
                    ZYFEXT = ".zyfs";
                }
            }
            else {
                theAcceptableFilePrefix = FirmwareUpdate_getFilePrefix( ref touchController );
                // One entry is added for each prefix the name does not start with, so the name is
                // bad only when it misses every prefix. With ZXY500_H7_ and ZXY500_FW_ and the
                // name ZXY500_FW_a.zyf there is one miss, a count of 1 out of 2, and the name is
                // accepted.
                foreach( string thePrefix in theAcceptableFilePrefix ) {
                    if( !selectedFwFilename.ToUpper().StartsWith( thePrefix.ToUpper() ) ) {
                        theAcceptableFileResult.Add( true );
                    }
                }
                if( theAcceptableFileResult.Count == theAcceptableFilePrefix.Count ) {
                    bBadFilename = true;
                }
            }


            if( bBadFilename ) {
                string outStr = "Selected file must start with one of the following ";
                // ZXY500_H7_ is left out of the text. Comma placement uses each prefix's position
                // in the full list, so [ZXY500_256w_, ZXY500_FW_] produces "'ZXY500_256w_',
                // 'ZXY500_FW_'".
                foreach( string prefix in theAcceptableFilePrefix ) {
                    if( prefix != "ZXY500_H7_" ) {
                        outStr = outStr + "'" + prefix + "'";
                        if( theAcceptableFilePrefix.IndexOf( prefix ) != theAcceptableFilePrefix.Count - 1 ) {
                            outStr = outStr + ", ";
                        }
                    }
                }
                return outStr;
            }

            // The test ignores case and checks the exact extension: ".ZYFS" does not end with
            // ".ZYF", so each extension is accepted only where it is expected.
            if( !(fileName.ToUpper().EndsWith( ZYFEXT.ToUpper() )) ) {
                return "Selected file must end with '" + ZYFEXT + "' or '" + ZYFEXT.ToUpper() + "'";
            }

            // Hardware whose version ends in "-C" may not load a file whose full path contains the
            // pattern '4', two digits, any single character, two digits. For example "412.05" or
            // "412_05" matches, and the matched text appears in the refusal.
            if( touchController.touchControllerType == TouchController.TouchControllerType.ZXY100 ) {
                string controllerVersionString = touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );
                if( controllerVersionString.EndsWith( "-C" ) ) {
                    System.Text.RegularExpressions.Regex rgx = new Regex( @"[4]{1}[0-9]{2}.[0-9]{2}" );
                    string version = rgx.Match( fileName ).ToString();
                    if( version != "" ) {
                        return "It is not permitted to change the firmware on a -C controller to " + version;
                    }
                }
            }

            // fes follows the file's real ending. JumpToStartOfZYFData and the worker branch on it
            // later, so it has to match the bytes loaded next.
            if( fileName.ToUpper().EndsWith( ".ZYF" ) ) {
                fes = FirmwareEncodingStyle.ZYF;
            }
            else if( fileName.ToUpper().EndsWith( ".ZYFS" ) ) {
                fes = FirmwareEncodingStyle.ZYFS;
            }
            else {
                throw new Exception();
            }

            fuFilename = System.IO.Path.GetFileName( fileName );
            // The whole file is held in memory; the worker cuts its images from this array.
            ZyfFileBytes = File.ReadAllBytes( fileName );

            // Merged files, whose names start with ZXY500_FW_ or ZXYBC1_FW_, get a whole-file CRC
            // and must list this controller's processor. Single images get a CRC over their data
            // region only.
            if( fuFilename.ToUpper().StartsWith( "ZXY500_FW_" ) || fuFilename.ToUpper().StartsWith( "ZXYBC1_FW_" ) ) {
                if( !MergedZyfValidCRC( fileName ) ) {
                    return "Bad CRC";
                }

                if( !MergedZyfCheckProcessorType( ref touchController ) ) {
                    return ".zyf file does not contain firmware for this processor";
                }
            }
            else {
                if( !ValidCRC( ZyfFileBytes ) ) {
                    return "Bad CRC";
                }
            }




            return "";
        }
        #endregion


        #region FirmwareUpdate_Supervisor

        /// <summary>
        /// Runs worker tries until one succeeds. A failure on tries 1 to 9 waits 5 s, on 10 to 19
        /// waits 10 s, and on 20 to 29 waits 30 s; for example, a failure on try 12 waits 10 s and
        /// then starts try 13. A failure on try 30 sets an ERROR-100 message, and reporting it does
        /// not return. The loop therefore ends only on success, and only then does the cleanup
        /// below run.
        /// </summary>
        private static void FirmwareUpdate_Supervisor()
        {
            bool bUpdateSuccess = false;
            ElroNia.LogHeader( "Pre FWU" );

            tsLog( "START, FU_S" );

            Progress = new BootloaderProgressEventArgs();
            Progress.commsPortMode = touchController.commsPort.commsPortMode;

            int tryNumber = 1, maxTries = 30;
            while( !bUpdateSuccess && tryNumber <= maxTries ) {
                tsLog( "FU_S, numTries=" + tryNumber.ToString() + "/" + maxTries.ToString() );
                // Each try restarts the percentage and message, so progress is shown for the
                // current try only.
                Progress.PercentComplete = 0;
                Progress.Message = "";
                bUpdateSuccess = FirmwareUpdate_Worker( tryNumber, maxTries );
                if( !bUpdateSuccess ) {
                    int intialDelaySecs = 0;
                    if( tryNumber == maxTries ) {
                        Progress.PercentComplete = 100;
                        Progress.Message = "ERROR-100: FW update failed after " + tryNumber.ToString() + " attempts.";
                    }
                    else {
                        if( tryNumber < 10 ) {
                            intialDelaySecs = 5;
                        }
                        else if( tryNumber < 20 ) {
                            intialDelaySecs = 10;
                        }
                        else if( tryNumber < 30 ) {
                            intialDelaySecs = 30;
                        }

                        tryNumber++;
                        Progress.Message = "WARNING-100: FW update failed.  Attempt " + tryNumber.ToString( "D2" ) + "/" + maxTries.ToString() + " will begin in " + intialDelaySecs.ToString( "D2" ) + " seconds ...";
                        OnBootloaderProgressEvent( Progress );
                    }
                    // On try 30 this reports ERROR-100 and stops here. On earlier tries the
                    // warning is raised a second time, and then the sleep uses the delay chosen
                    // above.
                    OnBootloaderProgressEvent( Progress );
                    Thread.Sleep( intialDelaySecs * 1000 );
                }
            }

            // Cleanup removes the device-removed handler FirmwareUpdate_ConnectToBootloader
            // attached, choosing the event in the same way. Removing a new delegate instance works
            // because delegates compare equal when they have the same target and method.
            touchController.clearBaseFirmwareRelease();
            bFirmwareUpdateInProgress = false;
            tsLog( "END, FU_S" );
            if( touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB ) {
                if( touchController.commsPort.isElvezaHidEtsDevice() ) {
                    touchController.tc_applicationDeviceRemovedEvent -= new TouchController.TC_ApplicationDeviceRemovedEvent( Delegate_DeviceRemoved );
                }
                else {
                    touchController.tc_bootloaderDeviceRemovedEvent -= new TouchController.TC_BootloaderDeviceRemovedEvent( Delegate_DeviceRemoved );
                }
            }
        }
        #endregion



        #region FWU_Worker Methods and Support
        /// <summary>
        /// Progress counters that live across calls and across processors. totalNumBytesSent is
        /// reset at the start of each worker try. The other two are realigned on the first block of
        /// each processor in UpdateFirmwareUpdateProgressMessage.
        /// </summary>
        private static uint previousNumBytesToSend = 0, currentNumBytesToSend = 0, totalNumBytesSent = 0;
        /// <summary>
        /// Smallest time-remaining estimate shown so far; 1000 means none has been shown yet.
        /// </summary>
        private static uint numSecondsRemainingShown = 1000;
        /// <summary>
        /// OnFirmwareUpdateComplete writes it and the worker reads it back, because the struct that
        /// method receives is only a copy.
        /// </summary>
        private static bool firmwareUpdateCompleteResult = false;

        /// <summary>
        /// One full update attempt. A failure recorded in fud.result skips the remaining steps but
        /// still reaches OnFirmwareUpdateComplete and the summary. A bad response during the ZYFS
        /// signature exchange returns false at once and skips both.
        /// </summary>
        private static bool FirmwareUpdate_Worker( int tryNumber, int maxTries )
        {
            tsLog( "FWU Worker: START" );
            FirmwareUpdateDetails fud = new FirmwareUpdateDetails();
            // Builds the per-processor images from ZyfFileBytes. The result is false when the
            // controller has no comms port.
            fud = SetupFirmwareUpdateDetails( fud, touchController );
            totalNumBytesSent = 0;

            if( fud.result ) {
                Progress.Message = "Reading ZYF file ...";
                OnBootloaderProgressEvent( Progress );
                Progress.Message = "Searching for Bootloader ...";
                OnBootloaderProgressEvent( Progress );
                // For USB this call can replace touchController with a new instance, so later
                // lines read the field again.
                fud.result = FirmwareUpdate_ConnectToBootloader();
            }
            if( fud.result ) {
                if( touchController.commsPort.commsPortMode != CommsPort.CommsPortMode.BL ) {
                    fud.result = false;
                    Progress.Message = "FU_W, WARNING-102 - Controller is not in Bootloader mode, cpm=" + touchController.commsPort.commsPortMode.ToString();
                    Progress.commsPortMode = touchController.commsPort.commsPortMode;
                    OnBootloaderProgressEvent( Progress );
                }
            }

            // The total is computed before anything is sent, so the percentage covers all
            // processors. For example, two ZYF images of 30004 and 20004 bytes give 30000 + 20000
            // = 50000.
            foreach( KeyValuePair<string, byte[]> pair in fud.allZyfBytes ) {
                uint zyfIndex = JumpToStartOfZYFData( fud.allZyfBytes[pair.Key] );
                fud.totalBytesToSend += (fud.allZyfBytes[pair.Key].Length - (int)zyfIndex - 4);
            }

            // previousSendTime is set once here and never moved, so progress timing counts from
            // before the first processor's exchange. lastResponseTime is the reference point for
            // the 3 s stall timeout.
            DateTime previousSendTime = System.DateTime.Now;
            DateTime lastResponseTime = System.DateTime.Now;

            foreach( KeyValuePair<string, byte[]> pair in fud.allZyfBytes ) {
                fud.bProgrammingComplete = false;
                fud.processorBeingUpdated = pair.Key;
                if( fud.result ) {
                    Progress.commsPortMode = touchController.commsPort.commsPortMode;

                    BootloaderProtocol.Response blRespC;
                    byte blRespD;
                    // For ZYFS images, three things go out before the download command: the
                    // application version string if there is one, the 32 hash bytes, then the
                    // signature in eight 32-byte parts. Each packet must come back with the
                    // matching response code and data 0xAA. Otherwise the error is logged and the
                    // worker returns false at once.
                    if( fes == FirmwareEncodingStyle.ZYFS ) {
                        string zyfsVersionString = ExtractZYFSVersionString( fud.allZyfBytes[fud.processorBeingUpdated] );
                        byte[] usbPage = new byte[11];
                        // The bytes are sent exactly as stored in the file.
                        // ExtractApplicationVersionNumber inverts them only to show them as text.
                        byte[] appFwVerBytes = ExtractApplicationVersionString( fud.allZyfBytes[fud.processorBeingUpdated] );
                        if( appFwVerBytes != null ) {
                            usbPage[0] = 0x69;
                            for( int i = 0; i < appFwVerBytes.Length; i++ ) {
                                usbPage[i + 1] = appFwVerBytes[i];
                            }
                            Progress.Message = "Bootloader found: Sending APPFWVer ...";
                            OnBootloaderProgressEvent( Progress );
                            touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( usbPage );
                            blRespC = touchController.commsPort.GetBootloaderResponseCode();
                            blRespD = touchController.commsPort.GetBootloaderResponseData();
                            if( blRespC == BootloaderProtocol.Response.RSP_XFER_APPLICATION_VERSION_STRING && blRespD == 0xAA ) {
                                System.Threading.Thread.Sleep( 100 );
                            }
                            else {
                                tsLog( "ERROR-102: Bad response " + touchController.commsPort.GetBootloaderResponse() + " when sending AppFWVer" );
                                return false;
                            }
                        }
                        // The hash packet is the code byte 0x67 followed by 32 hash bytes.
                        usbPage = new byte[33];
                        byte[] hashBytes = ExtractHashBytes( fud.allZyfBytes[fud.processorBeingUpdated] );
                        usbPage[0] = 0x67;
                        for( int i = 0; i < hashBytes.Length; i++ ) {
                            usbPage[i + 1] = hashBytes[i];
                        }
                        Progress.Message = "Bootloader found: Sending HASH ...";
                        OnBootloaderProgressEvent( Progress );
                        touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( usbPage );
                        blRespC = touchController.commsPort.GetBootloaderResponseCode();
                        blRespD = touchController.commsPort.GetBootloaderResponseData();
                        if( blRespC == BootloaderProtocol.Response.RSP_XFER_HASH && blRespD == 0xAA ) {
                            System.Threading.Thread.Sleep( 100 );
                        }
                        else {
                            tsLog( "ERROR-103: Bad response " + touchController.commsPort.GetBootloaderResponse() + " when sending HASH" );
                            return false;
                        }

                        usbPage = new byte[34];
                        // startIndex is the offset into the signature and is also sent in byte 1.
                        // Across the eight packets it takes the values 0, 32, and so on up to 224,
                        // which covers 256 bytes.
                        byte startIndex = 0;
                        for( int loop = 0; loop < 8; loop++ ) {
                            byte[] rsaBytes = ExtractRsaBytes( fud.allZyfBytes[fud.processorBeingUpdated], startIndex );
                            usbPage[0] = 0x68;
                            usbPage[1] = startIndex;
                            for( int i = 0; i < rsaBytes.Length; i++ ) {
                                usbPage[i + 2] = rsaBytes[i];
                            }
                            Progress.Message = "Bootloader found: Sending RSA ...";
                            OnBootloaderProgressEvent( Progress );
                            touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( usbPage );
                            blRespC = touchController.commsPort.GetBootloaderResponseCode();
                            blRespD = touchController.commsPort.GetBootloaderResponseData();
                            if( blRespC == BootloaderProtocol.Response.RSP_XFER_RSA_SIGNATURE && blRespD == 0xAA ) {
                                startIndex += 32;
                                System.Threading.Thread.Sleep( 100 );
                            }
                            else {
                                tsLog( "ERROR-104: Bad response " + touchController.commsPort.GetBootloaderResponse() + " when sending RSA" );
                                return false;
                            }
                        }
                    }

                    // The returned copy is assigned back, because this call can set result to
                    // false or set bStallError.
                    fud = SendBootloaderDownloadCommand( fud );
                    if( fud.result ) {
                        fud.zyfFileIndex = JumpToStartOfZYFData( fud.allZyfBytes[fud.processorBeingUpdated] );
                        // Counts accepted blocks modulo 256. The polling below also accepts a
                        // response whose raw code equals this count.
                        byte blockCounter = 0;

                        int displayCounter = 0;
                        fud.stallCounter = 0;
                        // Passed to the progress update. On each processor's first block that
                        // update resets numSecondsRemainingShown to this value.
                        uint numSecondsRemainingDisplayed = 1000;
                        while( fud.result && !fud.bProgrammingComplete ) {
                            // Ends the try if the port has gone away, for example after the
                            // controller was replaced.
                            if( touchController.commsPort == null ) {
                                fud.result = false;
                                break;
                            }

                            // A pending stall is handled in place of the next block. zyfFileIndex
                            // has already moved past the block that timed out, so this loop does
                            // not send that block again.
                            if( fud.bStallError ) {
                                fud = HandleStallError( fud );
                            }
                            else {
                                fud.stallCounter = 0;
                                byte[] theBytes = new byte[64];
                                // Copies 64 bytes starting at zyfFileIndex and stops after the
                                // image's last byte, leaving the rest of the buffer zero. For a
                                // 1000-byte image at index 960, bytes 960 to 999 are copied,
                                // giving 40 data bytes and 24 zeros. The 4 trailing bytes are sent
                                // as part of the last block.
                                for( uint i = fud.zyfFileIndex; i < fud.zyfFileIndex + 64; i++ ) {
                                    theBytes[i - fud.zyfFileIndex] = fud.allZyfBytes[fud.processorBeingUpdated][i];
                                    if( i == fud.allZyfBytes[fud.processorBeingUpdated].Length - 1 ) {
                                        break;
                                    }
                                }
                                fud.zyfFileIndex += 64;

                                // Each new block sets the stall byte back to 4.
                                fud.byteToSendForStallError = 4;
                                ElroNia.tsLog( FWU_LOG_LEVEL, "FU_W: Calling SBP to send " + (64).ToString() + " bytes of data ..." );
                                touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( theBytes );
                                ElroNia.tsLog( FWU_LOG_LEVEL, "FU_W: Done." );

                                UpdateFirmwareUpdateProgressMessage( fud, previousSendTime, numSecondsRemainingDisplayed, tryNumber, maxTries );
                                // Progress changes on every block, but the event is raised only on
                                // every tenth block (0, 10, 20 and so on).
                                if( (displayCounter++) % 10 == 0 ) {
                                    OnBootloaderProgressEvent( Progress );
                                }
                            }

                            bool nothingUnexpectedHappenedThisLoop = false;
                            // Polls until a known response arrives or 3 s pass since the last
                            // accepted block. Before each poll it sleeps 30 ms for HID ETS devices
                            // and 10 ms for serial ports, with no sleep once a stall has been seen
                            // in this try.
                            while( !nothingUnexpectedHappenedThisLoop ) {
                                if( !fud.bStallErrorSeen ) {
                                    if( touchController.commsPort.isElvezaHidEtsDevice() ) {
                                        tsLog( "Thread.Sleep(30) ..." );
                                        Thread.Sleep( 30 );
                                    }
                                    if( touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL ) {
                                        Thread.Sleep( 10 );
                                    }
                                }
                                blRespC = touchController.commsPort.GetBootloaderResponseCode();
                                blRespD = touchController.commsPort.GetBootloaderResponseData();
                                // PROGRAMMING_COMPLETE ends this processor's loop; CRC_FAIL ends
                                // the whole try.
                                if( (blRespC == BootloaderProtocol.Response.PROGRAMMING_COMPLETE) ) {
                                    tsLog( "0x03 PROGRAMMING_COMPLETE" );
                                    nothingUnexpectedHappenedThisLoop = true;
                                    fud.bProgrammingComplete = true;
                                }
                                else if( (blRespC == BootloaderProtocol.Response.CRC_FAIL) ) {
                                    tsLog( "0x06 CRC_FAIL" );
                                    nothingUnexpectedHappenedThisLoop = true;
                                    fud.result = false;
                                }
                                else if( (blRespC == BootloaderProtocol.Response.BLOCK_WRITTEN) || ((blockCounter != 0) && (byte)blRespC == blockCounter) ) {
                                    if( blockCounter > 0 && (byte)blRespC == blockCounter ) {
                                        tsLog( "~~~~~~~~blRespC=" + blRespC.ToString() + ", blRespD=" + blRespD.ToString() + ", blockCounter=" + blockCounter.ToString() + " so sleep a little ..." );
                                        Thread.Sleep( 30 );
                                        tsLog( "~~~~~~~~Done." );
                                    }
                                    nothingUnexpectedHappenedThisLoop = true;
                                    fud.bStallError = false;
                                    lastResponseTime = DateTime.Now;
                                    if( blockCounter < 255 ) {
                                        blockCounter++;
                                    }
                                    else {
                                        blockCounter = 0;
                                    }
                                }
                                else if( blRespC == BootloaderProtocol.Response.PING && blRespD == 0x00 ) {
                                    nothingUnexpectedHappenedThisLoop = true;
                                    fud.result = false;  // We'll try again in the next attempt
                                    Progress.Message = "FU_W: WARNING-106 - PING received, will abort this try";
                                    OnBootloaderProgressEvent( Progress );
                                }
                                else if( (DateTime.Now - lastResponseTime).TotalMilliseconds >= 3000 ) {
                                    Progress.Message = "FU_W: WARNING-107 - Unexpected comms problem - " + touchController.commsPort.GetBootloaderResponse();
                                    OnBootloaderProgressEvent( Progress );
                                    nothingUnexpectedHappenedThisLoop = true;
                                    fud.bStallError = true;
                                }
                            }
                        }
                    }
                }
            }

            // Reached on success and on every failure recorded in fud.result. On success it
            // reboots the controller into the application.
            OnFirmwareUpdateComplete( fud );
            // The result comes back through the static field because OnFirmwareUpdateComplete only
            // received a copy of fud.
            fud.result = firmwareUpdateCompleteResult;

            CreateFirmwareUpdateSummary( tryNumber, fud.numStallErrors, touchController );

            ElroNia.FlushAll( "FWU Worker: end" );
            return fud.result;
        }
        /// <summary>
        /// Chooses the start-bootloader command by processor type, using the hardware string when
        /// the type reads "UNKNOWN": "04" and "05" use START_BOOTLOADER_FROM_APPLICATION, and every
        /// other code uses the H7 message code.
        /// </summary>
        private static void SendStartBootloaderFromApplication()
        {
            ProtocolPacketTX applicationTxPacket;
            string processorString = touchController.GetVersionStringId( VersionStringId.PROCESSOR_TYPE );
            if( processorString == "UNKNOWN" ) {
                string controllerHardwareString = touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );
                processorString = GetProcessorTypeFromHardwareString( controllerHardwareString );
            }
            if( processorString == "04" || processorString == "05" ) {
                applicationTxPacket = new ProtocolPacketTX( MsgCode.START_BOOTLOADER_FROM_APPLICATION );
            }
            else {
                applicationTxPacket = new ProtocolPacketTX( MsgCode.MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7 );
            }
            applicationTxPacket.FinalizePacket();
            touchController.commsPort.SendApplicationPacket_NoRetry( applicationTxPacket );
        }
        #endregion


        /// <summary>
        /// Computes a bitwise CRC-16 with polynomial 0x1021, starting value 0 and most significant
        /// bit first. It covers the data region and is compared with the last two bytes read low
        /// byte first; for example, stored bytes 0x34 0x12 mean 0x1234.
        /// </summary>
        private static bool ValidCRC( byte[] zyfBytes )
        {
            ushort crc = 0;

            uint index = JumpToStartOfZYFData( zyfBytes );
            // The range leaves out the last 4 bytes: the two ExtractPInfo reads and the two that
            // hold the CRC itself.
            for( uint i = index; i < zyfBytes.Length - 4; i++ ) {
                crc ^= (ushort)(zyfBytes[i] << 8);
                byte i2;
                for( i2 = 0; i2 < 8; i2++ ) {
                    if( (crc & 0x8000) != 0 ) {
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    }
                    else {
                        crc <<= 1;
                    }
                }
            }

            byte[] crc2 = new byte[2];
            crc2[0] = zyfBytes[zyfBytes.Length - 2];
            crc2[1] = zyfBytes[zyfBytes.Length - 1];
            if( (ushort)((crc2[1] << 8) | crc2[0]) == crc ) {
                return true;
            }
            else {
                return false;
            }
        }


        /// <summary>
        /// The whole firmware file as loaded by FirmwareUpdate_FileChecks. The merged checks read
        /// it, and each try copies its reference into FirmwareUpdateDetails.
        /// </summary>
        static byte[] ZyfFileBytes;

        #region Merged ZYF methods
        /// <summary>
        /// True only when the file's first six bytes equal fixedBytes exactly; a single mismatch
        /// fails it.
        /// </summary>
        private static bool MergedZyfValidFixedString( string filePath )
        {
            bool retValue = false;
            byte[] fixedBytes = { 0x02, 0xC8, 0x14, 0x16, 0x00, 0x00 };
            byte[] fileBytes = new byte[6];
            using( FileStream fs = new FileStream( filePath, FileMode.Open, FileAccess.Read ) ) {
                fs.Read( fileBytes, 0, 6 );
            }
            int @count = 0;
            for( int i = 0; i < fileBytes.Length; i++ ) {
                if( fileBytes[i] != fixedBytes[i] ) {
                    @count++;
                }
            }
            if( @count != 0 ) {
                retValue = false;
            }
            else {
                retValue = true;
            }
            return retValue;
        }
        /// <summary>
        /// Runs the same CRC-16 as ValidCRC over every byte except the last two, reading the file
        /// from disk one byte at a time, and compares it with the stored value read low byte first.
        /// It passes only if the CRC matches and the fixed header matched. For a 5000-byte file,
        /// bytes 0 to 4997 are covered and bytes 4998 and 4999 hold the CRC.
        /// </summary>
        private static bool MergedZyfValidCRC( string filePath )
        {
            bool fileStringOK = MergedZyfValidFixedString( filePath );

            FileStream fs = new FileStream( filePath, FileMode.Open, FileAccess.Read );
            ushort crc = 0;
            byte[] oneByteArray = new byte[2];
            // The loop stops with exactly two bytes left, and the Read after it takes them as the
            // stored CRC.
            while( fs.Position < fs.Length - 2 ) {
                fs.Read( oneByteArray, 0, 1 );
                crc ^= (ushort)(oneByteArray[0] << 8);
                for( byte i2 = 0; i2 < 8; i2++ ) {
                    if( (crc & 0x8000) != 0 ) {
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    }
                    else {
                        crc <<= 1;
                    }
                }
            }
            fs.Read( oneByteArray, 0, 2 );
            ushort crcInFile = (ushort)(oneByteArray[1] << 8 | oneByteArray[0]);
            fs.Close();
            fs.Dispose();
            if( crcInFile == crc && fileStringOK ) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Reads the processor table in ZyfFileBytes: byte 6 holds the entry count, and each 6-byte
        /// entry starts at byte 7 with a two-character ASCII code. A plain code passes when any
        /// entry matches it. For a "+"-joined code such as "07+04", each matching part-entry pair
        /// counts once and the total must equal the number of parts. A table with both 07 and 04
        /// passes; a table with only 07 gives 1 of 2 and fails.
        /// </summary>
        private static bool MergedZyfCheckProcessorType( ref TouchController touchController )
        {
            bool theResult = false;
            uint numProcessorTypes = ZyfFileBytes[6];
            string processorString = touchController.GetVersionStringId( VersionStringId.PROCESSOR_TYPE );
            string controllerHardwareString = touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );
            byte[] bytes = new byte[2];

            if( processorString == "UNKNOWN" ) {
                processorString = GetProcessorTypeFromHardwareString( controllerHardwareString );
            }

            Regex rgx = new Regex( "[+]" );
            if( rgx.IsMatch( processorString ) ) {
                string[] output = processorString.Split( new char[] { '+' } );
                int count = output.Length;
                int @count2 = 0;
                for( int i = 0; i < count; i++ ) {
                    for( int j = 0; j < numProcessorTypes; j++ ) {
                        // Entry j's code is at 7+6j and 8+6j; the four bytes after it hold the
                        // entry's length, which GetFirmwareUpdateBytes uses.
                        bytes[0] = ZyfFileBytes[7 + 6 * j];
                        bytes[1] = ZyfFileBytes[8 + 6 * j];
                        string zyfProcessorString = Encoding.ASCII.GetString( bytes );
                        if( output[i] == zyfProcessorString ) {
                            @count2++;
                        }
                    }
                }
                if( @count2 == count ) {
                    theResult = true;
                }
            }
            else {
                for( int j = 0; j < numProcessorTypes; j++ ) {
                    bytes[0] = ZyfFileBytes[7 + 6 * j];
                    bytes[1] = ZyfFileBytes[8 + 6 * j];
                    string zyfProcessorString = Encoding.ASCII.GetString( bytes );
                    if( processorString == zyfProcessorString ) {
                        theResult = true;
                        break;
                    }
                }
            }
            return theResult;
        }
        #endregion




        #region FirmwareUpdateDetails methods

        /// <summary>
        /// Attached to the reconnected USB controller. It aborts the supervisor thread and waits
        /// for it to end while pumping window messages. It then reports ERROR-101, and because that
        /// text contains "ERR" the first report never returns, so the loop body runs only once.
        /// </summary>
        private static void Delegate_DeviceRemoved( object sender, EventArgs e )
        {
            tsLog( "START: delegate_DeviceRemoved()" );
            firmwareUpdateSupervisor_Thread.Abort();
            while( firmwareUpdateSupervisor_Thread.IsAlive ) {
                Application.DoEvents();
                tsLog( "delegate_DeviceRemoved Sleep(100) ..." );
                Thread.Sleep( 100 );
            }
            while( true ) {
                Progress.Message = "FU_S: ERROR-101 - USB Device Removed";
                OnBootloaderProgressEvent( Progress );
                Application.DoEvents();
                tsLog( "delegate_DeviceRemoved Sleep(1000) ..." );
                Thread.Sleep( 1000 );
            }
        }
        /// <summary>
        /// Prepares the controller for the worker. On non-USB ports it calls StartBootloader; a
        /// failure there is only reported as WARNING-101 and the method still returns true. The
        /// worker's check for BL mode then catches it. On USB the device may reappear with new
        /// details, so it is searched for by physical location.
        /// </summary>
        private static bool FirmwareUpdate_ConnectToBootloader()
        {
            tsLog( "START, FU_ConnectToBootloader()" );

            if( touchController.commsPort.commsPortType != CommsPort.CommsPortType.USB ) {
                if( !FirmwareUpdate.StartBootloader() ) {
                    Progress.Message = "FU_W, WARNING-101 - Unable to start Bootloader";
                    Progress.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
                    OnBootloaderProgressEvent( Progress );
                }
            }
            else {
                _ = touchController.touchControllerType;
                // The location is read from the current controller before that controller can be
                // disposed, and every scan is matched against it.
                string deviceLocationInformation = RalviLix.GetDeviceLocationInformation( touchController.DeviceDetails );
                int numLoops = 0;
                int maxNumLoops = 100;
                string matchedDeviceDetails = null;
                bool foundBootloaderDevice = false;
                bool devicesSearchComplete = false;
                // At most 100 scans with a 9 s wait between them: up to 99 × 9 = 891 s of waiting,
                // plus the time each scan takes.
                while( !devicesSearchComplete ) {
                    numLoops++;
                    tsLog( "numLoops=" + numLoops.ToString() + "/" + maxNumLoops.ToString() );
                    List<string> deviceList = CommsUtils.createListOfConnectedTouchControllers( false );
                    tsLog( "=====Searching devices for match to LocationInformation '" + deviceLocationInformation + "' ..." );
                    for( int i = 0; i < deviceList.Count; i++ ) {
                        // Cleared for each entry, so after a break it holds the entry that
                        // matched, and after a full pass with no match it is null.
                        matchedDeviceDetails = null;
                        if( RalviLix.GetDeviceLocationInformation( deviceList[i] ).Equals( deviceLocationInformation ) ) {
                            matchedDeviceDetails = deviceList[i];
                            tsLog( "=====Matched to '" + matchedDeviceDetails + "'" );
                            // An entry that ends with CommsUtils.blMarker is already in bootloader
                            // mode, and the search ends.
                            if( matchedDeviceDetails.EndsWith( CommsUtils.blMarker ) ) {
                                foundBootloaderDevice = true;
                                tsLog( "=====Found BL device at '" + deviceLocationInformation + "'" );
                                break;
                            }
                            else {
                                tsLog( "=====Found APP device at '" + deviceLocationInformation + "'" );
                                // An application entry gets the start command. An HID ETS device
                                // then counts as found: the old controller is disconnected,
                                // disposed and cleared, and it is reconnected from
                                // matchedDeviceDetails below. Other devices break out and wait for
                                // a bootloader entry at the same location on a later scan.
                                if( touchController.commsPort.isElvezaHidEtsDevice() ) {
                                    foundBootloaderDevice = true;
                                }
                                tsLog( "tc.StartBL() ..." );
                                FirmwareUpdate.StartBootloader();
                                if( !foundBootloaderDevice ) {
                                    break;
                                }
                                tsLog( "tc.Disconnect() ..." );
                                touchController.Disconnect();
                                touchController.Dispose();
                                touchController = null;
                                break;
                            }
                        }
                    }
                    if( foundBootloaderDevice ) {
                        devicesSearchComplete = true;
                    }
                    else {
                        // The last scan without a find gives up, and matchedDeviceDetails is
                        // cleared for the checks below.
                        if( numLoops == maxNumLoops ) {
                            devicesSearchComplete = true;
                            matchedDeviceDetails = null;
                        }
                        else {
                            devicesSearchComplete = false;
                            matchedDeviceDetails = null;
                            int intervalSeconds = 9;
                            int loopCounter = 0;
                            tsLog( "Wait " + intervalSeconds.ToString() + "s for the BL to connect ..." );
                            while( loopCounter < intervalSeconds ) {
                                Thread.Sleep( 1000 );
                                loopCounter++;
                                // Countdown text. From the second scan on it includes the scan
                                // count, for example "delay - 3/100 - 4s".
                                string message = "    Bootloader device connection delay - " + (intervalSeconds - loopCounter).ToString() + "s";
                                if( numLoops > 1 ) {
                                    message = message.Replace( "delay - ", "delay - " + numLoops.ToString() + "/" + maxNumLoops.ToString() + " - " );
                                }
                                Progress.Message = message;
                                Progress.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
                                OnBootloaderProgressEvent( Progress );
                            }
                        }
                    }
                }

                tsLog( "foundBootloaderDevice=" + foundBootloaderDevice.ToString() );
                if( !foundBootloaderDevice ) {
                    Progress.Message = "ERR-106, Unable to find a touch controller in Bootloader mode at " + deviceLocationInformation;
                    OnBootloaderProgressEvent( Progress );
                    return false;
                }
                else {
                    tsLog( "matchedDeviceDetails=" + matchedDeviceDetails );
                    if( matchedDeviceDetails == null ) {
                        Progress.Message = "ERR-106, Unable to find a touch controller in Bootloader mode";
                        OnBootloaderProgressEvent( Progress );
                        return false;
                    }
                    else {
                        tsLog( "cu.Connect(matchedDeviceDetails) ..." );
                        // Puts a fresh connection to the matched entry into the static controller,
                        // and all later code uses this instance.
                        touchController = CommsUtils.getTouchControllerFromListOfConnectedControllers( matchedDeviceDetails );
                        if( touchController == null ) {
                            Progress.Message = "ERR-106, Failed to re-connect to touch controller during FW update.";
                            OnBootloaderProgressEvent( Progress );
                            return false;
                        }

                        // HID ETS devices are set to BL mode here, so the worker's BL-mode check
                        // passes for them.
                        if( touchController.commsPort.isElvezaHidEtsDevice() ) {
                            touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                        }

                        // Attaches the removal handler that the supervisor detaches at the end.
                        // The event chosen depends on whether the device is HID ETS.
                        if( touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB ) {
                            if( touchController.commsPort.isElvezaHidEtsDevice() ) {
                                touchController.tc_applicationDeviceRemovedEvent += new TouchController.TC_ApplicationDeviceRemovedEvent( Delegate_DeviceRemoved );
                            }
                            else {
                                touchController.tc_bootloaderDeviceRemovedEvent += new TouchController.TC_BootloaderDeviceRemovedEvent( Delegate_DeviceRemoved );
                            }
                        }
                    }
                }
            }
            tsLog( "END, FU_ConnectToBootloader(), return ( true )" );
            return true;
        }

        /// <summary>
        /// Returns a filled-in struct for one try. result starts true and becomes false only when
        /// there is no comms port. The per-try flags are reset, and the file bytes, file name,
        /// processor list and images are added. Dictionary.Add throws if the same processor code
        /// appears twice in the list.
        /// </summary>
        private static FirmwareUpdateDetails SetupFirmwareUpdateDetails( FirmwareUpdateDetails _firmwareUpdateDetails, TouchController _touchController )
        {
            _firmwareUpdateDetails.result = true;
            if( _touchController.commsPort == null ) {
                tsLog( "FU_W: touchController.commsPort=null" );
                _firmwareUpdateDetails.result = false;
            }
            _firmwareUpdateDetails.processorTypesToUpdate = new List<string>();
            _firmwareUpdateDetails.allZyfBytes = new Dictionary<string, byte[]>();
            _firmwareUpdateDetails.fwFileBytes = ZyfFileBytes;
            _firmwareUpdateDetails.zyfName = Path.GetFileName( firmwareUpdateFilename );
            _firmwareUpdateDetails.bStallErrorSeen = false;
            _firmwareUpdateDetails.byteToSendForStallError = 0;
            _firmwareUpdateDetails.numStallErrors = 0;
            _firmwareUpdateDetails.bProgrammingComplete = false;
            _firmwareUpdateDetails = GetProcessorTypesToUpdate( _firmwareUpdateDetails, _touchController );
            foreach( string processorType in _firmwareUpdateDetails.processorTypesToUpdate ) {
                _firmwareUpdateDetails.allZyfBytes.Add( processorType, GetFirmwareUpdateBytes( _firmwareUpdateDetails, processorType ) );
            }

            return _firmwareUpdateDetails;
        }

        /// <summary>
        /// Counts the bytes sent since the last call from the change in zyfFileIndex and derives
        /// milliseconds per byte, a time estimate and a percentage. For example, with 50000 bytes
        /// in total and 25000 sent after 5000 ms, the factor is 0.2, the time left is 25000 × 0.2 /
        /// 1000 = 5 s and the percentage is 50.
        /// </summary>
        private static void UpdateFirmwareUpdateProgressMessage( FirmwareUpdateDetails _firmwareUpdateDetails, DateTime _startTime, uint _numSecondsRemainingDisplayed, int _tryNumber, int _maxTries )
        {
            previousNumBytesToSend = currentNumBytesToSend;
            currentNumBytesToSend = _firmwareUpdateDetails.zyfFileIndex;
            // On a processor's first block the index equals data start plus 64. Only those 64
            // bytes are counted, not the jump back from the previous processor's end index, and
            // the shown time is reset to the caller's value.
            if( currentNumBytesToSend == JumpToStartOfZYFData( _firmwareUpdateDetails.allZyfBytes[_firmwareUpdateDetails.processorBeingUpdated] ) + 64 ) {
                previousNumBytesToSend = currentNumBytesToSend - 64;
                numSecondsRemainingShown = _numSecondsRemainingDisplayed;
            }
            totalNumBytesSent += (currentNumBytesToSend - previousNumBytesToSend);
            uint numMsToWriteTheseBytes = (uint)DateTime.Now.Subtract( _startTime ).TotalMilliseconds;

            int totalBytesToSend = _firmwareUpdateDetails.totalBytesToSend;
            int numStallErrors = _firmwareUpdateDetails.numStallErrors;
            // An elapsed time of 0 ms is replaced by 3 ms, so the estimate is not forced to zero
            // right after the start.
            if( numMsToWriteTheseBytes == 0 ) {
                numMsToWriteTheseBytes = 3;
            }
            float factor = (float)(numMsToWriteTheseBytes) / (float)totalNumBytesSent;
            uint numSecondsRemaining = (uint)(((totalBytesToSend - totalNumBytesSent) * factor) / 1000);

            // Truncates: 49999 of 50000 gives 99, and a full 100 is also lowered to 99. 100 is
            // left to OnFirmwareUpdateComplete and to the supervisor's final failure.
            var percentage = (int)((float)totalNumBytesSent / totalBytesToSend * 100);
            if( percentage == 100 ) {
                percentage = 99;
            }
            Progress.PercentComplete = percentage;
            string messageString = "Complete: " + totalNumBytesSent.ToString( "D5" ) + "/" + totalBytesToSend.ToString( "D5" ) + " bytes (" + percentage.ToString( "D2" ) + "%)";
            ElroNia.tsLog( FWU_LOG_LEVEL, messageString + " nbs:" + totalNumBytesSent.ToString() + " nMSt:" + numMsToWriteTheseBytes.ToString() );
            // The time left is shown only from 10% on. Because only smaller estimates replace the
            // shown value, it can only go down within a processor.
            if( percentage >= 10 ) {
                if( numSecondsRemaining < numSecondsRemainingShown ) {
                    numSecondsRemainingShown = numSecondsRemaining;
                }
                messageString = messageString + " TimeLeft: " + numSecondsRemainingShown.ToString( "D2" ) + "s";
            }
            if( _tryNumber > 1 ) {
                messageString = messageString + " try=" + _tryNumber.ToString() + "/" + _maxTries.ToString();
            }
            if( numStallErrors > 0 ) {
                messageString = messageString + " stalls=" + numStallErrors.ToString();
            }
            if( touchController.commsPort.numUsbFlickerFaults > 0 ) {
                messageString = messageString + " flickers=" + touchController.commsPort.numUsbFlickerFaults.ToString();
            }
            Progress.Message = messageString;
        }

        /// <summary>
        /// Only the 64 and 128 hardware markers give "04". For example, "ZXY500-U-OFF-256-..." or
        /// any string without those markers gives "05".
        /// </summary>
        private static string GetProcessorTypeFromHardwareString( string _controllerHardwareString )
        {
            string returnString;
            if( _controllerHardwareString.Contains( "ZXY500-U-OFF-64-" ) ) {
                returnString = "04";
            }
            else if( _controllerHardwareString.Contains( "ZXY500-U-OFF-128-" ) ) {
                returnString = "04";
            }
            else {
                returnString = "05";
            }
            return returnString;
        }
        /// <summary>
        /// Writes a one-line summary of the try. The minimum and maximum USB flicker times are
        /// added only when at least one flicker was counted.
        /// </summary>
        private static void CreateFirmwareUpdateSummary( int _tryNumber, int _numStallErrors, TouchController _touchController )
        {
            string summaryString = "FU_W: SUMMARY - ";
            summaryString = summaryString + "try=" + _tryNumber.ToString();
            summaryString = summaryString + ", stalls=" + _numStallErrors.ToString();
            summaryString = summaryString + ", flickers=" + _touchController.commsPort.numUsbFlickerFaults.ToString();
            if( _touchController.commsPort.numUsbFlickerFaults > 0 ) {
                summaryString = summaryString + ", minUsbFlickerFaultTime=" + _touchController.commsPort.minUsbFlickerFaultTime.ToString();
                summaryString = summaryString + ", maxUsbFlickerFaultTime=" + _touchController.commsPort.maxUsbFlickerFaultTime.ToString();
            }
            tsLog( summaryString );
        }


        /// <summary>
        /// Returns the image for one processor. For merged names it finds the table entry and skips
        /// the header, the table and all earlier entries' data, then copies the entry's length.
        /// Other names get a clone of the whole file. A merged file with no matching entry returns
        /// a one-byte array.
        /// </summary>
        private static byte[] GetFirmwareUpdateBytes( FirmwareUpdateDetails _firmwareUpdateDetails, string _processorType )
        {
            byte[] returnBytes = new byte[1];
            if( _firmwareUpdateDetails.zyfName.ToUpper().StartsWith( "ZXY500_FW_" ) || _firmwareUpdateDetails.zyfName.ToUpper().StartsWith( "ZXYBC1_FW_" ) ) {
                uint numProcessorTypes = _firmwareUpdateDetails.fwFileBytes[6];
                byte[] bytes = new byte[2];
                bool matchFound = false;
                int numSkipToStartOfOurPartialUpdate = 0;
                string processorString = _processorType;
                string controllerHardwareString = touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );

                if( processorString == "UNKNOWN" ) {
                    processorString = GetProcessorTypeFromHardwareString( controllerHardwareString );
                }
                for( int i = 0; i < numProcessorTypes; i++ ) {
                    bytes[0] = _firmwareUpdateDetails.fwFileBytes[7 + (6 * i)];
                    bytes[1] = _firmwareUpdateDetails.fwFileBytes[8 + (6 * i)];
                    string zyfProcessorString = Encoding.ASCII.GetString( bytes );
                    if( processorString == zyfProcessorString ) {
                        matchFound = true;
                        numSkipToStartOfOurPartialUpdate = i;
                        break;
                    }
                }
                // With two entries of 5000 and 8000 bytes, the second one starts at 7 + 12 + 5000
                // = 5019 and 8000 bytes are copied.
                if( matchFound ) {
                    uint indexOfStartOfPartialUpdate = 0;
                    indexOfStartOfPartialUpdate += 7;   // Beginning of file until array of file lengths
                    indexOfStartOfPartialUpdate += (6 * numProcessorTypes);   // Size of each entry in array of file lengths
                    for( int j = 0; j < numSkipToStartOfOurPartialUpdate; j++ ) {
                        // Each earlier entry's length is 4 bytes at 9+6j, read with BitConverter
                        // in the machine's byte order.
                        indexOfStartOfPartialUpdate += BitConverter.ToUInt32( _firmwareUpdateDetails.fwFileBytes, 9 + (6 * j) );
                    }

                    uint lengthToCopy = BitConverter.ToUInt32( _firmwareUpdateDetails.fwFileBytes, 9 + (6 * numSkipToStartOfOurPartialUpdate) );
                    returnBytes = new byte[lengthToCopy];
                    uint index = 0;
                    for( uint i = indexOfStartOfPartialUpdate; i < indexOfStartOfPartialUpdate + lengthToCopy; i++ ) {
                        returnBytes[index] = _firmwareUpdateDetails.fwFileBytes[i];
                        index++;
                    }
                }
                else {
                    _firmwareUpdateDetails.result = false;
                }
            }
            else {
                returnBytes = (byte[])_firmwareUpdateDetails.fwFileBytes.Clone();
            }
            return returnBytes;
        }
        /// <summary>
        /// Builds and sends the download command. Byte 0 depends on the processor: 0x0A for "07",
        /// 0x01 for "04" or "05", and 0x0B for other codes, which also carry the two ASCII code
        /// characters in bytes 7 and 8. Bytes 1 to 4 hold the code size and bytes 5 and 6 the
        /// ExtractPInfo value. ACK continues. BLOCK_WRITTEN marks a stall. Any other reply reports
        /// WARNING-104, waits 3 s and sets result false.
        /// </summary>
        private static FirmwareUpdateDetails SendBootloaderDownloadCommand( FirmwareUpdateDetails _firmwareUpdateDetails )
        {
            if( bDisplayBootloaderFoundMessage ) {
                Progress.Message = "Bootloader found: Starting download ...";
                OnBootloaderProgressEvent( Progress );
                bDisplayBootloaderFoundMessage = false;
            }
            byte[] theBytes;
            if( _firmwareUpdateDetails.processorBeingUpdated == "07" ) {
                theBytes = new byte[7];
                theBytes[0] = 0x0A;
            }
            else if( _firmwareUpdateDetails.processorBeingUpdated == "04" || _firmwareUpdateDetails.processorBeingUpdated == "05" ) {
                theBytes = new byte[7];
                theBytes[0] = 0x01;
            }
            else {
                theBytes = new byte[9];
                theBytes[0] = 0x0B;
            }
            _firmwareUpdateDetails.zyfFileIndex = JumpToStartOfZYFData( _firmwareUpdateDetails.allZyfBytes[_firmwareUpdateDetails.processorBeingUpdated] );
            // The code size leaves out the header before the data and the 4 trailing bytes; a
            // 10000-byte ZYF image gives 9996.
            _firmwareUpdateDetails.ui32CodeSize = ((uint)(_firmwareUpdateDetails.allZyfBytes[_firmwareUpdateDetails.processorBeingUpdated].Length - _firmwareUpdateDetails.zyfFileIndex - 4));
            // BitConverter writes in the machine's byte order.
            Buffer.BlockCopy( BitConverter.GetBytes( _firmwareUpdateDetails.ui32CodeSize ), 0, theBytes, 1, 4 );
            Buffer.BlockCopy( BitConverter.GetBytes( ExtractPInfo( _firmwareUpdateDetails.allZyfBytes[_firmwareUpdateDetails.processorBeingUpdated] ) ), 0, theBytes, 5, 2 );

            if( theBytes[0] == 0x0B ) {
                theBytes[7] = (byte)_firmwareUpdateDetails.processorBeingUpdated.ToCharArray()[0];
                theBytes[8] = (byte)_firmwareUpdateDetails.processorBeingUpdated.ToCharArray()[1];
            }

            touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( theBytes );
            BootloaderProtocol.Response bootloaderResponseCode = touchController.commsPort.GetBootloaderResponseCode();
            switch( bootloaderResponseCode ) {
                // Treated as a stall, so the send loop starts with HandleStallError rather than
                // with a data block.
                case BootloaderProtocol.Response.BLOCK_WRITTEN:
                    Progress.Message = "FU_W - WARNING-103 - Update failed - " + touchController.commsPort.GetBootloaderResponse();
                    Progress.commsPortMode = touchController.commsPort.commsPortMode;
                    OnBootloaderProgressEvent( Progress );
                    _firmwareUpdateDetails.bStallError = true;
                    break;
                case BootloaderProtocol.Response.ACK:
                    break;

                default:
                    Progress.Message = "FU_W - WARNING-104 - Update failed - " + touchController.commsPort.GetBootloaderResponse();
                    Progress.commsPortMode = touchController.commsPort.commsPortMode;
                    OnBootloaderProgressEvent( Progress );
                    Thread.Sleep( 3000 );
                    _firmwareUpdateDetails.result = false;
                    break;
            }
            return _firmwareUpdateDetails;
        }

        /// <summary>
        /// On success it reboots the controller into the application; the result is true only if
        /// StartApplication reports success. On failure it reports WARNING-109 with the last
        /// bootloader response. Either way it stores the outcome in firmwareUpdateCompleteResult
        /// for the worker.
        /// </summary>
        private static void OnFirmwareUpdateComplete( FirmwareUpdateDetails _firmwareUpdateDetails )
        {
            if( _firmwareUpdateDetails.result ) {
                Progress.PercentComplete = 99;
                Progress.Message = "Update Successful: Rebooting Bootloader ...";
                OnBootloaderProgressEvent( Progress );
                tsLog( "FU_W, SA() ..." );
                if( StartApplication() ) {
                    Progress.PercentComplete = 100;
                    Progress.Message = "Update Successful.";
                    _firmwareUpdateDetails.result = true;
                }
                else {
                    Progress.Message = "FU_W: WARNING-108 - SA Timeout";
                    _firmwareUpdateDetails.result = false;
                }
                Progress.commsPortMode = touchController.commsPort.commsPortMode;
                OnBootloaderProgressEvent( Progress );
                tsLog( "FU_W, result=" + _firmwareUpdateDetails.result.ToString() );
            }
            else {
                string progressMsg = "FU_W: WARNING-109 - Update failed - " + touchController.commsPort.GetBootloaderResponse();
                Progress.Message = progressMsg;
                OnBootloaderProgressEvent( Progress );
            }
            firmwareUpdateCompleteResult = _firmwareUpdateDetails.result;
        }

        /// <summary>
        /// Counts the stall both in stallCounter, which restarts at 0 whenever a block is sent, and
        /// in the running total numStallErrors. At 74 stalls in a row it reports ERROR-105, and
        /// that report does not return. On serial it sends the single stall byte and clears the
        /// flag, and the loop then polls again. On USB it only counts, so bStallError stays set and
        /// the loop comes back here after its next poll.
        /// </summary>
        private static FirmwareUpdateDetails HandleStallError( FirmwareUpdateDetails _firmwareUpdateDetails )
        {
            _firmwareUpdateDetails.bStallErrorSeen = true;
            _firmwareUpdateDetails.stallCounter++;
            _firmwareUpdateDetails.numStallErrors++;
            if( _firmwareUpdateDetails.stallCounter >= 74 ) {
                Progress.Message = "FU_W: ERROR-105 - Unable to fix BL STALL.";
                OnBootloaderProgressEvent( Progress );

            }
            else {
                CommsPort.CommsPortType ct = touchController.commsPort.commsPortType;
                switch( ct ) {
                    case CommsPort.CommsPortType.SERIAL:
                    case CommsPort.CommsPortType.USB:
                        if( touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL ) {
                            Progress.Message = "FU_W: WARNING-105 - Sending 0x" + _firmwareUpdateDetails.byteToSendForStallError.ToString( "X2" ) + " to try and fix BL STALL, stallCounter=" + _firmwareUpdateDetails.stallCounter.ToString();
                            OnBootloaderProgressEvent( Progress );
                            byte[] dataToSend = new byte[1];
                            dataToSend[0] = _firmwareUpdateDetails.byteToSendForStallError;
                            touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( dataToSend );
                            _firmwareUpdateDetails.bStallError = false;
                        }
                        break;
                }
            }
            return _firmwareUpdateDetails;
        }

        /// <summary>
        /// Gets the processor codes to update, using the hardware string when the version reads
        /// "UNKNOWN". A plain code is used as it is, even if the table lacks it;
        /// GetFirmwareUpdateBytes then returns one byte for a merged file. For a "+"-joined code,
        /// every table entry that matches a part is added, in the order of the parts. Byte 6 is
        /// read for every file, merged or not.
        /// </summary>
        private static FirmwareUpdateDetails GetProcessorTypesToUpdate( FirmwareUpdateDetails _firmwareUpdateDetails, TouchController _touchController )
        {
            uint numProcessorTypes = _firmwareUpdateDetails.fwFileBytes[6];
            string processorString = _touchController.GetVersionStringId( VersionStringId.PROCESSOR_TYPE );
            string controllerHardwareString = _touchController.GetVersionStringId( VersionStringId.HARDWARE_VERSION_STRING_ID );
            byte[] bytes = new byte[2];

            if( processorString == "UNKNOWN" ) {
                processorString = GetProcessorTypeFromHardwareString( controllerHardwareString );
            }

            Regex rgx = new Regex( "[+]" );
            if( rgx.IsMatch( processorString ) ) {
                string[] output = processorString.Split( new char[] { '+' } );
                int count = output.Length;
                for( int i = 0; i < count; i++ ) {
                    for( int j = 0; j < numProcessorTypes; j++ ) {
                        bytes[0] = _firmwareUpdateDetails.fwFileBytes[7 + (6 * j)];
                        bytes[1] = _firmwareUpdateDetails.fwFileBytes[8 + (6 * j)];
                        string zyfProcessorString = Encoding.ASCII.GetString( bytes );
                        if( output[i] == zyfProcessorString ) {
                            _firmwareUpdateDetails.processorTypesToUpdate.Add( zyfProcessorString );
                        }
                    }
                }
            }
            else {
                _firmwareUpdateDetails.processorTypesToUpdate.Add( processorString );
            }
            return _firmwareUpdateDetails;
        }
        #endregion


        #region ZYF methods
        /// <summary>
        /// Reads a .zyfs file and returns its application version as text: each stored byte is
        /// bitwise inverted and trailing NUL characters are removed. When the header offset is 0 it
        /// returns "".
        /// </summary>
        public static string ExtractApplicationVersionNumber( string zyfsFile )
        {
            byte[] zyfBytes = File.ReadAllBytes( zyfsFile );
            byte[] appFwVerStringBytes = ExtractApplicationVersionString( zyfBytes );
            if( appFwVerStringBytes == null ) {
                return "";
            }
            for( int i = 0; i < appFwVerStringBytes.Length; i++ ) {
                appFwVerStringBytes[i] = (byte)~appFwVerStringBytes[i];
            }
            return System.Text.Encoding.ASCII.GetString( appFwVerStringBytes ).TrimEnd( (char)0 );
        }

        /// <summary>
        /// Reboots the controller from bootloader into the application. On USB it sends a 64-byte
        /// packet starting with 0x02, closes the port and returns true without confirmation. On
        /// serial it sends the packet and pings the application, up to 3 rounds. Any other port
        /// type returns false.
        /// </summary>
        private static bool StartApplication()
        {
            tsLog( "START, SA" );
            bool result = false;
            bool done = false;
            int counter = 0;

            if( touchController.commsPort == null ) {
                return false;
            }
            switch( touchController.commsPort.commsPortType ) {
                case CommsPort.CommsPortType.USB:
                    touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                    byte[] theBytes = new byte[64];
                    theBytes[0] = 0x02;
                    tsLog( "SA: SBP_VLW(REBOOT) ..." );
                    touchController.commsPort.SendBootloaderPacket_NoRetry_VeryLongWait( theBytes );
                    touchController.commsPort.ClosePort();
                    result = true;
                    break;

                case CommsPort.CommsPortType.SERIAL:
                    while( !done ) {
                        touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                        theBytes = new byte[64];
                        theBytes[0] = 0x02;
                        tsLog( "SA: SBP_LW(REBOOT) ..." );
                        touchController.commsPort.SendBootloaderPacket_NoRetry_LongWait( theBytes );
                        // The application is pinged only while a port is still present; if the
                        // port is gone, the round counts as failed.
                        if( touchController.commsPort != null ) {
                            tsLog( "SA: PA() ..." );
                            touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                            result = touchController.PingApplication();
                            if( result ) {
                                break;
                            }
                        }

                        if( result ) {
                            done = true;
                        }
                        counter++;
                        if( counter == 3 ) {
                            result = false;
                            done = true;
                        }
                    }
                    break;
            }
            tsLog( "END, SA, result=" + result.ToString() );

            return result;
        }
        /// <summary>
        /// Each of the first four bytes is bitwise inverted and taken as a character.
        /// </summary>
        private static string ExtractZYFSVersionString( byte[] zyfsBytes )
        {
            byte[] verStringBytes = new byte[4];
            char[] verStrChars = new char[4];
            for( int i = 0; i < verStringBytes.Length; i++ ) {
                verStringBytes[i] = (byte)~zyfsBytes[i];
                verStrChars[i] = (char)verStringBytes[i];
            }
            return new string( verStrChars );
        }
        /// <summary>
        /// The offset is the uint at byte 16. An offset of 0 means there is no version string and
        /// null is returned; otherwise the 10 bytes found there are returned.
        /// </summary>
        private static byte[] ExtractApplicationVersionString( byte[] zyfsBytes )
        {
            uint indexOfStartOfApplicationVersionStringBytes = BitConverter.ToUInt32( zyfsBytes, 16 );
            byte[] appFwVerStringBytes = null;
            if( indexOfStartOfApplicationVersionStringBytes != 0 ) {
                appFwVerStringBytes = new byte[10];
                for( int i = 0; i < appFwVerStringBytes.Length; i++ ) {
                    appFwVerStringBytes[i] = zyfsBytes[indexOfStartOfApplicationVersionStringBytes + i];
                }
            }
            return appFwVerStringBytes;
        }
        /// <summary>
        /// The offset is the uint at byte 4; the 32 bytes found there are returned.
        /// </summary>
        private static byte[] ExtractHashBytes( byte[] zyfsBytes )
        {
            uint indexOfStartOfHashBytes = BitConverter.ToUInt32( zyfsBytes, 4 );
            byte[] hashBytes = new byte[32];
            for( int i = 0; i < hashBytes.Length; i++ ) {
                hashBytes[i] = zyfsBytes[indexOfStartOfHashBytes + i];
            }
            return hashBytes;
        }
        /// <summary>
        /// The offset is the uint at byte 8 plus startIndex, so each of the worker's eight calls
        /// returns the next 32-byte part.
        /// </summary>
        private static byte[] ExtractRsaBytes( byte[] zyfsBytes, ushort startIndex )
        {
            uint indexOfStartOfRsaBytes = (uint)BitConverter.ToUInt32( zyfsBytes, 8 );
            indexOfStartOfRsaBytes += startIndex;
            byte[] rsaBytes = new byte[32];
            for( int i = 0; i < rsaBytes.Length; i++ ) {
                rsaBytes[i] = zyfsBytes[indexOfStartOfRsaBytes + i];
            }
            return rsaBytes;
        }
        /// <summary>
        /// For ZYFS the data starts at the uint stored at byte 12; for ZYF it starts at 0. The
        /// result depends on the static fes, so fes must describe the array passed in.
        /// </summary>
        private static uint JumpToStartOfZYFData( byte[] zyfBytes )
        {
            uint index = 0;
            if( fes == FirmwareEncodingStyle.ZYFS ) {
                byte[] tempBytes = new byte[4];
                for( int i = 0; i < tempBytes.Length; i++ ) {
                    tempBytes[i] = zyfBytes[12 + i];
                }
                index = BitConverter.ToUInt32( tempBytes, 0 );
            }
            return index;
        }
        /// <summary>
        /// Reads the two bytes just before the CRC, low byte at Length-4 and high byte at Length-3.
        /// For example, bytes 0x10 0x27 give 0x2710.
        /// </summary>
        private static UInt16 ExtractPInfo( byte[] zyfBytes )
        {
            return (UInt16)((zyfBytes[zyfBytes.Length - 3] << 8) | zyfBytes[zyfBytes.Length - 4]);
        }
        #endregion

    }
}
