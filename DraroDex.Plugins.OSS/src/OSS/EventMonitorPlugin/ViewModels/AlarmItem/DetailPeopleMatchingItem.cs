/*
 * Holds one people-match detail line for display: title, content, colour text, a list of attribute
 * strings, a collection of ColorContentItem entries and an exclusion flag. Each bindable property
 * passes its name to OnPropertyChanged when set. The constructor makes sure Attributes and
 * ColorItems start non-null. Dispose() calls Dispose(true), which clears the strings and the
 * attribute list and calls Dispose on each colour item, and does so only once.
 */
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class DetailPeopleMatchingItem : ViewModelBase, IDisposable
    {
        private bool _DisposedValue;
        private string _Title;
        private string _Content;
        private string _ColorContent = null;
        private ObservableCollection<ColorContentItem> _ColorItems = null;
        private bool _IsExcludedItem;

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }
        public string Content
        {
            get
            {
                return _Content;
            }
            set
            {
                _Content = value;
                OnPropertyChanged("Content");
            }
        }
        public string ColorContent
        {
            get
            {
                return _ColorContent;
            }
            set
            {
                _ColorContent = value;
                OnPropertyChanged("ColorContent");
            }
        }
        public ObservableCollection<ColorContentItem> ColorItems
        {
            get 
            { 
                return _ColorItems; 
            } 
            set
            {
                _ColorItems = value;
                OnPropertyChanged("ColorItems");
            } 
        }
        public bool IsExcludedItem
        {
            get
            {
                return _IsExcludedItem;
            }
            set
            {
                _IsExcludedItem = value;
                OnPropertyChanged("IsExcludedItem");
            }
        }
        public List<string> Attributes { get; set; }
        public DetailPeopleMatchingItem()
        {
            Attributes = new List<string>();
            // The field is declared with a null initializer, so this check always passes here and
            // every new instance starts with an empty colour collection.
            if (_ColorItems == null)
            {
                _ColorItems = new ObservableCollection<ColorContentItem>();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Title = null;
                    Content = null;
                    ColorContent = null;

                    // Dispose attributes
                    if (Attributes != null)
                    {
                        // Clearing the list before dropping the reference also empties it for any
                        // other object that holds the same List instance.
                        Attributes.Clear();
                        Attributes = null;
                    }

                    // Dispose ColorItems
                    if (ColorItems != null)
                    {
                        // Each ColorContentItem is disposed before Clear runs, because after Clear
                        // this object can no longer reach them.
                        foreach (var item in ColorItems)
                        {
                            item.Dispose();
                        }
                        ColorItems.Clear();
                        // Assigning through the property rather than the field raises a ColorItems
                        // change notice, so bound views let go of the collection.
                        ColorItems = null;
                    }    

                }
                _DisposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
