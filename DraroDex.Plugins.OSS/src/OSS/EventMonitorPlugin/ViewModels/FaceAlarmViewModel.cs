/*
 * Builds and fills face alarm view models. CreateAlarmPastEventTab copies the thumbnail keys,
 * similarity and matching list ID from a search result. SetDetailFaceAlarmItem later takes a face
 * detail response and writes the Details text, and on the past tab also the category. It gets
 * these values from GetAlarmDetailInfo, which formats similarity, name, an optional gender,
 * category and remarks. The gender line depends on the shared AIPluginViewModel.AttributeSettings.
 * GetRegisteredImage fetches a thumbnail as base64 and turns it into an image.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.AlarmResponse;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels
{
    /// <summary>
    /// Alarm Item View Model for Face.
    /// </summary>
    public class FaceAlarmViewModel : AlarmItemViewModel
    {
        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so that only the first call changes state.
        /// </summary>
        private bool _DisposedValue = false; // To detect redundant calls

        /// <summary>
        /// Only marks the instance disposed; the `disposing` flag is not read and nothing is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Calls with `disposing` set to true.
            Dispose(true);
        }
        #endregion

        #region Constructors
        public FaceAlarmViewModel()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates the alarm event item for past event tab.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="alarmResponse">The alarm response.</param>
        /// <param name="alarmDate">The alarm date.</param>
        /// <returns></returns>
        public static object CreateAlarmPastEventTab(Constants.SystemType eventType,
            AlarmItemResult alarmResponse, DateTime alarmDate)
        {
            // Created outside the try, so the catch can return null and drop this partly filled
            // object.
            var result = new FaceAlarmViewModel();
            try
            {
                result.DateItem = alarmDate;
                // Every face alarm gets the same resource title rather than the alarm name from
                // the result.
                result.EventName = Properties.Resources.FaceEventControlTitle;
                result.EventType = eventType;
                result.DetectedThumbnailKey = alarmResponse.DetectedThumbnail;
                result.RegisteredThumbnailKey = alarmResponse.RegisteredThumbnail;
                // Similarity is kept as given; GetAlarmDetailInfo later prints it unchanged.
                result.Similarity = alarmResponse.DegreeOfSimilarity;
                result.MatchingListId = alarmResponse.MatchingListId;

                return result;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Sets the detail face alarm item.
        /// </summary>
        /// <param name="faceAlarmItem">The face alarm item.</param>
        /// <param name="detailFaceAlarmItem">The detail face alarm item.</param>
        public void SetDetailFaceAlarmItem(FaceAlarmViewModel faceAlarmItem, SectionFaceGetResponseItem detailFaceAlarmItem, bool isPastEventTab = false)
        {
            // With a null response, the item keeps its existing Details and category.
            if (detailFaceAlarmItem != null)
            {
                // The method works on the item passed in, not on `this`.
                var matchingInfo = GetAlarmDetailInfo(detailFaceAlarmItem, faceAlarmItem.Similarity);
                if (matchingInfo != null)
                {
                    // Only the past tab copies the category from the face detail onto the item.
                    if (isPastEventTab)
                    {
                        faceAlarmItem.AlarmCategory = matchingInfo.Category;
                    }
                    faceAlarmItem.Details = matchingInfo.DetailString;
                }
            }
        }

        /// <summary>
        /// Gets the alarm detail information.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="similarity">The similarity.</param>
        /// <returns></returns>
        public DetailMatching GetAlarmDetailInfo(SectionFaceGetResponseItem item, string similarity)
        {
            DetailMatching detail = null;
            try
            {
                // Set to null again in the catch, so a failure mid-way never returns a half-built
                // detail.
                detail = new DetailMatching();
                string detailString = string.Empty;
                detailString = detailString + $"{Properties.Resources.DisplayTextSimilarity}: {similarity}" + Environment.NewLine;
                // The trailing space before the newline is kept in the text, and a missing first
                // or last name leaves an empty spot.
                detailString = detailString + $"{Properties.Resources.Name}: {item.FirstName} {item.LastName} " + Environment.NewLine;

                // Gender is shown only when a Boolean-typed setting named exactly "gender" is
                // checked; a null AttributeSettings throws and ends in the catch.
                if (AIPluginViewModel.AttributeSettings.Any(x => x.Type == (int)Constants.PropertyType.Boolean && "gender".Equals(x.Name) && x.IsChecked == true))
                {
                    detailString = detailString + $"{Properties.Resources.Gender}: {Utilities.GetGenderResource(item.Gender)}" + Environment.NewLine;
                }

                detailString = detailString + $"{Properties.Resources.Category}: {item.Category}" + Environment.NewLine;
                // Remarks is the last line and ends with no newline.
                detailString += $"{Properties.Resources.DisplayTextRemarks}: {item.Remarks }";

                detail.DetailString = detailString;
                // The matching list ID is copied from the face detail, not from the alarm search
                // result.
                detail.MatchingListID = item.matchingListId;
                detail.Category = item.Category;

                return detail;
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                detail = null;
            }
            return detail;
        }

        /// <summary>
        /// Gets the registered image.
        /// </summary>
        /// <param name="thumbnailKey">The thumbnail key.</param>
        /// <param name="base64Thumbnail">The base64 thumbnail.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <returns></returns>
        private ImageSource GetRegisteredImage(string thumbnailKey, ref string base64Thumbnail, string serverName)
        {
            ImageSource image = null;
            try
            {
                // The server is chosen by serverName.
                var imageBase64 = ResponseWrapper.GetThumbnailImageToBase64(thumbnailKey, serverName);
                if (!string.IsNullOrEmpty(imageBase64))
                {
                    // The ref argument is overwritten only when data came back, so an empty reply
                    // leaves the caller's string as it was.
                    base64Thumbnail = imageBase64;
                    // If the conversion throws, base64Thumbnail already holds the new string while
                    // the returned image is null.
                    image = BaseViewModel.Base64ToImage(imageBase64);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                image = null;

            }
            return image;
        }

        #endregion
    }
}
