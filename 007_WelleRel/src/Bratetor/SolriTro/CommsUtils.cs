/*
 * Keeps one process-wide registry of touch controllers: a list of supported models, each a USB
 * vendor ID with firmware and bootloader product IDs, and a dictionary of the controllers this
 * program has connected to. The support list comes from a modifier string, from explicit flags or,
 * when it is empty, from Customizations.thisCustomization. createListOfConnectedTouchControllers
 * probes each entry through Win32HIDDevice, connects to every device found, builds display strings
 * and stores the connections under their lowercased bracketed location. Later calls find
 * controllers again from those display strings, reconnect by serial number, reset them, or convert
 * between display strings and Windows HID device paths; COM ports are opened directly instead.
 */
namespace Bratetor.SolriTro
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;


    /// <summary>
    /// Every member is static, so the support list, the connection dictionary and the baud rates
    /// are shared by all callers in the process, and a change made by one call is seen by the next.
    /// </summary>
    public static class CommsUtils
    {
        /// <summary>
        /// Baud rate given to CommsPortSerial when a ZXY100 or ZXY500 is opened on a COM port;
        /// SetBaudRates changes it for ports opened after that call.
        /// </summary>
        static int firmwareBaudRate = 115200;
        /// <summary>
        /// Only stored and returned here; SetBaudRates and GetBootloaderBaudRate are the only code
        /// in this file that touches it.
        /// </summary>
        static int bootloaderBaudRate = 115200;
        /// <summary>
        /// Appended to a display string when the controller answered in bootloader mode;
        /// getDevicePathFromDeviceDetails removes it again before reading the bracketed path.
        /// </summary>
        public static string blMarker = "##BL#";
        
        //
        //#################################################################
        //  Logging
        //#################################################################
        //
        static void tsLog(string s)
        {
            // Tags each message with "CU" between tabs so these lines can be told apart in the
            // shared log, and always logs at LongDebug.
            ElroNia.tsLog(ElroNia.enumLogLevels.LongDebug, "\tCU\t" + s);
        }

        //
        //#################################################################
        //  CORE METHODS
        //#################################################################
        //
        static List<TouchControllerDetails> listOfTouchControllersToSupport =
            new List<TouchControllerDetails>();
        /// <summary>
        /// Key is the lowercased text between the first pair of brackets of a display string, as
        /// made by stripBracketsFromDeviceDetails; the value may be null for the "nothing
        /// connected" placeholder, so every reader must check for null.
        /// </summary>
        static Dictionary<string, TouchController> dictionaryOfConnectedTouchControllers =
            new Dictionary<string, TouchController>();

        /// <summary>
        /// Used as a dictionary key with a null controller when a listing finds nothing, which
        /// keeps the dictionary from being empty after a listing.
        /// </summary>
        public static string string_NOTHING_CONNECTED = "No controllers found";

        /// <summary>
        /// Only controllers that still hold a comms port are disconnected and disposed; null
        /// placeholders and port-less controllers are simply dropped. Because the support list is
        /// emptied too, the next listing rebuilds it from the customization unless a modifier or
        /// flags are given first.
        /// </summary>
        public static void clearList()
        {
            //#####################################################
            //# Disconnects from all controllers and
            //# clears the list of 'supported and connected'
            //# controllers
            //#####################################################
            foreach (KeyValuePair<string, TouchController> kvp in dictionaryOfConnectedTouchControllers)
            {
                // Setting the local copy to null only clears this variable; the dictionary entry
                // goes away with the Clear call below.
                TouchController tc = kvp.Value;
                if (tc != null)
                {
                    if (tc.commsPort != null)
                    {
                        tc.Disconnect();
                        tc.Dispose();
                        tc = null;
                    }
                }
            }
            // Both collections are cleared only after the loop, since changing a Dictionary while
            // it is being enumerated throws InvalidOperationException.
            listOfTouchControllersToSupport.Clear();
            dictionaryOfConnectedTouchControllers.Clear();
        }

        /// <summary>
        /// Keeps every connection whose key contains the bracketed location of keepThisController
        /// and closes the rest. Matching is by substring: if keepThisController has no brackets,
        /// the location is "" and every key contains it, so nothing is closed.
        /// </summary>
        public static void DisconnectAllButThis(string keepThisController)
        {
            //keepThisController == device location in brackets

            string deviceLocation = stripBracketsFromDeviceDetails(keepThisController);

            
            // Enumerates a snapshot list so entries can be removed from the real dictionary inside
            // the loop without breaking the enumerator.
            foreach (KeyValuePair<string, TouchController> kvp in new List<KeyValuePair<string, TouchController>>(dictionaryOfConnectedTouchControllers))
            {
                TouchController tc = kvp.Value;
                string deviceKey = kvp.Key;
                if (tc != null)
                {
                    // Keys are lowercase and stripBracketsFromDeviceDetails also lowercases, so
                    // this comparison ignores the case of the caller's string.
                    if (!deviceKey.Contains(deviceLocation))
                    {
                        tc.Disconnect();
                        tc.Dispose();
                        tc = null;
                        // Null-valued entries such as the placeholder are skipped by the null
                        // check above and stay in the dictionary.
                        dictionaryOfConnectedTouchControllers.Remove(deviceKey);


                    }
                }
            }
        }

        /// <summary>
        /// Maps a named preset to the fifteen positional flags of the overload below, in its
        /// parameter order: ZXY100, JCDECAUX, ZXY110, ZXY150, ZXY200, EDGE_X, ZXY300, ZXY500, T1
        /// ZXY200, T1 ZXY300, ORGA, ELVEZA_HID_ETS, EVTETEC, PELVOVO, BC1. Matching ignores case
        /// through ToUpper; a null modifier throws NullReferenceException and an unknown one
        /// throws.
        /// </summary>
        public static void defineTouchControllerSupport(string modifier)
        {
            switch (modifier.ToUpper())
            {
                case "ALL":
                    defineTouchControllerSupport(true, true, true, true, true, true, true, true, true, true, true, true, true, true, true);
                    break;

                case "MT":
                    // "MT" enables ZXY150, ZXY200, EDGE_X, ZXY300, ZXY500 and the EVTETEC and
                    // PELVOVO ZXY500 variants.
                    defineTouchControllerSupport(false, false, false, true, true, true, true, true, false, false, false, false, true, true, false);
                    break;

                case "BC":
                    // Only the last flag, BC1, is set.
                    defineTouchControllerSupport(false, false, false, false, false, false, false, false, false, false, false, false, false, false, true);
                    break;

                case "MT+BC":
                    defineTouchControllerSupport(false, false, false, true, true, true, true, true, false, false, false, false, true, true, true);
                    break;

                case "STANDARD":
                    // "STANDARD" is every standard model, both ZXY500 variants and BC1, without
                    // the T1, ORGA and ELVEZA entries; "STANDARD-BC" below is the same without
                    // BC1.
                    defineTouchControllerSupport(true, true, true, true, true, true, true, true, false, false, false, false, true, true, true);
                    break;

                case "STANDARD-BC":
                    defineTouchControllerSupport(true, true, true, true, true, true, true, true, false, false, false, false, true, true, false);
                    break;

                case "ZXY500":
                    // Only the three ZXY500 entries are enabled.
                    defineTouchControllerSupport(false, false, false, false, false, false, false, true, false, false, false, false, true, true, false);
                    break;

                default:
                    throw new Exception("defineTouchControllerSupport: Bad modifier");
            }
        }

        /// <summary>
        /// Fallback used when the support list is empty at listing time; the choice depends only on
        /// Customizations.thisCustomization.
        /// </summary>
        static void defineTouchControllerSupport()
        {
            bool Bratetor_ZXY100_Supported = false;
            bool Bratetor_ZXY100_JCDECAUX_Supported = false;
            bool Bratetor_ZXY110_Supported = false;
            bool Bratetor_ZXY150_Supported = false;
            bool Bratetor_ZXY200_Supported = false;
            bool Bratetor_ZXY200_EDGE_X_Supported = false;
            bool Bratetor_ZXY300_Supported = false;
            bool Bratetor_ZXY500_Supported = false;
            bool Bratetor_ZXY200_T1_Supported = false;
            bool Bratetor_ZXY300_T1_Supported = false;
            bool Bratetor_ZXY100_ORGA_Supported = false;
            bool ELVEZA_HID_ETS_Supported = false;
            bool Bratetor_ZXY500_EVTETEC_Supported = false;
            bool Bratetor_ZXY500_PELVOVO_Supported = false;
            bool Bratetor_ZXYBC1_Supported = false;

            // EDGE_X, ELVEZA_HID_ETS, ORGA and T1_VISIONS each enable only their own models; every
            // other customization, including the default BRATETOR, falls through to default.
            switch (Customizations.thisCustomization)
            {
                //##################################################################################
                //# EDGE-X work
                //##################################################################################
                case Customizations.CustomizationOptions.EDGE_X_ZXY200:
                    Bratetor_ZXY200_EDGE_X_Supported = true;
                    break;
                //##################################################################################
                //# Elveza work
                //##################################################################################
                case Customizations.CustomizationOptions.ELVEZA_HID_ETS:
                    Bratetor_ZXY100_Supported = true;
                    ELVEZA_HID_ETS_Supported = true;
                    break;
                //##################################################################################
                //# ORGA work
                //##################################################################################
                case Customizations.CustomizationOptions.ORGA:
                    Bratetor_ZXY100_ORGA_Supported = true;
                    break;
                //##################################################################################
                //# T1 Visions support
                //##################################################################################
                case Customizations.CustomizationOptions.T1_VISIONS:
                    Bratetor_ZXY200_T1_Supported = true;
                    Bratetor_ZXY300_T1_Supported = true;
                    break;
                default:
                    // Inside default, BRATETOR_INTERNAL adds the standard ZXY100 to ZXY300 models
                    // on top of the ZXY500 variants and BC1 that every other customization gets.
                    if (Customizations.thisCustomization == Customizations.CustomizationOptions.BRATETOR_INTERNAL)
                        {
                            Bratetor_ZXY100_Supported = true;
                            Bratetor_ZXY100_JCDECAUX_Supported = true;
                            Bratetor_ZXY110_Supported = true;
                            Bratetor_ZXY150_Supported = true;
                            Bratetor_ZXY200_Supported = true;
                            Bratetor_ZXY200_EDGE_X_Supported = true;
                            Bratetor_ZXY300_Supported = true;
                        }
                    Bratetor_ZXY500_Supported = true;
                    Bratetor_ZXY500_EVTETEC_Supported = true;
                    Bratetor_ZXY500_PELVOVO_Supported = true;
                    Bratetor_ZXYBC1_Supported = true;
                    break;
            }
            defineTouchControllerSupport(Bratetor_ZXY100_Supported,
                Bratetor_ZXY100_JCDECAUX_Supported,
                Bratetor_ZXY110_Supported,
                Bratetor_ZXY150_Supported,
                Bratetor_ZXY200_Supported,
                Bratetor_ZXY200_EDGE_X_Supported,
                Bratetor_ZXY300_Supported,
                Bratetor_ZXY500_Supported,
                Bratetor_ZXY200_T1_Supported,
                Bratetor_ZXY300_T1_Supported,
                Bratetor_ZXY100_ORGA_Supported,
                ELVEZA_HID_ETS_Supported,
                Bratetor_ZXY500_EVTETEC_Supported,
                Bratetor_ZXY500_PELVOVO_Supported,
                Bratetor_ZXYBC1_Supported);
            return;
        }

        /// <summary>
        /// Rebuilds the support list from the flags, but first rejects mixes of vendor/product ID
        /// groups that cannot be listed together by throwing, in which case the old list is left as
        /// it was.
        /// </summary>
        public static void defineTouchControllerSupport(bool Bratetor_ZXY100_Supported,
                                                            bool Bratetor_ZXY100_JCDECAUX_Supported,
                                                            bool Bratetor_ZXY110_Supported,
                                                            bool Bratetor_ZXY150_Supported,
                                                            bool Bratetor_ZXY200_Supported,
                                                            bool Bratetor_ZXY200_EDGE_X_Supported,
                                                            bool Bratetor_ZXY300_Supported,
                                                            bool Bratetor_ZXY500_Supported,
                                                            bool T1_ZXY200_Supported,
                                                            bool T1_ZXY300_Supported,
                                                            bool ORGA_ZXY100_Supported,
                                                            bool ELVEZA_HID_ETS_Supported,
                                                            bool Bratetor_ZXY500_EVTETEC_Supported,
                                                            bool Bratetor_ZXY500_PELVOVO_Supported,
                                                            bool Bratetor_ZXYBC1_Supported)
        {
            //#####################################################
            //# CreateListOfSupportedControllers
            //# creates a list of supported controllers.
            //# Note: it is NOT a list of connected controllers.
            //#####################################################
            bool bTooManyVIDPIDCombinations = false;
            // Any standard model together with ORGA or either T1 model is rejected. EDGE_X, the
            // ZXY500 variants and BC1 are not counted on the standard side here.
            if ((Bratetor_ZXY100_Supported == true ||
                Bratetor_ZXY100_JCDECAUX_Supported == true ||
                Bratetor_ZXY110_Supported == true ||
                Bratetor_ZXY150_Supported == true ||
                Bratetor_ZXY200_Supported == true ||
                Bratetor_ZXY300_Supported == true ||
                Bratetor_ZXY500_Supported == true) &&
                (ORGA_ZXY100_Supported == true ||
                T1_ZXY200_Supported == true ||
                T1_ZXY300_Supported == true))
            {
                //# Standard combo isn't compatible with ORGA or T1 combo.
                bTooManyVIDPIDCombinations = true;
            }
            // Plain ZXY100 is left out of this check, so ZXY100 together with ELVEZA_HID_ETS is
            // allowed, as the ELVEZA_HID_ETS customization requests.
            if ((Bratetor_ZXY100_JCDECAUX_Supported == true ||
                Bratetor_ZXY110_Supported == true ||
                Bratetor_ZXY150_Supported == true ||
                Bratetor_ZXY200_Supported == true ||
                Bratetor_ZXY300_Supported == true ||
                Bratetor_ZXY500_Supported == true))
            {
                //# Standard combo isn't compatible with ELVEZA_HID_ETS.
                if (ELVEZA_HID_ETS_Supported == true)
                {
                    bTooManyVIDPIDCombinations = true;
                }
            }
            // This rule throws only when ORGA, at least one T1 model and ELVEZA_HID_ETS are all
            // set together.
            if (((ORGA_ZXY100_Supported == true &&
                        (T1_ZXY200_Supported == true || T1_ZXY300_Supported == true))) &&
                (ELVEZA_HID_ETS_Supported == true))
            {
                //# ORGA or T1 combo isn't compatible with ELVEZA_HID_ETS.
                bTooManyVIDPIDCombinations = true;
            }

            // The throw comes before the Clear below, so a rejected combination keeps the previous
            // support list.
            if (bTooManyVIDPIDCombinations == true)
            {
                throw new Exception("defineTouchControllerSupport: Unable to support the selected VID:PID combinations.");
            }
            // Entries are added in a fixed order, and the listing probes them in that order, so it
            // also sets the order of the display strings returned.
            listOfTouchControllersToSupport.Clear();
            // Each entry pairs a vendor ID with two product IDs and a controller type; the listing
            // probes the entry's usbProductId_App for firmware mode and usbProductId_Bl for
            // bootloader mode.
            if (Bratetor_ZXY100_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    5,
                    10,
                    TouchController.TouchControllerType.ZXY100));
            }
            if (Bratetor_ZXY100_JCDECAUX_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    8,
                    10,
                    TouchController.TouchControllerType.ZXY100));
            }
            if (Bratetor_ZXY110_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    9,
                    13,
                    TouchController.TouchControllerType.ZXY110));
            }
            if (Bratetor_ZXY150_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    20,
                    21,
                    TouchController.TouchControllerType.ZXY150));
            }
            if (Bratetor_ZXY200_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    6,
                    11,
                    TouchController.TouchControllerType.ZXY200));
            }
            if (Bratetor_ZXY200_EDGE_X_Supported == true)
            {
                // Same vendor, bootloader product ID and ZXY200 type as the plain ZXY200 entry,
                // but with its own firmware product ID, so both can be listed at once without
                // duplicating the bootloader probe's results.
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    24,
                    11,
                    TouchController.TouchControllerType.ZXY200));
            }

            if (Bratetor_ZXY300_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    7,
                    12,
                    TouchController.TouchControllerType.ZXY300));
            }

            if (Bratetor_ZXY500_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    22,
                    23,
                    TouchController.TouchControllerType.ZXY500));
            }

            if (Bratetor_ZXY500_EVTETEC_Supported == true)
            {
                // EVTETEC and PELVOVO share the bootloader product ID of the plain ZXY500, so a
                // ZXY500 in bootloader mode is found once per enabled ZXY500 entry; the duplicate
                // check in the listing keeps one copy.
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    25,
                    23,
                    TouchController.TouchControllerType.ZXY500));
            }

            if (Bratetor_ZXY500_PELVOVO_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x14C8,
                    26,
                    23,
                    TouchController.TouchControllerType.ZXY500));
            }

            if (ORGA_ZXY100_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x2ADE,
                    0,
                    1,
                    TouchController.TouchControllerType.ZXY100
                    ));
            }

            if (ELVEZA_HID_ETS_Supported == true)
            {
                // ELVEZA_HID_ETS adds two entries with different vendor IDs, both treated as
                // ZXY100.
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x2566,
                    0xD100,
                    0,
                    TouchController.TouchControllerType.ZXY100
                    ));
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x03F4,
                    0x1038,
                    0,
                    TouchController.TouchControllerType.ZXY100
                    ));
            }
            if (T1_ZXY200_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x292A,
                    27,
                    26,
                    TouchController.TouchControllerType.ZXY200));
            }
            if (T1_ZXY300_Supported == true)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    0x292A,
                    43,
                    42,
                    TouchController.TouchControllerType.ZXY300));
            }
            if (Bratetor_ZXYBC1_Supported == true)
            {
              listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                  0x14C8,
                  28,
                  29,
                  TouchController.TouchControllerType.ZXYBC1));
            }

            // An empty list here makes the next listing call fall back to the customization
            // defaults, because it tests Count before probing.
            if (listOfTouchControllersToSupport.Count == 0)
            {
                //Just blank it, since we may want to return to the default list of controllers later.
                listOfTouchControllersToSupport = new List<TouchControllerDetails>();
            }
        }

        /// <summary>
        /// Replaces the support list from the preset name and then lists, so an invalid name throws
        /// before any device is probed.
        /// </summary>
        public static List<string> createListOfConnectedTouchControllers(string supportedControllers, bool bGetVersionsInfo)
        {
            defineTouchControllerSupport(supportedControllers);
            return createListOfConnectedTouchControllers(bGetVersionsInfo);
        }

        public static List<string> createListOfConnectedTouchControllers(bool bGetVersionsInfo)
        {
            //#####################################################
            //# createListOfConnectedTouchControllers
            //#
            //# Returns a list of connected controllers...
            //# ... also stores the list of connected controllers,
            //# along with the devices in dictionaryOfConnectedTouchControllers.
            //#
            //# The Win32 'DisconnectDevice' is called as part of the
            //# Connect() and some other functions.
            //# If DisconnectDevice is called, any connected device(s)
            //# may get disconnected. So, we have to connect to a
            //# device to see if it is active.
            //#####################################################
            List<string> returnListOfConnectedControllers = new List<string>();

            // Lazily chooses support from the customization, so calling this without defining
            // support first still probes something.
            if (listOfTouchControllersToSupport.Count == 0)
            {
                defineTouchControllerSupport();
            }
            List<string> listOfConnectedControllers = new List<string>();
            List<string> listOfDevicesConnectedFirmware;
            List<string> listOfDevicesConnectedBootloader;
            List<string> rawListOfConnectedControllers = new List<string>();
            Int16 maxNumberOfHIDCollections = 0;
            TouchController touchController;
            for (int indexListOfSupportedControllers = 0;
                indexListOfSupportedControllers < listOfTouchControllersToSupport.Count;
                indexListOfSupportedControllers++)
            {
                // Reset on every pass so a BC1 entry's value of 2 does not carry over to the
                // entries after it.
                maxNumberOfHIDCollections = 4;
                if (listOfTouchControllersToSupport[indexListOfSupportedControllers].touchControllerType == TouchController.TouchControllerType.ZXYBC1)
                {
                    // BC1 has 1 HID Collection for FW mode. The Win32 Device driver only has ('MaxNumberOfHIDCollections' + 1)
                    // control pipes for collections. So, add +1 to make it satisfied for the USB Comm Library.
                    maxNumberOfHIDCollections = 2;
                }
                // Firmware-mode probe: lists HID devices with this entry's vendor ID and
                // usbProductId_App.
                Win32HIDDevice win32HIDDevice_Firmware = new Win32HIDDevice(
                    listOfTouchControllersToSupport[indexListOfSupportedControllers].usbVendorId,
                    listOfTouchControllersToSupport[indexListOfSupportedControllers].usbProductId_App,
                    maxNumberOfHIDCollections, "");
                listOfDevicesConnectedFirmware = win32HIDDevice_Firmware.ListDevices();
                win32HIDDevice_Firmware.DisconnectDevice();
                foreach ( string s in listOfDevicesConnectedFirmware )
                {
                    rawListOfConnectedControllers.Add(s);
                }

                // Bootloader-mode probe with usbProductId_Bl, passing -1 for the collection count
                // instead of the firmware value.
                Win32HIDDevice win32HIDDevice_Bootloader = new Win32HIDDevice(
                    listOfTouchControllersToSupport[indexListOfSupportedControllers].usbVendorId,
                    listOfTouchControllersToSupport[indexListOfSupportedControllers].usbProductId_Bl,
                    -1, "");
                listOfDevicesConnectedBootloader = win32HIDDevice_Bootloader.ListDevices();
                win32HIDDevice_Bootloader.DisconnectDevice();
                foreach (string s in listOfDevicesConnectedBootloader)
                {
                    rawListOfConnectedControllers.Add(s);
                }

                // rawListOfConnectedControllers is never cleared between passes, so each pass adds
                // the earlier results again; the Contains check keeps each bracketed device string
                // only once.
                foreach (string s in rawListOfConnectedControllers)
                {
                    // Wrapping in brackets is the format that stripBracketsFromDeviceDetails,
                    // getDevicePathFromDeviceDetails and getSerialNumber expect later.
                    string newDeviceDetail = "(" + s + ")";
                    if (!listOfConnectedControllers.Contains(newDeviceDetail))
                    {
                        listOfConnectedControllers.Add(newDeviceDetail);
                    }
                }
            }

            //OK, we've got the list of devices connected to this system...
            //...but we are only interested in the devices that are connected to this app...

            //Store the controllers that are connected to this app in the dictionary.
            touchController = null;
            for (int k = 0; k < listOfConnectedControllers.Count; k++)
            {
                string deviceDetail = listOfConnectedControllers[k];
                string newDeviceDetail = deviceDetail;
                touchController = null;
                // Connect returns null when no controller type fits the string or the connection
                // fails; such devices are left out of both the dictionary and the returned list.
                touchController = Connect(deviceDetail);

                if (touchController != null)
                {
                    //Create a list of display items...
                    if (bGetVersionsInfo == true)
                    {
                        // numItemsInList is the count of devices found on the system, not of
                        // connected controllers, and it chooses between the padded single-item
                        // format and the compact format.
                        newDeviceDetail = GetVersionsInfo(ref touchController, deviceDetail, listOfConnectedControllers.Count);
                    }

                    // The mode is read from the port after connecting, so a device found by the
                    // firmware probe that is really in bootloader mode still gets the marker.
                    if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
                    {
                        newDeviceDetail += blMarker;
                    }
                    // Same key as DisconnectAllButThis and
                    // getTouchControllerFromListOfConnectedControllers use: the lowercased bracket
                    // text.
                    string newString = stripBracketsFromDeviceDetails(deviceDetail);
                    if (!dictionaryOfConnectedTouchControllers.ContainsKey(newString))
                    {
                        dictionaryOfConnectedTouchControllers.Add(newString, touchController);
                    }
                    else
                    {
                        // the controller is held from an earlier listing: this second connection is let go, as clearList lets go of the held ones
                        touchController.Disconnect();
                        // The display string is still added to the returned list below, so a
                        // device held from an earlier listing is reported again.
                        touchController.Dispose();
                    }
                    returnListOfConnectedControllers.Add(newDeviceDetail);
                }
            }

            if (bGetVersionsInfo == true)
            {
                // Alignment needs at least two connections in the dictionary; entries kept from
                // earlier listings count too.
                if (dictionaryOfConnectedTouchControllers.Count > 1)
                {
                    int firmwareMaxIndex = 0;
                    int firmwareNextMaxIndex = 0;
                    int blFwMaxIndex = 0;
                    int blFwNextMaxIndex = 0;
                    int serialNumMaxIndex = 0;
                    int devLocMaxIndex = 0;
                    int devLocNextMaxIndex = 0;

                    // The calls are chained: each one's second output is the next one's lower
                    // bound, so each field starts at least three columns after the widest value of
                    // the field before it. For example, with "ZXY100 FW:..." and "ZXY200-LONG
                    // FW:...", "ZXY" starts at 0 and its longest word is 11 characters, so "FW:"
                    // must start at column 14.
                    getMaxIndex(returnListOfConnectedControllers, "ZXY", ref firmwareMaxIndex, ref firmwareNextMaxIndex);
                    getMaxIndex(returnListOfConnectedControllers, "FW:", ref firmwareNextMaxIndex, ref blFwMaxIndex);
                    getMaxIndex(returnListOfConnectedControllers, "BLFW:", ref blFwMaxIndex, ref blFwNextMaxIndex);
                    getMaxIndex(returnListOfConnectedControllers, "[sn=", ref blFwNextMaxIndex, ref serialNumMaxIndex);
                    getMaxIndex(returnListOfConnectedControllers, "[loc=", ref serialNumMaxIndex, ref devLocMaxIndex);
                    getMaxIndex(returnListOfConnectedControllers, "(vid_", ref devLocMaxIndex, ref devLocNextMaxIndex);


                    // Spaces are inserted before each field in left-to-right order, so padding an
                    // earlier field shifts the later ones before they are aligned.
                    for (int l = 0; l < returnListOfConnectedControllers.Count; l++)
                    {
                        string s = returnListOfConnectedControllers[l];
                        s = getAlignedString(s, "FW:", firmwareNextMaxIndex);
                        s = getAlignedString(s, "BLFW:", blFwMaxIndex);
                        s = getAlignedString(s, "[sn=", blFwNextMaxIndex);
                        s = getAlignedString(s, "[loc=", serialNumMaxIndex);
                        s = getAlignedString(s, "(vid_", devLocMaxIndex);
                        returnListOfConnectedControllers[l] = s;
                    }
                }
            }

            // The placeholder is added only when nothing at all is held, including entries from
            // earlier listings.
            if (dictionaryOfConnectedTouchControllers.Count == 0)
            {
                dictionaryOfConnectedTouchControllers.Add(string_NOTHING_CONNECTED, null);
            }
            return returnListOfConnectedControllers;
        }

        /// <summary>
        /// Returns the field itself, so changes the caller makes to this list change what the next
        /// listing probes.
        /// </summary>
        public static List<TouchControllerDetails> GetSupportedControllersList()
        {
            return listOfTouchControllersToSupport;
        }

        /// <summary>
        /// Reads the starting value of maxStartIndexForThisString as a floor, raises it to the
        /// furthest column where searchSring appears in any row, and sets the next field's minimum
        /// column. Rows without the search string do not count.
        /// </summary>
        static void getMaxIndex(List<string> connectedControllers, string searchSring,
                            ref int maxStartIndexForThisString, ref int minStartIndexForNextString)
        {
            int maxWordLength = 0;
            foreach (string connectedController in connectedControllers)
            {
                int startIndex = 0;
                int wordLength = 0;

                startIndex = connectedController.IndexOf(searchSring);
                if (startIndex != -1)
                {
                    if (startIndex > maxStartIndexForThisString)
                    {
                        maxStartIndexForThisString = startIndex;
                    }
                    // A word runs to the next space; when no space follows, IndexOf returns -1,
                    // the length comes out negative, and the word does not affect the maximum.
                    wordLength = connectedController.IndexOf(" ", startIndex) - startIndex;
                    if (maxWordLength < wordLength)
                    {
                        maxWordLength = wordLength;
                    }
                }
            }
            // Three columns of gap are kept after the widest word; for example, a start of 14 with
            // a widest word of 10 gives 27.
            minStartIndexForNextString = maxStartIndexForThisString + 3 + maxWordLength;
        }

        /// <summary>
        /// Moves the first occurrence of searchString right to column startIndex by inserting
        /// spaces just before it. The text is never shortened, so a field already at or past the
        /// column stays where it is.
        /// </summary>
        static string getAlignedString(string origString, string searchString, int startIndex)
        {
            string returnString = origString;
            if (returnString.Contains(searchString) == true)
            {
                while (returnString.IndexOf(searchString) < startIndex)
                {
                    returnString = returnString.Insert(returnString.IndexOf(searchString), " ");
                }
            }
            return returnString;
        }

        /// <summary>
        /// Returns what follows the last ')' after skipping that bracket and one more character;
        /// for example, "X (abc) 1234" gives "1234". No ')', or one at index 0, gives null; a ')'
        /// at the very end gives "" because of the Math.Min clamp.
        /// </summary>
        public static string getSerialNumber(string deviceDetail)
        {
            /*
             * Deals with the following device_details ...
             * ZXY200 COM15 
             * ZXY500 COM6 
             * device_location
             * device_location##BL#
             * device_location##BL#             (device_location)
             * device_location (device_location)
             * device_location##BL# (device_location)
             */


            string serialNumber = null;
            if(deviceDetail == null)
            {
                return null;
            }
            int lastIndexOfClosingBracket = deviceDetail.LastIndexOf(')');
            if (lastIndexOfClosingBracket > 0)
            {
                lastIndexOfClosingBracket = Math.Min(lastIndexOfClosingBracket + ") ".Length, deviceDetail.Length);
                serialNumber = deviceDetail.Substring(lastIndexOfClosingBracket);
            }
            return serialNumber;
        }

        /// <summary>
        /// Returns the lowercased text between the first '(' and the first ')' after it, for
        /// example "ZXY (AbC#1) x" gives "abc#1". A missing '(' or ')', or "()", gives ""; a null
        /// argument throws.
        /// </summary>
        public static string stripBracketsFromDeviceDetails(string s)
        {
            string returnString = "";
            //---------- local ----------
            string bracketString = "(";
            //---------------------------
            int index = s.IndexOf(bracketString);
            if (index != -1)
            {
                s = s.Substring(index + bracketString.Length);
                bracketString = ")";
                index = s.IndexOf(bracketString);
                if(index > 0)
                {
                    returnString = s.Substring(0, index);
                }
            }
            returnString = returnString.ToLower();
            return returnString;
        }

        /// <summary>
        /// Returns the display text before the first " (", which drops the bracketed path and
        /// anything after it; "" when the pair is missing or starts the string.
        /// </summary>
        public static string getHumanDeviceDetails(string s)
        {
            //Strip the serial number stuff from the tail end of the returned list

            int index = s.IndexOf(" (");
            if (index > 0)
            {
                return s.Substring(0, index);
            }
            return "";
        }

        /// <summary>
        /// Strings starting with "COM", "ZXY100 COM" or "ZXY500 COM" make a new serial connection
        /// each call and are not added to the dictionary; any other string is looked up by its
        /// bracketed location and gives null when not held.
        /// </summary>
        public static TouchController getTouchControllerFromListOfConnectedControllers(string newDeviceDetails)
        {
            TouchController touchController = null;

            // a bare legacy COM<n> (CommsType, DeviceSelectorCLI's "ZXY100 COM<n>" handed on) is a ZXY100
            if (newDeviceDetails.StartsWith("ZXY100 COM") == true || newDeviceDetails.StartsWith("COM") == true)
            {
                ZXY100 zxy100 = new ZXY100();
                touchController = zxy100;
                touchController.zxy100 = zxy100;
                touchController.multiTouchController = null;
                touchController.touchControllerType = TouchController.TouchControllerType.ZXY100;
                // The firmware baud rate is read here, when the port object is created, so
                // SetBaudRates must run before this call to take effect.
                touchController.commsPort = new CommsPortSerial(firmwareBaudRate);
                touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                // The port name is stored lowercased with the model prefix removed; for example,
                // "ZXY100 COM15" becomes "com15".
                touchController.commsPort.deviceDetails = newDeviceDetails.Replace("ZXY100 ", "").ToLower();
                // A failed serial connection ends the whole process with ERROR_FAILED_TO_CONNECT
                // instead of returning null to the caller.
                if (touchController.Connect(CommsPort.CommsPortMode.APP) == false)
                {
                    Console.WriteLine("ERROR: Specified device not found");
                    Environment.Exit((int)ExitCodes.ExitCode.ERROR_FAILED_TO_CONNECT);
                }
            }
            else if (newDeviceDetails.StartsWith("ZXY500 COM") == true)
            {
                ZXY500 zxy500 = new ZXY500();    //default constructor of ZXY500, ZXY500_MT
                touchController = zxy500;
                touchController.zxy500 = zxy500;
                // ZXY500 is also its own multiTouchController, while the ZXY100 branch sets it to
                // null, so callers must check it before use.
                touchController.multiTouchController = zxy500;
                touchController.touchControllerType = TouchController.TouchControllerType.ZXY500;
                touchController.commsPort = new CommsPortSerial(firmwareBaudRate);
                touchController.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                touchController.commsPort.deviceDetails = newDeviceDetails.Replace("ZXY500 ", "").ToLower();
                if (touchController.Connect(CommsPort.CommsPortMode.APP) == false)
                {
                    Console.WriteLine("ERROR: Specified device not found");
                    Environment.Exit((int)ExitCodes.ExitCode.ERROR_FAILED_TO_CONNECT);
                }
            }
            else if (dictionaryOfConnectedTouchControllers.TryGetValue(stripBracketsFromDeviceDetails(newDeviceDetails), out touchController) == false)
            {
                touchController = null;
            }
            return touchController;
        }

        /// <summary>
        /// Builds the controller object from the display string through TouchControllerDetails,
        /// records the string on it and connects in the mode its port was given. Used by the
        /// listing and by both ConnectBySerialNumber overloads, so each of them opens a new
        /// connection rather than reusing one held in the dictionary.
        /// </summary>
        static TouchController Connect(string newDeviceDetails)
        {
            ElroNia.tsLog(ElroNia.enumLogLevels.ShortDebug, "START: Connect() ...");
            TouchController touchController = TouchControllerDetails.getTouchControllerForDeviceDetails(newDeviceDetails);

            if (touchController != null)
            {
                touchController.DeviceDetails = newDeviceDetails;
                ElroNia.tsLog(ElroNia.enumLogLevels.ShortDebug, "tc.Connect() ...");
                // On failure the port reference is dropped and null is returned, so a non-null
                // result has already been connected.
                if (touchController.Connect(touchController.commsPort.commsPortMode) == false)
                {
                    touchController.commsPort = null;
                    touchController = null;
                }
            }

            if (touchController == null)
            {
                ElroNia.tsLog(ElroNia.enumLogLevels.ShortDebug, "touchController is null");
            }
            else if (touchController.commsPort == null)
            {
                ElroNia.tsLog(ElroNia.enumLogLevels.ShortDebug, "touchController.commsPort is null");
            }

            ElroNia.tsLog(ElroNia.enumLogLevels.ShortDebug, "END: Connect() ...");
            return touchController;
        }


        //
        //#################################################################
        //  
        //#################################################################
        //
        public static void SetBaudRates(int _fwBaud, int _blBaud)
        {
            // Neither value is checked; existing CommsPortSerial objects keep the rate they were
            // made with.
            firmwareBaudRate = _fwBaud;
            bootloaderBaudRate = _blBaud;
        }

        public static int GetFirmwareBaudRate()
        {
            return firmwareBaudRate;
        }

        public static int GetBootloaderBaudRate()
        {
            return bootloaderBaudRate;
        }
        //
        //#################################################################
        //  
        //#################################################################
        //
        public static bool ConnectBySerialNumber(ref TouchController touchController,
                                                    ref List<String> listOfAllControllers,
                                                    int serialNum)
        {
            if (listOfAllControllers == null)
            {
                return false;
            }
            // The number is zero-padded to 24 decimal digits, for example 1234 becomes twenty
            // zeros followed by "1234", and that text is then searched for in each display string.
            string serialNumAsString = String.Format("{0:D24}", serialNum);
            foreach (string controllerDetails in listOfAllControllers)
            {
                // The first matching entry that connects wins; a match that fails to connect is
                // skipped and the search goes on.
                if (controllerDetails.Contains(serialNumAsString))
                {
                    touchController = Connect(controllerDetails);
                    if (touchController != null)
                    {
                        touchController.manageBaseFirmwareRelease();
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool ConnectBySerialNumber(ref TouchController touchController,
                                                    ref List<String> listOfAllControllers,
                                                    String serialNum)
        {
            if (listOfAllControllers == null)
            {
                return false;
            }
            // Only strings of exactly 24 hexadecimal digits are searched for; anything else
            // returns false without probing, and a null string throws inside IsValidSerialNumber.
            if (IsValidSerialNumber(serialNum) == false)
            {
                return false;
            }
            foreach (string controllerDetails in listOfAllControllers)
            {
                // String.Contains compares ordinally and is case-sensitive, so the serial number
                // must use the same letter case as the display string.
                if (controllerDetails.Contains(serialNum))
                {
                    touchController = Connect(controllerDetails);
                    if (touchController != null)
                    {
                        touchController.manageBaseFirmwareRelease();
                        return true;
                    }
                }
            }
            return false;
        }

        public static void ResetAllUSBControllers()
        {
            // Covers only controllers held in the dictionary, skipping the null placeholder;
            // COM-port controllers made by getTouchControllerFromListOfConnectedControllers are
            // not reached.
            foreach (KeyValuePair<string, TouchController> kvp in dictionaryOfConnectedTouchControllers)
            {
                if (kvp.Value != null)
                {
                    kvp.Value.ResetController();
                }
            }
        }
        //
        //#################################################################
        //  
        //#################################################################
        //
        public static string GetVersionsInfo(ref TouchController touchController, string deviceDetails, int numItemsInList)
        {
            ElroNia.tsLog(ElroNia.enumLogLevels.LongDebug, "START: GetVersionsInfo");
            string returnString = "";
            string stringHw = "UNKNOWN";
            string stringFw = "UNKNOWN";
            string stringBlFw = "UNKNOWN";
            // The application firmware version is read only in APP mode; in bootloader mode
            // stringFw stays "UNKNOWN". The hardware and bootloader versions are read in both
            // modes.
            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                ElroNia.tsLog(ElroNia.enumLogLevels.LongDebug, "GVI, GetVersionStringId(APPFW) ...");
                stringFw = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                if ((touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL) ||
                    touchController.commsPort.isElvezaHidEtsDevice())
                {
                    // Serial ports and ELVEZA_HID_ETS devices get a 100 ms pause after each
                    // version read, before the next request is sent.
                    System.Threading.Thread.Sleep(100);
                }
            }
            ElroNia.tsLog(ElroNia.enumLogLevels.LongDebug, "GVI, GetVersionStringId(HW) ...");
            stringHw = touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);
            if ((touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL) ||
                touchController.commsPort.isElvezaHidEtsDevice())
            {
                System.Threading.Thread.Sleep(100);
            }
            ElroNia.tsLog(ElroNia.enumLogLevels.LongDebug, "GVI, GetVersionStringId(BLFW) ...");
            stringBlFw = touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID);
            if ((touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL) ||
                touchController.commsPort.isElvezaHidEtsDevice())
            {
                System.Threading.Thread.Sleep(100);
            }

            // A single item is padded to fixed widths with GetStringWithMinLength (20, 16, 8, then
            // 4); several items are joined unpadded and aligned afterwards by
            // createListOfConnectedTouchControllers.
            if (numItemsInList == 1)
            {
                returnString =
                    CommonFunctions.GetStringWithMinLength(stringHw, 20)
                    + " FW:" + CommonFunctions.GetStringWithMinLength(stringFw, 16)
                    + " BLFW:" + CommonFunctions.GetStringWithMinLength(stringBlFw, 8)
                    + CommonFunctions.GetStringWithMinLength(" ", 4);
            }
            else
            {
                returnString =
                                  stringHw
                                + " FW:" + stringFw
                                + " BLFW:" + stringBlFw;
            }

            // Serial number and location are added only for HID device strings containing "vid_";
            // COM-port strings get only the versions and the device details.
            if (deviceDetails.Contains("vid_"))
            {
                /*
                 * Deal with serial numbers...
                 * 
                 * When the PC connects to the HID controller,
                 * the HID controller firmware might return a serial number.
                 */
                string serialNumber = touchController.GetCommsSerialNumber();
                // The pattern needs at least three characters, so any one-character serial number
                // fails it and becomes "UNKNOWN".
                if (serialNumber.Length == 1)
                {
                    //This is an error condition.
                    //Just sometimes when connecting to a ELVEZA_HID_ETS, we get a back a
                    //string serial number, with a length of 1, with the letter 'M'.
                    Regex rxCode = new Regex("^[0-9][A-Z][a-z]{1}");
                    if (rxCode.IsMatch(serialNumber) == false)
                    {
                        serialNumber = "UNKNOWN";
                    }
                }
                // "UNKNOWN" is shown as [sn=UNKNOWN] only under the ELVEZA_HID_ETS and
                // RALSAREX_UPDD_MIGRATION customizations; under every other one the [sn=] field is
                // left out.
                if (serialNumber == "UNKNOWN")
                {
                    //Note, GetDisplaySerialNumber (called by GetCommsSerialNumber) deals with 'blank' serial numbers
                    //and 'not supported' serial numbers
                    if ((Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS) ||
                        (Customizations.thisCustomization == Customizations.CustomizationOptions.RALSAREX_UPDD_MIGRATION))
                    {
                        returnString += " [sn=" + serialNumber + "]";
                    }
                }
                else
                {
                    returnString += " [sn=" + serialNumber + "]";
                }

                //Manage location information on another 
                string deviceLocation = RalviLix.GetDeviceLocationInformation(deviceDetails);
                returnString += " [loc=" + deviceLocation + "]";

            }

            // The bracketed device details stay last, so the result reads like "<hw> FW:<fw>
            // BLFW:<bl> [sn=<sn>] [loc=<loc>] (<path>)", which getSerialNumber and
            // stripBracketsFromDeviceDetails still parse.
            returnString += " " + deviceDetails;

            ElroNia.tsLog(ElroNia.enumLogLevels.LongDebug, "END: GetVersionsInfo");
            return returnString;
        }

        /// <summary>
        /// Returns the part of a device path between the devicePath_Start prefix and the
        /// devicePath_End suffix; for example, "\\?\hid#ABC" followed by the suffix gives "ABC".
        /// The numeric arguments are not read.
        /// </summary>
        public static string getDeviceDetailsFromDevicePath(
            int vendorId, int productId, int collectionId,
            string deviceKey)
        {
            //\\\\?\\hid#vid_05020&pid_000a&col02#7&386a3f33&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}

            int startCopyFromHere = 0;
            startCopyFromHere = deviceKey.IndexOf(devicePath_Start);
            // The prefix must sit at index 0; a prefix found later, or not at all (-1), gives "".
            if (startCopyFromHere != 0)
            {
                return "";
            }
            deviceKey = deviceKey.Remove(startCopyFromHere, devicePath_Start.Length);

            if (!deviceKey.EndsWith(devicePath_End))
            {
                return "";
            }
            // IndexOf finds the first copy of the suffix, so the text is cut there even if the
            // suffix also appears earlier.
            startCopyFromHere = deviceKey.IndexOf(devicePath_End);
            if (startCopyFromHere == -1)
            {
                return "";
            }

            return deviceKey.Substring(0, startCopyFromHere);
        }
        /// <summary>
        /// Reverses the display format: takes the text between the first '(' and the last ')', puts
        /// the HID prefix in front and the suffix after it, and can also rewrite the collection
        /// number on the way.
        /// </summary>
        public static string getDevicePathFromDeviceDetails(int newCollection, string deviceDetails)
        {
            //device location##BL#             (device location)
            //device location (device location)
            //  ====>
            //\\\\?\\hid#vid_05020&pid_000a&col02#7&386a3f33&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}

            string devicePath = "";
            int startCollectingHere = deviceDetails.IndexOf("(");
            int stopCollectingHere = deviceDetails.LastIndexOf(")");
            // The bracket positions are taken before the marker is removed, which still works
            // because a trailing marker comes after ')'; removing it leaves ')' as the last
            // character, as the next check requires.
            if (deviceDetails.EndsWith(blMarker))
            {
                deviceDetails = deviceDetails.Replace(blMarker,"");
            }
            // Text after the closing bracket, or a '(' found after the last ')', makes the method
            // return "".
            if ((startCollectingHere > stopCollectingHere) ||
                (stopCollectingHere < (deviceDetails.Length - 1)))
            {
                //no open bracket '('
                //no close bracket ')'
                //or no string after ')'
                return devicePath;
            }

            int newStringLen = stopCollectingHere - startCollectingHere;
            // Drops both brackets; for example, "x (abc)" has '(' at 2 and ')' at 6, giving
            // Substring(3, 3), which is "abc".
            deviceDetails = deviceDetails.Substring(startCollectingHere + 1, newStringLen - 1);
            //this is, as of now, looking like
            //7&2e540b96&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}

            devicePath = devicePath_Start + deviceDetails;
            // Any newCollection of 0 or more replaces the two hex digits after "&col" and the last
            // four characters of the path. For example, newCollection 3 turns "&col02" into
            // "&col03" and a trailing "0001" into "0002", which is the value of newCollection
            // minus 1 as four hex digits.
            if (newCollection > -1)
            {
                string searchString = "&col";
                int findCollectionHere = devicePath.IndexOf(searchString);
                if (findCollectionHere == -1)
                {
                    return "";
                }
                string oldCollection = devicePath.Substring(findCollectionHere, searchString.Length + 2);
                string newCollectionString = searchString + newCollection.ToString("X2").ToLower();
                // Replace changes every copy of the old "&colNN" text, not just the first one.
                devicePath = devicePath.Replace(oldCollection, newCollectionString);
                devicePath = devicePath.Substring(0, devicePath.Length - 4);
                newCollectionString = (newCollection - 1).ToString("X4").ToLower();
                devicePath += newCollectionString;
            }
            //Place the end part on the end
            devicePath += devicePath_End;

            return devicePath;
        }

        /// <summary>
        /// Builds a regular expression for device paths with this vendor and product ID, each
        /// written as four lowercase hex digits. For example, vendor 0x1234, product 5 and
        /// collection 2 give "...vid_1234&amp;pid_0005\S*&amp;col02\S+" followed by the suffix.
        /// </summary>
        public static string getRegexForHidDevice(
            UInt16 VID,
            UInt16 PID,
            Int16 CID
            )
        {
            /*
             * \\\\?\\\\hid#vid_xxxx&pid_yyyy
             * ...e\.g. `[\\\\?\\\\hid#vid_0424&pid_2422\S+\S+{4d1e55b2-f16f-11cf-88cb-001111000030}`
             *
             *
             * here, xxxx and yyyy are forced to lower case as we're doing case insensitive searches.
             */
            string hidPath = "\\\\?\\\\hid#vid_" + VID.ToString("x4") + @"&pid_" + PID.ToString("x4");
            // With CID -1, any collection or none matches; otherwise "&col" must be followed by
            // CID as two hex digits somewhere after the product ID.
            if (CID != -1)
            {
                //then just add in the CID
                hidPath = hidPath + @"\S*";
                hidPath = hidPath + "&col" + CID.ToString("x2");
            }
            hidPath = hidPath + @"\S+";
            hidPath = hidPath + @"{4d1e55b2-f16f-11cf-88cb-001111000030}";

            return hidPath;
        }

        /// <summary>
        /// Prefix and suffix of a Windows HID device path, shared by getDeviceDetailsFromDevicePath
        /// and getDevicePathFromDeviceDetails; the prefix is written with C# escapes and reads as
        /// \\?\hid#.
        /// </summary>
        static string devicePath_Start = "\\\\?\\hid#";
        static string devicePath_End = "#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        /// <summary>
        /// Accepts only exactly 24 characters, each 0-9, a-f or A-F; an empty string gives false
        /// and a null string throws NullReferenceException when its Length is read.
        /// </summary>
        public static bool IsValidSerialNumber(String _serialNumber)
        {
            if (_serialNumber.Length == 24)
            {
                foreach (char c in _serialNumber)
                {
                    if (
                        ((c >= '0') && (c <= '9')) ||
                        ((c >= 'a') && (c <= 'f')) ||
                        ((c >= 'A') && (c <= 'F'))
                        )
                    {
                        //ok
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

    }
}
