// Stand-in for Cyotek ColorPicker's ColorWheel control (third-party, not served by NuGet here).
// A hue/saturation wheel drawn at lightness 0.5: click or drag to pick a colour at the wheel's Lightness
// (0.5 unless set; setting Color leaves it, so the presenter's lightness slider keeps its place); only the members SelsaRex calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
    public class ColorWheel : Control, IColorEditor
    {
        private HslColor hslColor = new HslColor(0, 0, 1);
        private double lightness = 0.5;
        private Bitmap wheel;

        public event EventHandler ColorChanged;

        public ColorWheel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public double Alpha { get; set; } = 1;
        public int SelectionSize { get; set; } = 10;
        public int SecondarySelectionSize { get; set; }

        public Color Color
        {
            get { return hslColor; }
            set { HslColor = value; }
        }

        public HslColor HslColor
        {
            get { return hslColor; }
            set
            {
                hslColor = value;
                Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double Lightness
        {
            get { return lightness; }
            set { lightness = value; hslColor = new HslColor(hslColor.H, hslColor.S, value); Invalidate(); }
        }

        private int Radius => Math.Max(1, Math.Min(ClientSize.Width, ClientSize.Height) / 2 - SelectionSize / 2 - 1);
        private Point Centre => new Point(ClientSize.Width / 2, ClientSize.Height / 2);

        private void InvalidateWheel()
        {
            wheel?.Dispose();
            wheel = null;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            InvalidateWheel();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int r = Radius;
            if (wheel == null)
            {
                wheel = new Bitmap(2 * r + 1, 2 * r + 1);
                for (int y = -r; y <= r; y++)
                    for (int x = -r; x <= r; x++)
                    {
                        double d = Math.Sqrt(x * x + y * y);
                        if (d <= r)
                            wheel.SetPixel(x + r, y + r, new HslColor(Math.Atan2(-y, x) * 180 / Math.PI, d / r, 0.5));
                    }
            }
            Point c = Centre;
            e.Graphics.DrawImage(wheel, c.X - r, c.Y - r);
            double a = hslColor.H * Math.PI / 180;
            int sx = c.X + (int)(Math.Cos(a) * hslColor.S * r), sy = c.Y - (int)(Math.Sin(a) * hslColor.S * r);
            int s = SelectionSize;
            e.Graphics.DrawEllipse(Pens.Black, sx - s / 2, sy - s / 2, s, s);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) PickAt(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left) PickAt(e.Location);
        }

        private void PickAt(Point p)
        {
            Point c = Centre;
            int dx = p.X - c.X, dy = c.Y - p.Y;
            double h = Math.Atan2(dy, dx) * 180 / Math.PI;
            double s = Math.Min(1, Math.Sqrt(dx * dx + dy * dy) / Radius);
            HslColor = new HslColor(h < 0 ? h + 360 : h, s, lightness);
        }
    }
}
