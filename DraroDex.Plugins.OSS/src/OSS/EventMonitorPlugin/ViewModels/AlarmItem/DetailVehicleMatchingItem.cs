/*
 * Carries one vehicle-match detail line for binding: title, content, colour text and attribute
 * strings. Each string property reports its name to OnPropertyChanged whenever it is set.
 * Dispose() routes to Dispose(true), which runs its cleanup at most once: the strings are reset
 * through their setters, and the attribute list is cleared before its reference is dropped.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class DetailVehicleMatchingItem : ViewModelBase, IDisposable
    {
        private string _Title;
        private string _Content;
        private string _ColorContent;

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

        public List<string> Attributes { get; set; }

        /// <summary>
        /// Starts false. Once Dispose(bool) sets it to true, later Dispose calls skip the cleanup
        /// block entirely.
        /// </summary>
        private bool _DisposedValue;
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
                        // Attributes has no default value, so the null check covers instances
                        // where it was never assigned.
                        Attributes.Clear();
                        Attributes = null;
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
