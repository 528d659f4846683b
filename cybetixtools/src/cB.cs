/*
 * cybetix.tools.cB: the list item that the drop-down helpers fill. It is the same item that
 * mikrotikApiLib.func.ComboboxHost holds (an ID and the Value that ToString shows).
 * The alias lets files that only say `using cybetix.tools;` write cB.ComboboxItem.
 */
global using cB = cybetix.tools.cB;

namespace cybetix.tools.cB
{
    public class ComboboxItem : mikrotikApiLib.func.ComboboxHost.ComboboxItem
    {
    }
}
