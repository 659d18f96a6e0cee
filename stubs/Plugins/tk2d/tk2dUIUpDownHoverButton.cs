// Stands in for 2D Toolkit's up/down/hover button (tk2dUIUpDownHoverButton): a UI control that swaps its look on press; nothing is drawn here.
public class tk2dUIUpDownHoverButton : tk2dUIBaseItemControl
{
}
