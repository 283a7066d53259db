/*
 * Picks random named colours that stand out from a given background. Named colours keep their
 * name in ToString(), which the 'S' key relies on to turn the colour back into a name.
 */
using System;
using System.Drawing;

namespace MTScratchPad
{
    public class GenerateColor
    {
        static readonly Random random = new Random();

        static readonly Color[] primaryColours = {
            Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta, Color.Cyan, Color.White, Color.Black
        };

        // The least red + green + blue distance from the background.
        const int MIN_CONTRAST = 150;

        public Color GetColor(bool primary, Color background)
        {
            Color colour;
            do
            {
                if (primary)
                    colour = primaryColours[random.Next(primaryColours.Length)];
                else
                    colour = Color.FromKnownColor((KnownColor)random.Next((int)KnownColor.AliceBlue, (int)KnownColor.YellowGreen + 1));
            }
            while (Math.Abs(colour.R - background.R) + Math.Abs(colour.G - background.G) + Math.Abs(colour.B - background.B) < MIN_CONTRAST);

            return colour;
        }
    }
}
