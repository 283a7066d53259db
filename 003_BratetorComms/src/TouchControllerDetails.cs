/*
 * Maps a device-details string to a ready-to-use touch-controller object with its comms port and
 * access mode set. getTouchControllerForDeviceDetails reads the same string three times. First it
 * picks a controller type from the vendor and product id substrings, or from the text "com". It
 * then builds the matching controller subclass and gives it a USB or serial port. Last, it walks
 * the vendor checks again to choose App or BL mode. Any step that ends in UNKNOWN returns false
 * and leaves the caller's reference as it was.
 */
using System;
using System.Windows.Forms;
using Bratetor.Utils;

namespace Bratetor.Comms
{
    /// <summary>
    /// Instances only hold a vendor id, App and BL product ids and a controller type; all detection
    /// is static and does not read them.
    /// </summary>
    public class TouchControllerDetails
    {
		// zyTOOL 'Reference' - i.e. Bratetor USB product IDs ...
		public const ushort BRATETOR_USB_VID				= 0x14C8;
		/// <summary>
		/// An App/BL pair lets one controller type be recognised whether it runs its application or
		/// its bootloader: the type pass accepts either id, and the mode pass tells them apart.
		/// </summary>
		public const ushort ZXY100_USB_PID_APP_GENERIC	= 0x0005;
		public const ushort ZXY100_USB_PID_APP_ALTERNATE	= 0x0008;		// Used in factory for bulk flashing two touchscreens simultaneously .....
		public const ushort ZXY100_USB_PID_BL				= 0x000A;

		public const ushort ZXY110_USB_PID_APP             = 0x0009;
		public const ushort ZXY110_USB_PID_BL              = 0x000D;

		public const ushort ZXY150_USB_PID_APP = 0x0014;
		public const ushort ZXY150_USB_PID_BL  = 0x0015;

		public const ushort ZXY200_USB_PID_APP             = 0x0006;
		public const ushort ZXY200_USB_PID_APP_ALTERNATE   = 0x0018;		// Used in factory for bulk flashing two touchscreens simultaneously .....
		public const ushort ZXY200_USB_PID_BL              = 0x000B;

		public const ushort ZXY300_USB_PID_APP             = 0x0007;
		public const ushort ZXY300_USB_PID_BL              = 0x000C;

		public const ushort ZXY500_USB_PID_APP				= 0x0016;
		/// <summary>
		/// Same value as ZXY200_USB_PID_BL. The type pass tests the ZXY200 ids and has no ZXY500
		/// branch, so details with "pid_000b" are classed as ZXY200 there.
		/// </summary>
		public const ushort ZXY500_USB_PID_BL				= 0x000B;

		public const ushort ELVEZA_HID_ETS_USB_VID		= 0x2566;
		public const ushort ELVEZA_HID_ETS_USB_PID_APP	= 0xD100;
		/// <summary>
		/// This formats as "pid_0000". The type pass accepts it for this vendor, but the mode pass
		/// accepts only the App id, so such a device ends with mode UNKNOWN and the method returns
		/// false.
		/// </summary>
		public const ushort ELVEZA_HID_ETS_USB_PID_BL		= 0x0000;

		public const ushort RALSAREX_HID_ETS_USB_VID			= 0x03f4;
		public const ushort RALSAREX_HID_ETS_USB_PID_APP		= 0x1038;
		public const ushort RALSAREX_HID_ETS_USB_PID_BL		= 0x0000;

		public const ushort OBVOTEC_USB_VID					= 0x2ADE;
		/// <summary>
		/// Obvotec's App id also formats as "pid_0000". Unlike the Elveza and Ralsarex vendors,
		/// both this App id and the BL id resolve to a mode in the mode pass.
		/// </summary>
		public const ushort OBVOTEC_ZXY100_USB_PID_APP			= 0x0000;
		public const ushort OBVOTEC_ZXY100_USB_PID_BL			= 0X0001;

		/// <summary>
		/// One vendor id covers two controller types here; the PID decides between ZXY200 and
		/// ZXY300 and between App and BL.
		/// </summary>
		public const ushort T1_VISIONS_USB_VID				= 0x292A;
		public const ushort T1_VISIONS_ZXY200_USB_PID_APP	= 0x001B;
		public const ushort T1_VISIONS_ZXY200_USB_PID_BL	= 0x001A;
		public const ushort T1_VISIONS_ZXY300_USB_PID_APP	= 0x002B;
		public const ushort T1_VISIONS_ZXY300_USB_PID_BL	= 0x002A;

