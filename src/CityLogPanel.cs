/*
 * Declares a panel subclass with an empty constructor and no members.
 */
using President;

public class CityLogPanel : Panel {
    public CityLogPanel() {
    }
}
