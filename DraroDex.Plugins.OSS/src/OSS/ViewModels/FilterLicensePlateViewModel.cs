using DraroDex.Plugins.OSS.Models.Class;
using System;
using System.Collections.ObjectModel;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The conditions of a plate / code watchlist search: plate (code) text, owner name, group
    /// and, when asked for, the expiry date.
    /// </summary>
    public class FilterLicensePlateViewModel : ViewModelBase
    {
        private string _LicensePlateNumber;
        private string _OwnerFirstName;
        private string _OwnerLastName;
        private bool _SearchWithExpireDate;
        private DateTime? _ExpireDate;
        private ObservableCollection<DataItem> _Groups = new ObservableCollection<DataItem>();

        public string LicensePlateNumber
        {
            get => _LicensePlateNumber;
            set { _LicensePlateNumber = value; OnPropertyChanged(); }
        }

        public string OwnerFirstName
        {
            get => _OwnerFirstName;
            set { _OwnerFirstName = value; OnPropertyChanged(); }
        }

        public string OwnerLastName
        {
            get => _OwnerLastName;
            set { _OwnerLastName = value; OnPropertyChanged(); }
        }

        public bool SearchWithExpireDate
        {
            get => _SearchWithExpireDate;
            set { _SearchWithExpireDate = value; OnPropertyChanged(); }
        }

        public DateTime? ExpireDate
        {
            get => _ExpireDate;
            set { _ExpireDate = value; OnPropertyChanged(); }
        }

        /// <summary>The groups of the AI server the list is read from.</summary>
        public ObservableCollection<DataItem> Groups
        {
            get => _Groups;
            set { _Groups = value; OnPropertyChanged(); }
        }
    }
}
