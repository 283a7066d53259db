/*
 * STAND-IN for the Windows 7 Multitouch .NET Interop library (Windows7.Multitouch.dll and
 * Windows7.Multitouch.WinForms.dll), which no package registry serves. It holds only what
 * MTScratchPad calls. There is no WM_TOUCH here: the window's left mouse button is one contact
 * (down, move while held, up).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Windows7.Multitouch
{
    public class TouchEventArgs : EventArgs
    {
        public TouchEventArgs(int id, Point location, bool isPrimaryContact)
        {
            Id = id;
            Location = location;
            IsPrimaryContact = isPrimaryContact;
        }

        public int Id { get; private set; }
        public Point Location { get; private set; }
        public bool IsPrimaryContact { get; private set; }
    }

    public class TouchHandler
    {
        const int MOUSE_CONTACT_ID = 1;
        bool isDown = false;

        public event EventHandler<TouchEventArgs> TouchDown;
        public event EventHandler<TouchEventArgs> TouchMove;
        public event EventHandler<TouchEventArgs> TouchUp;

        public TouchHandler(Control control)
        {
            control.MouseDown += (sender, e) => Raise(e, e.Button == MouseButtons.Left && !isDown, true, TouchDown);
            control.MouseMove += (sender, e) => Raise(e, isDown, true, TouchMove);
            control.MouseUp += (sender, e) => Raise(e, e.Button == MouseButtons.Left && isDown, false, TouchUp);
        }

        void Raise(MouseEventArgs e, bool applies, bool down, EventHandler<TouchEventArgs> handler)
        {
            if (!applies)
                return;

            isDown = down;
            if (handler != null)
                handler(this, new TouchEventArgs(MOUSE_CONTACT_ID, e.Location, true));
        }
    }
}

namespace Windows7.Multitouch.WinForms
{
    public static class Factory
    {
        public static T CreateHandler<T>(Control control) where T : TouchHandler
        {
            return (T)new TouchHandler(control);
        }
    }
}
