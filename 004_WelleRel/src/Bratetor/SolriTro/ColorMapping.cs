/*
 * Maps an integer intensity to a colour through interchangeable subclasses: the abstract base
 * holds a Threshold below which every map returns black, and each subclass ramps one channel or
 * all three. Values given to those ramps must stay within 0..255, because Color.FromArgb rejects
 * others. Predator instead looks values up in a table filled once in its constructor.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Base Class for specified color mappings.
    /// </summary>
    public abstract class ColorMap
    {
        private int threshold;
        public enum ColorMapType
        {
            GreyScale,
            RedScale,
            GreenScale,
            BlueScale,
            Predator
        }
        /// <summary>
        /// Set by each subclass constructor, so callers can tell which map they hold.
        /// </summary>
        protected	ColorMapType	currentMapType;

        public int Threshold
        {
            get{ return threshold; }
            set{ threshold = value; }
        }

        public ColorMapType CurrentMapType
        {
            get{ return currentMapType; }
            set{ currentMapType = value; }
        }

        public abstract System.Drawing.Color Remap(int value);
    }

    /// <summary>
    /// Derived class implementing the greyscale, default color scale.
    /// </summary>
    public class GreyScale : ColorMap
    {
        public GreyScale() : base()
        {
            currentMapType = ColorMapType.GreyScale;
        }

        public override System.Drawing.Color Remap(int value)
        {
            if(value < Threshold)
                return Color.Black;
            else
                return Color.FromArgb(value, value, value);
        }
    }

    /// <summary>
    /// Derived class implementing the red color scale.
    /// </summary>
    public class RedScale : ColorMap
    {
        public RedScale() : base()
        {
            currentMapType = ColorMapType.RedScale;
        }

        public override System.Drawing.Color Remap(int value)
        {
            if(value < Threshold)
                return Color.Black;
            else
                return Color.FromArgb(value, 0, 0);
        }
    }

    /// <summary>
    /// Derived class implementing the green color scale.
    /// </summary>
    public class GreenScale : ColorMap
    {
        public GreenScale() : base()
        {
            currentMapType = ColorMapType.GreenScale;
        }

        public override System.Drawing.Color Remap(int value)
        {
            if(value < Threshold)
                return Color.Black;
            else
                return Color.FromArgb(0, value, 0);
        }
    }

    /// <summary>
    /// Derived class implemting the blue color scale.
    /// </summary>
    public class BlueScale : ColorMap
    {
        public BlueScale() : base()
        {
            currentMapType = ColorMapType.BlueScale;
        }

        public override System.Drawing.Color Remap(int value)
        {
            if(value < Threshold)
                return Color.Black;
            else
                return Color.FromArgb(0, 0, value);
        }
    }

    /// <summary>
    /// Derived class implementing the "predator visual" color scale.
    /// </summary>
    public class Predator : ColorMap
    {
        /// <summary>
        /// 350 entries: six gradient bands of 42 steps fill indexes 0..251, and the rest is white.
        /// </summary>
        private Color[] predatorMap;

        public Predator() : base()
        {
            currentMapType = ColorMapType.Predator;

            const int factor = 6; //1530/6 = 255 colors, 255/6 = step etc.
            const int maxVal = 255;
            predatorMap = new Color[350];
         
            // mult = 255 / 6 = 42 steps per band, each 6 apart, so every band ends at 246 rather
            // than 255.
            int mult = maxVal / factor;

            // Bands start at 0, 42, 84, 126, 168 and 210 and run black to blue, blue to cyan, cyan
            // to green, green to yellow, yellow to red, then red toward white. Example: value 100
            // is step 16 of the third band, colour (0, 255, 159).
            for(int i = 0; i < mult; i++)
            {
                predatorMap[i] = Color.FromArgb(0, 0, i * factor);
                predatorMap[i+mult] = Color.FromArgb(0, i * factor, 255);
                predatorMap[i+(2*mult)] = Color.FromArgb(0, 255, 255 - i * factor);
                predatorMap[i+(3*mult)] = Color.FromArgb(i * factor, 255, 0);
                predatorMap[i+(4*mult)] = Color.FromArgb(255, 255 - i * factor, 0);
                predatorMap[i+(5*mult)] = Color.FromArgb(255, i * factor, i * factor);
            }

            for(int i = 0; i < Threshold; i++)
            {
                predatorMap[i] = Color.Black;
            }
            for(int i = 252; i < predatorMap.Length; i++)
            {
                predatorMap[i] = Color.White;
            }
        }

        /// <summary>
        /// Indexes the table directly, so values from 252 to 349 come back white.
        /// </summary>
        public override System.Drawing.Color Remap(int value)
        {
            if(value < Threshold)
                return Color.Black;
            else
                return predatorMap[value];
        }
    }
}
