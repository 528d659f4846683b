/*
 * Holds one static KryptonNavigator instance that all callers share.
 */
using Krypton.Navigator;

namespace cybetix.tools.forms;

public class globals
{
    public static KryptonNavigator kryptonNavigator = new KryptonNavigator();
}
