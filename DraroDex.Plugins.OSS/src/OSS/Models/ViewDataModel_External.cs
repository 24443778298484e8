/*
 * Describes the XML used for local-mode thumbnails: a root element named ArrayOfThumbnail holding
 * four wrapped lists of people, vehicles, LPR results and faces. Each entry carries a GeneralInfo
 * plus its own attributes. XmlSerializer maps the classes by property name, so renaming a property
 * changes the element it reads or writes. Most values are strings left for the caller to parse,
 * while the LPR entry pairs each recognised value with a double Likelihood. The Dispose methods
 * only set a flag and release nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DraroDex.Plugins.OSS.Models
{
    /// <summary>
    /// The root element must be named ArrayOfThumbnail, not the class name, for a document to
    /// deserialize into this type.
    /// </summary>
    [XmlRoot("ArrayOfThumbnail")]
    public class LocalModeThumbnail : IDisposable
    {
        private bool _DisposedValue = false;
        /// <summary>
        /// Each list is written as a wrapper element holding one element per entry, here
        /// LocalModePeople around LocalModePerson items. The other three lists follow the same
        /// pattern with their own names.
        /// </summary>
        [XmlArray("LocalModePeople")]
        [XmlArrayItem("LocalModePerson")]
        public List<LocalModePerson> LocalModePeople { get; set; }
        [XmlArray("LocalModeVehicles")]
        [XmlArrayItem("LocalModeVehicle")]
        public List<LocalModeVehicle> LocalModeVehicles { get; set; }
        [XmlArray("LocalModeLPRs")]
        [XmlArrayItem("LocalModeLPR")]
        public List<LocalModeLPR> LocalModeLPRs { get; set; }
        [XmlArray("LocalModeFaces")]
        [XmlArrayItem("LocalModeFace")]
        public List<LocalModeFace> LocalModeFaces { get; set; }

        /// <summary>
        /// Creates all four lists empty, so a new instance can be filled with Add without checking
        /// for null.
        /// </summary>
        public LocalModeThumbnail()
        {
            this.LocalModePeople = new List<LocalModePerson>();
            this.LocalModeVehicles = new List<LocalModeVehicle>();
            this.LocalModeLPRs = new List<LocalModeLPR>();
            this.LocalModeFaces = new List<LocalModeFace>();
        }

        /// <summary>
        /// Only records that Dispose ran; the lists are neither cleared nor disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class LocalModePerson : IDisposable
    {
        private bool _DisposedValue = false;
        public GeneralInfo GeneralInfo { get; set; }
        /// <summary>
        /// Inside this namespace, Attribute resolves to the model class below rather than
        /// System.Attribute, because the enclosing namespace is searched before the using
        /// directives.
        /// </summary>
        public Attribute Attribute { get; set; }
        public string WholeBody { get; set; }
        public string UpperBody { get; set; }
        public string Face { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class LocalModeVehicle : IDisposable
    {
        private bool _DisposedValue = false;
        public GeneralInfo GeneralInfo { get; set; }
        /// <summary>
        /// Vehicles reuse the same Attribute class as people. XmlSerializer omits string properties
        /// that are null, so only the fields actually set appear in the XML.
        /// </summary>
        public Attribute Attribute { get; set; }
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class LocalModeFace : IDisposable
    {
        private bool _DisposedValue = false;
        public GeneralInfo GeneralInfo { get; set; }
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class LocalModeLPR : IDisposable
    {
        private bool _DisposedValue = false;
        public GeneralInfo GeneralInfo { get; set; }
        /// <summary>
        /// Each plate field is its own object, written as a child element that holds the value and
        /// its Likelihood. A null field is left out of the XML.
        /// </summary>
        public LMLicensePlateNumber LicensePlateNumber { get; set; }
        public LMLicensePlateCountry LicensePlateCountry { get; set; }
        public LMIssuingEntity LicenseIssuingEntity { get; set; }
        public LMVehicleType LPRVehicleType { get; set; }
        public LMVehicleBrand LPRVehicleBrand { get; set; }
        public LMVehicleModel LPRVehicleModel { get; set; }
        public LMVehicleColor LPRVehicleColor { get; set; }
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// Per-detection data shared by all four entry types. Time, coordinates and similarity are
    /// strings, so the XML text is kept as written and parsing is left to the caller.
    /// </summary>
    public class GeneralInfo
    {
        public string ShotDateTime { get; set; }
        public string CameraID { get; set; }
        public string DegreeOfSimilarity { get; set; }
        public string UpperBodyCoordinateX { get; set; }
        public string UpperBodyCoordinateY { get; set; }
        public string UpperBodyWidth { get; set; }
        public string UpperBodyHeight { get; set; }
        public string FaceCoordinateX { get; set; }
        public string FaceCoordinateY { get; set; }
        public string FaceWidth { get; set; }
        public string FaceHeight { get; set; }
        public string DayNight { get; set; }
        public string Direction { get; set; }
        public string Likelihood { get; set; }
        public string StartFrom { get; set; }
        public string ObjectID { get; set; }
        public string VideoFileName { get; set; }
        /// <summary>
        /// Excluded from serialization, so it is neither written nor read and stays null after
        /// deserializing until code sets it.
        /// </summary>
        [XmlIgnore()]
        public string ThumbnailFileName { get; set; }
    }

    public class Attribute
    {
        public string Gender { get; set; }
        public string Age { get; set; }
        public string HairStyle { get; set; }
        public string HatStyle { get; set; }
        public string HairColor { get; set; }
        public string UpperGarment { get; set; }
        public string UpperColor { get; set; }
        public string LowerGarment { get; set; }
        public string LowerColor { get; set; }
        public string Sunglasses { get; set; }
        public string FaceMask { get; set; }
        public string Beard { get; set; }
        public string Bag { get; set; }
        public string BagColor { get; set; }
        public string ShoesColor { get; set; }
        public string VehicleType { get; set; }
        public string VehicleColor { get; set; }
    }

    #region "LMObjectAttribute"


    /// <summary>
    /// Each LM class pairs one recognised value with a Likelihood. Because Likelihood is a double,
    /// it is always serialized, and it is written as 0 when never set.
    /// </summary>
    public class LMLicensePlateNumber
    {
        public string PlateNumber { get; set; }
        public double Likelihood { get; set; }
    }

    public class LMLicensePlateCountry
    {
        public string CountryCode { get; set; }
        public double Likelihood { get; set; }
    }

    public class LMIssuingEntity
    {
        public string IssuingEntity { get; set; }
        public double Likelihood { get; set; }
    }

    public class LMVehicleType
    {
        public string VehicleType { get; set; }
        public double Likelihood { get; set; }
    }

    public class LMVehicleBrand
    {
        public string VehicleBrand { get; set; }
        public double Likelihood { get; set; }
    }

    public class LMVehicleModel
    {
        public string VehicleModel { get; set; }
        public double Likelihood { get; set; }
    }

    public class LMVehicleColor
    {
        public string VehicleColor { get; set; }
        public double Likelihood { get; set; }
    }

    #endregion

    /// <summary>
    /// Not reachable from LocalModeThumbnail. Every field, including Capability and
    /// CommunicationMode, is a string, and Dispose only sets the flag.
    /// </summary>
    public class LocalModeCamera : IDisposable
    {
        private bool _DisposedValue = false;
        public string CameraID { get; set; }
        public string CameraIP { get; set; }
        public string CameraModel { get; set; }
        public string CameraName { get; set; }
        public string CommunicationMode { get; set; }
        public string Capability { get; set; }
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
