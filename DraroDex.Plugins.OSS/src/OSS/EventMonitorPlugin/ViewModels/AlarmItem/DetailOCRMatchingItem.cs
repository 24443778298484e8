/*
 * Holds the data for one OCR match detail line: a title, content, colour text and a list of
 * attribute strings. Each string property stores its value and then passes its own name to
 * OnPropertyChanged from ViewModelBase. Dispose() calls Dispose(true), which empties and drops the
 * attribute list and nulls the strings, and does this only once.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class DetailOCRMatchingItem : ViewModelBase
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
                // This notice goes out on every assignment, even when the new value equals the old
                // one, because the setter does no comparison.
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

        private bool _DisposedValue;
        /// <summary>
        /// The _DisposedValue flag turns repeat calls into no-ops. The strings are reset through
        /// their setters, so bound views get a change notice for each one.
        /// </summary>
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
