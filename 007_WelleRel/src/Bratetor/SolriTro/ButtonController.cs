/*
 * Drives a button-style touch controller over a comms port in two directions. The send side builds
 * application packets for mode, colour, lerp, rainbow, fade and clear commands and returns whether
 * the send succeeded. The receive side, ParseProtocolPacket, decodes report packets into fields
 * inherited from TouchController: configParam, statusValue, versionStringId and the definition
 * objects. GetVersionStringId first tries a stored value, then queries the device. In bootloader
 * mode it uses raw request bytes and response accessors. In application mode it reads
 * versionStringId, the field the GET_VERSION_STRING_ID report case fills.
 */
using System;

namespace Bratetor.SolriTro
{
    public abstract class ButtonController : TouchController
    {
        /// <summary>
        /// Members take implicit values from 0. CONFIG_ID_AFTER_LAST_PARAM is therefore 17, the
        /// number of ids before it. Inserting or reordering a member shifts every later value.
        /// </summary>
        public enum ConfigParamIds
        {
            CONFIG_ID_PRESSED_STATE,
            CONFIG_ID_PRESSED_HUE,
            CONFIG_ID_PRESSED_SATURATION,
            CONFIG_ID_PRESSED_VALUE,

            CONFIG_ID_RELEASED_STATE,
            CONFIG_ID_RELEASED_HUE,
            CONFIG_ID_RELEASED_SATURATION,
            CONFIG_ID_RELEASED_VALUE,

            CONFIG_ID_LERP_SPEED,
            CONFIG_ID_RAINBOW_SPEED,
            CONFIG_ID_RAINBOW_DIRECTION,
            CONFIG_ID_FADE_SPEED,
            CONFIG_ID_USB_HBR_MODE,
            CONFIG_ID_KEYBOARD_REPORT_INTERVAL_TIMER_MS,
            CONFIG_ID_BUTTON_GROUP_ID,
            CONFIG_ID_DEVICE_TYPE,
            CONFIG_ID_BUTTON_CHARACTER,
            CONFIG_ID_AFTER_LAST_PARAM,
        };

        /// <summary>
        /// Values run from 0 upward with no gaps. The UNUSED_13 to UNUSED_16 placeholders keep the
        /// PROCESSOR_ID entries at 17 to 22 and AFTER_LAST_STATUS_VALUE at 23. Removing a
        /// placeholder would renumber everything after it.
        /// </summary>
        public enum StatusValueIds
        {
            STATUS_VALUE_ID__NUM_CONFIG_PARAMS,
            STATUS_VALUE_ID__NUM_STATUS_PARAMS,
            STATUS_VALUE_ID__OPTION_BITS,
            STATUS_VALUE_ID__NUM_FLASH_WRITES,
            STATUS_VALUE_ID__LAST_RESET_CODE,
            STATUS_VALUE_ID__POWER_UP_TIMER_SECONDS,
            STATUS_VALUE_ID__POWER_UP_TIMER_SECONDS_HIGH,
            STATUS_VALUE_ID__NUM_BUTTONS,
            STATUS_VALUE_ID__BUTTON_STATE,
            STATUS_VALUE_ID__STATUS_LEDS,
            STATUS_VALUE_ID__REASON_CODES,
            STATUS_VALUE_ID__DETECTED_DEVICE,
            STATUS_VALUE_ID__24V_STATUS,
            STATUS_VALUE_ID__UNUSED_13,
            STATUS_VALUE_ID__UNUSED_14,
            STATUS_VALUE_ID__UNUSED_15,
            STATUS_VALUE_ID__UNUSED_16,
            STATUS_VALUE_ID__PROCESSOR_ID_0,
            STATUS_VALUE_ID__PROCESSOR_ID_1,
            STATUS_VALUE_ID__PROCESSOR_ID_2,
            STATUS_VALUE_ID__PROCESSOR_ID_3,
            STATUS_VALUE_ID__PROCESSOR_ID_4,
            STATUS_VALUE_ID__PROCESSOR_ID_5,
            STATUS_VALUE_ID__AFTER_LAST_STATUS_VALUE,
        };

        public enum CONTROLLER_MODE
        {
            MANUAL,
            AUTOMATIC
        };

