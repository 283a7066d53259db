/*
 * Contract for a control that edits a single Color and raises ColorChanged whenever its value
 * changes.
 */
using System;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
    public interface IColorEditor
    {
        event EventHandler ColorChanged;
        Color Color { get; set; }
    }
}
