/*
 * Static helpers that size a framework element and place it inside its parent using margins and
 * alignment. A non-negative coordinate is a distance from the left or top edge. A negative
 * coordinate anchors the control to the right or bottom edge instead. The position object passed
 * in is modified.
 */
namespace BelsaTra.SkinParser
{
    public class GenControlSkinHelper
    {
        /// <summary>
        /// A null size leaves Width and Height untouched.
        /// </summary>
        public static void SetSize(System.Windows.FrameworkElement control, BelsaTra.Types.XYType xySize)
        {
            if (xySize != null)
            {
                control.Width = xySize.x;
                control.Height = xySize.y;
            }
        }
        /// <summary>
        /// Example: x = -50 with Width 30 becomes 50 - 30 = 20, so the control is right-aligned
        /// with a right margin of 20 and its left edge sits 50 units from the parent's right edge.
        /// The adjustment is subtracted before the sign test, so position 5 with adjustment 10
        /// becomes -5 and is anchored right.
        /// </summary>
        public static void SetPositionAndAlignment(System.Windows.FrameworkElement control, BelsaTra.Types.XYType xyPosition, BelsaTra.Types.XYType xyCoordAdjust)
        {
            if(xyPosition == null)
                return;

            if (xyPosition != null)
            {
                if (xyCoordAdjust != null)
                {
                    xyPosition.x -= xyCoordAdjust.x;
                    xyPosition.y -= xyCoordAdjust.y;
                }
                
				// The unused sides stay 0, so each axis gets a margin on only one side.
				BelsaTra.Types.XYType xyUpperPos = new BelsaTra.Types.XYType(0, 0);
				BelsaTra.Types.XYType xyLowerPos = new BelsaTra.Types.XYType(0, 0);

                if(xyPosition.x >= 0)
                {
                    control.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					xyUpperPos.x = xyPosition.x;
                }
                else
                {
                    xyPosition.x = -xyPosition.x;
                    xyPosition.x -= control.Width;
                    control.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
					xyLowerPos.x = xyPosition.x;
                }
                
                if(xyPosition.y >= 0)
                {
					xyUpperPos.y = xyPosition.y;
                    control.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                }
                else
                {
                    xyPosition.y = -xyPosition.y;
                    xyPosition.y -= control.Height;
                    control.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
					xyLowerPos.y = xyPosition.y;
                }
				control.Margin = new System.Windows.Thickness(xyUpperPos.x, xyUpperPos.y, xyLowerPos.x, xyLowerPos.y);
            }
        }
    }
}
