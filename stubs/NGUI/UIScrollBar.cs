// Stands in for NGUI's UIScrollBar: a slider that tracks a scroll view.
public class UIScrollBar : UISlider
{
}