		/// <summary>
		/// Not read in this file; its short type matches the Int16 collection index taken by
		/// Win32HIDDevice's four-argument constructor.
		/// </summary>
		public const short BRATETOR_CONFIG_COLLECTION = 4;

        /// <summary>
        /// Fixed at false, so tsLog does nothing and logFile is never created.
        /// </summary>
        private static readonly bool DebugWrite = false;
        /// <summary>
        /// Static, so one log is shared by every caller; it is created on the first line actually
        /// logged.
        /// </summary>
        private static ZyLogFile logFile = null;

        /// <summary>
        /// Set only by the constructor; getTouchControllerForDeviceDetails does not consult these
        /// fields.
        /// </summary>
        public TouchController.TouchControllerType touchControllerType;
        public UInt16 usbVendorId;
        public UInt16 usbProductId_App;
        public UInt16 usbProductId_Bl;
        public String deviceDetails;

        /// <summary>
        /// When enabled, the first call builds the shared log with console output, timestamps and
        /// milliseconds; each line gets a tab, "TCD" and a tab in front.
        /// </summary>
        protected static void tsLog(String s)
        {
            if (DebugWrite)
            {
                if (logFile == null)
                {
                    logFile = new ZyLogFile();
                    logFile.enableConsoleOutput(true);
                    logFile.enableMilliSeconds(true);
                    logFile.enableTimeStamps(true);
                }

                logFile.WriteLine("\tTCD\t" + s);
            }

        }

        /// <summary>
        /// Copies the four values as given; deviceDetails is left null.
        /// </summary>
        public TouchControllerDetails(UInt16 new_usbVendorId, UInt16 new_usbProductId_App, UInt16 new_usbProductId_Bl, TouchController.TouchControllerType new_touchControllerType)
        {
            usbVendorId = new_usbVendorId;
            usbProductId_App = new_usbProductId_App;
            usbProductId_Bl = new_usbProductId_Bl;
            touchControllerType = new_touchControllerType;
        }
        
