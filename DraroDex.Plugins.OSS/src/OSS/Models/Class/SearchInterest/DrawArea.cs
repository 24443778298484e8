/*
 * Observable model of one drawn search area, with its index, a WPF Rectangle shape and an integer
 * rectangle. Each property setter raises PropertyChanged with its own name.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System.Collections;
using System.Windows;
using System.Windows.Shapes;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class DrawArea : ViewModelBase
    {
        AreaIndex _AreaIndex;
        Rectangle _RectangleArea;
        Int32Rect _RectArea;
        /// <summary>
        /// A plain public field, so replacing or changing the active-cell bits raises no
        /// PropertyChanged notification, unlike the three properties below.
        /// </summary>
        public BitArray AreaActiveCells;
        public AreaIndex AreaIndex
        {
            get { return _AreaIndex; }
            set 
            { 
                _AreaIndex = value;
                OnPropertyChanged("AreaIndex");
            }
        }
        public Rectangle RectangleArea
        {
            get { return _RectangleArea; }
            set 
            { 
                _RectangleArea = value;
                OnPropertyChanged("RectangleArea");
            }
        }
        public Int32Rect RectArea
        {
            get { return _RectArea; }
            set 
            { 
                _RectArea = value;
                OnPropertyChanged("RectArea");
            }
        }
    }
}