        /// <summary>
        /// Bit positions in groups of four per button. Button n, LED k sits at bit 4n+k-1, so
        /// BUTTON_2_LED3_ON_BIT is 8+3-1 = 10. Sixteen bits cover four buttons.
        /// </summary>
        public enum STATUS_INDICATOR_BITS
        {
            BUTTON_0_LED1_ON_BIT,
            BUTTON_0_LED2_ON_BIT,
            BUTTON_0_LED3_ON_BIT,
            BUTTON_0_LED4_ON_BIT,
            BUTTON_1_LED1_ON_BIT,
            BUTTON_1_LED2_ON_BIT,
            BUTTON_1_LED3_ON_BIT,
            BUTTON_1_LED4_ON_BIT,
            BUTTON_2_LED1_ON_BIT,
            BUTTON_2_LED2_ON_BIT,
            BUTTON_2_LED3_ON_BIT,
            BUTTON_2_LED4_ON_BIT,
            BUTTON_3_LED1_ON_BIT,
            BUTTON_3_LED2_ON_BIT,
            BUTTON_3_LED3_ON_BIT,
            BUTTON_3_LED4_ON_BIT,
        };

        /// <summary>
        /// Four reason-code bits per button, all for LED3. Button n uses bits 4n to 4n+3, so button
        /// 1's code occupies bits 4 to 7.
        /// </summary>
        public enum REASON_CODE_BITS
        {
            BUTTON_0_LED3_REASON_CODE_0_BIT,
            BUTTON_0_LED3_REASON_CODE_1_BIT,
            BUTTON_0_LED3_REASON_CODE_2_BIT,
            BUTTON_0_LED3_REASON_CODE_3_BIT,
            BUTTON_1_LED3_REASON_CODE_0_BIT,
            BUTTON_1_LED3_REASON_CODE_1_BIT,
            BUTTON_1_LED3_REASON_CODE_2_BIT,
            BUTTON_1_LED3_REASON_CODE_3_BIT,
            BUTTON_2_LED3_REASON_CODE_0_BIT,
            BUTTON_2_LED3_REASON_CODE_1_BIT,
            BUTTON_2_LED3_REASON_CODE_2_BIT,
            BUTTON_2_LED3_REASON_CODE_3_BIT,
            BUTTON_3_LED3_REASON_CODE_0_BIT,
            BUTTON_3_LED3_REASON_CODE_1_BIT,
            BUTTON_3_LED3_REASON_CODE_2_BIT,
            BUTTON_3_LED3_REASON_CODE_3_BIT,
        };


        /// <summary>
        /// Does nothing for this controller type.
        /// </summary>
        public override void clearBaseFirmwareRelease()
        {
        }

        /// <summary>
        /// GetVersionStringId calls this after storing the application firmware string. For this
        /// class the call has no effect.
        /// </summary>
        public override void manageBaseFirmwareRelease()
        {
        }

        /// <summary>
        /// Reads the status value only when the option-bits support flag is set. If GetStatusValue
        /// returns null, SetOptionBits is not called and the current option bits stay as they are.
        /// </summary>
        public override void manageOptionBits()
        {
            if (StatusValue_OptionBits_isSupported == true)
            {
                TouchController.StatusValue statusValuePtr = GetStatusValue(215);
                if (statusValuePtr != null)
                {
                    UInt16 optionsBits = statusValuePtr.Value;
                    SetOptionBits(optionsBits);
                }
            }
        }