        // -----------------------------------------------------------------------------
        // Autodetect the type of CommsPort required from the deviceDetails string
        // -----------------------------------------------------------------------------
        public static bool getTouchControllerForDeviceDetails(ref TouchController touchController, String deviceDetails)
        {
            // deviceDetails must not be null: the first test calls ToLower on it, which would
            // throw NullReferenceException before any decision.
            tsLog("START: getTouchControllerForDeviceDetails()");
            
            // The controller is built in this local and handed to the caller only at the very end,
            // so every early false return leaves the ref argument unchanged.
            TouchController newTouchController = null;
            // The vendor chain below is tested in order and the first hit wins. The text "com", in
            // any case, is checked before any vid_ test and always means ZXY100 (for example
            // "COM3"). The vid_ and pid_ tests are case-sensitive substring matches, so
            // "vid_14c8&pid_0009" gives ZXY110, while the same text in upper case matches nothing
            // and ends as UNKNOWN.
            TouchController.TouchControllerType deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;

            // ------------------------------------------
            // TouchController type ...
            // ------------------------------------------

            // Check if this device is a COM-port/Serial-port device ...
            if (deviceDetails.ToLower().Contains("com"))
            {
                // Note ..
                //     Assume that all communication occurs via COM-port using original never-been-updated-since-2009 protocol ....
                //     ...  ZXY100 is the ONLY controller supporting this ....
                deviceTouchControllerType = TouchController.TouchControllerType.ZXY100;
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.BRATETOR_USB_VID)))
            {
                // Check if this device is a Standard Bratetor USB Touch controller ...
		       if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY100_USB_PID_APP_GENERIC)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY100_USB_PID_APP_ALTERNATE)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY100_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY100 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY100;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY110_USB_PID_APP)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY110_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY110 or a SmartCenter-M + ZXY110 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY110;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY150_USB_PID_APP)) ||
   		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY150_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY150 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY150;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY200_USB_PID_APP)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY200_USB_PID_APP_ALTERNATE)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY200_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY200 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY200;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY300_USB_PID_APP)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY300_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY300 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY300;
		       }

		       else
		       {
		       	// USB device present is unknown .....
		           deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.ELVEZA_HID_ETS_USB_VID)))
            {
               // Either Elveza id is handled as a ZXY100.
               if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ELVEZA_HID_ETS_USB_PID_APP)) ||
                   deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ELVEZA_HID_ETS_USB_PID_BL)))
               {
		       	// USB device present is Elveza Touch Controller ....
                   deviceTouchControllerType = TouchController.TouchControllerType.ZXY100;
               }
		       else
		       {
		       	// USB device present is unknown .....
                   deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.RALSAREX_HID_ETS_USB_VID)))
            {
               // Either Ralsarex id is handled as a ZXY100, as for Elveza.
               if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.RALSAREX_HID_ETS_USB_PID_APP)) ||
                   deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.RALSAREX_HID_ETS_USB_PID_BL)))
               {
		       	// USB device present is Ralsarex Touch Controller ....
                   deviceTouchControllerType = TouchController.TouchControllerType.ZXY100;
               }
		       else
		       {
		       	// USB device present is unknown .....
                   deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.OBVOTEC_USB_VID)))
            {
			// Both Obvotec ids map to ZXY100; any other PID under this vendor is UNKNOWN.
			if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.OBVOTEC_ZXY100_USB_PID_APP)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.OBVOTEC_ZXY100_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY100 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY100;
		       }
		       else
		       {
		       	// USB device present is unknown .....
                   deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.T1_VISIONS_USB_VID)))
            {
			// The ZXY200 pair is tested before the ZXY300 pair; a PID in neither pair leaves the
			// type UNKNOWN.
			if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY200_USB_PID_APP)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY200_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY200 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY200;
		       }
			else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY300_USB_PID_APP)) ||
		           deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY300_USB_PID_BL)))
		       {
		       	// USB device present is a ZXY300 ....
		           deviceTouchControllerType = TouchController.TouchControllerType.ZXY300;
		       }      
		      else
		      {
		      	// USB device present is unknown .....
		           deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
		       }
            }
            else
            {
		       	// Device type not supported .....
                deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
            }

            // Each case stores the one new object twice: as the TouchController result and in a
            // typed member. ZXY100 and ZXY110 go into their own fields and clear
            // multiTouchController. ZXY150, ZXY200 and ZXY300 are reached through
            // multiTouchController only.
            switch (deviceTouchControllerType)
            {
               case TouchController.TouchControllerType.ZXY100:
                   ZXY100 zxy100 = new ZXY100();
                   newTouchController = zxy100;
                   newTouchController.zxy100 = zxy100;
                   newTouchController.multiTouchController = null;
                   newTouchController.touchControllerType = deviceTouchControllerType;
                   break;
               case TouchController.TouchControllerType.ZXY110:
                   ZXY110 zxy110 = new ZXY110();
                   newTouchController = zxy110;
                   newTouchController.zxy110 = zxy110;
                   newTouchController.multiTouchController = null;
                   newTouchController.touchControllerType = deviceTouchControllerType;
                   break;
               case TouchController.TouchControllerType.ZXY150:
                   ZXY150 zxy150 = new ZXY150();
                   newTouchController = zxy150;
                   newTouchController.multiTouchController = zxy150;			//note naming to support zytool
                   newTouchController.touchControllerType = deviceTouchControllerType;
                   break;
               case TouchController.TouchControllerType.ZXY200:
                   ZXY200 zxy200 = new ZXY200();
                   newTouchController = zxy200;
                   newTouchController.multiTouchController = zxy200;			//note naming to support zytool
                   newTouchController.touchControllerType = deviceTouchControllerType;
                   break;
               case TouchController.TouchControllerType.ZXY300:
                   ZXY300 zxy300 = new ZXY300();
                   newTouchController = zxy300;
                   newTouchController.multiTouchController = zxy300;			//note naming to support zytool
                   newTouchController.touchControllerType = deviceTouchControllerType;
                   break;
               // Covers UNKNOWN and any enum value without a case, which leads to the false return
               // just below.
               default:
                   newTouchController = null;
                   break;
            }

            // Stops before any port is created, for example for a vendor id none of the branches
            // know.
            if (newTouchController == null)
            {
                return false;
            }

            // ------------------------------------------
            // TouchController CommsPort type ...
            // ------------------------------------------
            if (deviceDetails.Contains("vid_") && deviceDetails.Contains("pid_"))
            {
                // The port kind depends only on both markers "vid_" and "pid_" being present, not
                // on which vendor branch matched. A plain "COM3" therefore gets CommsPortSerial.
                tsLog("newTouchController.commsPort = new CommsPortUSB() ...");
                newTouchController.commsPort = new CommsPortUSB();
                tsLog("Done.");
            }
            else
            {
                tsLog("newTouchController.commsPort = new CommsPortSerial() ...");
                newTouchController.commsPort = new CommsPortSerial();
                tsLog("Done.");
            }
            if (newTouchController.commsPort == null)
            {
                return false;
            }

            // Rejects a port whose commsPortType still reads UNKNOWN after construction. After
            // this check the mode is reset to UNKNOWN, and the vendor chain is walked again to
            // choose APP or BL. An id that only the type pass knows therefore still fails at the
            // final mode check.
            if (newTouchController.commsPort.commsPortType == CommsPort.CommsPortType.UNKNOWN)
            {
                return false;
            }


            // ------------------------------------------
            // TouchController Device Access mode ...
            // ------------------------------------------
            newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;

            // Check if this device is a COM-port/Serial-port device ...
            if (deviceDetails.ToLower().Contains("com"))
            {
                // Note ..
                //     Assume that all communication occurs via COM-port using original never-been-updated-since-2009 protocol ....
                //     ...  ZXY100 is the ONLY controller supporting this ....
                newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.BRATETOR_USB_VID)))
            {
                // Check if this device is a Standard Bratetor USB Touch controller ...
		       if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY100_USB_PID_APP_GENERIC)) ||
		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY100_USB_PID_APP_ALTERNATE)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY110_USB_PID_APP)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY150_USB_PID_APP)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY200_USB_PID_APP)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY200_USB_PID_APP_ALTERNATE)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY300_USB_PID_APP)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY500_USB_PID_APP)))
		       {
		       	// USB device present is in App mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY100_USB_PID_BL)) ||
		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY110_USB_PID_BL)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY150_USB_PID_BL)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY200_USB_PID_BL)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY300_USB_PID_BL)) ||
   		       			deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ZXY500_USB_PID_BL)))
		       {
		       	// USB device present is in BL mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
		       }
		       
		       else
		       {
		       	// USB device present is unknown .....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.ELVEZA_HID_ETS_USB_VID)))
            {
               // Only the App id gives APP here; the BL id accepted in the type pass ("pid_0000")
               // falls to UNKNOWN, and the method returns false.
               if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.ELVEZA_HID_ETS_USB_PID_APP)))
               {
		       	// USB device present is Elveza Touch Controller in App mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
               }
		       else
		       {
		       	// USB device present is unknown .....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.RALSAREX_HID_ETS_USB_VID)))
            {
               // Same rule as for Elveza: only the App id resolves to a mode.
               if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.RALSAREX_HID_ETS_USB_PID_APP)))
               {
		       	// USB device present is Ralsarex Touch Controller ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
               }
		       else
		       {
		       	// USB device present is unknown .....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.OBVOTEC_USB_VID)))
            {
               // The App id is tested first, so details carrying "pid_0000" are APP and those
               // carrying "pid_0001" are BL.
               if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.OBVOTEC_ZXY100_USB_PID_APP)))
               {
		       	// ZXY100 USB device present is in App mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.OBVOTEC_ZXY100_USB_PID_BL)))
		       {
		       	// USB device present is in BL mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
		       }
		       else
		       {
		       	// USB device present is unknown .....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
		       }
            }
            else if (deviceDetails.Contains(string.Format("vid_{0:x4}", TouchControllerDetails.T1_VISIONS_USB_VID)))
            {
               // The App ids of both controller types map to APP and both BL ids map to BL; the
               // type was already settled in the first pass.
               if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY200_USB_PID_APP)) ||
               	deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY300_USB_PID_APP)))
               {
		       	// USB device present is in App mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
		       }
		       else if (deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY200_USB_PID_BL)) ||
		       	deviceDetails.Contains(string.Format("pid_{0:x4}", TouchControllerDetails.T1_VISIONS_ZXY300_USB_PID_BL)))
		       {
		       	// USB device present is in BL mode ....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
		       }
		       else
		       {
		       	// USB device present is unknown .....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
		       }
            }
            else
            {
		       	// Device type not supported .....
		           newTouchController.commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
            }
            
            
            // The last gate. When it returns false, the controller and port built above are
            // dropped and the caller's reference is untouched.
            if (newTouchController.commsPort.commsPortMode == CommsPort.CommsPortMode.UNKNOWN)
            {
                return false;
            }

            // ------------------------------------------
            // TouchController final tweaks ....
            // ------------------------------------------
            touchController = newTouchController;
            // Clears only the local variable; the caller's touchController keeps the object.
            newTouchController = null;

        // Reached only on success, because every failing path returns before this END line.
        tsLog("END: getTouchControllerForDeviceDetails()");
                        
            // On true, touchController holds a controller with a USB or serial port whose mode is
            // APP or BL.
            return true;
        }
    }
}
