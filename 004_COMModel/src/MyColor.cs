/*
 * Provides shared brushes as static readonly fields; three of them come from the application's
 * MarketDatagridBackground resource, so Application.Current must exist when the class is first
 * touched.
 */
using System.Windows;
using System.Windows.Media;
namespace COM.Model
{
    public class MyColor
    {
        public static readonly Brush ChartPanelBackground = (Brush)Application.Current.Resources["MarketDatagridBackground"];
        public static readonly Brush InfoPanelBackground = new SolidColorBrush(Color.FromRgb(0x11, 0x11, 0x11));
        /// <summary>
        /// An alpha of 120 out of 255 makes this brush about 47% opaque; ThumbBackground's alpha of
        /// 80 gives about 31%.
        /// </summary>
        public static readonly Brush ScrollerTrackButtonsBackground = new SolidColorBrush(Color.FromArgb(120, 58, 62, 69));
        public static readonly Brush TrendStroke = (Brush)Application.Current.Resources["MarketDatagridBackground"];
        public static readonly Brush ThumbBackground = new SolidColorBrush(Color.FromArgb(80, 172, 166, 166));
        public static readonly Brush TitleBarBackground = (Brush)Application.Current.Resources["MarketDatagridBackground"];
    }
}
