/*
 * Maps each detected attribute in the thumbnail info reply to a class of string likelihoods, with
 * one property per JSON key. The classes reuse key sets by inheritance: the yes/none attributes
 * share YesNoneThumbnailResponse, and the colour classes extend the seven colours of
 * ColorThumbnailResponse.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse
{
    // Likelihood of each value of one detected attribute, as the thumbnail info reply gives it
    // (for example {"male":"0.92","female":"0.08"}); a value the detector did not report stays null.
    public class VehicleTypeThumbnailResponse
    {
        /// <summary>
        /// Each value needs parsing before use, for example double.Parse("0.92",
        /// CultureInfo.InvariantCulture), because a culture that writes decimals with a comma would
        /// misread it.
        /// </summary>
        [JsonProperty(PropertyName = "sedan")]
        public string Sedan { get; set; }
        [JsonProperty(PropertyName = "suv")]
        public string Suv { get; set; }
        [JsonProperty(PropertyName = "van")]
        public string Van { get; set; }
        [JsonProperty(PropertyName = "truck")]
        public string Truck { get; set; }
        [JsonProperty(PropertyName = "bus")]
        public string Bus { get; set; }
        [JsonProperty(PropertyName = "pickup")]
        public string Pickup { get; set; }
        [JsonProperty(PropertyName = "two_wheels")]
        public string TwoWheels { get; set; }
    }

    // The two values of an attribute that is either there or not (hat, bag, glasses, mask, beard).
    public class YesNoneThumbnailResponse
    {
        /// <summary>
        /// Two keys only, yes and none. HatType, Bag, Sunglasses, FaceMasks and Beard reuse this
        /// class unchanged, so adding a key here adds it to all five.
        /// </summary>
        [JsonProperty(PropertyName = "yes")]
        public string Yes { get; set; }
        [JsonProperty(PropertyName = "none")]
        public string None { get; set; }
    }

    // The colours every coloured attribute (vehicle, garments, bag, shoes) reports.
    public class ColorThumbnailResponse
    {
        /// <summary>
        /// Black, blue, brown, green, red, white and yellow. ShoesColorThumbnailResponse uses
        /// exactly these seven, and the other colour classes add their own on top.
        /// </summary>
        [JsonProperty(PropertyName = "black")]
        public string Black { get; set; }
        [JsonProperty(PropertyName = "blue")]
        public string Blue { get; set; }
        [JsonProperty(PropertyName = "brown")]
        public string Brown { get; set; }
        [JsonProperty(PropertyName = "green")]
        public string Green { get; set; }
        [JsonProperty(PropertyName = "red")]
        public string Red { get; set; }
        [JsonProperty(PropertyName = "white")]
        public string White { get; set; }
        [JsonProperty(PropertyName = "yellow")]
        public string Yellow { get; set; }
    }

    public class VehicleColorThumbnailResponse : ColorThumbnailResponse
    {
        /// <summary>
        /// Gray, pink and purple are declared here and again in the bag and garment classes rather
        /// than in the base, so shoes stay at seven colours while vehicles reach ten.
        /// </summary>
        [JsonProperty(PropertyName = "gray")]
        public string Gray { get; set; }
        [JsonProperty(PropertyName = "pink")]
        public string Pink { get; set; }
        [JsonProperty(PropertyName = "purple")]
        public string Purple { get; set; }
    }

    public class AgeThumbnailResponse
    {
        /// <summary>
        /// The JSON keys 0-10, 11-20, 21-60 and 61+ are not valid identifiers, so JsonProperty maps
        /// them to Age010 through Age61Plus; these four buckets are the only age keys read.
        /// </summary>
        [JsonProperty(PropertyName = "0-10")]
        public string Age010 { get; set; }
        [JsonProperty(PropertyName = "11-20")]
        public string Age1120 { get; set; }
        [JsonProperty(PropertyName = "21-60")]
        public string Age2160 { get; set; }
        [JsonProperty(PropertyName = "61+")]
        public string Age61Plus { get; set; }
    }

    public class GenderThumbnailResponse
    {
        [JsonProperty(PropertyName = "male")]
        public string Male { get; set; }
        [JsonProperty(PropertyName = "female")]
        public string Female { get; set; }
    }

    public class HairStyleThumbnailResponse
    {
        [JsonProperty(PropertyName = "long_hair")]
        public string LongHair { get; set; }
        [JsonProperty(PropertyName = "short_hair")]
        public string ShortHair { get; set; }
    }

    /// <summary>
    /// Not derived from ColorThumbnailResponse: its five colours include gold and gray but not
    /// blue, so changes to the shared colour base never reach hair colour.
    /// </summary>
    public class HairColorThumbnailResponse
    {
        [JsonProperty(PropertyName = "black")]
        public string Black { get; set; }
        [JsonProperty(PropertyName = "brown")]
        public string Brown { get; set; }
        [JsonProperty(PropertyName = "gold")]
        public string Gold { get; set; }
        [JsonProperty(PropertyName = "gray")]
        public string Gray { get; set; }
        [JsonProperty(PropertyName = "white")]
        public string White { get; set; }
    }

    public class HatTypeThumbnailResponse : YesNoneThumbnailResponse { }

    public class UpperGarmentThumbnailResponse
    {
        [JsonProperty(PropertyName = "long_sleeves")]
        public string LongSleeves { get; set; }
        [JsonProperty(PropertyName = "short_sleeves")]
        public string ShortSleeves { get; set; }
    }

    /// <summary>
    /// Upper and lower colour share the garment colour set, so a colour added to
    /// GarmentColorThumbnailResponse or to its bases reaches both.
    /// </summary>
    public class UpperColorThumbnailResponse : GarmentColorThumbnailResponse { }

    public class LowerGarmentThumbnailResponse
    {
        [JsonProperty(PropertyName = "long_garment")]
        public string LongGarment { get; set; }
        [JsonProperty(PropertyName = "short_garment")]
        public string ShortGarment { get; set; }
    }

    public class LowerColorThumbnailResponse : GarmentColorThumbnailResponse { }

    public class BagThumbnailResponse : YesNoneThumbnailResponse { }

    /// <summary>
    /// Ten colours: the base seven plus orange, pink and purple.
    /// </summary>
    public class BagColorThumbnailResponse : ColorThumbnailResponse
    {
        [JsonProperty(PropertyName = "orange")]
        public string Orange { get; set; }
        [JsonProperty(PropertyName = "pink")]
        public string Pink { get; set; }
        [JsonProperty(PropertyName = "purple")]
        public string Purple { get; set; }
    }

    // The colours of the upper and the lower garment: the bag's and gray.
    public class GarmentColorThumbnailResponse : BagColorThumbnailResponse
    {
        /// <summary>
        /// With the bag's ten colours this makes eleven. For example, {"black":"0.1","gray":"0.7"}
        /// fills Black and Gray and leaves the other nine null.
        /// </summary>
        [JsonProperty(PropertyName = "gray")]
        public string Gray { get; set; }
    }

    public class ShoesColorThumbnailResponse : ColorThumbnailResponse { }

    public class SunglassesThumbnailResponse : YesNoneThumbnailResponse { }

    public class FaceMasksThumbnailResponse : YesNoneThumbnailResponse { }

    public class BeardThumbnailResponse : YesNoneThumbnailResponse { }
}
