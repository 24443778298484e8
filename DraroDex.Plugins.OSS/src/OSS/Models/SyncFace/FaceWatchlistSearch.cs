/*
 * Holds the filter settings of the face watchlist sync list as bindable state. The settings are an
 * age range whose two ends can each be switched on or off, a blank-age option, three gender
 * options, an alarm threshold and a copy result. Every setter calls OnPropertyChanged, even when
 * the value has not changed. The class applies no filtering and checks no values itself.
 */
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Models.SyncFace
{
    /// <summary>The filter of the face watchlist sync list: age range, gender, threshold, copy result.</summary>
    public class FaceWatchlistSearch : ViewModelBase
    {
        /// <summary>
        /// Ages are kept as text and are neither parsed nor compared here. An empty or non-numeric
        /// value is stored as given.
        /// </summary>
        private string _AgeFromItem;
        private string _AgeToItem;
        /// <summary>
        /// Both ends of the age range start active.
        /// </summary>
        private bool _IsActiveAgeFromItem = true;
        private bool _IsActiveAgeToItem = true;
        private bool _IsFilterByBlankAge;
        /// <summary>
        /// The three gender flags are independent. Nothing here stops several of them, or none,
        /// from being set.
        /// </summary>
        private bool _IsGenderMale;
        private bool _IsGenderFemale;
        private bool _IsGenderArbitrary;
        /// <summary>
        /// The threshold is kept as text, with no range check.
        /// </summary>
        private string _AlarmThreshold;
        private string _Result;

        public string AgeFromItem
        {
            get => _AgeFromItem;
            set { _AgeFromItem = value; OnPropertyChanged(); }
        }

        public string AgeToItem
        {
            get => _AgeToItem;
            set { _AgeToItem = value; OnPropertyChanged(); }
        }

        public bool IsActiveAgeFromItem
        {
            get => _IsActiveAgeFromItem;
            set { _IsActiveAgeFromItem = value; OnPropertyChanged(); }
        }

        public bool IsActiveAgeToItem
        {
            get => _IsActiveAgeToItem;
            set { _IsActiveAgeToItem = value; OnPropertyChanged(); }
        }

        /// <summary>True to list only persons without an age.</summary>
        public bool IsFilterByBlankAge
        {
            get => _IsFilterByBlankAge;
            set { _IsFilterByBlankAge = value; OnPropertyChanged(); }
        }

        public bool IsGenderMale
        {
            get => _IsGenderMale;
            set { _IsGenderMale = value; OnPropertyChanged(); }
        }

        public bool IsGenderFemale
        {
            get => _IsGenderFemale;
            set { _IsGenderFemale = value; OnPropertyChanged(); }
        }

        /// <summary>True to list persons whose gender is not set.</summary>
        public bool IsGenderArbitrary
        {
            get => _IsGenderArbitrary;
            set { _IsGenderArbitrary = value; OnPropertyChanged(); }
        }

        public string AlarmThreshold
        {
            get => _AlarmThreshold;
            set { _AlarmThreshold = value; OnPropertyChanged(); }
        }

        /// <summary>Copy result to filter on.</summary>
        public string Result
        {
            get => _Result;
            set { _Result = value; OnPropertyChanged(); }
        }
    }
}
