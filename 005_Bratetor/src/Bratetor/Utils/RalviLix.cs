using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Bratetor.Utils;
using Bratetor.SolriTro;
using System.Text.RegularExpressions;

namespace Bratetor.Utils
{
    public static class RalviLix
    {
        /// <summary>
        /// These are the locations of the Registry strings / keys 
        /// for controlling overlays.
        /// </summary>
        private const string RegWispPenLocation = @"SOFTWARE\Microsoft\Wisp\Pen\";
        private const string RegWispLocation = @"SOFTWARE\Microsoft\Wisp\";
        
        // Note - this is not kept in synch with the registry!!
        static Dictionary<string, string> tscDisplayBindings;
        public static Dictionary<string, string> tscDisplayBindingsDictionary()
        {
            return tscDisplayBindings;
        }

        /// <summary>
        /// builds up a dictionary of controllerKey->deviceKey bindings, by looking in the registry
        /// Looks in SOFTWARE\Microsoft\Wisp\Pen\Digimon, all values starting wit "20-". (Value is 
        /// for legacy reasons!!)
        ///     
        /// repeated calls will refresh the list.
        /// </summary>
        public static void UpdateControllerDisplayBindingFromRegistry()
        {
            // Check the registry for any bindings
            tscDisplayBindings = new Dictionary<string, string>();
            RegistryKey lmKey = OpenLMBaseKey();

            RegistryKey rk0 = lmKey.OpenSubKey(RegWispPenLocation + "Digimon", false);

            if (rk0 != null)
            {
                foreach (string vn in rk0.GetValueNames())
                {
                    if (vn.StartsWith("20-")) // Looking for any old keys with the version prefix
                    {
                        if (rk0.GetValueKind(vn) == RegistryValueKind.String)
                        {
                            string s0 = (string)rk0.GetValue(vn);
                            tscDisplayBindings[vn] = s0;
                        }
                    }
                }
                rk0.Close();
            }
            lmKey.Close();
        }
               
