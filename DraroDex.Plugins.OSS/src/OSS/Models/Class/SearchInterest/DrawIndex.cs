/*
 * Observable list entry with an index, a display name and a checked state. Each setter stores the
 * value and then raises PropertyChanged with the property's name, even when the new value equals
 * the old one.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class DrawIndex: ViewModelBase
    {
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set 
            { 
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set 
            { 
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set 
            { 
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