        public override string GetVersionStringId(VersionStringId Id)
        {
            string ret = "UNKNOWN";

            // Cleared before any lookup. A query that gets no version report then leaves the field
            // at "UNKNOWN" rather than holding an earlier string.
            versionStringId = "UNKNOWN";

            // A stored value other than "UNKNOWN" is returned at once, without any traffic to the
            // device.
            ret = GetExistingVersionStringId(Id);
            if (ret != "UNKNOWN")
            {
                return ret;
            }

            // Any mode other than BL or APP sends nothing and returns "UNKNOWN".
            switch (commsPort.commsPortMode)
            {
                case CommsPort.CommsPortMode.BL:
                    // The two-byte bootloader request is a command byte followed by the requested
                    // id.
                    byte[] req = new byte[2];
                    req[0] = 79;
                    req[1] = (byte)Id;

                    commsPort.SendBootloaderPacket_NoRetry_LongWait(req);

                    BootloaderProtocol.Response responseCode = commsPort.GetBootloaderResponseCode();
                    byte responseData = commsPort.GetBootloaderResponseData();
                    // The reply is accepted only when the response code is the version-string
                    // report and its data byte echoes the id that was asked for. Otherwise ret
                    // stays "UNKNOWN".
                    if ((responseCode == BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID) && (responseData == (byte)Id))
                    {
                        versionStringId = commsPort.GetBootloaderResponseString();
                        ret = versionStringId;
                    }
                    break;

                case CommsPort.CommsPortMode.APP:
                    ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);
                    ptx.AddByte((byte)Id);
                    ptx.FinalizePacket();

                    // On a successful send, ret takes versionStringId. If no version report was
                    // parsed, that field still holds the "UNKNOWN" set above.
                    if (commsPort.SendApplicationPacket(ptx) == true)
                    {
                        ret = versionStringId;
                    }
                    // Only the application firmware string is stored, and only when it is known.
                    // The base-release hook runs after the string is stored.
                    if ((Id == VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID) && (ret != "UNKNOWN"))
                    {
                        versionStringIds.appFw = ret;
                        manageBaseFirmwareRelease();
                    }

                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns false for a CRC failure, an unrecognised command, or an SPI report on a
        /// non-ZXY500 controller, and true otherwise. Each case consumes payload with GetByte and
        /// GetShort in a fixed order, so that order must match the packet layout.
        /// </summary>
        protected override Boolean ParseProtocolPacket(ProtocolPacketRX protocolPacket)
        {
            Boolean ret = true;
            byte len;
            int i;


            if (protocolPacket.CRCPassed == false)
            {
                ret = false;
                return ret;
            }

            switch ((MsgRpt)protocolPacket.Command)
            {
                case MsgRpt.ECHO:
                    {
                        ui8EchoByte = protocolPacket.GetByte(); // get payload (echo) byte
                        break;
                    }

                case MsgRpt.GET_CONFIG_PARAM_VALUE:
                    {
                        // Payload is a one-byte id followed by a 16-bit value. The same layout is
                        // used for status values below.
                        configParam.Id = protocolPacket.GetByte();
                        configParam.Value = protocolPacket.GetShort();
                        ElroNia.tsLog(3, "MTC Got Config Param, Id=" + configParam.Id + " Value=" + configParam.Value);
                        break;
                    }

                case MsgRpt.GET_STATUS_VALUE:
                    {
                        statusValue.Id = protocolPacket.GetByte();
                        statusValue.Value = protocolPacket.GetShort();
                        ElroNia.tsLog(3, "MTC Got Status Value, Id= " + statusValue.Id + " Value=" + statusValue.Value);
                        break;
                    }

                case MsgRpt.GET_VERSION_STRING_ID:
                    {
                        versionStringId = "";
                        // The length byte is read only to advance past it. The string always comes
                        // from a fixed 62-byte field.
                        protocolPacket.GetByte(); // response len

                        char[] tempCharArray = new char[62];

                        for (i = 0; i < 62; i++)
                        {
                            // Each byte is cast straight to a char, so byte values map one-to-one
                            // onto characters 0 to 255.
                            tempCharArray[i] = (char)protocolPacket.GetByte();
                        }

                        // len becomes the index of the first zero byte, or 62 if there is none.
                        // For example, 'V','1',0,... gives len 2 and the string "V1".
                        len = 62;
                        for (int j = 0; j < 62; j++)
                        {
                            if (tempCharArray[j] == 0)
                            {
                                len = (byte)j;
                                break;
                            }
                        }

                        versionStringId = new string(tempCharArray, 0, len);
                        break;
                    }

                case MsgRpt.GET_SPI_REGISTER_VALUE:
                    {
                        // The register payload is read only for a ZXY500 controller. For any other
                        // type it is left unread and the packet is reported as not handled.
                        if (multiTouchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                        {
                            zxy500.registerValue.Id = protocolPacket.GetByte();
                            zxy500.registerValue.Value = protocolPacket.GetShort();

                            ElroNia.tsLog(3, "MTC SPI register value=" + zxy500.registerValue.Value);
                        }
                        else
                        {
                            ret = false;
                        }
                        break;
                    }

                case MsgRpt.GET_VIRTUAL_BUTTON_DEFINITION:
                    {
                        // A new object is created on each report, so any reference taken earlier
                        // keeps the previous definition. The layout is an id byte, four 16-bit
                        // corner coordinates, a modifier byte, a key code byte and four reserved
                        // bytes: 15 bytes in all.
                        virtualButtonDefinition = new VirtualButtonDefinition();

                        virtualButtonDefinition.Id = protocolPacket.GetByte();
                        virtualButtonDefinition.TopLeft.X = protocolPacket.GetShort();
                        virtualButtonDefinition.TopLeft.Y = protocolPacket.GetShort();
                        virtualButtonDefinition.BottomRight.X = protocolPacket.GetShort();
                        virtualButtonDefinition.BottomRight.Y = protocolPacket.GetShort();
                        virtualButtonDefinition.KeyModifier = protocolPacket.GetByte();
                        virtualButtonDefinition.KeyCode = protocolPacket.GetByte();
                        virtualButtonDefinition.Reserved0 = protocolPacket.GetByte();
                        virtualButtonDefinition.Reserved1 = protocolPacket.GetByte();
                        virtualButtonDefinition.Reserved2 = protocolPacket.GetByte();
                        virtualButtonDefinition.Reserved3 = protocolPacket.GetByte();
                        break;
                    }

                case MsgRpt.GET_DISPLAY_AREA_DEFINITION:
                    {
                        // Payload is four 16-bit values: the top-left corner then the bottom-right
                        // corner.
                        displayAreaDefinition = new DisplayAreaDefinition();

                        displayAreaDefinition.TopLeft.X = protocolPacket.GetShort();
                        displayAreaDefinition.TopLeft.Y = protocolPacket.GetShort();
                        displayAreaDefinition.BottomRight.X = protocolPacket.GetShort();
                        displayAreaDefinition.BottomRight.Y = protocolPacket.GetShort();
                        break;
                    }

                case MsgRpt.GET_TOUCHPAD_DEFINITION:
                    {
                        // Same corner layout as the display area, followed by two single-byte
                        // button dimensions.
                        touchpadDefinition = new TouchpadDefinition();

                        touchpadDefinition.TopLeft.X = protocolPacket.GetShort();
                        touchpadDefinition.TopLeft.Y = protocolPacket.GetShort();
                        touchpadDefinition.BottomRight.X = protocolPacket.GetShort();
                        touchpadDefinition.BottomRight.Y = protocolPacket.GetShort();
                        touchpadDefinition.LeftButtonWidth = protocolPacket.GetByte();
                        touchpadDefinition.LeftButtonHeight = protocolPacket.GetByte();

                        break;
                    }
                // Any other report code leaves the payload unread and returns false.
                default:
                    ret = false;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Sends a one-byte mode: MANUAL as 0, AUTOMATIC as 1. The default branch also sends 1, so
        /// a value cast from an undefined number is treated as AUTOMATIC.
        /// </summary>
        public Boolean SetMode(CONTROLLER_MODE mode)
        {
            ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.MSGCODE_SET_MODE);

            byte mode_val;
            switch (mode)
            {
                case CONTROLLER_MODE.MANUAL:
                    mode_val = (byte)0;
                    break;

                case CONTROLLER_MODE.AUTOMATIC:
                    mode_val = (byte)1;
                    break;

                default:
                    mode_val = (byte)1;
                    break;
            }

            ptx.AddByte(mode_val);
            ptx.FinalizePacket();
            return commsPort.SendApplicationPacket(ptx);
        }

        /// <summary>
        /// The payload is five bytes in the order button, LED, hue, saturation, value, so each
        /// colour component is limited to 0 to 255. Returns the result of the send only.
        /// </summary>
        public Boolean SetColour(
            byte buttonId,
            byte ledId,
            byte hue,
            byte saturation,
            byte value)
        {
            ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.MSGCODE_SET_COLOUR);

            ptx.AddByte(buttonId);
            ptx.AddByte(ledId);
            ptx.AddByte(hue);
            ptx.AddByte(saturation);
            ptx.AddByte(value);
            ptx.FinalizePacket();
            return commsPort.SendApplicationPacket(ptx);
        }

        /// <summary>
        /// Uses the same five-byte layout as SetColour. Only the message code differs, so how the
        /// change is applied is left to the device.
        /// </summary>
        public Boolean LerpToColour(
            byte buttonId,
            byte ledId,
            byte hue,
            byte saturation,
            byte value)
        {
            ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.MSGCODE_LERP_TO_COLOUR);

            ptx.AddByte(buttonId);
            ptx.AddByte(ledId);
            ptx.AddByte(hue);
            ptx.AddByte(saturation);
            ptx.AddByte(value);
            ptx.FinalizePacket();
            return commsPort.SendApplicationPacket(ptx);
        }

        /// <summary>
        /// StartRainbow, StartFade and Clear share a two-byte payload of button id then LED id, and
        /// differ only in message code.
        /// </summary>
        public Boolean StartRainbow(
            byte buttonId,
            byte ledId)
        {
            ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.MSGCODE_START_RAINBOW);

            ptx.AddByte(buttonId);
            ptx.AddByte(ledId);

            ptx.FinalizePacket();
            return commsPort.SendApplicationPacket(ptx);
        }

        public Boolean StartFade(
            byte buttonId,
            byte ledId)
        {
            ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.MSGCODE_START_FADE);

            ptx.AddByte(buttonId);
            ptx.AddByte(ledId);

            ptx.FinalizePacket();
            return commsPort.SendApplicationPacket(ptx);
        }

        /// <summary>
        /// The ids are passed through unchecked. Their range is whatever the device accepts.
        /// </summary>
        public Boolean Clear(
            byte buttonId,
            byte ledId)
        {
            ProtocolPacketTX ptx = new ProtocolPacketTX(MsgCode.MSGCODE_CLEAR);

            ptx.AddByte(buttonId);
            ptx.AddByte(ledId);

            ptx.FinalizePacket();
            return commsPort.SendApplicationPacket(ptx);
        }
    }
}