        /// <summary>
        /// Get the 1st display device bound to the specified controller.
        /// </summary>
        /// <param name="controllerStr">A (sub-) string of the hardware ID of the device to search for (VID/PID/MI/REV numbers)</param>
        /// <returns>The display device string bound to the specified controller, or null if none exists</returns>
        public static string GetDisplayByController(string controllerStr)
        {
            if (controllerStr != null)
            {
                foreach (string ctrllr in tscDisplayBindings.Keys)
                {
                    if (ctrllr.Contains(controllerStr))
                    {
                        return tscDisplayBindings[ctrllr];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get the index'th controller bound to the specified display device.
        /// </summary>
        /// <param name="displayString">The display device string</param>
        /// <param name="index">Which of the controllers bound to this display to return (usually just 0)</param>
        /// <returns>The index'th controller bound to the specified display, or null</returns>
        public static string GetControllerByDisplay(string displayString, int index)
        {
            string controllerStr = null;
            if (displayString != null)
            {
                int cnt = 0;
                foreach (string ctrllr in tscDisplayBindings.Keys)
                {
                    string disp = tscDisplayBindings[ctrllr];
                    if (disp.Contains(displayString))
                    {
                        if (index == cnt) // We find the index'th controller
                        {
                            controllerStr = ctrllr;
                            break;
                        }
                        cnt++;
                    }
                }
            }
            return controllerStr;
        }

        /// <summary>
        /// Set/change the registry record for the link between a TSC and a specified display
        /// </summary>
        public static void SetDisplayForController(string controllerStr, string displayString)
        {
            try
            {   
                RegistryKey lmKey = OpenLMBaseKey();

                // Before setting a new key, ensure structure is present
                RegistryKey rkProbe = lmKey.OpenSubKey(RegWispPenLocation + "Digimon", false);
                if (rkProbe == null)
                {
                    // No TSC master key present (must be a new O/S installation?)
                    CreateLMSubKey(RegWispLocation, "Pen");
                    CreateLMSubKey(RegWispPenLocation, "Digimon");
                }
                else
                {
                    rkProbe.Close();
                }

                RegistryKey rk0 = lmKey.OpenSubKey(RegWispPenLocation + "Digimon", true);
                
                rk0.SetValue(controllerStr, displayString, RegistryValueKind.String);
                lmKey.Close();

                rk0.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Removes all links between TSCs and displays
        /// </summary>
        public static void RemoveAllControllerDisplayBindings()
        {
            DeleteLMSubKey(RegWispPenLocation, "Digimon");
            CreateLMSubKey(RegWispPenLocation, "Digimon");
        }
        
        /// <summary>
        /// Given a controller device key, extract unique bits, which may (should not) change
        /// This should uniquely identify this controller. This is the piece of string which varies 
        /// from device to device (sub-str between first and second '&' in the string, but must 
        /// not be too random either.
        /// </summary>
        /// <param name="controllerStr">A hardware device string (May or may not be a valid TSC device)</param>
        /// <returns>The controller part of the VID/PID device string (or null if not found)</returns>
        public static string GetControllerUniqueKey(string controllerStr)
        {
            controllerStr = controllerStr.ToLower(); // Ignore case
            int start = controllerStr.IndexOf("pid_");
            if (start == -1) return null;
            start = controllerStr.IndexOf('#', start);
            if (start == -1) return null;
            string key = controllerStr.Substring(start + 1, 10);
            return key;
        }

        /// <summary>
        /// Given a string representing a controller-type, extract 
        /// just the VID/PID/MI_xx information
        /// </summary>
        /// <param name="controllerStr"></param>
        /// <returns></returns>
        public static string GetControllerVIDPIDMI(string controllerStr)
        {
            string key = null;
            controllerStr = controllerStr.ToUpper();  // Ignore case etc
            string patternStr = "VID_[0-9A-F]{4}&PID_[0-9A-F]{4}";
            if (controllerStr.Contains("MI_"))
            {
                patternStr += "&MI_[0-9A-F]{2}";
            }
            key = Regex.Match(controllerStr, patternStr).ToString(); 
            return key;
        }
        
        /// <summary>
        /// Opens the HKEY_LOCAL_MACHINE base key in the registry view matching the O/S.
        /// </summary>
        /// <returns></returns>
        public static RegistryKey OpenLMBaseKey()
        {
            // Normally, the registryKey is an installed 32 bit program, even on a 64bit machine!
            // This function opens the registry key at HKEY_LOCAL_MACHINE, whether Registry64 or 
            // Registry32 is automatically checked.
            if (OSInfo.Bits.Contains("64-bit"))
            {
                return RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            return RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32);
        }

        /// <summary>
        /// Tests if a given sub-key exists
        /// </summary>
        /// <param name="location"></param>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public static bool TestLMSubKey(string location, string subKey)
        {
            bool ret = false;
            RegistryKey lmKey = OpenLMBaseKey();
            RegistryKey rk0 = lmKey.OpenSubKey(location, false);

            if (rk0 != null)
            {
                RegistryKey rk1 = rk0.OpenSubKey(subKey);
                if (rk1 != null)
                {
                    ret=true;
                    rk1.Close();
                }
                rk0.Close();
            }
            lmKey.Close();
            return ret;
        }

        /// <summary>
        /// Deletes a registry sub-key, and all of it's sub-keys
        /// Returns true if found and deleted
        /// Location can be SYSTEM\CurrentControlSet\Control\TabletPC\
        /// </summary>
        /// <param name="location"></param>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public static bool DeleteLMSubKey(string location, string subKey)
        {
            bool ret = false;
            RegistryKey lmKey = OpenLMBaseKey();

            RegistryKey rk0 = lmKey.OpenSubKey(location, true);
            if (rk0 != null)
            {
                ret = true;
                Console.WriteLine("Deleting registry key '" + location + subKey + "'");
                rk0.DeleteSubKeyTree(subKey, false);
                Console.WriteLine("Done.");
                rk0.Close();
            }
            lmKey.Close();
            return ret;
        }

        /// <summary>
        /// Attempts to create a subkey
        /// </summary>
        /// <param name="location"></param>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public static bool CreateLMSubKey(string location, string subKey)
        {
            bool ret = false;
            RegistryKey lmKey = OpenLMBaseKey();

            RegistryKey rk0 = lmKey.OpenSubKey(location, true);
            if (rk0 != null)
            {
                RegistryKey rk3 = rk0.CreateSubKey(subKey);
                if (rk3 != null)
                {
                    ret = true;
                    rk3.Close();
                }
                rk0.Close();
            }
            lmKey.Close();
            return ret;
        }

        /// <summary>
        /// For the specified controller string, locate any other HID stuff 
        /// in the USB registry, with matching characteristics
        /// like shared VID/PID, and get the Location Information key
        /// if the key exists.
        /// </summary>
        /// <param name="controllerStr">controller device string</param>
        /// <returns>The LocationInformation value as a string, or "" if no matching key found</returns>
        public static string GetDeviceLocationInformation(string controllerStr)
        {
            string key = GetControllerUniqueKey(controllerStr);
            string vidPidMi = GetControllerVIDPIDMI(controllerStr);
            if (vidPidMi == "" || key == null)
            {
                return "";
            }
            string str = "";
            try
            {
                using (RegistryKey lmKey = OpenLMBaseKey())
                {
                    // Search for any other entries containing the same VID/PID combo
                    string locationKey = "";
                    string arrivalKeyName = "";
                    locationKey = @"SYSTEM\CurrentControlSet\Enum\USB\" + vidPidMi;
                    using (RegistryKey rk0 = lmKey.OpenSubKey(locationKey))
                    {
                        if (rk0 == null) return "";
                        foreach (string subkey in rk0.GetSubKeyNames())
                        {
                            using (RegistryKey rk1 = rk0.OpenSubKey(subkey))
                            {
                                // Search for all other entries, looking for unique key matching required
                                string parentIDPrefix;
                                parentIDPrefix = (string)rk1.GetValue("ParentIdPrefix");
                                if (parentIDPrefix != null)
                                {
                                    // This ParentIDString should match key value as well
                                    if (parentIDPrefix.Contains(key))
                                    {
                                        str = (string)rk1.GetValue("LocationInformation");
                                        if (vidPidMi.Contains("MI_"))
                                        {
                                            // Need to find a second entry (ch01 and ch23)
                                            arrivalKeyName = subkey; // Remember this one
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (arrivalKeyName != "")
                    {
                        // Need to find the second entry of a multi-interface device
                        str = "";
                        if (arrivalKeyName.Length < 5) return "";
                        key = arrivalKeyName.Substring(0, arrivalKeyName.Length - 5); // Remove &MI_xx from end
                        string patternStr = "VID_[0-9A-F]{4}&PID_[0-9A-F]{4}";
                        string vidPid = Regex.Match(vidPidMi, patternStr).ToString(); // Remove &MI_xx from end

                        locationKey = @"SYSTEM\CurrentControlSet\Enum\USB\" + vidPid;
                        using (RegistryKey rk0 = lmKey.OpenSubKey(locationKey))
                        {
                            if (rk0 == null) return "";
                            foreach (string subkey in rk0.GetSubKeyNames())
                            {
                                using (RegistryKey rk1 = rk0.OpenSubKey(subkey))
                                {
                                    // Search for all other entries, looking for unique key matching required
                                    string parentIDPrefix;
                                    parentIDPrefix = (string)rk1.GetValue("ParentIdPrefix");
                                    if (parentIDPrefix != null)
                                    {
                                        // This ParentIDString should match key value as well
                                        if (parentIDPrefix.Contains(key))
                                        {
                                            str = (string)rk1.GetValue("LocationInformation");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("unexpected exception", ex);
                throw e;
            }
            return str;
        }

        /// <summary>
        /// Removes all calibration data for all controllers connected
        /// </summary>
        public static void RemoveAllCalibrationData()
        {
            RemoveAllCalibrationData(null);  
        }

        /// <summary>
        /// Removes all stored calibration data for a specified controller, (specified using a key string)
        /// Or for all controllers that have a matching key.
        /// If a null string is specified, removes calibration data for ALL controllers
        /// </summary>
        /// <param name="controllerKey"></param>
        public static void RemoveAllCalibrationData(string controllerKey)
        {
            RemoveAllCalibrationData(controllerKey, false);
        }

        /// <summary>
        /// For the specified controller as above, either removes all linearity data from the registry (bSearchOnly=false)
        /// or searches for any existing calibration data for the device (bSearchOnly=true)
        /// </summary>
        /// <param name="controllerKey"></param>
        /// <param name="bSearchOnly"></param>
        public static bool RemoveAllCalibrationData(string controllerKey, bool bSearchOnly)
        {
            bool bPresent = false;
            // If called with no specific controllerKey specified, we should remove the data from the TabletPC key as well
            string locationA = @"SYSTEM\CurrentControlSet\Control\TabletPC\";
            string subKey1 = "UserLinearityData";
            string subKey2 = "LinearityData";
    
            if (controllerKey == null)
            {
                if (bSearchOnly)
                {
                    if (TestLMSubKey(locationA, subKey1)) return true;
                    if (TestLMSubKey(locationA, subKey2)) return true;
                }
                else
                {
                    try // Attempt to delete this key.
                    {
                        DeleteLMSubKey(locationA, subKey1);
                        DeleteLMSubKey(locationA, subKey2);
                    }
                    catch (Exception ee)
                    {
                        Console.WriteLine(ee);
                    }
                }

                controllerKey = "&";
            }
            
            // Otherwise proceed to remove various keys relating to the specified controller
            string location0 = @"SYSTEM\CurrentControlSet\Enum\HID\";
            RegistryKey lmKey = OpenLMBaseKey();
            RegistryKey rk0 = lmKey.OpenSubKey(location0, false);

            // Search all controllers for linearity data and remove all instances
            foreach (string subkey in rk0.GetSubKeyNames())
            {
                // Look for VID_14C8 and Col01
                if (subkey.Contains("VID_14C8") && subkey.Contains("Col01"))
                {
                    using (RegistryKey rk1 = rk0.OpenSubKey(subkey, false))
                    {
                        if (rk1 != null)
                        {
                            // Found VID_14C8, Col01 key, look for unknown subkeys...
                            foreach (string controllerSubkey in rk1.GetSubKeyNames())
                            {
                                if (controllerSubkey.Contains(controllerKey))
                                {
                                    // Found a controller, now find the DeviceParameters subkey...
                                    RegistryKey rk2 = null;
                                    if (bSearchOnly)
                                    {
                                        rk2 = rk1.OpenSubKey(controllerSubkey + @"\Device Parameters\", false);
                                    }
                                    else
                                    {
                                        rk2 = rk1.OpenSubKey(controllerSubkey + @"\Device Parameters\", true);
                                    }
                                    if (rk2 != null)
                                    {
                                        // This is the only remaining place calibration and linearity data is stored
                                        foreach (string valName in rk2.GetValueNames())
                                        {
                                            if (valName.Contains("LinearityData"))
                                            {
                                                if (bSearchOnly)
                                                {
                                                    rk2.Close();
                                                    rk0.Close();
                                                    lmKey.Close();
                                                    return true;
                                                }
                                                Console.WriteLine("Deleting value '" + valName + "' from registry key '" + rk2.ToString() + "'");
                                                rk2.DeleteValue(valName, false);
                                                Console.WriteLine("Done.");
                                            }
                                        }
                                        rk2.Close();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            rk0.Close(); // Close anything
            lmKey.Close();
            
            return bPresent;
        }
    }
}
