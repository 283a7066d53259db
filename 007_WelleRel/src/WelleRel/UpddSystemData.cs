/*
 * Holds the touch driver's settings as two sorted string tables and derives desktop and monitor
 * geometry from them. Callers fill the tables with storeKeyValue. They read values back as plain
 * strings, or as hexadecimal integers when the value has a two-character prefix such as "0x". The
 * geometry methods split the colon-separated "monitorsetupmetrics" value of list 2 into groups of
 * four numbers per monitor. The overall desktop bounds are cached in static fields shared by every
 * instance. ToString prints both tables in sorted key order, separated by a dashed line.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;

namespace WelleRel
{
	internal class UpddSystemData
	{
		SortedList mySortedProperties1;
		SortedList mySortedProperties2;

        /// <summary>
        /// Desktop bounds shared by all instances; while deskMax_x is 1 the metrics are treated as
        /// not yet scanned, and after a scan getDesktopWidth returns the stored bounds directly.
        /// </summary>
        static int deskMax_x = 1;
        static int deskMax_y = 1;
        static int deskMin_x = 0;
        static int deskMin_y = 0;

		/// <summary>
		/// "primary monitor left" and "primary monitor top" here are the keys getPriMonDeskLoc
		/// reads from list 1, and "monitorsetupmetrics" in keyList2 is the key the geometry methods
		/// read from list 2.
		/// </summary>
		public static string[] keyList1 = { "build", "primary monitor height", "primary monitor left", "primary monitor top", "primary monitor width", "rotate" };

        public static string[] keyList2 = { "buildlevel", "company", "customisation",	"dfltfolder", "dfltgroup", "driverdate", "extended touch", "ignoretouchesoutofrange", "monitorsetupcount", "monitorsetupmetrics", "number of controllers", "number of devices", "number of usbdevices", "oemname", "oemresname", "one hit mode", "pnp", "primarymonitor", "recentdevicesel", "release", "rotate","scn", "singlecoordinatesystem", "updd folder", "updd group", "uselinearisation", "whqltags" };
		
		public UpddSystemData()
		{
			mySortedProperties1 = new SortedList();
			mySortedProperties2 = new SortedList();
		}

		/// <summary>
		/// Hex values print as the key right-aligned in 30 columns, the decimal value in 5 columns,
		/// a colon and the raw text, so "0x1F" ends as "31:0x1F"; other values follow a dotted
		/// leader.
		/// </summary>
		private string getFormattedKeyVal(int _list, string _key)
		{
			string returnStr;
			string valStr = getValueByKey(_list,_key);
			int decimalEquivalentAddr = 0;

			if (valStr.StartsWith("0x"))
			{
				decimalEquivalentAddr = getIntValueByKey(_list, _key);
				returnStr = string.Format("    {0,30}  {1,05}:{2}\n", _key, decimalEquivalentAddr, valStr);
			}
			else
			{
				returnStr = string.Format("    {0,30}  ..... {1}\n", _key, valStr);
			}
			return returnStr;
		}

		public override string ToString()
		{
            StringBuilder bufferString = new StringBuilder();

			foreach (string key in mySortedProperties1.Keys)
			{
				bufferString.Append(getFormattedKeyVal(1,key));
			}
			bufferString.AppendLine("                                    -----");
			foreach (string key in mySortedProperties2.Keys)
			{
				bufferString.Append(getFormattedKeyVal(2, key));
			}
			return bufferString.ToString();
		}

		public void storeKeyValue(int _list, string _k, string _v)
		{
			// Any list number other than 1 selects the second table, and a duplicate key throws
			// instead of overwriting the stored value.
			SortedList workingList = (_list == 1 ? mySortedProperties1 : mySortedProperties2);

			if (workingList.Contains(_k))
			{
				throw new ApplicationException("Cannot store two keys with the same name: "+_k);
			}
			workingList.Add(_k, _v);
		}

		public string getValueByKey(int _list,string _k)
		{
			SortedList workingList = (_list == 1 ? mySortedProperties1 : mySortedProperties2);

			// A missing key yields an empty string rather than null.
			if (workingList.ContainsKey(_k))
			{
				return (string)workingList[_k];
			}
			else
			{
				return "";
			}
		}

		public int getIntValueByKey(int _list,string _k)
		{
			string returnStr;
			SortedList workingList = (_list == 1 ? mySortedProperties1 : mySortedProperties2);
			returnStr = getValueByKey(_list,_k);
			int value = 0;
			try
			{
				// The first two characters are dropped as the prefix and the rest is read as
				// unsigned hexadecimal, e.g. "0x400" gives 1024.
				value = int.Parse(returnStr.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			catch (Exception ex)
			{
				// The text that failed to parse is attached to the exception's Data before
				// rethrowing, so the caller can report it.
				ex.Data.Add("ZyyAppMessage", "parsing hex: "+returnStr);
				throw ex;
			}
			return value;
		}

		public int getDesktopWidth()
		{
			if (deskMax_x != 1)
			{
				return (deskMax_x - deskMin_x) + 1;
			}
            string _monitorSetupMetrics = getValueByKey(2,"monitorsetupmetrics");
            string[] arrMetrics = _monitorSetupMetrics.Split(new char[] { ':' });

			int l, t, w, h;
			// Each monitor takes four fields, read as left, top, bottom edge and right edge, and
			// the bounds widen to cover every monitor. E.g. "0:0:1079:1919:1920:0:1079:3839" gives
			// x from 0 to 3839, so width 3840, and y from 0 to 1079, so height 1080.
			for (int metricsIndex = 0; metricsIndex < arrMetrics.Length - 1; metricsIndex += 4)
			{
				try
				{
					l = int.Parse(arrMetrics[metricsIndex]);
					t = int.Parse(arrMetrics[metricsIndex + 1]);
					h = int.Parse(arrMetrics[metricsIndex + 2]);
					w = int.Parse(arrMetrics[metricsIndex + 3]);
					if (l < deskMin_x) { deskMin_x = l; }
					if (t < deskMin_y) { deskMin_y = t; }
					if (h > deskMax_y) { deskMax_y = h; }
					if (w > deskMax_x) { deskMax_x = w; }
				}
				catch (Exception ex)
				{
					ex.Data.Add("ZyAppException", "Splitting and parsing: " + _monitorSetupMetrics);
                    throw ex;
				}
			}
			return (deskMax_x - deskMin_x) + 1;
		}

		public int getDesktopHeight()
		{
			// Height relies on the bounds filled in by getDesktopWidth, so that scan runs first if
			// it has not yet run.
			if (deskMax_x == 1)
			{
				getDesktopWidth();
			}

			return (deskMax_y - deskMin_y) + 1;
		}

		/// <summary>
		/// Gives the scanned minimum corner only after getDesktopWidth or getDesktopHeight has run;
		/// before that it returns (0,0).
		/// </summary>
		public Point getDeskTopTL()
		{
			return new Point(deskMin_x, deskMin_y);
		}

		public Size getDeskTopSize()
		{
			return new Size(getDesktopWidth(), getDesktopHeight());
		}

		public Point getMonitorTL(int _monitor)
		{
			Point returnPoint = new Point(0, 0);
            string _monitorSetupMetrics = getValueByKey(2, "monitorsetupmetrics");
            string[] arrMetrics = _monitorSetupMetrics.Split(new char[] { ':' });
            if (arrMetrics.Length < (_monitor*4 + 4))
            {
                throw new ArgumentException("Too few metrics");
            }
            int thisMon = _monitor;
			// Monitors are numbered from zero; monitor n's left and top are fields 4n and 4n+1.
			int metricsIndex = thisMon * 4;
			string l = arrMetrics[metricsIndex];
			string t = arrMetrics[metricsIndex + 1];
			try
			{
				int x = int.Parse(l);
				int y = int.Parse(t);
				return new Point(x, y);
			}
			catch (Exception ex)
			{
				ex.Data.Add("ZyAppException", "Splitting and parsing: " + _monitorSetupMetrics);
                throw ex;
			}
		}

		public Size getMonitorSize(int _monitor)
		{
            string _monitorSetupMetrics = getValueByKey(2, "monitorsetupmetrics");
            string[] arrMetrics = _monitorSetupMetrics.Split(new char[] { ':' });
            if (arrMetrics.Length < (_monitor * 4 + 4))
            {
                throw new ArgumentException("Too few metrics");
            }

            int thisMon = _monitor;
            int metricsIndex = thisMon * 4;
            string l = arrMetrics[metricsIndex];
			string t = arrMetrics[metricsIndex + 1];
			string w = arrMetrics[metricsIndex + 3];
			string h = arrMetrics[metricsIndex + 2];

			try
			{
				int left = int.Parse(l);
				int top = int.Parse(t);
				int width = int.Parse(w);
				int height = int.Parse(h);
				// Size is the right and bottom edges minus left and top, e.g. fields
				// "1920:0:1079:3839" give 1919 by 1079.
				return new Size(width - left, height - top);
			}
			catch (Exception ex)
			{
				ex.Data.Add("ZyAppException", "Splitting and parsing: " + _monitorSetupMetrics);
                throw ex;
			}
		}


		internal Point getPriMonDeskLoc()
		{
			int top = 0;
			// Both values are parsed as prefixed hexadecimal, so a missing or too-short value
			// throws.
			int left = getIntValueByKey(1,"primary monitor left");
			top = getIntValueByKey(1,"primary monitor top");
			return new Point(left,top);
		}
    }
}
