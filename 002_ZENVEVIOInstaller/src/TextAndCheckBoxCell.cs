/*
 * A DataGridView text column whose cells draw a small checkbox at the right edge when the value is
 * a Version, and flip that Version's Selected flag on click. Paint right-aligns the text and
 * widens the right padding so the text clears the box, then draws a shadow, a frame and, if
 * selected, a check image. OnClick toggles Selected, except for DATENH.dll or CylaTra.dll paths
 * whose module has no installed version name, and then refreshes the whole grid so the box
 * repaints.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZENVEVIO_Installer
{
    public class TextAndCheckBoxColumn : DataGridViewTextBoxColumn
    {
        public TextAndCheckBoxColumn()
        {

        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                // A new cell instance is returned on every get rather than a stored template.
                return new TextAndCheckBoxCell();
            }
        }
    }

    public class TextAndCheckBoxCell : DataGridViewTextBoxCell
    {
        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates elementState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Left padding becomes 5 and right padding grows by 20, so a right padding of 2
            // becomes 22 and the text stays clear of the 10-pixel box.
            cellStyle.Padding = new Padding(5, cellStyle.Padding.Top, cellStyle.Padding.Right + 20, cellStyle.Padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            
            if (value == null) return;

            if (typeof(Version) == value.GetType() && ((Version)value).Name != "-")
            {
                Rectangle contentBounds = this.GetContentBounds(rowIndex);
                Point checkBoxLocation = new Point();
                // The box starts 15 pixels left of the cell's right edge; for a cell at X=100 with
                // width 80, it spans X=165 to 175.
                checkBoxLocation.X = cellBounds.X + cellBounds.Width - 15;
                checkBoxLocation.Y = cellBounds.Y + contentBounds.Top + 3;
                using (Pen shadow = new Pen(Color.LightGray), frame = new Pen(cellStyle.ForeColor))
                {
                    graphics.DrawRectangle(shadow, checkBoxLocation.X + 1, checkBoxLocation.Y + 1, 10, 10); graphics.DrawRectangle(frame, checkBoxLocation.X, checkBoxLocation.Y, 10, 10);
                }

                if (((Version)value).Selected)
                {
                    graphics.DrawImage(Properties.Resources.check, new Point(checkBoxLocation.X - 2, checkBoxLocation.Y - 4));
                }

            }
        }


        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            if (Value == null) return;
            if (typeof(Version) == Value.GetType())
            {
                Version v = ((Version)Value);

                // For DATENH.dll and CylaTra.dll, selection only toggles when the
                // matching module has an installed version name other than "-" or null.
                if (v.Path.Contains("DATENH.dll"))
                {
                    Modul currentModule = null;
                    foreach (Modul m in Modul.Modules)
                    {
                        if (m.Name == "Auftragsverwaltung") currentModule = m;
                    }
                    if (currentModule.VersionHDD.Name == "-" || currentModule.VersionHDD.Name == null) return;
                }

                if (v.Path.Contains("CylaTra.dll"))
                {
                    Modul currentModule = null;
                    foreach (Modul m in Modul.Modules)
                    {
                        if (m.Name == "CylaTra") currentModule = m;
                    }
                    if (currentModule.VersionHDD.Name == "-" || currentModule.VersionHDD.Name == null) return;
                }

                ((Version)Value).Selected = !((Version)Value).Selected;
            }
            // The grid is repainted after every click, even when the value is not a Version.
            DataGridView.Refresh();
        }

    }
}
