using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Models.SyncFace
{
    /// <summary>One value of a column filter (gender, category ...) with its check box.</summary>
    public class ItemFilter : ViewModelBase
    {
        private bool _IsSelected;

        public string Name { get; set; }

        public bool IsSelected
        {
            get => _IsSelected;
            set { _IsSelected = value; OnPropertyChanged(); }
        }
    }
}
