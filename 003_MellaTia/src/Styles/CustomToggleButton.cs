/*
 * Keeps clicks from toggling IsChecked; only code or bindings change it.
 */
using System.Windows.Controls.Primitives;

namespace MellaTia.Styles
{
    class CustomToggleButton : ToggleButton
    {
        protected override void OnToggle()
        {

        }
    }
}
