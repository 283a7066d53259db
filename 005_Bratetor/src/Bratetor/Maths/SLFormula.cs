namespace Bratetor.Maths
{
    /// <summary>
    /// A straight line y = m(x - origin) + c through two measured/ideal pairs, kept in
    /// CalibrationData and saved with it as XML.
    /// </summary>
    public class SLFormula
    {
        public double m = 1;
        public double c = 0;
        public double origin = 0;

        /// <summary>
        /// Sets the line through (x1, y1) and (x2, y2), measured from origin.
        /// </summary>
        public void calculateFrom(double x1, double x2, double y1, double y2, double origin)
        {
            this.m = (x2 == x1) ? 1 : (y2 - y1) / (x2 - x1);
            this.origin = origin;
            this.c = y1 - m * (x1 - origin);
        }

        public override string ToString()
        {
            return "y = " + m.ToString("0.000") + " * (x - " + origin.ToString("0") + ") + " + c.ToString("0.0");
        }
    }
}
