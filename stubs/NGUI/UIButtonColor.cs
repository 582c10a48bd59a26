// Stands in for NGUI's UIButtonColor: the base of buttons (its colour changes are not modelled).
public class UIButtonColor : UIWidgetContainer
{
}
