/*
 * Holds one person entry on a watchlist: its name and edit state, status flags, a base64 photo,
 * the cameras it applies to, and appearance attributes such as gender, age, hair, garments,
 * accessories and their colours. Hair, upper, lower and shoe colours are lists, each paired with a
 * string exclude selection, while the bag colour is a single string. Only PeopleWatchlistName,
 * IsEdited and ModifiedTextType raise PropertyChanged. Every other property is a plain
 * auto-property, so bound UI does not refresh when those change. The type is serializable, and
 * both change events are left out of the serialized data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DraroDex.Plugins.OSS.Models.Class
{
    [Serializable]
    public class PeopleWatchlistItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Creates the camera list and the four colour lists empty, so code can add to them
        /// straight away. The null checks always pass here because auto-properties start as null.
        /// </summary>
        public PeopleWatchlistItem()
        {
            if (WatchlistCameras == null)
            {
                WatchlistCameras = new List<WatchlistCameraItem>();
            }
            if (HairColors == null)
            {
                HairColors = new List<string>();
            }
            if (UpperColors == null)
            {
                UpperColors = new List<string>();
            }
            if (LowerColors == null)
            {
                LowerColors = new List<string>();
            }
            if (ShoesColors == null)
            {
                ShoesColors = new List<string>();
            }
        }
        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers are not written
        /// out with the item. If the field is null after deserialization, the ?. call in
        /// OnPropertyChanged simply skips raising the event.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; CallerMemberName fills in the name when it is
        /// omitted, though the setters here pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Excluded from serialization for the same reason as PropertyChanged.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangingEventHandler PropertyChanging;
        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Backing fields for the three properties that raise change notifications.
        /// </summary>
        private string _PeopleWatchlistName;
        private bool _IsEdited;
        private string _ModifiedTextType;
        /// <summary>
        /// Each of these setters stores the value and raises PropertyChanged every time, even when
        /// the new value equals the old one.
        /// </summary>
        public string PeopleWatchlistName
        {
            get { return _PeopleWatchlistName; }
            set { _PeopleWatchlistName = value; OnPropertyChanged(nameof(PeopleWatchlistName)); }
        }
        public bool IsEdited
        {
            get { return _IsEdited; }
            set { _IsEdited = value; OnPropertyChanged(nameof(IsEdited)); }
        }
        public string ModifiedTextType
        {
            get { return _ModifiedTextType; }
            set { _ModifiedTextType = value; OnPropertyChanged(nameof(ModifiedTextType)); }
        }
        /// <summary>
        /// 過期
        /// </summary>
        public bool IsExpiredDateItem { get; set; }
        /// <summary>
        /// 無効
        /// </summary>
        public bool IsDisableMatchingItem { get; set; }
        /// <summary>
        /// 物理削除
        /// </summary>
        public bool IsDeleteRegistrationItem { get; set; }
        /// <summary>
        /// 写真
        /// </summary>
        public string Base64ItemPeoplewatchlist { get; set; }

        /// <summary>
        /// 選択カメラ
        /// </summary>
        public List<WatchlistCameraItem> WatchlistCameras { get; set; }
        /// <summary>
        /// Matching-list identifiers and state are kept as plain strings with no parsing or
        /// validation here; ExpireDate, for instance, is not a DateTime.
        /// </summary>
        public string MatchingListId { get; set; }
        public string MatchingListName { get; set; }
        public string ExpireDate { get; set; }
        public string DeleteType { get; set; }
        public string MatchingStatus { get; set; }
        public string ThumbnailKey { get; set; }
        /// <summary>
        /// 性別
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 年代
        /// </summary>
        public string Age { get; set; }
        /// <summary>
        /// 髪の形
        /// </summary>
        public string HairStyle { get; set; }
        /// <summary>
        /// 各頭髪の色
        /// </summary>
        public List<string> HairColors { get; set; }
        /// <summary>
        ///  除外する頭髪の色選択
        /// </summary>
        public string ExcludeHairColorSelect { get; set; }

        /// <summary>
        /// 帽子    
        /// </summary>
        public string HatType { get; set; }
        /// <summary>
        /// 上着
        /// </summary>
        public string UpperGarment { get; set; }
        /// <summary>
        /// 各上着の色
        /// </summary>
        public List<string> UpperColors { get; set; }
        /// <summary>
        ///  除外する上着の色選択
        /// </summary>
        public string ExcludeUpperColorSelect { get; set; }
        /// <summary>
        /// 下着
        /// </summary>
        public string LowerGarment { get; set; }
        /// <summary>
        /// 各下着の色
        /// </summary>
        public List<string> LowerColors { get; set; }
        /// <summary>
        ///  除外する下着の色選択
        /// </summary>
        public string ExcludeLowerColorSelect { get; set; }
        /// <summary>
        /// ﾒｶﾞﾈ着用
        /// </summary>
        public string Sunglasses { get; set; }
        /// <summary>
        /// ﾏｽｸ着用
        /// </summary>
        public string FaceMask { get; set; }
        /// <summary>
        /// 鞄
        /// </summary>
        public string Bag { get; set; }
        /// <summary>
        /// かばんの色
        /// </summary>
        public string BagColor { get; set; }
        /// <summary>
        ///  除外する鞄の色選択
        /// </summary>
        public string ExcludeBagColorSelect { get; set; }
        /// <summary>
        /// 各靴の色
        /// </summary>
        public List<string> ShoesColors { get; set; }
        /// <summary>
        ///  除外する靴の色選択
        /// </summary>
        public string ExcludeShoesColorSelect { get; set; }
        /// <summary>
        /// 髭
        /// </summary>
        public string Beard { get; set; }
        /// <summary>
        /// 昼夜モード
        /// </summary>
        public string DayNight { get; set; }
        /// <summary>
        ///  類似度
        /// </summary>
        public string Similarity { get; set; }
        /// <summary>
        /// メモ  
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// Like most properties here, a plain auto-property with no change notification.
        /// </summary>
        public string MultiAIServerName { get; set; }
    }
}
