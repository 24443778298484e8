/*
 * A colour swatch control whose only state is the BG brush, a dependency property that markup can
 * bind or set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>A colour swatch (BG) as shown in the watchlist and filter lists.</summary>
    public partial class ColorSelection : UserControl
    {
        /// <summary>
        /// Unset, BG falls back to a transparent brush, so the swatch shows nothing until a colour
        /// is given.
        /// </summary>
        public static readonly DependencyProperty BGProperty =
            DependencyProperty.Register("BG", typeof(Brush), typeof(ColorSelection), new PropertyMetadata(Brushes.Transparent));

        public ColorSelection()
        {
            InitializeComponent();
        }

        public Brush BG
        {
            get => (Brush)GetValue(BGProperty);
            set => SetValue(BGProperty, value);
        }
    }
}
