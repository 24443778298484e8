/*
 * Turns thumbnail search results into typed thumbnail models, builds detection-attribute response
 * bodies from locally stored records, decides when the result count has reached the configured
 * maximum, and reloads the camera list. CreateThumbnailItem and CreateResultBodyLocalMode both
 * check the shared _CancelTokenSource first, so neither produces output once a search is cancelled
 * or before one has started. Both catch every exception, log it and return null, so callers get
 * null for cancellation, missing data, unknown types and failures alike.
 * CheckResultDataExceedMaxConfig reads and writes ResultSearch and the continue flags on the UI
 * thread and returns true only when the search should stop.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request;
using DraroDex.Plugins.OSS.Domain.Response;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class.Container;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DraroDex.Plugins.OSS.ViewModels
{
    public partial class ThumbnailSearchViewModel : AIPluginViewModel, IDisposable
    {
        #region Private method

        /// <summary>
        /// Create Thumbnail Item
        /// </summary>
        /// <param name="thumbnailItem"></param>
        /// <returns></returns>
        private BaseThumbnail CreateThumbnailItem(ThumbnailItemResult thumbnailItem, DateTime shotDate, ThumbnailResponse thumbnailInfo, string serverId)
        {
            // Every failure inside the block, including a null thumbnailItem or a display option
            // that throws, is logged by the catch below and ends in the shared null return.
            try
            {
                // A null token source counts the same as a cancelled one, so no item is built
                // before a search starts or after it is stopped.
                if (_CancelTokenSource == null || _CancelTokenSource.IsCancellationRequested)
                    return null;

                //get thumbnail value
                string thumbnail = string.Empty;
                // The image is taken only when the response, its body and a non-empty
                // ThumbnailImage are all present; in every other case it stays empty.
                if (thumbnailInfo != null && thumbnailInfo.ResultBody != null && !string.IsNullOrEmpty(thumbnailInfo.ResultBody.ThumbnailImage))
                    thumbnail = thumbnailInfo.ResultBody.ThumbnailImage;

                // Items without an image are dropped. For example, a response whose ResultBody is
                // null returns null here and no model is created.
                if (string.IsNullOrEmpty(thumbnail))
                    return null;

                // The raw SourceType string is mapped to the enum. A type with no matching case
                // below falls to the default branch and the method returns null.
                Constants.SystemType systemType = Utilities.ConvertStringToSystemTypeEnum(thumbnailItem.SourceType);
                switch (systemType)
                {
                    // The first four cases share one pattern: copy the base fields through
                    // ConvertObjectToModel, resolve the camera from the camera id and server id,
                    // then add playback data, the capture date and the raw response.
                    case Constants.SystemType.Face:
                        FaceThumbnail faceThumbnail = new FaceThumbnail();
                        faceThumbnail.ConvertObjectToModel(thumbnailItem, thumbnail);
                        faceThumbnail.CameraInfo = ConvertToCameraInfo(thumbnailItem.CameraId, serverId);
                        // A failed parse leaves the out value at 0, so a missing or non-numeric
                        // PlaybackStartFrom starts playback at 0. For example "12.5" gives 12.5
                        // and null gives 0. Parsing uses the current culture's number format.
                        double.TryParse(thumbnailItem.PlaybackStartFrom, out double startTimeFace);
                        faceThumbnail.PlaybackStartTime = startTimeFace;
                        faceThumbnail.DemoVideoFileName = thumbnailItem.DemoVideoFileName;
                        faceThumbnail.DateThumbnailItem = shotDate;
                        faceThumbnail.ThumbnailResponseData = thumbnailInfo;
                        // This is the only branch that sets IsFaceThumbnail.
                        faceThumbnail.IsFaceThumbnail = true;
                        return faceThumbnail;
                    case Constants.SystemType.People:
                        PeopleThumbnail peopleThumbnail = new PeopleThumbnail();
                        peopleThumbnail.ConvertObjectToModel(thumbnailItem, thumbnail);
                        peopleThumbnail.CameraInfo = ConvertToCameraInfo(thumbnailItem.CameraId, serverId);
                        double.TryParse(thumbnailItem.PlaybackStartFrom, out double startTimePeople);
                        peopleThumbnail.PlaybackStartTime = startTimePeople;
                        peopleThumbnail.DemoVideoFileName = thumbnailItem.DemoVideoFileName;
                        peopleThumbnail.DateThumbnailItem = shotDate;
                        peopleThumbnail.ThumbnailResponseData = thumbnailInfo;
                        // This is the only branch that sets IsPeopleThumbnail. Vehicle, plate, OCR
                        // and container models get no matching type flag.
                        peopleThumbnail.IsPeopleThumbnail = true;

                        return peopleThumbnail;
                    // Same steps as the people branch, without a type flag.
                    case Constants.SystemType.Vehicle:
                        VehicleThumbnail vehicleThumbnail = new VehicleThumbnail();
                        vehicleThumbnail.ConvertObjectToModel(thumbnailItem, thumbnail);
                        vehicleThumbnail.CameraInfo = ConvertToCameraInfo(thumbnailItem.CameraId, serverId);
                        double.TryParse(thumbnailItem.PlaybackStartFrom, out double startTimeVehicle);
                        vehicleThumbnail.PlaybackStartTime = startTimeVehicle;
                        vehicleThumbnail.DemoVideoFileName = thumbnailItem.DemoVideoFileName;
                        vehicleThumbnail.DateThumbnailItem = shotDate;
                        vehicleThumbnail.ThumbnailResponseData = thumbnailInfo;
                        return vehicleThumbnail;
                    // Plate thumbnails add the plate number and overlay flag on top of the shared
                    // fields.
                    case Constants.SystemType.LPR:
                        LPRThumbnail lprThumbnail = new LPRThumbnail();
                        lprThumbnail.ConvertObjectToModel(thumbnailItem, thumbnail);
                        lprThumbnail.CameraInfo = ConvertToCameraInfo(thumbnailItem.CameraId, serverId);
                        double.TryParse(thumbnailItem.PlaybackStartFrom, out double startTimeLpr);
                        lprThumbnail.PlaybackStartTime = startTimeLpr;
                        lprThumbnail.DemoVideoFileName = thumbnailItem.DemoVideoFileName;
                        lprThumbnail.DateThumbnailItem = shotDate;
                        lprThumbnail.ThumbnailResponseData = thumbnailInfo;
                        // Plate fields are set only when the response carries a LicensePlateNumber
                        // object. Otherwise PlateNumber and IsShowOverlapLicensePlate keep the
                        // model's defaults.
                        if (thumbnailInfo != null && thumbnailInfo.ResultBody != null && thumbnailInfo.ResultBody.LicensePlateNumber != null)
                        {
                            lprThumbnail.PlateNumber = thumbnailInfo.ResultBody.LicensePlateNumber.PlateNumber;
                            // The plate text overlay shows only when the plate-image display
                            // option is off and a plate number exists. For example, with the
                            // option false and plate "ABC123" it is true. With an empty plate it
                            // is false whatever the option is.
                            lprThumbnail.IsShowOverlapLicensePlate = !_IsThumbnailDisplayOptionPlateImage 
                                && !string.IsNullOrEmpty(thumbnailInfo.ResultBody.LicensePlateNumber.PlateNumber);
                        }
                        return lprThumbnail;
                    // Genesis sources become OCR thumbnails. Unlike the first four branches, this
                    // one sets no PlaybackStartTime or DemoVideoFileName, so those keep the
                    // model's defaults.
                    case Constants.SystemType.Genesis:
                        OCRThumbnail ocrThumbnail = new OCRThumbnail();
                        ocrThumbnail.ConvertObjectToModel(thumbnailItem, thumbnail);
                        ocrThumbnail.CameraInfo = ConvertToCameraInfo(thumbnailItem.CameraId, serverId);
                        ocrThumbnail.DateThumbnailItem = shotDate;
                        ocrThumbnail.ThumbnailResponseData = thumbnailInfo;
                        if (thumbnailInfo != null && thumbnailInfo.ResultBody != null && thumbnailInfo.ResultBody.LicensePlateNumber != null)
                        {
                            ocrThumbnail.PlateNumber = thumbnailInfo.ResultBody.LicensePlateNumber.PlateNumber;
                            // The overlay rule matches the plate branch, but it reads the
                            // OCR_ThumbnailDisplayOptions flag instead of
                            // _IsThumbnailDisplayOptionPlateImage.
                            ocrThumbnail.IsShowOverlapLicensePlate = !OCR_ThumbnailDisplayOptions
                                && !string.IsNullOrEmpty(thumbnailInfo.ResultBody.LicensePlateNumber.PlateNumber);
                        }
                        return ocrThumbnail;
                    // Container thumbnails take their overlay option from the current user's
                    // settings string, not from a view-model flag.
                    case Constants.SystemType.Container:
                        ContainerThumbnail containerThumbnail = new ContainerThumbnail();
                        containerThumbnail.ConvertObjectToModel(thumbnailItem, thumbnail);
                        containerThumbnail.CameraInfo = ConvertToCameraInfo(thumbnailItem.CameraId, serverId);
                        containerThumbnail.DateThumbnailItem = shotDate;
                        containerThumbnail.ThumbnailResponseData = thumbnailInfo;
                        if (thumbnailInfo != null && thumbnailInfo.ResultBody != null && thumbnailInfo.ResultBody.LicensePlateNumber != null)
                        {
                            // The comparison lowercases first, so "PlateImage" and "plateimage"
                            // both hide the overlay. Any other value shows it when a plate exists.
                            // A null option makes ToLower throw; the catch logs it and the whole
                            // item is dropped as null.
                            bool isNotPlateImage = DraroDexFactory.CurrentUser.Container_ThumbnailDisplayOptions.ToLower() != "plateimage";
                            containerThumbnail.PlateNumber = thumbnailInfo.ResultBody.LicensePlateNumber.PlateNumber;
                            containerThumbnail.IsShowOverlapLicensePlate = isNotPlateImage
                                && !string.IsNullOrEmpty(thumbnailInfo.ResultBody.LicensePlateNumber.PlateNumber);
                        }
                        return containerThumbnail;
                    // Unrecognized system types leave the switch and reach the final null return.
                    default: break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message and the name of the running method are logged. The
                // stack trace is not kept.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            // Reached after the default case or after a caught exception.
            return null;
        }

        /// <summary>
        /// Create Body response for Local Mode
        /// </summary>
        /// <param name="thumbnailItem"></param>
        /// <param name="isThumbKeyPlate"></param>
        /// <returns></returns>
        private DetectInfoThumbnailResponse CreateResultBodyLocalMode(ThumbnailItemResult thumbnailItem, bool isThumbKeyPlate)
        {
            // As in CreateThumbnailItem, any exception here is logged and turns into a null
            // result.
            try
            {
                // The same cancellation gate as CreateThumbnailItem. A null or cancelled token
                // source returns null before any file is read.
                if (_CancelTokenSource == null || _CancelTokenSource.IsCancellationRequested)
                    return null;

                // The response is created up front and returned even when no image file exists and
                // no stored record matches. In that case the caller gets an object that holds only
                // default values.
                var createThumbnailObj = new DetectInfoThumbnailResponse();
                //get image
                if (File.Exists(thumbnailItem.ThumbnailKey))
                {
                    // ThumbnailKey is treated as a local file path. The image is loaded only when
                    // that file exists, and it is then re-encoded as a JPEG Base64 string into
                    // ThumbnailImage.
                    var src = new System.Windows.Media.Imaging.BitmapImage();
                    src.BeginInit();
                    // BitmapImage requires its source to be set between BeginInit and EndInit. new
                    // Uri needs an absolute path, so a relative path that File.Exists accepts
                    // still throws here, and the method returns null through the catch.
                    src.UriSource = new Uri(thumbnailItem.ThumbnailKey);
                    src.EndInit();

                    //convert bitmap to base64
                    createThumbnailObj.ThumbnailImage = Utilities.ToBase64String(src, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                //Genarate data object

                switch (thumbnailItem.SourceType)
                {
                    // Source types are matched here as exact lowercase strings, unlike the enum
                    // conversion in CreateThumbnailItem, so a differently cased value such as
                    // "People" falls to the default branch.
                    case "people":
                        // A stored people record matches when its GeneralInfo thumbnail file name
                        // equals the item's DemoThumbFileName and its camera ID equals the item's
                        // CameraId. Only the first match is used.
                        var peopleInfo = DraroDexFactory.LocalThumbnail.LocalModePeople.Where(x => x.GeneralInfo != null && x.GeneralInfo.ThumbnailFileName == thumbnailItem.DemoThumbFileName && x.GeneralInfo.CameraID == thumbnailItem.CameraId).FirstOrDefault();
                        // With no match, every attribute list stays null and only the image, if
                        // any, is returned.
                        if (peopleInfo != null)
                        {
                            // Attribute itself is dereferenced without a check, so a matched
                            // record with a null Attribute throws and the method returns null.
                            // Each attribute below becomes a one-element list whose single object
                            // has one "1" flag.
                            if (peopleInfo.Attribute.Age != null)
                            {
                                //initial Age Value
                                createThumbnailObj.Ages = new List<AgeThumbnailResponse>();

                                var age = new AgeThumbnailResponse();
                                // Age text is matched in lowercase. For example "21-60" sets
                                // Age2160 to "1". An unlisted value such as "30" still adds an age
                                // object, but with no flag set.
                                switch (peopleInfo.Attribute.Age.ToLower())
                                {
                                    case "0-10":
                                        age.Age010 = "1";
                                        break;
                                    case "11-20":
                                        age.Age1120 = "1";
                                        break;
                                    case "21-60":
                                        age.Age2160 = "1";
                                        break;
                                    case "61+":
                                        age.Age61Plus = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.Ages.Add(age);
                            }
                            // Gender follows the same pattern. Only "male" and "female" set a
                            // flag, and any other value adds an empty gender object.
                            if (peopleInfo.Attribute.Gender != null)
                            {
                                //initial Gender Value
                                createThumbnailObj.Genders = new List<GenderThumbnailResponse>();

                                var gender = new GenderThumbnailResponse();
                                switch (peopleInfo.Attribute.Gender.ToLower())
                                {
                                    case "male":
                                        gender.Male = "1";
                                        break;
                                    case "female":
                                        gender.Female = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.Genders.Add(gender);
                            }
                            //For Local Mode Hat is separated 
                            if (peopleInfo.Attribute.HairStyle != null && !peopleInfo.Attribute.HairStyle.Equals("hat"))
                            {
                                //initial HairStyle Value
                                createThumbnailObj.HairStyles = new List<HairStyleThumbnailResponse>();

                                // The preceding check uses an exact, case-sensitive Equals, so
                                // "hat" leaves HairStyles null. "Hat" passes that check,
                                // lowercases to "hat", matches no case, and so adds an object with
                                // no flag set.
                                var hairStyle = new HairStyleThumbnailResponse();
                                switch (peopleInfo.Attribute.HairStyle.ToLower())
                                {
                                    case "long-hair":
                                        hairStyle.LongHair = "1";
                                        break;
                                    case "short-hair":
                                        hairStyle.ShortHair = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.HairStyles.Add(hairStyle);
                            }
                            // Hat presence comes from HatStyle. "none" and "yes" map to the None
                            // and Yes flags, and any other text adds an empty object.
                            if (peopleInfo.Attribute.HatStyle != null)
                            {
                                //initial HatType Value
                                createThumbnailObj.HatTypes = new List<HatTypeThumbnailResponse>();

                                var hatType = new HatTypeThumbnailResponse();
                                switch (peopleInfo.Attribute.HatStyle.ToLower())
                                {
                                    case "none":
                                        hatType.None = "1";
                                        break;
                                    case "yes":
                                        hatType.Yes = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.HatTypes.Add(hatType);
                            }
                            // Five hair colours are recognised. Others, for example "red", add a
                            // hair colour object with no flag.
                            if (peopleInfo.Attribute.HairColor != null)
                            {
                                //initial HairColor Value
                                createThumbnailObj.HairColors = new List<HairColorThumbnailResponse>();

                                var hairColor = new HairColorThumbnailResponse();
                                switch (peopleInfo.Attribute.HairColor.ToLower())
                                {
                                    case "black":
                                        hairColor.Black = "1";
                                        break;
                                    case "gold":
                                        hairColor.Gold = "1";
                                        break;
                                    case "brown":
                                        hairColor.Brown = "1";
                                        break;
                                    case "gray":
                                        hairColor.Gray = "1";
                                        break;
                                    case "white":
                                        hairColor.White = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.HairColors.Add(hairColor);
                            }
                            // Only "long-sleeves" and "short-sleeves" set a flag on the upper
                            // garment object.
                            if (peopleInfo.Attribute.UpperGarment != null)
                            {
                                //initial UpperGarment Value
                                createThumbnailObj.UpperGarments = new List<UpperGarmentThumbnailResponse>();

                                var upperG = new UpperGarmentThumbnailResponse();
                                switch (peopleInfo.Attribute.UpperGarment.ToLower())
                                {
                                    case "long-sleeves":
                                        upperG.LongSleeves = "1";
                                        break;
                                    case "short-sleeves":
                                        upperG.ShortSleeves = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.UpperGarments.Add(upperG);
                            }
                            // Eleven upper colours are recognised, from black through pink. Any
                            // other text adds an empty colour object.
                            if (peopleInfo.Attribute.UpperColor != null)
                            {
                                //initial UpperColor Value
                                createThumbnailObj.UpperColors = new List<UpperColorThumbnailResponse>();

                                var upperColor = new UpperColorThumbnailResponse();
                                switch (peopleInfo.Attribute.UpperColor.ToLower())
                                {
                                    case "black":
                                        upperColor.Black = "1";
                                        break;
                                    case "brown":
                                        upperColor.Brown = "1";
                                        break;
                                    case "white":
                                        upperColor.White = "1";
                                        break;
                                    case "gray":
                                        upperColor.Gray = "1";
                                        break;
                                    case "green":
                                        upperColor.Green = "1";
                                        break;
                                    case "red":
                                        upperColor.Red = "1";
                                        break;
                                    case "blue":
                                        upperColor.Blue = "1";
                                        break;
                                    case "yellow":
                                        upperColor.Yellow = "1";
                                        break;
                                    case "orange":
                                        upperColor.Orange = "1";
                                        break;
                                    case "purple":
                                        upperColor.Purple = "1";
                                        break;
                                    case "pink":
                                        upperColor.Pink = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.UpperColors.Add(upperColor);
                            }
                            // Lower garments use the shorter keys "long" and "short", not the
                            // sleeve-style keys used for upper garments.
                            if (peopleInfo.Attribute.LowerGarment != null)
                            {
                                //initial LowerGarment Value
                                createThumbnailObj.LowerGarments = new List<LowerGarmentThumbnailResponse>();

                                var lowerG = new LowerGarmentThumbnailResponse();
                                switch (peopleInfo.Attribute.LowerGarment.ToLower())
                                {
                                    case "long":
                                        lowerG.LongGarment = "1";
                                        break;
                                    case "short":
                                        lowerG.ShortGarment = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.LowerGarments.Add(lowerG);
                            }
                            // The colour set matches the upper colour mapping: the same eleven
                            // values map to the same flag names.
                            if (peopleInfo.Attribute.LowerColor != null)
                            {
                                //initial LowerColor Value
                                createThumbnailObj.LowerColors = new List<LowerColorThumbnailResponse>();

                                var lowerColor = new LowerColorThumbnailResponse();
                                switch (peopleInfo.Attribute.LowerColor.ToLower())
                                {
                                    case "black":
                                        lowerColor.Black = "1";
                                        break;
                                    case "brown":
                                        lowerColor.Brown = "1";
                                        break;
                                    case "white":
                                        lowerColor.White = "1";
                                        break;
                                    case "gray":
                                        lowerColor.Gray = "1";
                                        break;
                                    case "green":
                                        lowerColor.Green = "1";
                                        break;
                                    case "red":
                                        lowerColor.Red = "1";
                                        break;
                                    case "blue":
                                        lowerColor.Blue = "1";
                                        break;
                                    case "yellow":
                                        lowerColor.Yellow = "1";
                                        break;
                                    case "orange":
                                        lowerColor.Orange = "1";
                                        break;
                                    case "purple":
                                        lowerColor.Purple = "1";
                                        break;
                                    case "pink":
                                        lowerColor.Pink = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.LowerColors.Add(lowerColor);
                            }
                            // Sunglasses, face mask, beard and bag all use the same two-value
                            // mapping: "none" sets None and "yes" sets Yes.
                            if (peopleInfo.Attribute.Sunglasses != null)
                            {
                                //initial Sunglasses Value
                                createThumbnailObj.Sunglasses = new List<SunglassesThumbnailResponse>();

                                var sunglasses = new SunglassesThumbnailResponse();
                                switch (peopleInfo.Attribute.Sunglasses.ToLower())
                                {
                                    case "none":
                                        sunglasses.None = "1";
                                        break;
                                    case "yes":
                                        sunglasses.Yes = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.Sunglasses.Add(sunglasses);
                            }
                            // Face mask uses the same none/yes mapping as sunglasses.
                            if (peopleInfo.Attribute.FaceMask != null)
                            {
                                //initial FaceMasks Value
                                createThumbnailObj.FaceMasks = new List<FaceMasksThumbnailResponse>();

                                var faceMask = new FaceMasksThumbnailResponse();
                                switch (peopleInfo.Attribute.FaceMask.ToLower())
                                {
                                    case "none":
                                        faceMask.None = "1";
                                        break;
                                    case "yes":
                                        faceMask.Yes = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.FaceMasks.Add(faceMask);
                            }
                            // Beard uses the same none/yes mapping.
                            if (peopleInfo.Attribute.Beard != null)
                            {
                                //initial Beard Value
                                createThumbnailObj.Beards = new List<BeardThumbnailResponse>();

                                var beard = new BeardThumbnailResponse();
                                switch (peopleInfo.Attribute.Beard.ToLower())
                                {
                                    case "none":
                                        beard.None = "1";
                                        break;
                                    case "yes":
                                        beard.Yes = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.Beards.Add(beard);
                            }
                            // Bag presence uses the same none/yes mapping. Bag colour is handled
                            // separately below.
                            if (peopleInfo.Attribute.Bag != null)
                            {
                                //initial Bags Value
                                createThumbnailObj.Bags = new List<BagThumbnailResponse>();

                                var bag = new BagThumbnailResponse();
                                switch (peopleInfo.Attribute.Bag.ToLower())
                                {
                                    case "none":
                                        bag.None = "1";
                                        break;
                                    case "yes":
                                        bag.Yes = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.Bags.Add(bag);
                            }
                            // Bag colours cover ten values. "gray" is not among them, so a gray
                            // bag adds an object with no flag set.
                            if (peopleInfo.Attribute.BagColor != null)
                            {
                                //initial BagColor Value
                                createThumbnailObj.BagColors = new List<BagColorThumbnailResponse>();

                                var bagColor = new BagColorThumbnailResponse();
                                switch (peopleInfo.Attribute.BagColor.ToLower())
                                {
                                    case "black":
                                        bagColor.Black = "1";
                                        break;
                                    case "brown":
                                        bagColor.Brown = "1";
                                        break;
                                    case "white":
                                        bagColor.White = "1";
                                        break;
                                    case "green":
                                        bagColor.Green = "1";
                                        break;
                                    case "red":
                                        bagColor.Red = "1";
                                        break;
                                    case "blue":
                                        bagColor.Blue = "1";
                                        break;
                                    case "yellow":
                                        bagColor.Yellow = "1";
                                        break;
                                    case "orange":
                                        bagColor.Orange = "1";
                                        break;
                                    case "purple":
                                        bagColor.Purple = "1";
                                        break;
                                    case "pink":
                                        bagColor.Pink = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.BagColors.Add(bagColor);
                            }
                            // Shoe colours cover only seven values. For example "gray", "orange"
                            // or "pink" add a shoe colour object with no flag.
                            if (peopleInfo.Attribute.ShoesColor != null)
                            {
                                //initial ShoesColors Value
                                createThumbnailObj.ShoesColors = new List<ShoesColorThumbnailResponse>();

                                var shoesColor = new ShoesColorThumbnailResponse();
                                switch (peopleInfo.Attribute.ShoesColor.ToLower())
                                {
                                    case "black":
                                        shoesColor.Black = "1";
                                        break;
                                    case "brown":
                                        shoesColor.Brown = "1";
                                        break;
                                    case "white":
                                        shoesColor.White = "1";
                                        break;
                                    case "green":
                                        shoesColor.Green = "1";
                                        break;
                                    case "red":
                                        shoesColor.Red = "1";
                                        break;
                                    case "blue":
                                        shoesColor.Blue = "1";
                                        break;
                                    case "yellow":
                                        shoesColor.Yellow = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.ShoesColors.Add(shoesColor);
                            }

                            //Init value
                            createThumbnailObj.WholeBody = "yes";
                            // WholeBody, UpperBody and Face are set to "yes" for every matched
                            // people record, whatever its attributes say.
                            createThumbnailObj.UpperBody = "yes";
                            createThumbnailObj.Face = "yes";
                            // The lookup already requires a non-null GeneralInfo, so day/night and
                            // direction are copied for every matched record.
                            if (peopleInfo.GeneralInfo != null)
                            {
                                createThumbnailObj.Daynight =peopleInfo.GeneralInfo.DayNight;
                                createThumbnailObj.Direction = peopleInfo.GeneralInfo.Direction;
                            }

                            //Init for Data Thumb value
                            createThumbnailObj.Likelihood = (double?)1d;
                        }
                        // Likelihood is fixed at 1 for any matched local record, so local results
                        // carry full confidence.
                        break;
                    // Vehicle records are looked up the same way as people: by thumbnail file name
                    // and camera ID, taking the first match.
                    case "vehicle":
                        // Only the first record with matching file name and camera is used. Later
                        // duplicates are ignored.
                        var vehicleInfo = DraroDexFactory.LocalThumbnail.LocalModeVehicles.Where(x => x.GeneralInfo != null && x.GeneralInfo.ThumbnailFileName == thumbnailItem.DemoThumbFileName && x.GeneralInfo.CameraID == thumbnailItem.CameraId).FirstOrDefault();
                        if (vehicleInfo != null)
                        {
                            // Seven vehicle types are recognised, including "two-wheels". An
                            // unlisted type adds an object with no flag.
                            if (vehicleInfo.Attribute.VehicleType != null)
                            {
                                //initial VehicleTypes Value
                                createThumbnailObj.VehicleTypes = new List<VehicleTypeThumbnailResponse>();

                                var vehicleType = new VehicleTypeThumbnailResponse();
                                switch (vehicleInfo.Attribute.VehicleType.ToLower())
                                {
                                    case "truck":
                                        vehicleType.Truck = "1";
                                        break;
                                    case "bus":
                                        vehicleType.Bus = "1";
                                        break;
                                    case "suv":
                                        vehicleType.Suv = "1";
                                        break;
                                    case "van":
                                        vehicleType.Van = "1";
                                        break;
                                    case "sedan":
                                        vehicleType.Sedan = "1";
                                        break;
                                    case "pickup":
                                        vehicleType.Pickup = "1";
                                        break;
                                    case "two-wheels":
                                        vehicleType.TwoWheels = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.VehicleTypes.Add(vehicleType);
                            }
                            // Ten vehicle colours are recognised. "orange" is not among them, so
                            // it adds an empty colour object.
                            if (vehicleInfo.Attribute.VehicleColor != null)
                            {
                                //initial VehicleColors Value
                                createThumbnailObj.VehicleColors = new List<VehicleColorThumbnailResponse>();

                                var vehicleColor = new VehicleColorThumbnailResponse();
                                switch (vehicleInfo.Attribute.VehicleColor.ToLower())
                                {
                                    case "black":
                                        vehicleColor.Black = "1";
                                        break;
                                    case "brown":
                                        vehicleColor.Brown = "1";
                                        break;
                                    case "white":
                                        vehicleColor.White = "1";
                                        break;
                                    case "gray":
                                        vehicleColor.Gray = "1";
                                        break;
                                    case "green":
                                        vehicleColor.Green = "1";
                                        break;
                                    case "red":
                                        vehicleColor.Red = "1";
                                        break;
                                    case "blue":
                                        vehicleColor.Blue = "1";
                                        break;
                                    case "yellow":
                                        vehicleColor.Yellow = "1";
                                        break;
                                    case "purple":
                                        vehicleColor.Purple = "1";
                                        break;
                                    case "pink":
                                        vehicleColor.Pink = "1";
                                        break;
                                    default: break;
                                }
                                createThumbnailObj.VehicleColors.Add(vehicleColor);
                            }

                            //Init value
                            if (vehicleInfo.GeneralInfo != null)
                            {
                                // As with people, the filter guarantees GeneralInfo here, so
                                // DayNight and Direction are always copied for a matched vehicle.
                                createThumbnailObj.Daynight = vehicleInfo.GeneralInfo.DayNight;
                                createThumbnailObj.Direction = vehicleInfo.GeneralInfo.Direction;
                            }

                            //Init for Data Thumb value
                            createThumbnailObj.Likelihood = (double?)1d;
                        }
                        break;
                    // Face records carry no attributes. A match only sets Likelihood to 1, and a
                    // miss leaves the response with just the image.
                    case "face":
                        var faceInfo = DraroDexFactory.LocalThumbnail.LocalModeFaces.Where(x => x.GeneralInfo != null && x.GeneralInfo.ThumbnailFileName == thumbnailItem.DemoThumbFileName && x.GeneralInfo.CameraID == thumbnailItem.CameraId).FirstOrDefault();
                        if (faceInfo != null)
                        {
                            //Init for Data Thumb value
                            createThumbnailObj.Likelihood = (double?)1d;
                        }
                        break;
                    // Any other source type gets only the image, if the file exists, with no
                    // attributes or likelihood.
                    default: break;
                }
                // Returned even when nothing matched, so callers must not read a non-null result
                // as proof that a stored record was found.
                return createThumbnailObj;
            }
            catch (Exception ex)
            {
                // The logged name is this method's own name, taken by reflection.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            // Null here means either cancellation or a caught exception.
            return null;
        }

        /// <summary>
        /// Check result data exceed max config
        /// </summary>
        private bool CheckResultDataExceedMaxConfig()
        {
            // Any exception, including a null MaxSearchResult or a dialog that returns no answer,
            // is logged and treated as "do not stop".
            try
            {
                // The limit is resolved once and cached in _NumberMaxResultConfig. A zero or
                // negative value is replaced by the current user's MaxSearchResult, and a null
                // setting throws on .Value and is caught below.
                _NumberMaxResultConfig = _NumberMaxResultConfig > 0 ? _NumberMaxResultConfig : DraroDexFactory.CurrentUser.MaxSearchResult.Value;

                // The prompt fires when an earlier limit hit is still unanswered, or when the
                // result count sits within the parallel-thread count past a multiple of the limit.
                // For example, with a limit of 500 and 4 threads, counts 500 to 503 and 1000 to
                // 1003 prompt, while 504 to 999 do not.
                if ((_ExceedSearchMaxConfig && !_IsContinueSearch) || (
                    ResultSearch.ResultCount >= _NumberMaxResultConfig
                    && ResultSearch.ResultCount % _NumberMaxResultConfig >= 0
                    && ResultSearch.ResultCount % _NumberMaxResultConfig < Utilities.GetMaxDegreeOfParallelThread()))
                {
                    // Invoke runs synchronously on the UI thread, so a worker thread that calls
                    // this method waits until the user answers. That is why _IsContinueSearch is
                    // already set when the method returns below.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // A Yes/No message box shows the maximum-result text.
                        var messageMaxSearchResult = new MessageBoxView(Resources.MaximumSearchResult, string.Empty, Constants.MessageLayoutType.YesNoLayout, null, false, null, false);
                        // The dialog answer becomes the new continue flag. Yes keeps the search
                        // going, and No stops it.
                        _IsContinueSearch = Utilities.ShowDialog(messageMaxSearchResult).Value;
                        // On Yes, the shown results are discarded so the search goes on into empty
                        // collections.
                        if (_IsContinueSearch)
                        {
                            // This marks that the timeline continues after the limit was reached.
                            _IsContinueSearchTimeline = true;
                            // New collection instances replace the old ones rather than clearing
                            // them, so the previous items are no longer referenced by
                            // ResultSearch.
                            ResultSearch.ListThumbnailResult = new ObservableCollection<ThumbnailSearchItem>(new List<ThumbnailSearchItem>());
                            ResultSearch.ListThumbnailResult = new ObservableCollection<ThumbnailSearchItem>();
                            ResultSearch.ListFinalThumbnailResult = new ObservableCollection<ThumbnailModel>(new List<ThumbnailModel>());
                            // Time headers are reset along with the thumbnails so the grouped view
                            // starts empty.
                            ResultSearch.ListTimeHeader = new ObservableCollection<TimeHeader>();
                            // ScrollToTop stays true only on this path. The non-prompt path resets
                            // it to false.
                            ScrollToTop = true;

                            // A forced collection runs after the old result collections are
                            // dropped, then the process working set is adjusted through the
                            // utility call.
                            GC.Collect();
                            GC.SuppressFinalize(this);
                            Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
                            // The view callback scrolls the thumbnail list back to the top to
                            // match the emptied results.
                            CallBack.ScrollThumbnailResultToTop();
                        }
                        // The loading indicator is cleared on both Yes and No.
                        ResultSearch.IsLoadingSearchData = false;
                    });

                    // True tells the caller to stop. The method returns true when the user
                    // declined and false when the user chose to continue.
                    return !_IsContinueSearch;
                }
                // When no prompt is needed, the scroll request is cleared and the search goes on.
                ScrollToTop = false;
                return false;
            }
            catch (Exception ex)
            {
                // Logs the message with this method's name and falls through to the false return.
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            // A failure never stops the search, because false means "keep going".
            return false;
        }

        #region Searching camera
        /// <summary>
        /// Refreshes the camera list used by timeline search. Whatever list was there before is
        /// replaced by the supported-camera result.
        /// </summary>
        private void GetCameraSearchByTimeLine()
        {
            //Get support camera
            if (ResultSearch.ListCamera == null)
                ResultSearch.ListCamera = new ObservableCollection<AICameraInfo>();


            // The assignment replaces the collection created just above, so ListCamera ends up as
            // whatever GetSupportedCamera returns.
            ResultSearch.ListCamera = GetSupportedCamera();
        }
        #endregion
        #endregion
    }
}
