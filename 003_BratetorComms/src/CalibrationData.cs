/*
 * Keeps screen-centre coordinates and four SLFormula scales, one per axis for each side of the
 * mean as their names read, and saves or loads them as XML through ObjectXMLSerializer.
 */
namespace Bratetor.Comms
{
    using Bratetor.Maths;
    using Bratetor.Utils;

    public class CalibrationData
    {
        public int ScreenCenterHorizontal = 0;
        public int ScreenCenterVertical = 0;
        public SLFormula lessThanVertMeanScale = new SLFormula();
        public SLFormula moreThanVertMeanScale = new SLFormula();

        public SLFormula lessThanHorzMeanScale = new SLFormula();
        public SLFormula moreThanHorzMeanScale = new SLFormula();

        public CalibrationData()
        {
            this.lessThanHorzMeanScale  = new SLFormula();
            this.lessThanVertMeanScale  = new SLFormula();
            this.moreThanHorzMeanScale  = new SLFormula();
            this.moreThanVertMeanScale  = new SLFormula();
        }

        public void SaveCalibrationData(string Path)
        {
            ObjectXMLSerializer<CalibrationData>.Save(this, Path);
        }

        /// <summary>
        /// Loading replaces only the four formulas; ScreenCenterHorizontal and ScreenCenterVertical
        /// keep their current values whatever the file holds.
        /// </summary>
        public void LoadCalibrationData(string Path)
        {
            CalibrationData temp = ObjectXMLSerializer<CalibrationData>.Load(Path);
            this.lessThanHorzMeanScale = temp.lessThanHorzMeanScale;
            this.lessThanVertMeanScale = temp.lessThanVertMeanScale;
            this.moreThanHorzMeanScale = temp.moreThanHorzMeanScale;
            this.moreThanVertMeanScale = temp.moreThanVertMeanScale;
        }
        

    }
}
