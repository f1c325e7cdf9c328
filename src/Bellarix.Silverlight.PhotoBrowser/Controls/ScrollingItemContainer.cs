/*
 * Keeps a hovered item container drawn above its sibling items on the Canvas that directly hosts
 * it. BringToFront lowers every other raised sibling by one z-step and puts this one at the top.
 */
namespace Bellarix.Silverlight.PhotoBrowser.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public sealed class ScrollingItemContainer : ContentControl
    {
        public ScrollingItemContainer()
        {
        }

        public void BringToFront()
        {
            Panel parent = VisualTreeHelper.GetParent(this) as Canvas;
            if (parent != null)
            {
                var maxZindex = parent.Children.Count;
                for (int i = 0; i < maxZindex; i++)
                {
                    UIElement element = parent.Children[i];
                    if (element != null && element != this)
                    {
                        var zindex = Canvas.GetZIndex(element);
                        if (zindex > 0)
                        {
                            zindex--;
                            // Siblings drop one step and are capped at count - 1, below the top.
                            // Example: three children at z 3, 2 and 1, called on the one at z 1:
                            // the others become 2 and 1, and this one becomes 3.
                            zindex = Math.Min(zindex, maxZindex - 1);
                            Canvas.SetZIndex(element, zindex);
                        }
                    }
                }

                Canvas.SetZIndex(this, maxZindex);
            }
        }
    }
}
