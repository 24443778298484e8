/*
 * Builds the list of people alarm items shown in this section and keeps presets in step with it.
 * CreatePeopleAlarmEvent asks every server in RequestApi's client map for its people matching
 * lists, either through the proxy message queue or by a direct call. It turns each returned entry
 * into a PeopleAlarmEventItem, copying an appearance attribute only when that people attribute
 * setting is checked, and attaches a thumbnail and tooltip rows from GetDetailPeopleMatching. The
 * private color helpers narrow server color lists to fixed palettes for both the item fields and
 * the tooltip swatches. The preset methods read and write matching list IDs against the same
 * inherited AlarmEventList that CreatePeopleAlarmEvent clears and refills.
 */
using DraroDex.Plugins.OSS.Domain.Classes;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest;
using DraroDex.Plugins.OSS.Domain.Response.MatchingResponse;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.SectionAlarmViewModels
{
    /// <summary>
    /// AlarmEventList, SectionEventType, AddHandlerForAlarmEventItem, Base64ToImage,
    /// ClearFilterDataItem and PresetFilterItemSelectionChanged are used here without
    /// qualification, so they come from the SectionAlarmEvent chain.
    /// </summary>
    public class SectionPeopleAlarmViewModel : SectionAlarmEvent
    {
        public SectionPeopleAlarmViewModel()
        {
            // Only the section type is set at construction, so AlarmEventList can still be null
            // until CreatePeopleAlarmEvent or a caller creates it; the other methods check for
            // null before using it.
            this.SectionEventType = Constants.SystemType.People;
        }
        /// <summary>
        /// Rebuilds AlarmEventList from scratch for all servers. Any exception, such as a null
        /// ResultBody or a bad date, ends the rebuild at that point and keeps the items already
        /// added. AddHandlerForAlarmEventItem still runs after the catch, so handlers are attached
        /// to whatever items made it in.
        /// </summary>
        public void CreatePeopleAlarmEvent()
        {
            try
            {
                // The collection is created only when missing and is otherwise cleared and reused,
                // so anything bound to the existing ObservableCollection instance gets the reset
                // and add notifications instead of holding a stale list.
                if (AlarmEventList == null)
                {
                    AlarmEventList = new ObservableCollection<AlarmEventItem>();
                }
                AlarmEventList.Clear();
                // Without a client map nothing is fetched and the list stays empty after the
                // clear.
                if (RequestApi.GetInstance().ClientAPIByServer != null)
                {
                    // The people attribute settings are read once, before any server is queried.
                    // Every per-attribute gate below checks this snapshot by Name together with
                    // IsChecked.
                    var attributeSets = AIPluginViewModel.AttributeSettings.Where(x => x.Type == (int)Constants.AttributeType.People).ToList();
                    // Servers are handled one after another, and their items are appended to the
                    // same list. A matching list that two servers both report therefore shows up
                    // as two items with the same MatchingListId.
                    foreach (KeyValuePair<string, DefaultClientApi> item in RequestApi.GetInstance().ClientAPIByServer)
                    {
                        // A fresh, empty request is sent to each server. response stays null
                        // unless one of the two paths below fills it.
                        SectionPeopleGetResponse response = null;
                        GetMatchingRequests request = new GetMatchingRequests();
                        var serverName = item.Key;
                        // The new GUID is the key that GetProgressingMessage uses afterwards to
                        // find the reply to this particular message.
                        var messageId = Guid.NewGuid();
                        // In proxy mode the request goes through the DraroDexFactory queue: the
                        // message is added to DraroDexMessage, sent through the callback, waited
                        // on with a limit argument of 30, and then its reply is looked up by
                        // messageId.
                        if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                        {
                            var iAGMessage = new Common.Utitlity.iAGMessage()
                            {
                                MessageId = messageId,
                                ApiName = "GetPeopleWatchlist",
                                Request = request,
                                ServerName = serverName
                            };
                            Common.Utitlity.DraroDexFactory.DraroDexMessage.Add(iAGMessage);
                            Common.Utitlity.DraroDexFactory.SendRequestTo3rdServerCB(iAGMessage);
                            Utilities.WaitForReceiveRespone(iAGMessage, 30);
                            var messageProgressing = Utilities.GetProgressingMessage(messageId);
                            // On a timeout or an empty reply, response stays null and this server
                            // adds nothing. The queued message is removed only on success, so a
                            // message that got no reply stays in DraroDexMessage.
                            if (messageProgressing != null && messageProgressing.Response != null)
                            {
                                // The reply object is turned into text and parsed as JSON. A
                                // malformed reply throws into the outer catch, which stops the
                                // whole rebuild, not only this server.
                                response = JsonConvert.DeserializeObject<SectionPeopleGetResponse>(messageProgressing.Response.ToString());
                                Common.Utitlity.DraroDexFactory.DraroDexMessage.Remove(iAGMessage);
                            }
                        }
                        else
                        {
                            // In any other communication mode the watchlist is fetched straight
                            // from the server's client API.
                            response = RequestApi.GetInstance().GetPeopleWatchlist(request, serverName);
                        }
                        // Only a null response is skipped. A response whose ResultBody or
                        // MatchingList is null throws and ends the loop over the remaining
                        // servers.
                        if (response != null)
                        {
                            foreach (var resultbody in response.ResultBody.MatchingList)
                            {
                                // These base fields are copied for every entry whatever the
                                // settings say. The display name and MatchingListName both come
                                // from MatchingListName.
                                var peopleAlarmItem = new PeopleAlarmEventItem
                                {
                                    AlarmType = Constants.SystemType.People,
                                    IsCheckedEvent = false,
                                    EventItemName = resultbody.MatchingListName,
                                    MatchingListId = resultbody.matchingListId,
                                    Cameras = resultbody.Cameras,
                                    MatchingListName = resultbody.MatchingListName
                                };
                                // Only the first image's thumbnail key is kept. An entry with no
                                // images gets an empty key, not null.
                                if (resultbody.ImageIdList != null && resultbody.ImageIdList.Count > 0)
                                {
                                    peopleAlarmItem.Thumbnailkey = resultbody.ImageIdList.FirstOrDefault().ThumbnailKey;
                                }
                                else
                                {
                                    peopleAlarmItem.Thumbnailkey = string.Empty;
                                }
                                // Each appearance attribute is copied only when its setting is
                                // checked; an unchecked one keeps whatever value a new
                                // PeopleAlarmEventItem starts with.
                                if (attributeSets.Any(x => x.Name == "gender" && x.IsChecked))
                                {
                                    peopleAlarmItem.Gender = resultbody.Gender;
                                }
                                if (attributeSets.Any(x => x.Name == "age" && x.IsChecked))
                                {
                                    peopleAlarmItem.Age = resultbody.Age;
                                }
                                if (attributeSets.Any(x => x.Name == "hair" && x.IsChecked))
                                {
                                    peopleAlarmItem.HairStyle = resultbody.HairStyle;
                                    // Hair colors are narrowed to the hair palette. A null list
                                    // from the server stays null.
                                    peopleAlarmItem.HairColors = GetHairColors(resultbody.HairColors);
                                    peopleAlarmItem.ExcludeHairColorSelect = resultbody.ExcludeHairColorSelect;
                                }
                                if (attributeSets.Any(x => x.Name == "hat" && x.IsChecked))
                                {
                                    peopleAlarmItem.HatType = resultbody.HatType;
                                }
                                if (attributeSets.Any(x => x.Name == "top" && x.IsChecked))
                                {
                                    peopleAlarmItem.Uppergarment = resultbody.UpperGarment;
                                    // Top and bottom share one eleven-color palette through
                                    // GetUpperLowerColors.
                                    peopleAlarmItem.UpperColors = GetUpperLowerColors(resultbody.UpperColors);
                                    peopleAlarmItem.ExcludeUpperColorSelect = resultbody.ExcludeUpperColorSelect;
                                }
                                if (attributeSets.Any(x => x.Name == "bottom" && x.IsChecked))
                                {
                                    peopleAlarmItem.Lowergarment = resultbody.LowerGarment;
                                    peopleAlarmItem.LowerColors = GetUpperLowerColors(resultbody.LowerColors);
                                    peopleAlarmItem.ExcludeLowerColorSelect = resultbody.ExcludeLowerColorSelect;
                                }
                                if (attributeSets.Any(x => x.Name == "bag" && x.IsChecked))
                                {
                                    peopleAlarmItem.Bag = resultbody.Bag;
                                    // The bag color is a single string and is copied as is,
                                    // without passing through any palette filter.
                                    peopleAlarmItem.BagColor = resultbody.BagColor;
                                    peopleAlarmItem.ExcludeBagColorSelect = resultbody.ExcludeBagColorSelect;
                                }
                                if (attributeSets.Any(x => x.Name == "shoes" && x.IsChecked))
                                {
                                    // Shoes have no garment field; only the colors, narrowed to
                                    // the seven-color shoes palette, and the exclude choice are
                                    // copied.
                                    peopleAlarmItem.ShoesColors = GetShoesColors(resultbody.ShoesColors);
                                    peopleAlarmItem.ExcludeShoesColorSelect = resultbody.ExcludeShoesColorSelect;
                                }
                                if (attributeSets.Any(x => x.Name == "sunglasses" && x.IsChecked))
                                {
                                    peopleAlarmItem.Sunglasses = resultbody.Sunglasses;
                                }
                                if (attributeSets.Any(x => x.Name == "beard" && x.IsChecked))
                                {
                                    peopleAlarmItem.Beard = resultbody.Beard;
                                }
                                if (attributeSets.Any(x => x.Name == "mask" && x.IsChecked))
                                {
                                    peopleAlarmItem.Facemask = resultbody.FaceMask;
                                }
                                // Day or night, delete type, matching status, remarks and
                                // similarity are copied for every entry, with no attribute gate.
                                peopleAlarmItem.Daynight = resultbody.DayNight;
                                peopleAlarmItem.Deletetype = resultbody.DeleteType;
                                peopleAlarmItem.Matchingstatus = resultbody.MatchingStatus;
                                peopleAlarmItem.Remarks = resultbody.Remarks;
                                peopleAlarmItem.Similarity = resultbody.Similarity;
                                // Convert.ToDateTime parses with the current culture. A string it
                                // cannot read throws and ends the rebuild, while an empty or null
                                // string leaves ExpiredDate at its default.
                                if (!string.IsNullOrEmpty(resultbody.ExpireDate))
                                {
                                    peopleAlarmItem.ExpiredDate = Convert.ToDateTime(resultbody.ExpireDate);
                                }
                                if (resultbody.ImageIdList != null && resultbody.ImageIdList.Count > 0)
                                {
                                    // The image is fetched from the same server that returned the
                                    // entry, using the first thumbnail key again.
                                    var watchlistImageBase64 = ResponseWrapper.GetThumbnailImageToBase64(resultbody.ImageIdList.FirstOrDefault().ThumbnailKey, serverName);
                                    if (!string.IsNullOrEmpty(watchlistImageBase64))
                                    {
                                        peopleAlarmItem.BitmapWatchlistItem = Base64ToImage(watchlistImageBase64);
                                        // The base64 text is kept alongside the bitmap so that
                                        // InitPeopleAlarmEventPastEventTab can rebuild the bitmap
                                        // later from it.
                                        peopleAlarmItem.base64Watchlist = watchlistImageBase64;
                                    }
                                }
                                peopleAlarmItem.ItemContentTooltips = GetDetailPeopleMatching(resultbody, serverName, attributeSets);
                                // ItemContentTooltips is null when GetDetailPeopleMatching failed.
                                // Such an item then shows a tooltip only when it has an image.
                                if ((peopleAlarmItem.ItemContentTooltips != null && peopleAlarmItem.ItemContentTooltips.Any()) || peopleAlarmItem.BitmapWatchlistItem != null)
                                {
                                    // A successful GetDetailPeopleMatching always returns the
                                    // server-name row, so this is false only for an item whose
                                    // tooltip build failed and which also has no image.
                                    peopleAlarmItem.IsShowTooltip = true;
                                }
                                // Items are added in server order, and within a server in the
                                // order of its MatchingList.
                                AlarmEventList.Add(peopleAlarmItem);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message and the method name are logged, and the exception is swallowed,
                // so a caller cannot tell a partial list from a complete one.
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            // Handlers are attached after the try/catch so that they are wired even when the
            // rebuild stopped part way.
            AddHandlerForAlarmEventItem();
        }

        /// <summary>
        /// Maps the four exact range strings to display text. Any other value, such as "21-30" or
        /// null, matches no case and returns an empty string.
        /// </summary>
        public string ConvertAgeToString(string ageRange)
        {
            string ageString = string.Empty;
            switch (ageRange)
            {
                case "0-10":
                    ageString = Resources.Child;
                    break;
                case "11-20":
                    ageString = Resources.DisplayTextYoungAdultAge;
                    break;
                case "21-60":
                    ageString = Resources.Adult;
                    break;
                case "61+":
                    ageString = Resources.DisplayTextSeniorAge;
                    break;
            }
            return ageString;
        }
        public void RemoveFilterDataItem(FilterDataItem filterDataItem)
        {
            // A thin public wrapper that passes the item straight to the inherited clearing logic.
            ClearFilterDataItem(filterDataItem);
        }
        /// <summary>
        /// Adds nothing to the base reset. It is kept so that callers can use this type's override.
        /// </summary>
        public override void ResetValueToDefault()
        {
            base.ResetValueToDefault();
        }
        /// <summary>
        /// Returns tooltip rows in a fixed order: server name, then matching status, gender, age,
        /// hair, hat, top, bottom, sunglasses, beard, mask, bag and shoes. Each row carries
        /// Attributes keys that name which fields it shows. Any exception makes the method return
        /// null rather than a partial list.
        /// </summary>
        public ObservableCollection<DetailPeopleMatchingItem> GetDetailPeopleMatching(SectionPeopleGetResponseItem item, string serverName, List<AttributeSettingItem> peopleAttributeSettings)
        {
            ObservableCollection<DetailPeopleMatchingItem> itemContentTooltips = null;
            string content = string.Empty;
            try
            {
                itemContentTooltips = new ObservableCollection<DetailPeopleMatchingItem>
                {
                    new DetailPeopleMatchingItem
                    {
                        Title = Resources.ServerName + ":",
                        Content = serverName
                    }
                };
                // All attribute rows sit inside this block, so an entry with a null or empty
                // MatchingStatus gets only the server-name row.
                if (!string.IsNullOrEmpty(item.MatchingStatus))
                {
                    // Only the exact, case-sensitive "enable" shows the on text. "Enable",
                    // "disable" or any other value shows the off text.
                    itemContentTooltips.Add(new DetailPeopleMatchingItem
                    {
                        Title = $"{Resources.MatchingStatus}:",
                        Content = "enable".Equals(item.MatchingStatus) ? Resources.DisplayTextFaceOn : Resources.DisplayTextFaceOff,
                        Attributes = new List<string> { "Matching_Status" }
                    });
                    // The gender row needs both a checked setting and a non-empty value; the
                    // display text comes from Utilities.GetGenderResource.
                    if (peopleAttributeSettings.Any(x => x.Name == "gender" && x.IsChecked) && !string.IsNullOrEmpty(item.Gender))
                    {
                        itemContentTooltips.Add(new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Gender}:",
                            Content = Utilities.GetGenderResource(item.Gender),
                            Attributes = new List<string> { "gender" }
                        });
                    }
                    // Any non-empty age adds a row, but a range ConvertAgeToString does not know
                    // gives that row empty content.
                    if (peopleAttributeSettings.Any(x => x.Name == "age" && x.IsChecked) && !string.IsNullOrEmpty(item.Age))
                    {
                        itemContentTooltips.Add(new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.FeatureAgesTitlte}:",
                            Content = ConvertAgeToString(item.Age),
                            Attributes = new List<string> { "age" }
                        });
                    }
                    // A hair row appears when the style is set or the color list is non-null. An
                    // empty color list still counts, which yields a row with only the "hair_color"
                    // key.
                    if (peopleAttributeSettings.Any(x => x.Name == "hair" && x.IsChecked) &&
                        (!string.IsNullOrEmpty(item.HairStyle) || item.HairColors != null))
                    {
                        var hairContent = new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Hair}:"
                        };
                        if (!string.IsNullOrEmpty(item.HairStyle))
                        {
                            var hairStyleContent = string.Empty;
                            // An unknown style leaves the content empty but still adds the
                            // "hair_style" key.
                            switch (item.HairStyle)
                            {
                                case "long-hair":
                                    hairStyleContent = Resources.LongHair;
                                    break;
                                case "short-hair":
                                    hairStyleContent = Resources.ShortHair;
                                    break;
                            }
                            hairContent.Content = hairStyleContent;
                            hairContent.Attributes.Add("hair_style");
                        }
                        if (item.HairColors != null)
                        {
                            var hairColorColllection = new List<ColorContentItem>();
                            // Only the exact string "yes" marks the hair colors as excluded. Every
                            // swatch below shares that one flag.
                            var isExcludeColor = "yes".Equals(item.ExcludeHairColorSelect) ? true : false;
                            // The result keeps palette order, not server order, and drops unknown
                            // or differently cased names. For example, gold, pink and black from
                            // the server give black then gold.
                            var hairColors = GetHairColors(item.HairColors);
                            foreach (var hairColor in hairColors)
                            {
                                hairColorColllection.Add(new ColorContentItem
                                {
                                    ColorName = Utilities.GetColorByName(hairColor),
                                    IsExcludeColor = isExcludeColor
                                });
                            }
                            // An excluded selection marks the whole row as excluded and adds the
                            // extra "exclude_hair_color" key before the shared "hair_color" key.
                            if (isExcludeColor)
                            {
                                hairContent.IsExcludedItem = true;
                                hairContent.Attributes.Add("exclude_hair_color");
                            }
                            else
                            {
                                hairContent.IsExcludedItem = false;
                            }
                            hairContent.Attributes.Add("hair_color");
                            // ColorItems is set only when at least one color passed the palette
                            // filter; otherwise it keeps its initial value.
                            if (hairColorColllection.Any())
                            {
                                hairContent.ColorItems = new ObservableCollection<ColorContentItem>(hairColorColllection);
                            }
                        }
                        itemContentTooltips.Add(hairContent);
                    }
                    // The hat row appears only for a non-empty HatType, and its content is empty
                    // for any value other than "yes" or "none".
                    if (peopleAttributeSettings.Any(x => x.Name == "hat" && x.IsVisible) && !string.IsNullOrEmpty(item.HatType))
                    {
                        var hatContent = new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Hat}:"
                        };
                        // content is shared by several rows in this method, so it is reset before
                        // each switch that writes it.
                        content = string.Empty;
                        switch (item.HatType)
                        {
                            case "yes":
                                content = Resources.YesContent;
                                break;

                            case "none":
                                content = Resources.NoContent;
                                break;
                        }
                        hatContent.Content = content;
                        hatContent.Attributes.Add("hat");
                        itemContentTooltips.Add(hatContent);
                    }
                    // Follows the same pattern as hair. For example, long sleeves with colors red
                    // and navy and exclude "no" gives LongSleeves content, the keys
                    // "upper_garment" and "upper_color", and one red swatch that is not excluded,
                    // because navy is not in the palette.
                    if (peopleAttributeSettings.Any(x => x.Name == "top" && x.IsChecked) &&
                        (!string.IsNullOrEmpty(item.UpperGarment) || item.UpperColors != null))
                    {
                        var tops = new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Top}:"
                        };
                        if (!string.IsNullOrEmpty(item.UpperGarment))
                        {
                            var upperContent = string.Empty;
                            switch (item.UpperGarment)
                            {
                                // Only these two exact values are recognised; any other garment
                                // value leaves the content empty but keeps the key.
                                case "short-sleeves":
                                    upperContent = Resources.ShortSleeves;
                                    break;

                                case "long-sleeves":
                                    upperContent = Resources.LongSleeves;
                                    break;
                            }
                            tops.Content = upperContent;
                            tops.Attributes.Add("upper_garment");
                        }
                        if (item.UpperColors != null)
                        {
                            var topColorCollection = new List<ColorContentItem>();
                            var isExcludeColor = "yes".Equals(item.ExcludeUpperColorSelect) ? true : false;
                            var upperColors = GetUpperLowerColors(item.UpperColors);
                            foreach (var upperColor in upperColors)
                            {
                                topColorCollection.Add(new ColorContentItem
                                {
                                    ColorName = Utilities.GetColorByName(upperColor),
                                    IsExcludeColor = isExcludeColor
                                });
                            }
                            if (isExcludeColor)
                            {
                                tops.IsExcludedItem = true;
                                tops.Attributes.Add("exclude_upper_color");
                            }
                            else
                            {
                                tops.IsExcludedItem = false;
                            }
                            tops.Attributes.Add("upper_color");
                            if (topColorCollection.Count > 0)
                            {
                                tops.ColorItems = new ObservableCollection<ColorContentItem>(topColorCollection);
                            }
                        }
                        itemContentTooltips.Add(tops);
                    }
                    // The bottom row mirrors the top row, using the short and long lower-garment
                    // values and the same eleven-color palette.
                    if (peopleAttributeSettings.Any(x => x.Name == "bottom" && x.IsChecked) &&
                        (!string.IsNullOrEmpty(item.LowerGarment) || item.LowerColors != null))
                    {
                        var bottoms = new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.FeatureBottoms}:"
                        };
                        if (!string.IsNullOrEmpty(item.LowerGarment))
                        {
                            var lowerGarment = string.Empty;
                            switch (item.LowerGarment)
                            {
                                case "short":
                                    lowerGarment = Resources.ShortLower;
                                    break;
                                case "long":
                                    lowerGarment = Resources.LongLower;
                                    break;
                            }
                            bottoms.Content = lowerGarment;
                            bottoms.Attributes.Add("lower_garment");
                        }
                        if (item.LowerColors != null)
                        {
                            var bottomColorCollection = new List<ColorContentItem>();
                            var isExcludeColor = "yes".Equals(item.ExcludeLowerColorSelect) ? true : false;
                            var lowerColors = GetUpperLowerColors(item.LowerColors);
                            foreach (var lowerColor in lowerColors)
                            {
                                bottomColorCollection.Add(new ColorContentItem
                                {
                                    ColorName = Utilities.GetColorByName(lowerColor),
                                    IsExcludeColor = isExcludeColor
                                });
                            }
                            if (isExcludeColor)
                            {
                                bottoms.IsExcludedItem = true;
                                bottoms.Attributes.Add("exclude_lower_color");
                            }
                            else
                            {
                                bottoms.IsExcludedItem = false;
                            }
                            bottoms.Attributes.Add("lower_color");
                            if (bottomColorCollection.Count > 0)
                            {
                                bottoms.ColorItems = new ObservableCollection<ColorContentItem>(bottomColorCollection);
                            }
                        }
                        itemContentTooltips.Add(bottoms);
                    }
                    // content is reset before the sunglasses switch so that it does not carry over
                    // from an earlier row.
                    content = string.Empty;
                    if (peopleAttributeSettings.Any(x => x.Name == "sunglasses" && x.IsChecked) && !string.IsNullOrEmpty(item.Sunglasses))
                    {
                        switch (item.Sunglasses)
                        {
                            case "none":
                                content = Resources.NoGlasses;
                                break;
                            case "yes":
                                content = Resources.SunGlasses;
                                break;
                        }
                        // Unlike hat, age and mask, sunglasses and beard drop the row entirely
                        // when the value is not one the switch knows.
                        if (!string.IsNullOrEmpty(content))
                        {
                            itemContentTooltips.Add(new DetailPeopleMatchingItem
                            {
                                Title = $"{Resources.SunGlasses}:",
                                Content = content,
                                Attributes = new List<string> { "sunglasses" }
                            });
                        }
                    }
                    if (peopleAttributeSettings.Any(x => x.Name == "beard" && x.IsChecked) && !string.IsNullOrEmpty(item.Beard))
                    {
                        content = string.Empty;
                        switch (item.Beard)
                        {
                            case "none":
                                content = Resources.NoBeard;
                                break;
                            case "yes":
                                content = Resources.Beard;
                                break;
                        }
                        if (!string.IsNullOrEmpty(content))
                        {
                            itemContentTooltips.Add(new DetailPeopleMatchingItem
                            {
                                Title = $"{Resources.Beard}:",
                                Content = content,
                                Attributes = new List<string> { "beard" }
                            });
                        }
                    }
                    if (peopleAttributeSettings.Any(x => x.Name == "mask" && x.IsChecked) && !string.IsNullOrEmpty(item.FaceMask))
                    {
                        content = string.Empty;
                        switch (item.FaceMask)
                        {
                            // The white, black and yes values all map to the same masked text, and
                            // "none" maps to the no-mask text. Any other value still adds the row,
                            // with empty content.
                            case "white":
                            case "black":
                            case "yes":
                                content = Resources.Mask;
                                break;
                            case "none":
                                content = Resources.NoMask;
                                break;
                        }
                        itemContentTooltips.Add(new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Mask}:",
                            Content = content,
                            Attributes = new List<string> { "face_mask" }
                        });
                    }
                    // The bag row needs a bag value or a bag color. The color is a single string
                    // shown as is, not checked against a palette.
                    if (peopleAttributeSettings.Any(x => x.Name == "bag" && x.IsChecked) && (!string.IsNullOrEmpty(item.Bag) || !string.IsNullOrEmpty(item.BagColor)))
                    {
                        var bag = new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Bag}:"
                        };
                        var bagColorCollection = new List<ColorContentItem>();
                        // The exclude flag is read up front, but it only affects the row when a
                        // bag color is present.
                        var isExcludeColor = "yes".Equals(item.ExcludeBagColorSelect) ? true : false;
                        if (!string.IsNullOrEmpty(item.Bag))
                        {
                            var contentBag = string.Empty;
                            switch (item.Bag)
                            {
                                case "yes":
                                    contentBag = Resources.DisplayTextYes;
                                    break;
                                case "none":
                                    contentBag = Resources.None;
                                    break;
                            }
                            bag.Content = contentBag;
                            bag.Attributes.Add("bag");
                        }
                        if (!string.IsNullOrEmpty(item.BagColor))
                        {
                            bagColorCollection.Add(new ColorContentItem
                            {
                                ColorName = Utilities.GetColorByName(item.BagColor),
                                IsExcludeColor = isExcludeColor
                            });
                            bag.Attributes.Add("bag_color");
                            // The exclusion key and the row's excluded state are set only inside
                            // the color branch, so a bag value without a color is never shown as
                            // excluded.
                            if ("yes".Equals(item.ExcludeBagColorSelect))
                            {
                                bag.IsExcludedItem = true;
                                bag.Attributes.Add("exclude_bag_color_select");
                            }
                            else
                            {
                                bag.IsExcludedItem = false;
                            }
                            if (bagColorCollection.Count > 0)
                            {
                                bag.ColorItems = new ObservableCollection<ColorContentItem>(bagColorCollection);
                            }
                        }
                        itemContentTooltips.Add(bag);
                    }
                    // The shoes row depends only on a non-null color list. An empty list, or one
                    // with no palette colors, still adds the row with the "shoes_color" key and no
                    // swatches.
                    if (peopleAttributeSettings.Any(x => x.Name == "shoes" && x.IsChecked) && item.ShoesColors != null)
                    {
                        var shoes = new DetailPeopleMatchingItem
                        {
                            Title = $"{Resources.Shoes}:"
                        };
                        var shoesColorCollection = new List<ColorContentItem>();
                        var isExcludeColor = "yes".Equals(item.ExcludeShoesColorSelect) ? true : false;
                        var shoesColors = GetShoesColors(item.ShoesColors);
                        foreach (var shoesColor in shoesColors)
                        {
                            shoesColorCollection.Add(new ColorContentItem
                            {
                                ColorName = Utilities.GetColorByName(shoesColor),
                                IsExcludeColor = isExcludeColor
                            });
                        }
                        if (isExcludeColor)
                        {
                            shoes.IsExcludedItem = true;
                            shoes.Attributes.Add("exclude_shoes_color_select");
                        }
                        else
                        {
                            shoes.IsExcludedItem = false;
                        }
                        shoes.Attributes.Add("shoes_color");
                        if (shoesColorCollection.Count > 0)
                        {
                            shoes.ColorItems = new ObservableCollection<ColorContentItem>(shoesColorCollection);
                        }
                        itemContentTooltips.Add(shoes);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // Rows built before the failure are discarded. The caller then decides whether to
                // show a tooltip from the image alone.
                itemContentTooltips = null;
            }
            return itemContentTooltips;
        }

        /// <summary>
        /// Re-attaches item handlers and rebuilds any missing bitmaps from the stored base64 text,
        /// for a list that was filled earlier.
        /// </summary>
        public void InitPeopleAlarmEventPastEventTab()
        {
            AddHandlerForAlarmEventItem();
            if (AlarmEventList != null)
            {
                foreach (AlarmEventItem item in AlarmEventList)
                {
                    // Items that already have a bitmap are left alone, and items that never got
                    // image data keep no image.
                    if (!string.IsNullOrEmpty(item.base64Watchlist) && item.BitmapWatchlistItem == null)
                    {
                        item.BitmapWatchlistItem = Base64ToImage(item.base64Watchlist);
                    }
                }
            }
        }
        public void RestorePresetPeopleSearch(AlarmPresetData presetData)
        {
            // Passes the stored matching list IDs to the inherited selection logic; presetData and
            // its PeopleAlarmPreset must not be null.
            PresetFilterItemSelectionChanged(presetData.PeopleAlarmPreset.MatchingListID);
            
        }
        /// <summary>
        /// Replaces the preset's ID list with the IDs of the checked items. When AlarmEventList is
        /// null or empty, the preset ends up with an empty list.
        /// </summary>
        public void AddNewPresetAlarmPeopleSearch(AlarmPresetData alarmPresetData)
        {
            List<string> matchingListID = new List<string>();
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                // Clear empties the old list instance. That only matters to other holders of the
                // same instance, because the assignment below swaps in the new list in every case.
                alarmPresetData.PeopleAlarmPreset.MatchingListID.Clear();
                // IDs are collected in list order. The same matching list checked on two servers
                // contributes its ID twice.
                foreach (var item in AlarmEventList.Where(a => a.IsCheckedEvent).ToList())
                {
                    matchingListID.Add(item.MatchingListId);
                }
            }
            alarmPresetData.PeopleAlarmPreset.MatchingListID = matchingListID;
            
        }

        /// <summary>
        /// Returns the display names of the preset's matching list IDs, in preset order and joined
        /// with ", ". It sets the ref flag to true when any stored ID is no longer in the list, but
        /// never resets it, so the caller must start it at false.
        /// </summary>
        internal string SetTooltipAlarmPeoplePresetSetting(PeopleAlarmItemPreset peopleAlarmPreset, ref bool peopleAlarmConfigurationHasChanged)
        {
            List<string> listName = new List<string>();
            // With a null or empty list the method returns an empty string and leaves the flag
            // unchanged, even when the preset holds IDs.
            if (AlarmEventList != null && AlarmEventList.Count > 0)
            {
                foreach (var matchingListID in peopleAlarmPreset.MatchingListID)
                {
                    // For example, preset IDs a and b against a list that holds only a named Lobby
                    // return "Lobby" and set the flag. An ID found on two items adds its name
                    // twice.
                    if (AlarmEventList.FirstOrDefault(x => x.MatchingListId == matchingListID) == null)
                    {
                        peopleAlarmConfigurationHasChanged = true;
                    }
                    foreach (var item in AlarmEventList)
                    {
                        if (matchingListID == item.MatchingListId)
                        {
                            listName.Add(item.EventItemName);
                        }
                    }
                }

            }
            return string.Join(", ", listName);
        }

        /// <summary>
        /// The hair palette has five colors. Matching uses exact, case-sensitive Equals, the output
        /// follows palette order, and duplicates from the server collapse to one. Null input
        /// returns null.
        /// </summary>
        private List<string> GetHairColors(List<string> hairColors)
        {
            try
            {
                if (hairColors == null)
                {
                    return null;
                }
                var hairCollection = new List<string>() {
                    Constants.ColorValue.black.ToString(),
                    Constants.ColorValue.gray.ToString(),
                    Constants.ColorValue.white.ToString(),
                    Constants.ColorValue.brown.ToString(),
                    Constants.ColorValue.gold.ToString()
                };
                return hairCollection.Where(x => hairColors.Any(c => x.Equals(c))).ToList();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }
        /// <summary>
        /// The shoes palette has seven colors and leaves out gray. Filtering and ordering work as
        /// for hair.
        /// </summary>
        private List<string> GetShoesColors(List<string> shoesColors)
        {
            try
            {
                if (shoesColors == null)
                {
                    return null;
                }
                var shoesColorCollection = new List<string>() {
                    Constants.ColorValue.black.ToString(),
                    Constants.ColorValue.white.ToString(),
                    Constants.ColorValue.brown.ToString(),
                    Constants.ColorValue.yellow.ToString(),
                    Constants.ColorValue.green.ToString(),
                    Constants.ColorValue.blue.ToString(),
                    Constants.ColorValue.red.ToString()
                };
                return shoesColorCollection.Where(x => shoesColors.Any(c => x.Equals(c))).ToList();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }
        /// <summary>
        /// Both the top and bottom colors use this eleven-color palette, despite the parameter
        /// name. Filtering and ordering work as for hair.
        /// </summary>
        private List<string> GetUpperLowerColors(List<string> upperColors)
        {
            try
            {
                if (upperColors == null)
                {
                    return null;
                }
                var upperCollection = new List<string>() {
                    Constants.ColorValue.black.ToString(),
                    Constants.ColorValue.gray.ToString(),
                    Constants.ColorValue.white.ToString(),
                    Constants.ColorValue.brown.ToString(),
                    Constants.ColorValue.orange.ToString(),
                    Constants.ColorValue.yellow.ToString(),
                    Constants.ColorValue.green.ToString(),
                    Constants.ColorValue.blue.ToString(),
                    Constants.ColorValue.purple.ToString(),
                    Constants.ColorValue.pink.ToString(),
                    Constants.ColorValue.red.ToString()
                };
                return upperCollection.Where(x => upperColors.Any(c => x.Equals(c))).ToList();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }
    }
}
