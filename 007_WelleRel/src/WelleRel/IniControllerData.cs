/*
 * Holds one touch controller's settings as string key/value pairs, with numbers kept as
 * "0x"-prefixed hex text, and derives calibration geometry from them. Callers store the pairs with
 * storeKeyValue, then pass desktop, primary and monitor positions and sizes through the setters.
 * SetPrimaryTL must come before SetMonitorTL and before any calibration lookup, because it alone
 * loads the point count. Corner searches over the reference points feed makeCalImage, which draws
 * a scaled PNG of reference and touched corners, and drameVanOutTransform, which returns corner
 * points and sets public swap and invert flags. Every lookup goes through getValueByKey, so an
 * absent key reads as "" or 0.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Text;
using System.Drawing.Imaging;

namespace WelleRel
{
    /// <summary>
    /// One instance per controller index. Its position state is filled in by the Set methods after
    /// the key/value pairs are loaded.
    /// </summary>
    class IniControllerData
    {
        public enum TXPT { REF_TL, TOUCH_TL, REF_BR, TOUCH_BR  };

        /// <summary>
        /// Maps key names to string values; SortedList keeps the keys ordered, so ToString lists
        /// them in sorted key order.
        /// </summary>
        SortedList mySortedProperties;
        uint controllerIndex;

        /// <summary>
        /// Used for the thumbnail bitmap size until SetDesktopSize replaces them: 5000x4000 gives a
        /// 1000x800 image at thumbScale 5.
        /// </summary>
        int desktopWidth = 5000;
        int desktopHeight = 4000;

        /// <summary>
        /// Loaded from "calibration points" only in SetPrimaryTL. While it is 0, the corner
        /// searches return index 0, GetCalPointAveraged throws and oddData throws.
        /// </summary>
        int numCalPoints = 0;

        /// <summary>
        /// Cached corner indexes where 0 means not yet computed, so a corner that really is entry 0
        /// is searched again on each call and gives the same answer.
        /// </summary>
        int calDataBR_Index = 0;
        int calDataTL_Index = 0;

        Point desktopTopLeft = new Point(0, 0);
        Point monitorTopLeft;
        /// <summary>
        /// Sentinel until SetPrimaryTL runs, so SetMonitorTL labels a monitor SECONDARY unless the
        /// primary position was set first and matches.
        /// </summary>
        Point primaryTopLeft = new Point(-999, -999);
        Size monitorSize;

        const int thumbScale = 5;                 //make image file a fraction of full size. 5 was originally construction size.

        /// <summary>
        /// Results of drameVanOutTransform; they start false and null, and that method only ever
        /// sets the flags to true and assigns the string.
        /// </summary>
        public bool DrameVanOutInvertX = false;
        public bool DrameVanOutInvertY = false;
        public bool DrameVanOutSwapXY = false;
        public string DrameVanOutTransformStr = null;
        static bool test = false;

        /// <summary>
        /// Known key names; the calx, caly, refx and refy groups each have indexes 0 to 8, matching
        /// the limit of nine points checked in oddData.
        /// </summary>
        public static string[] keyList = {
            "calibration points",
            "calibration rotation",
            "calibration start pct",
            "calibration style",
            "eeprom calibration",
            "rotate",
            "rotatedcalibration",
            "calx0","calx1","calx2","calx3","calx4","calx5","calx6","calx7","calx8",
            "caly0","caly1","caly2","caly3","caly4","caly5","caly6","caly7","caly8",
            "refx0","refx1","refx2","refx3","refx4","refx5","refx6","refx7","refx8",
            "refy0","refy1","refy2","refy3","refy4","refy5","refy6","refy7","refy8",
            "controller id",
            "controller type",
            "controllerbindkey",
            "device name",
            "enabled",
            "extended touch",
            "invertx",
            "inverty",
            "swapxy",
            "logical desktop segment",
            "logically deleted",
            "product id",
            "vendor id",
            "xmin","xrange",
            "xmultiplier",
            "ymin","yrange",
            "motion",
            "number of toolbars"
        };


        public IniControllerData(uint i)
        {
            controllerIndex = i;
            desktopTopLeft = new Point(0, 0);
            mySortedProperties = new SortedList();

            if (test)
            {
                test = false;
            }
        }

        /// <summary>
        /// SortedList.Add throws ArgumentException for a key already present or a null key, so each
        /// key can be stored only once; this includes the "pri-sec" entry written by SetMonitorTL.
        /// </summary>
        public void storeKeyValue(string _k, string _v)
        {
            mySortedProperties.Add(_k, _v);
        }

        /// <summary>
        /// Returns "" rather than null for an absent key, which getIntValueByKey then treats as
        /// zero.
        /// </summary>
        public string getValueByKey(string _k)
        {
            if (mySortedProperties.ContainsKey(_k))
            {
                return (String)(mySortedProperties[_k]);
            }
            return "";
        }

        /// <summary>
        /// Parses a value of the form "0x" plus hex digits by dropping the first two characters,
        /// e.g. "0x00000FFF" gives 4095. An absent key returns 0.
        /// </summary>
        public Int32 getIntValueByKey(string _k)
        {
            string  v;
            Int32   rv = 0;            
            v = getValueByKey(_k);
            // Only "rotate" gets this logged default, and it still parses to 0, the same result
            // any other absent key gets silently.
            if ((v.Length == 0) && (_k == "rotate"))
            {
                Console.WriteLine("WARNING: getIntValueByKey(), Unable to find key 'rotate'. Will assume a value of '0x000000'");
                v = "0x00000000";
            }
            if (v != "")
            {
                try
                {
                    // AllowHexSpecifier reads the digits as a 32-bit pattern, so "0xFFFFFFFF"
                    // becomes -1. A value shorter than two characters, a non-hex remainder or a
                    // value too large for 32 bits lands in the catch.
                    rv = Int32.Parse(v.Substring(2), NumberStyles.AllowHexSpecifier);
                }
                catch (Exception)
                {
                    // The caught exception is dropped: callers get a plain Exception with no
                    // message, and the key and value appear only on the console.
                    Console.WriteLine("ERROR: getIntValueByKey(), k=" + _k + ", v=" + v);
                    throw new Exception();
                }
            }
            return rv;
        }

        /// <summary>
        /// Returns the sixth colon-separated field of "controllerbindkey", e.g. "a:b:c:d:e:SN"
        /// gives "SN". Returns null when the key is absent, has fewer than six fields, or contains
        /// "Port" or "}\".
        /// </summary>
        public string GetSensorUSBSerialNumber()
        {
            string rv;
            string[] words;
            rv = getValueByKey("controllerbindkey");

            if (rv.Contains("Port")) return null;
            if (rv.Contains("}\\")) return null;

            words = rv.Split(':');
            if (words.Length >= 6) return words[5];

            return null;
        }

        /// <summary>
        /// Two header lines with the monitor position and size, then one line per stored key with
        /// the name right-aligned in 30 columns.
        /// </summary>
        public override string ToString()
        {
            string v, rs;
            StringBuilder sb = new StringBuilder();

            rs = String.Format("    {0,30}  {1,05} {2}\n", "TopLeft", "=====", monitorTopLeft.ToString());
            sb.Append(rs);

            rs = String.Format("    {0,30}  {1,05} {2}\n", "Size", "=====", monitorSize.ToString());
            sb.Append(rs);
 
            foreach (String k in mySortedProperties.Keys)
            {
                Int32 d = 0;
                v = getValueByKey(k);
                // Skips entries stored with a null value; absent keys cannot occur here, since the
                // loop walks existing keys.
                if (v != null)
                {
                    // Hex values print as decimal then raw text, e.g. "0x0000005A" as "
                    // 90:0x0000005A". A malformed "0x" value makes ToString throw through
                    // getIntValueByKey.
                    if (v.StartsWith("0x"))
                    {
                        d = getIntValueByKey(k);
                        rs = String.Format("    {0,30}  {1,05}:{2}\n", k, d, v);
                    }
                    else
                    {
                        rs = String.Format("    {0,30}  ..... {1}\n", k, v);
                    }
                    sb.Append(rs);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Values that 'should' be at their default values - Check if not.
        /// </summary>
        public string oddData()
        {
            string k;
            StringBuilder rv = new StringBuilder();

            // Requires SetPrimaryTL to have loaded a count from 2 to 9. Each later check appends
            // "key:" when the value differs from its expected one. Because absent keys read as 0
            // or "", a missing "enabled" is reported while a missing "invertx" is not. E.g.
            // enabled 0x0 and invertx 0x1 yield "enabled:invertx:".
            if ((numCalPoints < 2) || (numCalPoints > 9))
            {
                throw new ApplicationException("problem with number of cal points");
            }

            k = "enabled";
            if (1 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "extended touch";
            if (1 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "invertx";
            if (0 != getIntValueByKey(k))rv.Append(k + ":");

            k = "inverty";
            if (0 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "motion";
            if (1 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "number of toolbars";
            if (0 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "product id";
            if (5 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "vendor id";
            if (5320 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "xmultiplier";
            if (0 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "logically deleted";
            if (0 != getIntValueByKey(k)) rv.Append(k + ":");

            k = "controller type";
            if ("Bratetor, ZXY100, USB" != getValueByKey(k)) rv.Append(k + ":");

            return rv.ToString();
        }

        /// <summary>
        /// Only affects the thumbnail bitmap size in makeCalImage.
        /// </summary>
        public void SetDesktopSize(Size _ss)
        {
            desktopWidth = _ss.Width;
            desktopHeight = _ss.Height;
        }

        internal void SetDesktopTL(Point _point)
        {
            // Origin subtracted by MapMonitorPointToDesktop when not in Windows mode.
            desktopTopLeft = _point;
        }

        /// <summary>
        /// Besides the primary position, this loads numCalPoints. The corner searches, averaging,
        /// oddData and makeCalImage depend on that count, so call this before them and before
        /// SetMonitorTL.
        /// </summary>
        internal void SetPrimaryTL(Point _point)
        {
            primaryTopLeft = _point;
            numCalPoints = getIntValueByKey("calibration points");
        }

        internal void SetMonitorTL(Point _point)
        {
            monitorTopLeft = _point;
            // Labels this monitor by comparing it with the primary position; the trailing space
            // separates the label from the segment text appended after it in makeCalImage. A
            // second call throws because the key is already stored.
            storeKeyValue("pri-sec", (monitorTopLeft.Equals(primaryTopLeft))?"PRIMARY ":"SECONDARY ");
        }

        internal void SetMonitorSize(Size _ss)
        {
            monitorSize = _ss;
        }

        /// <summary>
        /// Reads "rotate" as degrees, e.g. "0x0000010E" gives 270 and Angle270. Any value other
        /// than 0, 90, 180 or 270 throws an Exception with the code under Data["AppDetail"].
        /// </summary>
        internal ScreenOrientation getScreenOrientation()
        {
            int vv;
            vv = getIntValueByKey("rotate");
            switch (vv)
            {
                case 0:
                    return ScreenOrientation.Angle0;
                case 90:
                    return ScreenOrientation.Angle90;
                case 180:
                    return ScreenOrientation.Angle180;
                case 270:
                    return ScreenOrientation.Angle270;
                default:
                    Exception ex = new Exception();
                    ex.Data.Add("AppDetail", "iniController.getScreenOrientation() error, code:" + vv.ToString());
                    throw ex;
            }
        }

        public Size GetMonitorSize()
        {
            return monitorSize;
        }

        /// <summary>
        /// Picks the reference point with the smallest refx+refy and keeps the first one on ties.
        /// E.g. references (100,100), (3900,100), (100,3900) and (3900,3900) have sums 200, 4000,
        /// 4000 and 7800, giving index 0.
        /// </summary>
        public int GetTopLeftIndex()
        {
            if (calDataTL_Index == 0)
            {
                int index=0;
                int k;
                // Sums at or above 0x300000 are never chosen; if no sum is smaller, the index
                // stays 0.
                int tmpMin = 0x300000;
                int x, y;

                for (k = 0; k < numCalPoints; k++)
                {
                    string key;
                    key = String.Format("refx{0}", k);
                    x = getIntValueByKey(key);
                    key = String.Format("refy{0}", k);
                    y = getIntValueByKey(key);
                    if ((x + y) < tmpMin)
                    {
                        index = k;
                        tmpMin = x + y;
                    }
                }
                calDataTL_Index = index;
            }
            return calDataTL_Index;
        }

        /// <summary>
        /// _s is a key prefix, "ref" or "cal", giving keys like "refx2" and "refy2" for the
        /// top-left index. The method therefore returns either the reference position or the touch
        /// recorded there.
        /// </summary>
        public Point GetTopLeftPoint(string _s)
        {
            string key;
            int index = GetTopLeftIndex();
            int x = 0; int y=0;

            key = String.Format("{0}x{1}", _s, index);
            x = getIntValueByKey(key);

            key = String.Format("{0}y{1}", _s, index);
            y = getIntValueByKey(key);

            return new Point(x, y);
        }

        /// <summary>
        /// Averages touch readings per axis over every point whose reference coordinate matches the
        /// chosen corner's, counting X and Y separately. E.g. on a 3x3 grid whose top-left
        /// reference X is 100, the three points with refx 100 contribute their calx; with calx 110,
        /// 120 and 130 the resulting X is 120.
        /// </summary>
        public Point GetCalPointAveraged(string _point)
        {
            Point tlref;
            Point rv;
            int x = 0;
            int y = 0;
            int sumx = 0;
            int sumy = 0;
            switch (_point)
            {
                case "TL":
                    tlref = GetTopLeftPoint("ref");
                    break;
                case "BR":
                    tlref = GetBottomRightPoint("ref");
                    break;
                default:
                    throw new ArgumentException("GetCalPointAveraged: Don't know point: " + _point);
            };


            for (int k = 0; k < numCalPoints; k++)
            {

                string key;
                int v;
                int reft, touch;

                key = String.Format("{0}x{1}", "ref", k);
                reft = getIntValueByKey(key);

                key = String.Format("{0}x{1}", "cal", k);
                touch = getIntValueByKey(key);

                // Exact equality of raw reference values decides which points share the corner's
                // column or row.
                if (reft == tlref.X)
                {
                    x++;
                    sumx += touch;
                }


                key = String.Format("{0}y{1}", "ref", k);
                v = getIntValueByKey(key);

                key = String.Format("{0}y{1}", "cal", k);
                touch = getIntValueByKey(key);

                if (v == tlref.Y)
                {
                    y++;
                    sumy += touch;
                }
            }

            // Throws unless at least one match was found on each axis; the division truncates
            // toward zero.
            if (x * y > 0)
            {
                rv = new Point(sumx / x, sumy / y);
            }
            else
            {
                throw new ApplicationException("No Cal Data");
            }
            return rv;
        }

        /// <summary>
        /// Scales one top-left coordinate pair to monitor pixels using the "monitor width" and
        /// "monitor height" keys, which must be stored as hex text. If they are absent they read as
        /// 0, and the result is (0,0).
        /// </summary>
        public Point GetTopLeftPointMonitor(string _s)
        {
            string key;
            int index = GetTopLeftIndex();
            int x = 0; int y = 0;
            int range_x = 0, range_y = 0;
            int width, height;
            int x2, y2;

            key = String.Format("{0}x{1}", _s, index);
            x = getIntValueByKey(key);

            key = String.Format("{0}y{1}", _s, index);
            y = getIntValueByKey(key);

            if (_s == "ref")
            {
                range_x = getIntValueByKey("xrange");
                range_y = getIntValueByKey("yrange");
            }
            else
            {
                // Touch values are scaled against a fixed 4095 and reference values against the
                // stored ranges; a stored range of 0 throws DivideByZeroException.
                range_x = 4095; range_y = 4095;
            }
            width = getIntValueByKey("monitor width");
            height = getIntValueByKey("monitor height");
            // Multiplying before dividing keeps precision: x 2048, width 1920 and range 4095 give
            // 3932160/4095 = 960.
            x2 = ((x * width)) / range_x;
            y2 = ((y * height)) / range_y;

            return new Point(x2, y2);
        }

        /// <summary>
        /// Mirror of GetTopLeftIndex: the largest refx+refy wins and the first one wins on ties, so
        /// the example references there give index 3. If every sum is 0 or less, the index stays 0.
        /// </summary>
        public int GetBottomRightIndex()
        {
            if (calDataBR_Index == 0)
            {
                int index=0;
                int k;
                int tmpMax = 0;
                int x, y;

                for (k = 0; k < numCalPoints; k++)
                {
                    string key;
                    key = String.Format("refx{0}", k);
                    x = getIntValueByKey(key);
                    key = String.Format("refy{0}", k);
                    y = getIntValueByKey(key);
                    if ((x + y) > tmpMax)
                    {
                        index = k;
                        tmpMax = x + y;
                    }
                }
                calDataBR_Index = index;
            }
            return calDataBR_Index;
        }

        /// <summary>
        /// Same as GetTopLeftPoint but at the bottom-right index.
        /// </summary>
        public Point GetBottomRightPoint(string _s)
        {
            string key;
            int index = GetBottomRightIndex();
            int x = 0; int y = 0;

            key = String.Format("{0}x{1}", _s, index);
            x = getIntValueByKey(key);

            key = String.Format("{0}y{1}", _s, index);
            y = getIntValueByKey(key);

            return new Point(x, y);
        }

        /// <summary>
        /// Same scaling as GetTopLeftPointMonitor, applied to the bottom-right entry.
        /// </summary>
        public Point GetBottomRightMonitor(string _s)
        {
            string key;
            int index = GetBottomRightIndex();

            int x = 0; int y = 0;
            int range_x = 0, range_y = 0;
            int width, height;

            int x2, y2;

            key = String.Format("{0}x{1}", _s, index);
            x = getIntValueByKey(key);

            key = String.Format("{0}y{1}", _s, index);
            y = getIntValueByKey(key);

            if (_s == "ref")
            {
                range_x = getIntValueByKey("xrange");
                range_y = getIntValueByKey("yrange");
            }
            else
            {
                range_x = 4095; range_y = 4095;
            }
            width = getIntValueByKey("monitor width");
            height = getIntValueByKey("monitor height");

            x2 = ((x * width)) / range_x;
            y2 = ((y * height)) / range_y;

            return new Point(x2, y2);
        }

        /// <summary>
        /// Offsets a monitor-relative point by the monitor position. With _windows set, the result
        /// is in Windows desktop coordinates; otherwise the desktop origin is subtracted, making it
        /// relative to the desktop's top-left. E.g. a monitor at (-1920,0), desktop origin
        /// (-1920,0) and point (10,10) give (10,10) by default and (-1910,10) with _windows.
        /// </summary>
        public Point MapMonitorPointToDesktop(Point _pIn, bool _windows=false)
        {
            int x, y;
            if (_windows)
            {
                x = _pIn.X + monitorTopLeft.X ;
                y = _pIn.Y + monitorTopLeft.Y ;
            }
            else
            { 
                x = _pIn.X + monitorTopLeft.X - desktopTopLeft.X ;
                y = _pIn.Y + monitorTopLeft.Y - desktopTopLeft.Y ;
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Integer division truncates toward zero, so (1919,1079) maps to (383,215).
        /// </summary>
        public Point MapDesktopPointToThumb(Point _pIn)
        {
            int x,y;
            x = _pIn.X / thumbScale;
            y = _pIn.Y / thumbScale;
            return new Point(x, y);
        }

        /// <summary>
        /// Draws the monitor area in blue, the reference corners as a red rectangle, and green and
        /// pink dotted arcs from each reference corner to its touched corner. It then adds a yellow
        /// dash-dot rectangle through the touched corners and five text lines. It reads "pri-sec",
        /// so SetMonitorTL should run first, and getdetailStr2 throws unless a valid point count
        /// was loaded.
        /// </summary>
        public void makeCalImage(string _filename)
        {
            Point tl, br, outref, outcal, newref, newcal, newrefar, newcalar;
            // The monitor's outline in thumbnail space: origin (0,0) and the monitor size, each
            // mapped to the desktop and then scaled down.
            Point refscreen = MapMonitorPointToDesktop(new Point(0, 0));

            refscreen = MapDesktopPointToThumb(refscreen);
            Point calscreen = new Point(monitorSize);
            Point tmptl = MapMonitorPointToDesktop(calscreen);

            calscreen = MapDesktopPointToThumb(tmptl);

            string ss = getValueByKey("controllerbindkey");
            // Shortens a run of twenty zeros in the bind key so the text line fits.
            ss = ss.Replace("00000000000000000000", "...");

            StringBuilder sb = new StringBuilder();
            sb.Append(getValueByKey("pri-sec"));
            sb.Append(getValueByKey("logical desktop segment"));
            sb.Append(" " + monitorSize.ToString());
            sb.Append(" @ " + monitorTopLeft.ToString());

            string tt = getValueByKey("device name");
            tl = GetTopLeftPointMonitor("ref");
            outref = MapMonitorPointToDesktop(tl);
            newref = MapDesktopPointToThumb(outref);

            br = GetBottomRightMonitor("ref");
            outcal = MapMonitorPointToDesktop(br);
            newrefar = MapDesktopPointToThumb(outcal);

            tl = GetTopLeftPointMonitor("cal");
            outref = MapMonitorPointToDesktop(tl);
            newcal = MapDesktopPointToThumb(outref);

            br = GetBottomRightMonitor("cal");
            outcal = MapMonitorPointToDesktop(br);
            newcalar = MapDesktopPointToThumb(outcal);

            // The bitmap covers the whole desktop at 1/thumbScale; with 5000x4000 that is
            // 1000x800.
            using (Bitmap outbmp = new Bitmap(desktopWidth / thumbScale, desktopHeight / thumbScale))
            {
                using (Graphics iig = Graphics.FromImage(outbmp))
                {
                    Font fontArial = new Font("Arial", 9);
                    iig.Clear(Color.Black);
                    SolidBrush sbBlue = new SolidBrush(Color.Blue);
                    iig.FillRectangle(sbBlue, refscreen.X, refscreen.Y, calscreen.X - refscreen.X, calscreen.Y - refscreen.Y);

                    Pen myPen = new Pen(Color.Red);
                    // Reference rectangle from the top-left to the bottom-right corner, not
                    // reordered, so its extents come straight from the corner selection.
                    iig.DrawRectangle(myPen, newref.X, newref.Y, newrefar.X - newref.X, newrefar.Y - newref.Y);

                    {
                        myPen.Dispose();
                        myPen = new Pen(Color.Green);
                        myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        Point i1 = getArcPoint(newref, newcal);
                        Point[] myPoint3 = { newref, i1, newcal };
                        // The arc is skipped when both ends coincide. The circle marks the
                        // reference corner and the square marks the touched corner, each 10 pixels
                        // wide and centred on its point.
                        if (!(newref.Equals(newcal)))
                        {
                            iig.DrawCurve(myPen, myPoint3, 0.5f);
                        }
                        Rectangle rect = new Rectangle(newref.X - 5, newref.Y - 5, 10, 10);
                        iig.DrawEllipse(myPen, rect);
                        rect = new Rectangle(newcal.X - 5, newcal.Y - 5, 10, 10);
                        iig.DrawRectangle(myPen, rect);
                    }

                    {
                        // Only the colour changes, so the pink arc keeps the dotted style set on
                        // the green pen.
                        myPen.Color = Color.Pink;
                        Point i1 = getArcPoint(newrefar, newcalar);
                        Point[] myPoint3 = { newrefar, i1, newcalar };
                        if (!(newrefar.Equals(newcalar)))
                        {
                            iig.DrawCurve(myPen, myPoint3, 0.5f);
                        }
                        Rectangle rect = new Rectangle(newrefar.X - 5, newrefar.Y - 5, 10, 10);
                        iig.DrawEllipse(myPen, rect);
                        rect = new Rectangle(newcalar.X - 5, newcalar.Y - 5, 10, 10);
                        iig.DrawRectangle(myPen, rect);
                    }

                    myPen.Dispose();
                    myPen = new Pen(Color.Yellow);
                    myPen.DashStyle = DashStyle.DashDot;
                    // Orders the touched corners so the yellow rectangle has non-negative width
                    // and height. The whole points swap if X is reversed, then only Y swaps if it
                    // is still reversed. E.g. (300,50) and (100,200) become (100,50) and
                    // (300,200).
                    if (newcal.X > newcalar.X)
                    {
                        Point i1 = newcal;
                        newcal = newcalar;
                        newcalar = i1;
                    }
                    if (newcal.Y > newcalar.Y)
                    {
                        int i1 = newcal.Y;
                        newcal.Y = newcalar.Y;
                        newcalar.Y = i1;
                    }
                    iig.DrawRectangle(myPen, newcal.X, newcal.Y, newcalar.X - newcal.X, newcalar.Y - newcal.Y);

                    // Text lines start at (24,14) and step down 15 pixels each.
                    int yy = 14;
                    sbBlue.Dispose();
                    sbBlue = new SolidBrush(Color.White);
                    iig.DrawString(ss, fontArial, sbBlue, new Point(24, yy)); yy += (15);
                    iig.DrawString(sb.ToString(), fontArial, sbBlue, new Point(24, yy)); yy += (15);
                    iig.DrawString(tt, fontArial, sbBlue, new Point(24, yy)); yy += (15);
                    iig.DrawString(getdetailStr1(), fontArial, sbBlue, new Point(24, yy)); yy += (15);
                    iig.DrawString(getdetailStr2(), fontArial, sbBlue, new Point(24, yy)); yy += (15);
                    myPen.Dispose();
                    sbBlue.Dispose();
                    fontArial.Dispose();
                }
                // Saved after the Graphics object is disposed, so all drawing is already in the
                // bitmap.
                outbmp.Save(_filename + ".png", System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// E.g. 9 points and swapxy 0x1 give "#Pts=9; Swap=1; ".
        /// </summary>
        public string getdetailStr1()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("#Pts=" + numCalPoints.ToString() + "; ");
            sb.Append("Swap=" + getIntValueByKey("swapxy").ToString() + "; ");

            return sb.ToString();
        }

        public string getdetailStr2()
        {
            // Lists the keys oddData flags; throws like oddData when the point count is outside 2
            // to 9.
            return "Odd: " + oddData();
        }

        /// <summary>
        /// Returns a control point one third of the way from _p1 toward _p2, turned by PI/12 (15
        /// degrees) to bow the curve drawn between them. E.g. (0,0) to (100,100): length 141.4 and
        /// angle 45-15 = 30 degrees give (122/3, 70/3) = (40,23).
        /// </summary>
        private Point getArcPoint(Point _p1,Point _p2)
        {
            float lx = _p2.X - _p1.X;
            float ly = _p2.Y - _p1.Y;
            double l = Math.Sqrt(lx*lx + ly*ly);
            // Atan only covers -90 to 90 degrees, so PI is added when lx is negative to reach the
            // left half-plane. With lx zero, the float division gives an infinity and Atan returns
            // plus or minus 90 degrees.
            double a = Math.Atan(ly / lx);
            if (lx < 0) a += Math.PI;
            a -= (Math.PI/12);

            // Each product is cast to int before the integer division by 3, so both truncations
            // apply; (0,0) to (100,0) gives (32,-8).
            Point pp = new Point(
                (int)(l * Math.Cos(a)) / 3,
                (int)(l * Math.Sin(a)) / 3);
            
            pp.X += _p1.X;
            pp.Y += _p1.Y;

            return pp;
        }

        /// <summary>
        /// Prints getArcPoint results for six directions from the origin to the console.
        /// </summary>
        private void testGetArcPoint()
        {
            Point p = getArcPoint(new Point(0, 0), new Point(100, 100));
            Console.WriteLine(" getPoint Test (100,100)  :: " + p.X.ToString() + "," + p.Y.ToString());

            p = getArcPoint(new Point(0, 0), new Point(100, 0));
            Console.WriteLine(" getPoint Test (100, 0) :: " + p.X.ToString() + "," + p.Y.ToString());

            p = getArcPoint(new Point(0, 0), new Point(-100, 0));
            Console.WriteLine(" getPoint Test (-100, 0) :: " + p.X.ToString() + "," + p.Y.ToString());

            p = getArcPoint(new Point(0, 0), new Point(-100, 100));
            Console.WriteLine(" getPoint Test (-100,100)  :: " + p.X.ToString() + "," + p.Y.ToString());

            p = getArcPoint(new Point(0, 0), new Point(-100, -100));
            Console.WriteLine(" getPoint Test (-100,-100)  :: " + p.X.ToString() + "," + p.Y.ToString());

            p = getArcPoint(new Point(0, 0), new Point(100, -100));
            Console.WriteLine(" getPoint Test (100,-100)  :: " + p.X.ToString() + "," + p.Y.ToString());
        }

        private Boolean iniSwapXYSet()
        {
            // Any non-zero "swapxy" counts as set; an absent key reads as 0.
            return 0 != getIntValueByKey("swapxy");
        }

        /// <summary>
        /// Returns four points. [0] and [2] are the top-left and bottom-right reference corners
        /// scaled from xrange and yrange to 0..4096. [1] and [3] are the averaged touched corners
        /// after rotation and mirroring into top-left and bottom-right order. It also sets the
        /// public flags and a three-character code.
        /// </summary>
        public Point[] drameVanOutTransform()
        {
            bool FlipX = false;
            bool FlipY = false;
            Point[] zyOutPoint = new Point[4];
            zyOutPoint[0] = GetTopLeftPoint("ref");
            zyOutPoint[2] = GetBottomRightPoint("ref");

            // E.g. refx 2048 with xrange 4095 becomes 2048*4096/4095 = 2048; a zero range throws
            // DivideByZeroException.
            int range = getIntValueByKey("xrange");
            zyOutPoint[0].X = (zyOutPoint[0].X * 4096) / (range);
            zyOutPoint[2].X = (zyOutPoint[2].X * 4096) / (range);
            range = getIntValueByKey("yrange");
            zyOutPoint[0].Y = (zyOutPoint[0].Y * 4096) / (range);
            zyOutPoint[2].Y = (zyOutPoint[2].Y * 4096) / (range);


            Point p1, p2;                                       //resultiing calibration points
            p1 = this.GetCalPointAveraged("TL");
            p2 = this.GetCalPointAveraged("BR");

            // Truncating division: 90 gives 1 and 270 gives 3, while an absent key reads as 0.
            int numQuadrants = getIntValueByKey("rotatedcalibration")/90;

            // Turns the touched corners back by the stored rotation. 0 degrees gives 4 quarter
            // turns, which restores the input; 90 gives 3 and 270 gives 1.
            upddCalRotate(ref p1, ref p2, 4-numQuadrants);
            
            //4 E2 scenarios
            if (!iniSwapXYSet())
            {
                // The code's first character is 1 when swapxy is set. The second is 0 when p1 is
                // left of p2, and the third is 0 when p1 is above p2; equal values count as
                // reversed. Both swapxy branches set identical flags, so only the first character
                // differs.
                if (p1.X < p2.X)
                {
                    if (p1.Y < p2.Y)                            //TL --> BR"
                    {
                        DrameVanOutTransformStr = "000";
                    }
                    else                                        //TR --> BL
                    {
                        DrameVanOutTransformStr = "001";
                        DrameVanOutSwapXY = true;
                        DrameVanOutInvertX = true;
                        DrameVanOutInvertY = true;
                        FlipY = true;
                    }
                }
                else
                {
                    if (p1.Y < p2.Y)                            //BL --> TR
                    {
                        DrameVanOutTransformStr = "010";
                        DrameVanOutSwapXY = true;
                        FlipX = true;
                    }
                    else                                        //BR --> TL
                    {
                        DrameVanOutTransformStr = "011";
                        DrameVanOutInvertX = true;
                        DrameVanOutInvertY = true;
                        FlipX = true;
                        FlipY = true;
                    }
                }
            }
            else
            {
                if (p1.X < p2.X)
                {
                    if (p1.Y < p2.Y)                            //TL --> BR
                    {
                        DrameVanOutTransformStr = "100";
                    }
                    else                                        //TR --> BL
                    {
                        DrameVanOutTransformStr = "101";
                        DrameVanOutSwapXY = true;
                        DrameVanOutInvertX = true;
                        DrameVanOutInvertY = true;
                        FlipY = true;
                    }
                }
                else
                {
                    if (p1.Y < p2.Y)                            //BL --> TR
                    {
                        DrameVanOutTransformStr = "110";
                        DrameVanOutSwapXY = true;
                        FlipX = true;
                    }
                    else                                        //BR --> TL
                    {
                        DrameVanOutTransformStr = "111";
                        DrameVanOutInvertX = true;
                        DrameVanOutInvertY = true;
                        FlipX = true;
                        FlipY = true;
                    }
                }
            }


            //Fix Mirroring Issues.
            if (FlipX) MirrorXValues(ref p1, ref p2);
            // Mirroring a reversed axis as 4095 minus the value puts p1 before p2, e.g. X 3000 and
            // 1000 become 1095 and 3095; equal values stay equal.
            if (FlipY) MirrorYValues(ref p1, ref p2);


            //sanity check
            if ((p1.X > p2.X) || (p1.Y > p2.Y))
            {
                throw new InvalidOperationException("calibration transform generation failed");
            }
            // Touched corners go in the odd slots, between the reference corners set at the start.
            zyOutPoint[1] = p1;
            zyOutPoint[3] = p2;
            return zyOutPoint;
        }

        /// <summary>
        /// _p.x = 4095 -  _p.x
        /// </summary>
        private  void MirrorXValues(ref Point _p1, ref Point _p2)
        {
            // With the test values, X 1 and 10 become 4094 and 4085; applying it twice restores
            // them.
            _p1.X = 4095 + - _p1.X;
            _p2.X = 4095 + - _p2.X;
        }

        /// <summary>
        /// _p.y = 4095 -  _p.y
        /// </summary>
        private void MirrorYValues(ref Point _p1, ref Point _p2)
        {
            _p1.Y = 4095 + -_p1.Y;
            _p2.Y = 4095 + -_p2.Y;
        }

        private void upddCalRotate(ref Point _tl, ref Point _br, int _numQuadrants)
        {

            // Counts are normalised after the zero test: negatives get 20 added (-1 becomes 19,
            // then 3), values below -20 throw, and values above 4 reduce modulo 4. A count that
            // reduces to 0, such as 8 or 12, still turns once and recurses with -1, meaning 3 more
            // turns, for four turns in all.
            if (_numQuadrants == 0) return;
            if (_numQuadrants < 0) _numQuadrants += 20;
            if (_numQuadrants < 0) throw new ArgumentException("silly numQuadrants value: " + _numQuadrants.ToString());
            if (_numQuadrants > 4) _numQuadrants %= 4;

            // One quarter turn: the new top-left is (old bottom-right Y, old top-left X) and the
            // new bottom-right is (old top-left Y, old bottom-right X). E.g.
            // (1348,2146),(3185,3331) becomes (3331,1348),(2146,3185); two turns swap the corners
            // and four restore them.
            int xx = _tl.X;
            _tl.X = _br.Y;
            _br.Y = _br.X;
            _br.X = _tl.Y;
            _tl.Y = xx;

            // Each level turns once, then recurses with one less until the count reaches 0.
            upddCalRotate(ref _tl, ref _br, _numQuadrants - 1);
        }

        /// <summary>
        /// Prints two points before and after mirroring X twice and Y twice.
        /// </summary>
        private void testPointSwitchMethods()
        {
            Point p1 = new Point(1, 2);
            Point p2 = new Point(10, 11);

            Console.WriteLine("start\nP1 : " + p1.X.ToString() + "," + p1.Y.ToString());

            MirrorXValues(ref p1, ref p2);
            Console.WriteLine("SwapXs\nP1 : " + p1.X.ToString() + "," + p1.Y.ToString());
            Console.WriteLine("P2 : " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            MirrorXValues(ref p1, ref p2);
            Console.WriteLine("swapXs Back\nP1 : " + p1.X.ToString() + "," + p1.Y.ToString());
            Console.WriteLine("P2 : " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            MirrorYValues(ref p1, ref p2);
            Console.WriteLine("SwapYs\nP1 : " + p1.X.ToString() + "," + p1.Y.ToString());
            Console.WriteLine("P2 : " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            MirrorYValues(ref p1, ref p2);
            Console.WriteLine("P1 : " + p1.X.ToString() + "," + p1.Y.ToString());
            Console.WriteLine("SwapYs Back\nP2 : " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            Console.WriteLine("Done");

        }

        /// <summary>
        /// Prints the rotation of one fixed pair for counts 1 to 4, then applies 12, 8 and -1 in
        /// turn to the pair left by the count-4 call.
        /// </summary>
        private void testUpddCalRotate()
        {
            Point p1 = new Point(1348, 2146);
            Point p2 = new Point(3185, 3331);
            Console.WriteLine("In:   TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString());
            upddCalRotate(ref p1, ref p2, 1);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            p1 = new Point(1348, 2146);
            p2 = new Point(3185, 3331);
            Console.WriteLine("In:   TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString());
            upddCalRotate(ref p1, ref p2, 2);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            p1 = new Point(1348, 2146);
            p2 = new Point(3185, 3331);
            Console.WriteLine("In:   TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString());
            upddCalRotate(ref p1, ref p2, 3);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            p1 = new Point(1348, 2146);
            p2 = new Point(3185, 3331);
            Console.WriteLine("In:   TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString());
            upddCalRotate(ref p1, ref p2, 4);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            upddCalRotate(ref p1, ref p2, 12);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            upddCalRotate(ref p1, ref p2, 8);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

            upddCalRotate(ref p1, ref p2, -1);
            Console.WriteLine("Out:  TL : " + p1.X.ToString() + "," + p1.Y.ToString() + "  &  " + p2.X.ToString() + "," + p2.Y.ToString() + "\n");

        }
    }
}
