/*
 * Keeps a shared registry of USB touch controllers. It first builds a list of vendor id,
 * application product id and bootloader product id entries to search for, from a named set or from
 * the active customization. It then enumerates matching HID devices, opens a TouchController for
 * each, and holds it in a dictionary keyed by the lowercased text inside the device string's
 * brackets. The returned display strings can carry version, serial and location fields and a
 * bootloader marker, and are padded into columns. The remaining helpers convert bracketed device
 * strings to Windows HID device paths or regex patterns, and look up, reset or release the held
 * controllers.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading;

using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Every member is static, so the support list and the controller dictionary are shared by all
    /// callers and persist between listings until clearList empties them.
    /// </summary>
    public static class CommsUtils
    {
        //
        // Logging
        //
        private static void tsLog(string s)
        {
            // Tags each message with a tab-separated CU field and logs it at INFO level through
            // ElroNia.tsLog.
            ElroNia.tsLog(ElroNia.LoggingMask.INFO, "\tCU\t" + s);
        }

        //
        // BL MARKER
        //
        public static string blMarker = "##BL#";


        /// <summary>
        /// Entries that enumeration searches for, walked in insertion order. The public
        /// defineTouchControllerSupport overload rebuilds it, and while it is empty the next
        /// parameterless listing fills it from the customization.
        /// </summary>
        private static List<TouchControllerDetails> listOfTouchControllersToSupport = new List<TouchControllerDetails>();
        /// <summary>
        /// Open controllers keyed by the lowercased text between the first '(' and ')' of their
        /// device string. When a listing leaves it empty, it gets one entry with a null value, so
        /// every loop over the values must skip nulls.
        /// </summary>
        private static Dictionary<string, TouchController> dictionaryOfConnectedTouchControllers = 
            new Dictionary<string, TouchController>();

        /// <summary>
        /// Key of that null placeholder; only clearList removes it, because the other loops over
        /// the dictionary skip null values.
        /// </summary>
        public static string string_NOTHING_CONNECTED = "No controllers found";

        //
        // Clear the connected touch controller dictionary
        //
        public static void clearList()
        {
            // Only controllers that still have a comms port are disconnected and disposed; entries
            // without one, including the null placeholder, are simply dropped by the Clear calls
            // below.
            foreach (KeyValuePair<string, TouchController> entry in dictionaryOfConnectedTouchControllers)
            {
                TouchController thisTouchController = entry.Value;
                if (thisTouchController != null)
                {
                    if (thisTouchController.commsPort != null)
                    {
                        thisTouchController.Disconnect();
                        thisTouchController.Dispose();
                        thisTouchController = null;
                    }
                }
            }

            // Emptying the support list means the next parameterless listing rebuilds it from
            // Customizations.thisCustomization, discarding any set chosen by name earlier.
            listOfTouchControllersToSupport.Clear();
            dictionaryOfConnectedTouchControllers.Clear();
        }

        /// <summary>
        /// Keeps each held controller whose key contains the lowercased bracket text of
        /// keepThisController, and disconnects, disposes and removes the rest. Because this is a
        /// substring test, keeping "(VID_X#1)" keeps the key vid_x#1 and also a key such as
        /// vid_x#12.
        /// </summary>
        public static void DisconnectAllButThis(string keepThisController)
        {
            string KeepThisSerialNumber = stripBracketsFromDeviceDetails(keepThisController);
            // Iterates over a copy because entries are removed inside the loop, which would
            // invalidate an enumerator over the dictionary itself.
            foreach (KeyValuePair<string, TouchController> entry in new List<KeyValuePair<string, TouchController>>(dictionaryOfConnectedTouchControllers))
            {
                TouchController thisTouchController = entry.Value;
                string thisConnectedSerialNumber = entry.Key;

                // Null values, such as the no-controllers placeholder, are left in the dictionary.
                if (thisTouchController != null)
                {
                    if (!(thisConnectedSerialNumber.Contains(KeepThisSerialNumber)))
                    {
                        thisTouchController.Disconnect();
                        thisTouchController.Dispose();
                        thisTouchController = null;
                        dictionaryOfConnectedTouchControllers.Remove(thisConnectedSerialNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a set name to the fourteen flags of the public overload, in that overload's
        /// parameter order. The name is upper-cased first, so "mt" and "MT" are the same set. A
        /// null name fails inside ToUpper, and any other name throws before the support list is
        /// touched.
        /// </summary>
        public static void defineTouchControllerSupport(String modifier)
        {
            switch (modifier.ToUpper())
            {
                case "ALL":
                    {
                        defineTouchControllerSupport(
                            true, true, true, true, true, true, true, true,
                            true, true,
                            true,true, true,true);
                        break;
                    }
                // MT enables ZXY150, ZXY200, ZXY200 EDGE_X, ZXY300 and the three ZXY500 entries,
                // but no ZXY100, ZXY110, T1, OBVOTEC or ELVEZA entry.
                case "MT":
                    {
                        defineTouchControllerSupport(
                            false,false,false, true, true, true, true, true,
                            false, false,
                            false, false, true, true);
                        break;
                    }
                // STANDARD enables all ten entries that use vendor id 5320 and none of the T1,
                // OBVOTEC or ELVEZA entries, so none of the conflict checks fire.
                case "STANDARD":
                    {
                        defineTouchControllerSupport(
                            true, true, true, true, true, true, true, true,
                            false, false,
                            false,false, true,true);
                        break;
                    }
                // ZXY500 limits the search to the three entries that share bootloader product id
                // 23.
                case "ZXY500":
                    {
                        defineTouchControllerSupport(
                           false, false, false, false, false, false, false, true,
                           false, false,
                           false, false, true, true);
                        break;
                    }
                default:
                    {
                        throw new Exception("defineTouchControllerSupport: Bad modifier");
                    }
            }
        }

        /// <summary>
        /// Chooses flags from Customizations.thisCustomization. EDGE_X_ZXY200, ELVEZA_HID_ETS,
        /// OBVOTEC and GALDENIX each get their own small set, and every other customization takes
        /// the default branch. Every set chosen here passes the conflict checks in the public
        /// overload, so this call does not throw for a shown customization.
        /// </summary>
        private static void defineTouchControllerSupport()
        {
            bool b_Bratetor_ZXY100_Supported = false;
            bool b_Bratetor_ZXY100_JCDECAUX_Supported = false;
            bool b_Bratetor_ZXY110_Supported = false;
            bool b_Bratetor_ZXY150_Supported = false;
            bool b_Bratetor_ZXY200_Supported = false;
            bool b_Bratetor_ZXY200_EDGE_X_Supported = false;
            bool b_Bratetor_ZXY300_Supported = false;
            bool b_Bratetor_ZXY500_Supported = false;
            bool b_T1_ZXY200_Supported = false;
            bool b_T1_ZXY300_Supported = false;
            bool b_OBVOTEC_ZXY100_Supported = false;
            bool b_ELVEZA_HID_ETS_Supported = false;
            bool b_Bratetor_ZXY500_EVTETEC_Supported = false;
            bool b_Bratetor_ZXY500_PELVOVO_Supported = false;

            switch (Customizations.thisCustomization)
            {
                case Customizations.CustomizationOptions.EDGE_X_ZXY200:
                    {
                        // ZXY200 with VIDPID = 0x14C8/0x18
                        b_Bratetor_ZXY200_EDGE_X_Supported = true;
                        break;
                    }

                case Customizations.CustomizationOptions.ELVEZA_HID_ETS:
                    {
                        b_Bratetor_ZXY100_Supported = true;
                        b_ELVEZA_HID_ETS_Supported = true;
                        break;
                    }

                case Customizations.CustomizationOptions.OBVOTEC:
                    {
                        b_OBVOTEC_ZXY100_Supported = true;
                        break;
                    }

                case Customizations.CustomizationOptions.GALDENIX:
                    {
                        // ZXY200 and ZXY300 with VIDPID = 0x292A/0x1B/0x1A and 0x292A/0x2B/0x2A
                        b_T1_ZXY200_Supported = true;
                        b_T1_ZXY300_Supported = true;
                        break;
                    }
                default:
                    {
                        // BRATETOR_INTERNAL adds seven more Bratetor entries. Whatever
                        // customization reaches this branch, including the initial BRATETOR value,
                        // the three ZXY500 entries are then switched on.
                        if( Customizations.thisCustomization == Customizations.CustomizationOptions.BRATETOR_INTERNAL)
                        {
                            // all supported
                            b_Bratetor_ZXY100_Supported = true;
                            b_Bratetor_ZXY100_JCDECAUX_Supported = true;
                            b_Bratetor_ZXY110_Supported = true;
                            b_Bratetor_ZXY150_Supported = true;
                            b_Bratetor_ZXY200_Supported = true;
                            b_Bratetor_ZXY300_Supported = true;
                            b_Bratetor_ZXY200_EDGE_X_Supported = true;
                        }
                        // override
                        b_Bratetor_ZXY500_Supported = true;
                        b_Bratetor_ZXY500_EVTETEC_Supported = true;
                        b_Bratetor_ZXY500_PELVOVO_Supported = true;
                        break;
                    }
             } // switch...

            defineTouchControllerSupport(b_Bratetor_ZXY100_Supported,
                    b_Bratetor_ZXY100_JCDECAUX_Supported,
                    b_Bratetor_ZXY110_Supported, b_Bratetor_ZXY150_Supported,
                    b_Bratetor_ZXY200_Supported, b_Bratetor_ZXY200_EDGE_X_Supported,
                    b_Bratetor_ZXY300_Supported, b_Bratetor_ZXY500_Supported, 
                    b_T1_ZXY200_Supported, b_T1_ZXY300_Supported, b_OBVOTEC_ZXY100_Supported, 
                    b_ELVEZA_HID_ETS_Supported, b_Bratetor_ZXY500_EVTETEC_Supported,
                    b_Bratetor_ZXY500_PELVOVO_Supported);
        }// private static void defineTouchControllerSupport...

        /// <summary>
        /// Validates the flag combination and then rebuilds the support list in a fixed order:
        /// Bratetor entries, then OBVOTEC, the two ELVEZA entries and the GALDENIX entries. The
        /// listing searches in this same order.
        /// </summary>
        public static void defineTouchControllerSupport(
                      bool Bratetor_ZXY100_Supported,
                      bool Bratetor_ZXY100_JCDECAUX_Supported,
                      bool Bratetor_ZXY110_Supported, bool Bratetor_ZXY150_Supported,
                      bool Bratetor_ZXY200_Supported, bool Bratetor_ZXY200_EDGE_X_Supported, 
                      bool Bratetor_ZXY300_Supported, bool Bratetor_ZXY500_Supported,
                      bool T1_ZXY200_Supported, bool T1_ZXY300_Supported,
                      bool OBVOTEC_ZXY100_Supported, bool ELVEZA_HID_ETS_Supported,
                      bool Bratetor_ZXY500_EVTETEC_Supported,
                      bool Bratetor_ZXY500_PELVOVO_Supported
                      )
        {
            // The checks run before the list is cleared, so a rejected combination throws and
            // leaves the previous support list in place.
            bool cancel = false;

            // We need to check if there are commonalities between supported vendor ids and product ids 
            // for the different vendors

            // I.e. there can (for now) be only one supported vendor.

            // Bratetor and OBVOTEC may share the same Vid/Pid so we can only have support for one of BRATETOR, OBVOTEC. T1

            if ((Bratetor_ZXY100_Supported || Bratetor_ZXY100_JCDECAUX_Supported || Bratetor_ZXY110_Supported || Bratetor_ZXY150_Supported ||
                Bratetor_ZXY200_Supported || Bratetor_ZXY300_Supported || Bratetor_ZXY500_Supported) &&
                (OBVOTEC_ZXY100_Supported || T1_ZXY200_Supported || T1_ZXY300_Supported)
                )
            {
                // Any Bratetor flag other than EDGE_X, EVTETEC and PELVOVO, set together with
                // OBVOTEC or either T1 flag, is rejected.
                cancel = true;
            }

            // ELVEZA may be combined with the plain ZXY100 entry, as the ELVEZA_HID_ETS
            // customization does, but not with the JCDECAUX, ZXY110, ZXY150, ZXY200, ZXY300 or
            // ZXY500 flags.
            if (Bratetor_ZXY100_JCDECAUX_Supported || Bratetor_ZXY110_Supported || Bratetor_ZXY150_Supported ||
                Bratetor_ZXY200_Supported || Bratetor_ZXY300_Supported || Bratetor_ZXY500_Supported)
            {
                if (ELVEZA_HID_ETS_Supported)
                {
                    cancel = true;
                }
            }

            // ELVEZA is also rejected when OBVOTEC and at least one T1 flag are set together with
            // it; ELVEZA with only one of those passes this test.
            if ((OBVOTEC_ZXY100_Supported && (T1_ZXY200_Supported || T1_ZXY300_Supported)) && 
                ELVEZA_HID_ETS_Supported)
            {
                cancel = true;
            }

            if (cancel)
            {
                throw new System.Exception("defineTouchControllerSupport: Unable to support the selected VID:PID combinations.");
            }

            // Several entries share a bootloader product id: 10 for both ZXY100 application ids,
            // 11 for ZXY200 and EDGE_X, and 23 for the three ZXY500 ids. The same bootloader
            // device can therefore be found more than once, and the listing removes duplicate
            // strings.
            listOfTouchControllersToSupport.Clear();
            if (Bratetor_ZXY100_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            5,    // productIdApp
                            10,   // productIdBl
                            TouchController.TouchControllerType.ZXY100
                         ));
            }

            if (Bratetor_ZXY100_JCDECAUX_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            8,    // productIdApp
                            10,   // productIdBl
                            TouchController.TouchControllerType.ZXY100
                         ));
            }

            if (Bratetor_ZXY110_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            9,    // productIdApp
                            13,   // productIdBl
                            TouchController.TouchControllerType.ZXY110
                         ));
            }

            if (Bratetor_ZXY150_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            20,   // productIdApp
                            21,   // productIdBl
                            TouchController.TouchControllerType.ZXY150
                         ));
            }

            if (Bratetor_ZXY200_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            6,    // productIdApp
                            11,   // productIdBl
                            TouchController.TouchControllerType.ZXY200
                         ));
            }

            if (Bratetor_ZXY200_EDGE_X_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            24,   // productIdApp
                            11,   // productIdBl
                            TouchController.TouchControllerType.ZXY200
                         ));
            }

            if (Bratetor_ZXY300_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            5320, // vendorId
                            7,    // productIdApp
                            12,   // productIdBl
                            TouchController.TouchControllerType.ZXY300
                         ));
            }

            if (Bratetor_ZXY500_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    5320, // vendorId
                    22,   // productIdApp
                    23,   // productIdBl
                    TouchController.TouchControllerType.ZXY500
                    ));
            }

            if (Bratetor_ZXY500_EVTETEC_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    5320, // vendorId
                    25,   // productIdApp
                    23,   // productIdBl
                    TouchController.TouchControllerType.ZXY500
                    ));
            }

            if (Bratetor_ZXY500_PELVOVO_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                    5320, // vendorId
                    26,   // productIdApp
                    23,   // productIdBl
                    TouchController.TouchControllerType.ZXY500
                    ));
            }

            if (OBVOTEC_ZXY100_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            10974,
                            0,
                            1,
                            TouchController.TouchControllerType.ZXY100
                         ));
            }

            // This one flag adds two entries with different vendor ids, each of type ZXY100 with a
            // bootloader product id of 0.
            if (ELVEZA_HID_ETS_Supported)
            {
                //VID : 0x2566 PID : 0xD100 ZXY100
                //VID : 0x03F4 PID : 0x1038 ZXY100
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                            9574, // vendorId,
                            53504, //productIdApp,
                            0, //productIdBl
                            TouchController.TouchControllerType.ZXY100
                         ));

                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                           1012, //vendorId,
                           4152, //productIdApp,
                           0,  //productIdBl
                           TouchController.TouchControllerType.ZXY100
                         ));
            }



            //
            //  GALDENIX
            //
            if (T1_ZXY200_Supported)
            {
                // Unlike the Bratetor entries, here each bootloader product id is one less than
                // its application id (26 and 27, 42 and 43).
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                       10538, // vendorId
                       27,    // productIdApp
                       26,    // productIdBl
                       TouchController.TouchControllerType.ZXY200
                    ));

            }

            if (T1_ZXY300_Supported)
            {
                listOfTouchControllersToSupport.Add(new TouchControllerDetails(
                       10538, // vendorId
                       43,    // productIdApp
                       42,    // productIdBl
                       TouchController.TouchControllerType.ZXY300
                    ));
            }

            if (listOfTouchControllersToSupport.Count == 0)
            {
                listOfTouchControllersToSupport = new List<TouchControllerDetails>();
            }
        }// public static void defineTouchControllerSupport ...

        //
        // Level 0:
        //
        // Return a list of *all* the connected controllers for supported controller types 
        //
        // Return:
        //   a list of device details, one for each  device that != null
        //
        /// <summary>
        /// Return a list of *all* the connected controllers for supported controller types 
        /// enumerated by string supportedControllers.
        /// 
        /// string supportedControllers can be set to:
        ///     "ALL"
        ///     "MT"
        ///     "STANDARD"
        ///     "ZXY500"
        /// </summary>
        /// <param name="supportedControllers">Defines what types of touch controller we will look for</param>
        public static List<string> createListOfConnectedTouchControllers(string supportedControllers, bool bGetVersionsInfo)
        {
            // Always redefines support from the named set first. This replaces whatever the
            // customization or an earlier call chose, and an unknown name throws before any device
            // is opened.
            defineTouchControllerSupport(supportedControllers);
            return createListOfConnectedTouchControllers(bGetVersionsInfo);
        }

        /// <summary>
        /// Return a list of *all* the connected controllers for supported controller types
        /// </summary>
        /// <param name="bGetVersionsInfo">Defines whether the versions info is added to each entry</param>
        public static List<string> createListOfConnectedTouchControllers(bool bGetVersionsInfo)
        {
            // Works in two phases. First it gathers every HID path matching any supported
            // application or bootloader product id, wrapped in parentheses and deduplicated. Then
            // it opens a controller for each path, records it in the dictionary and adds a display
            // string to the returned list.
            List<string> listOfConnectedTouchControllers = new List<string>();

            // define the controllers that are "supported" if we have not done so previously!!!
            if (listOfTouchControllersToSupport.Count == 0)
            {
                // Runs only when the list is empty, so a set chosen through the string overload
                // stays in force for later calls until clearList is called.
                defineTouchControllerSupport();
            }

            List<string> listOfPossibleConnections = new List<string>();
            List<string> appList, blList;

            // For each type of supported USB touch controller, ZXY100, T1_ZXY200, etc, 
            // check to see if there's one connected.

            List<string> listOfPossibleConnectionsWithBrackets = new List<string>();

            // The bracket-free collection is never reset between entries, so each pass re-checks
            // devices found earlier; the Contains test keeps each bracketed string only once.
            for (int i = 0; i < listOfTouchControllersToSupport.Count; i++)
            {
                // Each Win32HIDDevice here is used only for ListDevices and is disconnected
                // straight after, so the search phase leaves nothing open.
                Win32HIDDevice wh = new Win32HIDDevice(listOfTouchControllersToSupport[i].usbVendorId,
                                                          listOfTouchControllersToSupport[i].usbProductId_App,
                                                          4, // collection id of the application interface
                                                          "");
                appList = wh.ListDevices();
                wh.DisconnectDevice();

                foreach (string s in appList) // for each app mode device
                {
                    listOfPossibleConnectionsWithBrackets.Add(s);
                }

                Win32HIDDevice bl = new Win32HIDDevice(listOfTouchControllersToSupport[i].usbVendorId,
                                                          listOfTouchControllersToSupport[i].usbProductId_Bl,
                                                          -1, // no collection id
                                                          "");

                blList = bl.ListDevices();
                bl.DisconnectDevice();

                foreach (string s in blList) // for each bl mode device
                {
                    listOfPossibleConnectionsWithBrackets.Add(s);
                }

                foreach (string s in listOfPossibleConnectionsWithBrackets) // for each device
                {
                    // Wrapping path text P as "(P)" gives the form that
                    // stripBracketsFromDeviceDetails and getDevicePathFromDeviceDetails take
                    // apart.
                    string connection = '(' + s + ')';
                    // Is this device already in the list?
                    if (!listOfPossibleConnections.Contains(connection))
                    {
                        listOfPossibleConnections.Add(connection);
                    }
                }
            } // for i...

            TouchController tc = null;

            // Second phase: each unique bracketed path is opened in the order it was found.
            for (int k = 0; k < listOfPossibleConnections.Count; k++)
            {
                string newDeviceDetails = listOfPossibleConnections[k];

                tc = null;

                // Now try to open a connection and potentially touch controller instance
                tc = Connect(newDeviceDetails);

                // A device that fails to open yields null and appears in neither the returned list
                // nor the dictionary.
                if (tc != null)
                {
                    string connectionDetailsWithMarker = newDeviceDetails;

                    // The count passed on is the number of unique paths found, and it decides
                    // whether GetVersionsInfo pads its fields to fixed widths.
                    if (bGetVersionsInfo)
                    {
                        // This function will retrieve the versions info. It will also append the device details again, including collection...
                        // We don't want this.
                        // The connection will not be closed. The TouchController object will be left open
                        connectionDetailsWithMarker = GetVersionsInfo(ref tc, newDeviceDetails, listOfPossibleConnections.Count);
                    }

                    // The bootloader marker goes at the very end, after any version text, because
                    // getDevicePathFromDeviceDetails strips it only when the string ends with it.
                    if (tc.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
                    {
                        connectionDetailsWithMarker = connectionDetailsWithMarker + blMarker;
                    }                  

                    // The key is the lowercased text between the brackets, the same form that the
                    // lookups and DisconnectAllButThis compute.
                    string serial = stripBracketsFromDeviceDetails(newDeviceDetails);

                    if( !(dictionaryOfConnectedTouchControllers.ContainsKey(serial)))
                    {
                        dictionaryOfConnectedTouchControllers.Add(serial, tc);
                    }
                    else
                    {
                        // the controller is held from an earlier listing: this second connection is let go
                        tc.Disconnect();
                        tc.Dispose();
                    }

                    // The string is added whether or not the key was new, so a controller already
                    // held from an earlier listing still shows in this one.
                    listOfConnectedTouchControllers.Add(connectionDetailsWithMarker);
                }

            } // for k...

            //--------> This is to align all the results after the COM xx (port number) eg:ZXY110 COM16
            if (bGetVersionsInfo && dictionaryOfConnectedTouchControllers.Count > 1)
            {
                // Column starts are computed in the order the fields appear in a version string.
                // Each getMaxIndex call writes the minimum start of the next field, and the
                // following call uses that value as its floor.
                int maxIndexInListForzxyStringSearch = 0;
                int minNextSearchStringIndexForFw = 0;
                int minNextSearchStringIndexForBlfw = 0;
                int minNextSearchStringIndexForSn = 0;
                int minNextSearchStringIndexForLoc = 0;
                int minNextSearchStringIndexForVid = 0;
                int maxIndexInListForVidSearch = 0;

                // The ZXY pass only supplies the minimum start for FW:; no field is moved to line
                // up ZXY itself.
                getMaxIndex(listOfConnectedTouchControllers, "ZXY",
                            ref maxIndexInListForzxyStringSearch, ref minNextSearchStringIndexForFw);

                getMaxIndex(listOfConnectedTouchControllers, "FW:",
                            ref minNextSearchStringIndexForFw, ref minNextSearchStringIndexForBlfw);

                getMaxIndex(listOfConnectedTouchControllers, "BLFW:",
                            ref minNextSearchStringIndexForBlfw, ref minNextSearchStringIndexForSn);

                getMaxIndex(listOfConnectedTouchControllers, "[sn=",
                            ref minNextSearchStringIndexForSn, ref minNextSearchStringIndexForLoc);

                getMaxIndex(listOfConnectedTouchControllers, "[loc=",
                            ref minNextSearchStringIndexForLoc, ref minNextSearchStringIndexForVid);

                getMaxIndex(listOfConnectedTouchControllers, "(vid_",
                            ref minNextSearchStringIndexForVid, ref maxIndexInListForVidSearch);

                // Fields are padded left to right, so each insertion also shifts the later fields
                // before they are padded to their own targets.
                for (int indexOuter = 0; indexOuter < listOfConnectedTouchControllers.Count; indexOuter++)
                {
                    string s = listOfConnectedTouchControllers[indexOuter];
                    s = getAlignedString(s, "FW:", minNextSearchStringIndexForFw);
                    s = getAlignedString(s, "BLFW:", minNextSearchStringIndexForBlfw);
                    s = getAlignedString(s, "[sn=", minNextSearchStringIndexForSn);
                    s = getAlignedString(s, "[loc=", minNextSearchStringIndexForLoc);
                    s = getAlignedString(s, "(vid_", minNextSearchStringIndexForVid);
                   
                    listOfConnectedTouchControllers[indexOuter] = s;
                }
            }

            // The placeholder is added only if the dictionary is still empty after this listing,
            // so none is added while controllers from an earlier listing are held.
            if (dictionaryOfConnectedTouchControllers.Count == 0)
            {
                dictionaryOfConnectedTouchControllers.Add(string_NOTHING_CONNECTED, null);  // indicate we found no controller
            }
            return listOfConnectedTouchControllers;
        }

        /// <summary>
        /// Raises maxStartIndexForThisString to the furthest position of the token in any entry,
        /// keeping the incoming value as a floor. It then sets the next field's minimum to that
        /// start plus 3 plus the longest run from the token to the following space. Example: with a
        /// floor of 12, tokens at 10 and 15 and a longest run of 9, the start becomes 15 and the
        /// next minimum 27. Entries without the token are ignored.
        /// </summary>
        private static void getMaxIndex(List<string> connectedControllers, string searchSring,
            ref int maxStartIndexForThisString, ref int minStartIndexForNextString)
        {
            int maxLengthToSearchString = 0;

            foreach (string s in connectedControllers)
            {
                int index = 0;
                int lengthOfSearchString = 0;
                index = s.IndexOf(searchSring);
                if (index != -1)
                {
                    if (index > maxStartIndexForThisString)
                    {
                        maxStartIndexForThisString = index;
                    }

                    lengthOfSearchString = s.IndexOf(" ", index) - index;

                    if (maxLengthToSearchString < lengthOfSearchString)
                    {
                        maxLengthToSearchString = lengthOfSearchString;
                    }
                }
            }

            minStartIndexForNextString = maxStartIndexForThisString + 3 + maxLengthToSearchString;
        }

        /// <summary>
        /// Inserts single spaces just before the first occurrence of searchString until it starts
        /// at startIndex. Entries without the token, or where it already starts at or beyond
        /// startIndex, come back unchanged. In a version string the first "FW:" is the application
        /// one, because " BLFW:" comes after it.
        /// </summary>
        private static string getAlignedString(string origString, string searchString, int startIndex)
        {
            string outputString = origString;
            if (outputString.Contains(searchString))
            {
                while (outputString.IndexOf(searchString) < startIndex)
                {
                    outputString = outputString.Insert(outputString.IndexOf(searchString), " ");
                }
            }
            return outputString;
        }



        /// <summary>
        /// Returns the text after the last ')', skipping the one character that follows it.
        /// Example: "X (abc) 123" has ')' at 6, so the text is taken from 8 and gives "123". A ')'
        /// at the very end gives an empty string, and a missing ')' or one at position 0 gives
        /// null.
        /// </summary>
        public static string getSerialNumber(string deviceDetail)
        {
            string serialNum = null;

            if (deviceDetail == null)
            {
                return null;
            }
            const string delimiter = ")";
            int index;
            index = deviceDetail.LastIndexOf(delimiter);
            if (index > 0)
            {
                index = Math.Min(index + delimiter.Length + 1, deviceDetail.Length);
                serialNum = deviceDetail.Substring(index);
            }
            return serialNum;
        }

        // Strip out the contoller SERIAL NUMBER part from the string provided
        // Return the stripped out string.
        public static string stripBracketsFromDeviceDetails(string s)
        {
            // Example: "ZXY200 (VID_AB#X)" gives "vid_ab#x". A string with no '(', or with no ')'
            // after it, or with ')' straight after '(', gives an empty string. The lowercasing
            // makes this the dictionary key form.
            string ret = "";

            string delimiter = "(";
            int index;
            index = s.IndexOf(delimiter);
            if (index != -1)
            {
                s = s.Substring(index + delimiter.Length);
                delimiter = ")";
                index = s.IndexOf(delimiter);
                if (index > 0)
                {
                    ret = s.Substring(0, index);
                }
            }
            return ret.ToLower();
        }

        /// <summary>
        /// Returns the text before the first " (", e.g. "A B (c)" gives "A B". If " (" is missing
        /// or starts the string, the result is an empty string.
        /// </summary>
        public static string getHumanDeviceDetails(string s)
        {
            int index = s.IndexOf(" (");
            if (index > 0)
            {
                return s.Substring(0, index);
            }
            return "";
        }

        /// <summary>
        /// Given a device detail string will attempt to create a touch controller object and, if successful, return it.
        /// </summary>
        public static TouchController getTouchControllerFromListOfConnectedControllers(string newDeviceDetails)
        {
            TouchController tc;

            // A string starting "ZXY100 COM" or "ZXY500 COM" gets a new serial-port controller
            // whose port details are the rest of the string, lowercased; "ZXY100 COM16" gives
            // "com16". These controllers are not added to the dictionary.
            if (newDeviceDetails.StartsWith("ZXY100 COM"))
            {
                ZXY100 zx = new ZXY100();

                tc = zx;
                tc.zxy100 = zx;
                // ZXY100 has no multi-touch view, while ZXY500 sets multiTouchController to the
                // same object it stores in zxy500.
                tc.multiTouchController = null;
                tc.touchControllerType = TouchController.TouchControllerType.ZXY100;
                tc.commsPort = new CommsPortSerial();
                tc.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                tc.commsPort.deviceDetails = newDeviceDetails.Replace("ZXY100 ", "").ToLower();
                tc.Connect(CommsPort.CommsPortMode.APP);
            }
            else if (newDeviceDetails.StartsWith("ZXY500 COM"))
            {
                ZXY500 zx = new ZXY500();

                tc = zx;
                tc.zxy500 = zx;
                tc.multiTouchController = zx;
                tc.touchControllerType = TouchController.TouchControllerType.ZXY500;
                tc.commsPort = new CommsPortSerial();
                tc.commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                tc.commsPort.deviceDetails = newDeviceDetails.Replace("ZXY500 ", "").ToLower();
                tc.Connect(CommsPort.CommsPortMode.APP);
            }
            else
            {
                // Any other string returns the controller already held under its bracket key, or
                // null, and opens nothing new.
                if (!dictionaryOfConnectedTouchControllers.TryGetValue(CommsUtils.stripBracketsFromDeviceDetails(newDeviceDetails), out tc))
                {
                    tc = null;
                }
            }
            return tc;
        }

        /// <summary>
        /// Builds a controller for the device string through
        /// TouchControllerDetails.getTouchControllerForDeviceDetails, stores the string on it, and
        /// opens it in the mode its comms port already holds. If the builder returns null or
        /// Connect fails, null is returned, so callers get either an opened controller or null.
        /// </summary>
        private static TouchController Connect(string newDeviceDetails)
        {
            ElroNia.tsLog(ElroNia.LoggingMask.COMMS, "START: Connect() ...");
            TouchController tc = null;

            tc = TouchControllerDetails.getTouchControllerForDeviceDetails(newDeviceDetails);
            if (tc != null)
            {
                tc.DeviceDetails = newDeviceDetails;
                ElroNia.tsLog(ElroNia.LoggingMask.COMMS, "tc.Connect() ...");
                if (!tc.Connect(tc.commsPort.commsPortMode))
                {
                    tc.commsPort = null;
                    tc = null;
                }
            }

            if (tc == null)
            {
                ElroNia.tsLog(ElroNia.LoggingMask.COMMS, "touchController is null");
            }
            else if (tc.commsPort == null)
            {
                ElroNia.tsLog(ElroNia.LoggingMask.COMMS, "touchController.commsPort is null");
            }   
            
            ElroNia.tsLog(ElroNia.LoggingMask.COMMS, "END: Connect() ...");

            return tc;
        }

        /// <summary>
        /// Will search the provided list of devices for a controller with the given serial number.
        /// If found, it will return a TouchController object in variable touchController and return true.
        /// Else it will return false.
        /// </summary>
        public static bool ConnectBySerialNumber(ref TouchController touchController, ref List<string> listOfAllControllers, int serialNum)
        {
            // The serial number is matched as 24 zero-padded decimal digits; 1234 is searched as
            // "000000000000000000001234". The first entry containing it that opens is used, and
            // the whole entry, including any version text or bootloader marker, goes to Connect.
            // The controller opened here is not added to the dictionary.
            if (listOfAllControllers == null)
            {
                return false;
            }

            string sSerNum = string.Format("{0:D24}", serialNum);

            foreach (string s in listOfAllControllers)
            {
                if (s.Contains(sSerNum))
                {
                    touchController = Connect(s);
                    if (touchController != null)
                    {
                        // Runs manageBaseFirmwareRelease on the opened controller before success
                        // is reported, so this step is already done when the caller receives it.
                        touchController.manageBaseFirmwareRelease();
                        return true;
                    }
                }
            }
            return false;
        }

        public static void ResetAllUSBControllers()
        {
            // Calls ResetController on every held controller except the null placeholder; entries
            // stay in the dictionary afterwards.
            foreach (KeyValuePair<string, TouchController> entry in dictionaryOfConnectedTouchControllers)
            {
                TouchController tc = entry.Value;
                if (tc != null)
                {
                    tc.ResetController();
                }
            }
        }

        /// <summary>
        /// Queries the application firmware, hardware and bootloader version strings. It builds
        /// "&lt;hw&gt; FW:&lt;app&gt; BLFW:&lt;bl&gt;", optionally adds [sn=] and [loc=], and ends
        /// with a space and deviceDetails. This field order matches the tokens the listing aligns.
        /// Any version that is not read stays UNKNOWN.
        /// </summary>
        public static string GetVersionsInfo(ref TouchController touchController, string deviceDetails, int numItemsInList)
        {
            //Function to get application firmware information along with bootlaoder firmware information 
            ElroNia.tsLog(ElroNia.LoggingMask.INFO, "START: GetVersionsInfo");
            string sVersions = "";
            string hardwareVersion = "UNKNOWN";
            string appFirmwareVersion = "UNKNOWN";
            string bootloaderVersion = "UNKNOWN";

            // In bootloader mode the application firmware query is skipped, and its field shows
            // UNKNOWN.
            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP )
            {
                ElroNia.tsLog(ElroNia.LoggingMask.INFO, "GVI, GetVersionStringId(APPFW) ...");
                appFirmwareVersion = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                // Serial ports and ELVEZA HID devices get a 100 ms pause after each query before
                // the next one is sent; other ports are queried back to back.
                if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL || touchController.commsPort.isElvezaHidEtsDevice())
                {
                    Thread.Sleep(100); // Wait 100 mSec
                }
            }
            
            ElroNia.tsLog(ElroNia.LoggingMask.INFO, "GVI, GetVersionStringId(HW) ...");
            hardwareVersion = touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);
            if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL || touchController.commsPort.isElvezaHidEtsDevice())
            {
                Thread.Sleep(100); // Wait 100 mSec
            }
            ElroNia.tsLog(ElroNia.LoggingMask.INFO, "GVI, GetVersionStringId(BLFW) ...");
            bootloaderVersion = touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID);

            if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL || touchController.commsPort.isElvezaHidEtsDevice())
            {
                Thread.Sleep(100); // Wait 100 mSec
            }

            // With one device found, GetStringWithMinLength sets minimum widths of 20, 16 and 8
            // plus a 4-character tail. The listing's alignment pass only runs for more than one
            // controller; otherwise the fields stay unpadded for that pass to space out.
            if (numItemsInList == 1)
            {
                sVersions = CommonFunctions.GetStringWithMinLength(hardwareVersion, 20) + " FW:" +
                            CommonFunctions.GetStringWithMinLength(appFirmwareVersion, 16) + " BLFW:" +
                            CommonFunctions.GetStringWithMinLength(bootloaderVersion, 8) +
                            CommonFunctions.GetStringWithMinLength(" ", 4);
            }
            else
            {
                sVersions = hardwareVersion + " FW:" +
                            appFirmwareVersion + " BLFW:" +
                            bootloaderVersion;
            }

            //
            // If we are connected, here is where we will attempt to look up and append the serial number
            // for the touch controller.
            //
            if (deviceDetails.Contains("vid_"))
            {
                // Serial and location are added only for strings containing vid_; other strings
                // skip both fields.
                string serialNumber;
                serialNumber = touchController.GetCommsSerialNumber();

                if (serialNumber.Length == 1)
                {
                    const string pattern = "^[0-9][A-Z][a-z]{1}";
                    // Matches 7Aa etc
                    Regex rgx = new Regex(pattern);
                    if( !(rgx.IsMatch(serialNumber)))
                    {
                        serialNumber = "UNKNOWN";
                    }
                }

                // A serial of UNKNOWN is shown only under the ELVEZA_HID_ETS or
                // RALSAREX_UPDD_MIGRATION customizations and is left out elsewhere; any other
                // serial is always shown.
                if (serialNumber == "UNKNOWN")
                {
                    // UPDD or Elveza legacy HID device: Append the touch controller firmware serial number
                    if( (Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS) ||
                        Customizations.thisCustomization == Customizations.CustomizationOptions.RALSAREX_UPDD_MIGRATION)
                            {
                                sVersions = sVersions + " [sn=" + serialNumber + "]";
                            }                               
                }
                else
                {
                    sVersions = sVersions + " [sn=" + serialNumber + "]";
                }

                // Get the registry location information
                string locationInfo = RalviLix.GetDeviceLocationInformation(deviceDetails);

                // Append the registry location information
                sVersions = sVersions + " [loc=" + locationInfo + "]";
            }

            //--------> This is to append the device details sctring again in the results (that comes after the COM xx in the result)
            sVersions = sVersions + " " + deviceDetails;
            ElroNia.tsLog(ElroNia.LoggingMask.INFO, "END: GetVersionsInfo");

            return sVersions;
        }

        //
        private readonly static String devicePath_Start = @"\\?\hid#";
        /// <summary>
        /// Prefix and suffix of a Windows HID device path. getDevicePathFromDeviceDetails wraps
        /// bracket text in them, and getDeviceDetailsFromDevicePath strips them off again.
        /// </summary>
        private readonly static String devicePath_End = @"#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        /// <summary>
        /// Returns the text between the prefix and the suffix, e.g. prefix + "abc" + suffix gives
        /// "abc". Unless the key starts exactly with the prefix and ends with the suffix, the
        /// result is an empty string. Both tests are case-sensitive.
        /// </summary>
        public static string getDeviceDetailsFromDevicePath(int vendorId, int productId,int collectionId, string deviceKey)
        {
            int res = 0;
            res = deviceKey.IndexOf(devicePath_Start);
            if (res != 0)
            {
                return "";
            }
            deviceKey = deviceKey.Remove(res, devicePath_Start.Length);

            if (!deviceKey.EndsWith(devicePath_End))
            {
                return "";
            }
            res = deviceKey.IndexOf(devicePath_End);
            if (res == -1)
            {
                return "";
            }
            
            return (deviceKey.Substring(0, res));
        }

        /// <summary>
        /// Takes the text between the first '(' and the last ')', adds the prefix in front and the
        /// suffix at the end. After any trailing blMarker is removed, the string must end with ')',
        /// otherwise an empty string is returned.
        /// </summary>
        public static string getDevicePathFromDeviceDetails(int newCollection, string deviceDetails)
        {
            string devicePath = "";
            int firstBracket = deviceDetails.IndexOf("(");
            int lastBracket = deviceDetails.LastIndexOf(")");

           
            if (deviceDetails.EndsWith(blMarker))
            {
                deviceDetails = deviceDetails.Replace(blMarker, "");
            }

            // Must have '(' followed by a least one character and then a closing brace ')'
            if (firstBracket > lastBracket || lastBracket < deviceDetails.Length - 1)
            {
                return devicePath;
            }

            int length = lastBracket - firstBracket;
            deviceDetails = deviceDetails.Substring(firstBracket + 1, length - 1);

            devicePath = devicePath_Start + deviceDetails;

            // With a collection of 0 or more, the two characters after the first &col become the
            // collection in two lowercase hex digits. The last four characters become the
            // collection minus one in four lowercase hex digits; "...&col01...0000" with 4 becomes
            // "...&col04...0003". A path without &col returns an empty string.
            if (newCollection > -1)
            {
                String collection_start = "&col";
                int indexOfCollection_start = devicePath.IndexOf(collection_start);
                if (indexOfCollection_start == -1)
                {
                    return "";
                }

                String FoundCollectionValue =
                        devicePath.Substring(indexOfCollection_start, collection_start.Length + 2);

                String usbProductId_App_collection_tmp = collection_start + newCollection.ToString("X2").ToLower();

                // Replace &colxx in string
                devicePath = devicePath.Replace(FoundCollectionValue, usbProductId_App_collection_tmp);

                //Remove the serial number from the string
                devicePath = devicePath.Substring(0, devicePath.Length - 4);

                // Add on a new serial number
                usbProductId_App_collection_tmp = (newCollection - 1).ToString("X4").ToLower();

                devicePath += usbProductId_App_collection_tmp;
            }//if(collection > -1)

            devicePath += devicePath_End;
            return devicePath;
        }

        /// <summary>
        /// Builds a pattern for HID paths with the given ids: VID and PID as four lowercase hex
        /// digits, then, unless CID is -1, any non-space run, &amp;col and CID as two lowercase hex
        /// digits. At least one non-space character must come before the suffix. VID 1, PID 2, CID
        /// 4 gives "...vid_0001&amp;pid_0002\S*&amp;col04\S+" and then the suffix.
        /// </summary>
        public static string getRegexForHidDevice(ushort VID, ushort PID, short CID )
        {
            // prefix
            string regex = "\\\\?\\\\hid#vid_" + VID.ToString("x4") + "&pid_" + PID.ToString("x4");

            if (CID != -1)
            {
                // suffix
                regex = regex + @"\S*";
                regex = regex + "&" + "col" + CID.ToString("x2");
            }

            regex = regex + @"\S+";
            regex = regex + "{4d1e55b2-f16f-11cf-88cb-001111000030}";

            return regex;
        }
    }// public static class CommsUtils
}// namespace Bratetor.SolriTro
