using System;

namespace Bratetor.SolriTro
{
    public class TouchControllerDetails
    {
        public TouchController.TouchControllerType touchControllerType;
        public UInt16 usbVendorId;
        public UInt16 usbProductId_App;
        public UInt16 usbProductId_Bl;
        public String deviceDetails;

        public TouchControllerDetails(UInt16 new_usbVendorId, UInt16 new_usbProductId_App, UInt16 new_usbProductId_Bl, TouchController.TouchControllerType new_touchControllerType)
        {
            usbVendorId = new_usbVendorId;
            usbProductId_App = new_usbProductId_App;
            usbProductId_Bl = new_usbProductId_Bl;
            touchControllerType = new_touchControllerType;
        }

        // -----------------------------------------------------------------------------
        // Autodetect the TouchController, its CommsPort type and access mode from the
        // deviceDetails string, using the VID:PID pairs CommsUtils has been told to support.
        // Returns null when the device is not one of them.
        // -----------------------------------------------------------------------------
        public static TouchController getTouchControllerForDeviceDetails(String deviceDetails)
        {
            string details = deviceDetails.ToLower();
            TouchController.TouchControllerType deviceTouchControllerType = TouchController.TouchControllerType.UNKNOWN;
            CommsPort.CommsPortMode commsPortMode = CommsPort.CommsPortMode.UNKNOWN;

            foreach (TouchControllerDetails supported in CommsUtils.GetSupportedControllersList() ?? new System.Collections.Generic.List<TouchControllerDetails>())
            {
                if (!details.Contains(string.Format("vid_{0:x4}", supported.usbVendorId)))
                {
                    continue;
                }
                if (details.Contains(string.Format("pid_{0:x4}", supported.usbProductId_App)))
                {
                    commsPortMode = CommsPort.CommsPortMode.APP;
                }
                else if (details.Contains(string.Format("pid_{0:x4}", supported.usbProductId_Bl)))
                {
                    commsPortMode = CommsPort.CommsPortMode.BL;
                }
                else
                {
                    continue;
                }
                deviceTouchControllerType = supported.touchControllerType;
                break;
            }

            // Assume that all communication via a COM-port is with a ZXY100 using the original protocol ....
            if ((deviceTouchControllerType == TouchController.TouchControllerType.UNKNOWN) && details.Contains("com"))
            {
                deviceTouchControllerType = TouchController.TouchControllerType.ZXY100;
                commsPortMode = CommsPort.CommsPortMode.APP;
            }

            TouchController newTouchController;
            switch (deviceTouchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    ZXY100 zxy100 = new ZXY100();
                    newTouchController = zxy100;
                    newTouchController.zxy100 = zxy100;
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    ZXY110 zxy110 = new ZXY110();
                    newTouchController = zxy110;
                    newTouchController.zxy110 = zxy110;
                    break;
                case TouchController.TouchControllerType.ZXY150:
                    newTouchController = new ZXY150();
                    newTouchController.multiTouchController = (MultiTouchController)newTouchController;
                    break;
                case TouchController.TouchControllerType.ZXY200:
                    newTouchController = new ZXY200();
                    newTouchController.multiTouchController = (MultiTouchController)newTouchController;
                    break;
                case TouchController.TouchControllerType.ZXY300:
                    newTouchController = new ZXY300();
                    newTouchController.multiTouchController = (MultiTouchController)newTouchController;
                    break;
                case TouchController.TouchControllerType.ZXY500:
                    ZXY500 zxy500 = new ZXY500();
                    newTouchController = zxy500;
                    newTouchController.zxy500 = zxy500;
                    newTouchController.multiTouchController = zxy500;
                    break;
                case TouchController.TouchControllerType.ZXYBC1:
                    newTouchController = new ZXYBC1();
                    break;
                default:
                    return null;
            }
            newTouchController.touchControllerType = deviceTouchControllerType;

            if (details.Contains("vid_") && details.Contains("pid_"))
            {
                newTouchController.commsPort = new CommsPortUSB();
            }
            else
            {
                newTouchController.commsPort = new CommsPortSerial(CommsUtils.GetFirmwareBaudRate());
            }
            newTouchController.commsPort.commsPortMode = commsPortMode;
            return newTouchController;
        }
    }
}
