/*
 * Declares the internal partial Menu class with an empty parameterless constructor.
 */
using System.Windows.Forms;

namespace multirom
{
    internal partial class Menu
    {
        public Menu()
        {
        }
    }
}
