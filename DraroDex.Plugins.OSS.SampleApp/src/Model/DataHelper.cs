/*
 * Builds user settings from XML files in a SampleData folder under the current directory:
 * GetCurrentUser reads a single User from CurrentUser.xml, and GetListOfUserMng reads a list of
 * UserMng from UserMng.xml. Both load with external resolution turned off, find elements by XPath
 * and convert their text to typed properties, keeping defaults for absent or unparsable values. A
 * missing file returns the default result, and exceptions raised while loading or parsing are
 * logged and the partly filled result is returned. GetCurrentUser also forwards MaxSearchResult to
 * Utilities and, depending on a plugin setting, takes attribute lists from Utilities instead of
 * the file.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.SampleApp.Model;
using DraroDex.Plugins.OSS.SampleApp.ViewModels;
using DraroDex.Plugins.OSS.SampleApp.Libs;
using DraroDex.Plugins.OSS.Common.Logs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using AttributeType = DraroDex.Plugins.OSS.Common.Constants.AttributeType;

namespace DraroDex.Plugins.OSS.SampleApp.Model
{
    /// <summary>
    /// Holds only static readers and keeps no state between calls, so each call parses its file
    /// again.
    /// </summary>
    public class DataHelper
    {
        /// <summary>
        /// Returns a User filled from CurrentUser.xml, or a User with only the defaults below when
        /// the file is absent. Elements are read in a fixed order, so when a required element is
        /// missing, parsing stops there and every later property keeps its default.
        /// </summary>
        public static User GetCurrentUser()
        {
            var result = new User();
            // These defaults survive when the file, the element or a parsable number is missing:
            // playback start 0 and language 6.
            result.StartPlaybackTime = 0;
            result.Language = 6;
            try
            {
                // The path is resolved against Environment.CurrentDirectory, so which file is
                // found depends on the process's working directory.
                var path = System.IO.Path.Combine(Environment.CurrentDirectory, "SampleData", "CurrentUser.xml");
                if (!System.IO.File.Exists(path))
                {
                    // This early return skips the display-name fallbacks at the end of the method,
                    // so both OCR display names are left as User constructs them.
                    return result;
                }

                // A null XmlResolver stops Load from fetching external DTDs or entities referenced
                // by the file.
                XmlDocument doc = new XmlDocument
                {
                    XmlResolver = null
                };
                doc.Load(path);
                if (doc.DocumentElement != null)
                {
                    // The absolute path /User matches only the root element, and only when it is
                    // named User, so the loop body runs at most once; any other root name returns
                    // the defaults.
                    var nodes = doc.DocumentElement.SelectNodes("/User");
                    if (nodes != null && 0 < nodes.Count)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            // UserName, AllowFaceWatchlist and AllowPeopleWatchlist are read
                            // without a null check. If any of them is missing, InnerText throws,
                            // the catch logs the error and the remaining properties keep their
                            // defaults.
                            result.UserName = node.SelectSingleNode("UserName").InnerText;
                            var allowfacewatchlist = node.SelectSingleNode("AllowFaceWatchlist").InnerText;
                            // Only the text false, in any letter case, disables the flag. For
                            // example, "False" gives false, while "no", "0" or an empty element
                            // gives true.
                            if (allowfacewatchlist.ToLower().Equals("false"))
                            {
                                result.AllowFaceWatchlist = false;
                            }
                            else
                            {
                                result.AllowFaceWatchlist = true;
                            }

                            var allowpeoplewatchlist = node.SelectSingleNode("AllowPeopleWatchlist").InnerText;
                            if (allowpeoplewatchlist.ToLower().Equals("false"))
                            {
                                result.AllowPeopleWatchlist = false;
                            }
                            else
                            {
                                result.AllowPeopleWatchlist = true;
                            }


                            // Every element from here on is optional: an absent element leaves the
                            // property as User initializes it.
                            if (node.SelectSingleNode("AllowVehicleWatchlist") != null)
                            {
                                var allowvehiclewatchlist = node.SelectSingleNode("AllowVehicleWatchlist").InnerText;
                                if (allowvehiclewatchlist.ToLower().Equals("false"))
                                {
                                    result.AllowVehicleWatchlist = false;
                                }
                                else
                                {
                                    result.AllowVehicleWatchlist = true;
                                }
                            }

                            if (node.SelectSingleNode("AllowLPRWatchlist") != null)
                            {
                                var AllowLPRWatchlist = node.SelectSingleNode("AllowLPRWatchlist").InnerText;
                                if (AllowLPRWatchlist.ToLower().Equals("false"))
                                {
                                    result.AllowLPRWatchlist = false;
                                }
                                else
                                {
                                    result.AllowLPRWatchlist = true;
                                }
                            }
                            if (node.SelectSingleNode("AllowOCRWatchlist") != null)
                            {
                                var allowocrwatchlist = node.SelectSingleNode("AllowOCRWatchlist").InnerText;
                                if (allowocrwatchlist.ToLower().Equals("false"))
                                {
                                    result.AllowOCRWatchlist = false;
                                }
                                else
                                {
                                    result.AllowOCRWatchlist = true;
                                }
                            }
                            if (node.SelectSingleNode("AllowContainerWatchlist") != null)
                            {
                                var AllowContainerWatchlist = node.SelectSingleNode("AllowContainerWatchlist").InnerText;
                                if (AllowContainerWatchlist.ToLower().Equals("false"))
                                {
                                    result.AllowContainerWatchlist = false;
                                }
                                else
                                {
                                    result.AllowContainerWatchlist = true;
                                }
                            }
                            if (node.SelectSingleNode("StartPlaybackTime") != null)
                            {
                                var startPlaybackTime = node.SelectSingleNode("StartPlaybackTime").InnerText;

                                int tmp;
                                // Text that is not numeric or is out of range fails TryParse and
                                // keeps the default 0. For example, "12s" keeps 0, while "30" sets
                                // 30.
                                if (int.TryParse(startPlaybackTime, out tmp))
                                {
                                    result.StartPlaybackTime = tmp;
                                }
                            }
                            if (node.SelectSingleNode("MaxSearchResult") != null)
                            {
                                var MaxSearchResultStr = node.SelectSingleNode("MaxSearchResult").InnerText;
                                int tmp;
                                if(int.TryParse(MaxSearchResultStr, out tmp))
                                {
                                    result.MaxSearchResult = tmp;
                                    // Besides setting the property, the parsed value is passed to
                                    // Utilities under the name MaxSearchResult with an empty third
                                    // argument. This happens only when parsing succeeds, so an
                                    // invalid value passes nothing.
                                    Utilities.VISetRegistryValue("MaxSearchResult", tmp, "");
                                }
                            }
                            if(node.SelectSingleNode("ThumbnailDisplayOptions")!=null)
                            {
                                var thumbnailDisplayOptions = node.SelectSingleNode("ThumbnailDisplayOptions").InnerText;
                                // An empty element is ignored rather than clearing the option.
                                if (!string.IsNullOrEmpty(thumbnailDisplayOptions))
                                {
                                    result.ThumbnailDisplayOptions = thumbnailDisplayOptions;
                                }
                            }
                            if (node.SelectSingleNode("Language") != null)
                            {
                                var language = node.SelectSingleNode("Language").InnerText;

                                int tmp;
                                // Language text that cannot be parsed keeps the default 6.
                                if (int.TryParse(language, out tmp))
                                {
                                    result.Language = tmp;
                                }
                            }

                            if (node.SelectSingleNode("AllowPlugin") != null)
                            {
                                var allowPlugin = node.SelectSingleNode("AllowPlugin").InnerText;
                                // AllowPlugin and IsAdmin use the opposite rule from the watchlist
                                // flags: only the text true, in any case, enables them, so an
                                // empty or misspelled value gives false.
                                if (allowPlugin.ToLower().Equals("true"))
                                {
                                    result.AllowPlugin = true;
                                }
                                else
                                {
                                    result.AllowPlugin = false;
                                }
                            }

                            if (node.SelectSingleNode("IsAdmin") != null)
                            {
                                var isAdmin = node.SelectSingleNode("IsAdmin").InnerText;
                                if (isAdmin.ToLower().Equals("true"))
                                {
                                    result.IsAdmin = true;
                                }
                                else
                                {
                                    result.IsAdmin = false;
                                }
                            }

                            if (node.SelectSingleNode("AccessCameras") != null)
                            {
                                result.AccessCameras = new List<string>();
                                // The // prefix searches the whole document, not just this node,
                                // so string children of any AccessCameras element are collected.
                                // Empty entries are dropped; the rest are kept untrimmed, in
                                // document order, with duplicates.
                                var nodesCamera = node.SelectNodes("//AccessCameras/string");
                                foreach (XmlNode cameraNode in nodesCamera)
                                {
                                    if (!string.IsNullOrEmpty(cameraNode.InnerText))
                                    {
                                        result.AccessCameras.Add(cameraNode.InnerText);
                                    }
                                }
                            }
                            // A plugin-level setting chooses where the four attribute lists come
                            // from. When UserAttributesConfig is true, they come from
                            // Utilities.ReadAttbWithXMLFile and the matching elements in this file
                            // are ignored.
                            var attbConfig = Utilities.GetDraroDexPluginSetting();
                            if (attbConfig.UserAttributesConfig)
                            {
                                var listAtt = Utilities.ReadAttbWithXMLFile();
                                // An attribute is kept when it is hidden (IsVisible false), or
                                // when it is visible and checked, so hidden attributes are always
                                // included. Each list is filtered by one Type value, and the face
                                // list uses AttributeType.Body. Names are taken as stored, without
                                // the trimming and lowercasing of the else branch.
                                result.AvailableFaceAttributes = listAtt.Where(x => ((x.IsVisible == false || x.IsChecked == true)) && x.Type == (int)AttributeType.Body).Select(x => x.Name).ToList();
                                result.AvailablePeopleAttributes = listAtt.Where(x => ((x.IsVisible == false || x.IsChecked == true)) && x.Type == (int)AttributeType.People).Select(x => x.Name).ToList();
                                result.AvailableVehicleAttributes = listAtt.Where(x => ((x.IsVisible == false || x.IsChecked == true)) && x.Type == (int)AttributeType.Vehicle).Select(x => x.Name).ToList();
                                result.AvailableLPRAttributes = listAtt.Where(x => ((x.IsVisible == false || x.IsChecked == true)) && x.Type == (int)AttributeType.LPR).Select(x => x.Name).ToList();
                            }
                            else
                            {
                                // Each list is created only when its element exists, so an absent
                                // element leaves the property untouched, while an element with no
                                // entries gives an empty list.
                                if (node.SelectSingleNode("AvailableFaceAttributes") != null)
                                {
                                    result.AvailableFaceAttributes = new List<string>();
                                    // Like AccessCameras, this XPath searches the whole document.
                                    // Each non-empty entry is trimmed and lowercased, so " Hat "
                                    // becomes "hat". The empty check runs before trimming, so
                                    // whitespace-only text adds an empty string.
                                    var nodesAttribute = node.SelectNodes("//AvailableFaceAttributes/string");
                                    foreach (XmlNode attribute in nodesAttribute)
                                    {
                                        if (!string.IsNullOrEmpty(attribute.InnerText))
                                        {
                                            result.AvailableFaceAttributes.Add(attribute.InnerText.Trim().ToLower());
                                        }
                                    }
                                }
                                if (node.SelectSingleNode("AvailablePeopleAttributes") != null)
                                {
                                    result.AvailablePeopleAttributes = new List<string>();
                                    var nodesAttribute = node.SelectNodes("//AvailablePeopleAttributes/string");
                                    foreach (XmlNode attribute in nodesAttribute)
                                    {
                                        if (!string.IsNullOrEmpty(attribute.InnerText))
                                        {
                                            result.AvailablePeopleAttributes.Add(attribute.InnerText.Trim().ToLower());
                                        }
                                    }
                                }
                                if (node.SelectSingleNode("AvailableVehicleAttributes") != null)
                                {
                                    result.AvailableVehicleAttributes = new List<string>();
                                    var nodesAttribute = node.SelectNodes("//AvailableVehicleAttributes/string");
                                    foreach (XmlNode attribute in nodesAttribute)
                                    {
                                        if (!string.IsNullOrEmpty(attribute.InnerText))
                                        {
                                            result.AvailableVehicleAttributes.Add(attribute.InnerText.Trim().ToLower());
                                        }
                                    }
                                }
                                if (node.SelectSingleNode("AvailableLPRAttributes") != null)
                                {
                                    result.AvailableLPRAttributes = new List<string>();
                                    var nodesAttribute = node.SelectNodes("//AvailableLPRAttributes/string");
                                    foreach (XmlNode attribute in nodesAttribute)
                                    {
                                        if (!string.IsNullOrEmpty(attribute.InnerText))
                                        {
                                            result.AvailableLPRAttributes.Add(attribute.InnerText.Trim().ToLower());
                                        }
                                    }
                                }
                            }

                            if (node.SelectSingleNode("OCRCodeDisplayName") != null)
                            {
                                var ocrColumnName = node.SelectSingleNode("OCRCodeDisplayName").InnerText;
                                // An element that is present but empty falls back to "OCR code",
                                // the same text applied at the end when the element is absent.
                                if (!string.IsNullOrEmpty(ocrColumnName))
                                {
                                    result.OCRCodeDisplayName = ocrColumnName;
                                }
                                else
                                {
                                    result.OCRCodeDisplayName = "OCR code";
                                }
                            }
                            if (node.SelectSingleNode("OCRFilterDisplayName") != null)
                            {
                                var ocrFilterName = node.SelectSingleNode("OCRFilterDisplayName").InnerText;
                                // An empty value is left unset here; the fallback after the try
                                // block then supplies "OCR".
                                if (!string.IsNullOrEmpty(ocrFilterName))
                                {
                                    result.OCRFilterDisplayName = ocrFilterName;
                                }
                            }
                            if (node.SelectSingleNode("Container_ThumbnailDisplayOptions") != null)
                            {
                                var thumbnailDisplayOptions = node.SelectSingleNode("Container_ThumbnailDisplayOptions").InnerText;
                                if (!string.IsNullOrEmpty(thumbnailDisplayOptions))
                                {
                                    result.Container_ThumbnailDisplayOptions = thumbnailDisplayOptions;
                                }
                                else
                                {
                                    // The WholeImage fallback applies only to an element that is
                                    // present but empty; an absent element keeps the User default.
                                    result.Container_ThumbnailDisplayOptions = "WholeImage";
                                }
                            }

                            if (node.SelectSingleNode("OCR_ThumbnailDisplayOptions") != null)
                            {
                                var thumbnailDisplayOptions = node.SelectSingleNode("OCR_ThumbnailDisplayOptions").InnerText;
                                if (!string.IsNullOrEmpty(thumbnailDisplayOptions))
                                {
                                    result.OCR_ThumbnailDisplayOptions = thumbnailDisplayOptions;
                                }
                                else
                                {
                                    // Same rule as the container thumbnail option above.
                                    result.OCR_ThumbnailDisplayOptions = "WholeImage";
                                }
                            }

                            if (node.SelectSingleNode("HasDisplayInformation") != null)
                            {
                                var hasDisplayInformation = node.SelectSingleNode("HasDisplayInformation").InnerText;
                                // Only the text true, in any case, sets the flag; any other text,
                                // including an empty element, gives false.
                                if (hasDisplayInformation != null && hasDisplayInformation.ToLower().Equals("true"))
                                {
                                    result.HasDisplayInformation = true;
                                }
                                else
                                {
                                    result.HasDisplayInformation = false;
                                }
                            }

                            if (node.SelectSingleNode("InformationPosition") != null)
                            {
                                var informationPosition = node.SelectSingleNode("InformationPosition").InnerText;
                                if (!string.IsNullOrEmpty(informationPosition))
                                {
                                    result.InformationPosition = informationPosition;
                                }
                                else
                                {
                                    // An empty position falls back to Top; an absent element
                                    // leaves the default.
                                    result.InformationPosition = "Top";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors such as a malformed file or a missing required element are logged by
                // message only and not rethrown. The caller receives whatever was filled before
                // the failure.
                Logger.WriteInfo(e.Message);
            }
            // This runs after a normal parse or a caught exception, but not after the missing-file
            // return. A null or empty filter name becomes "OCR", and a null or empty code name
            // becomes "OCR code".
            result.OCRFilterDisplayName = (string.IsNullOrEmpty(result.OCRFilterDisplayName)) ? "OCR" : result.OCRFilterDisplayName;
            result.OCRCodeDisplayName = (string.IsNullOrEmpty(result.OCRCodeDisplayName)) ? "OCR code" : result.OCRCodeDisplayName;
            return result;
        }

        /// <summary>
        /// Returns one UserMng for each UserMng child of an ArrayOfUserMng root in UserMng.xml, in
        /// document order. The list is empty when the file is absent or the root has another name.
        /// Unlike GetCurrentUser, every element is optional here.
        /// </summary>
        public static List<UserMng> GetListOfUserMng()
        {
            var result = new List<UserMng>();
            // The variable is declared outside the loops, but a new object is assigned for each
            // entry, so the list never holds the same instance twice.
            UserMng user = null;
            try
            {
                var path = System.IO.Path.Combine(Environment.CurrentDirectory, "SampleData", "UserMng.xml");
                if (!System.IO.File.Exists(path))
                {
                    return result;
                }

                XmlDocument doc = new XmlDocument
                {
                    XmlResolver = null
                };
                doc.Load(path);
                if (doc.DocumentElement != null)
                {
                    // As in GetCurrentUser, the absolute path matches only the root element, so
                    // the outer loop runs at most once. The inner query is relative and returns
                    // only direct UserMng children.
                    var nodes = doc.DocumentElement.SelectNodes("/ArrayOfUserMng");
                    if (nodes != null && 0 < nodes.Count)
                    {
                        foreach (XmlNode users in nodes)
                        {
                            var nodeUsers = users.SelectNodes("UserMng");
                            foreach (XmlNode node in nodeUsers)
                            {
                                // Vehicle access starts as true for each entry, so a missing
                                // AllowVehicleWatchlist element grants it; the other flags start
                                // at the UserMng defaults.
                                user = new UserMng
                                {
                                    AllowVehicleWatchlist = true                                    
                                };
                                if (node.SelectSingleNode("UserName") != null)
                                {
                                    user.UserName = node.SelectSingleNode("UserName").InnerText;
                                }

                                if (node.SelectSingleNode("AllowFaceWatchlist") != null)
                                {
                                    var allowfacewatchlist = node.SelectSingleNode("AllowFaceWatchlist").InnerText;
                                    // Same rule as in GetCurrentUser: only false, in any case,
                                    // disables a flag, and any other text, including empty,
                                    // enables it.
                                    if (allowfacewatchlist.ToLower().Equals("false"))
                                    {
                                        user.AllowFaceWatchlist = false;
                                    }
                                    else
                                    {
                                        user.AllowFaceWatchlist = true;
                                    }
                                }

                                if (node.SelectSingleNode("AllowPeopleWatchlist") != null)
                                {
                                    var allowpeoplewatchlist = node.SelectSingleNode("AllowPeopleWatchlist").InnerText;
                                    if (allowpeoplewatchlist.ToLower().Equals("false"))
                                    {
                                        user.AllowPeopleWatchlist = false;
                                    }
                                    else
                                    {
                                        user.AllowPeopleWatchlist = true;
                                    }
                                }

                                if (node.SelectSingleNode("AllowVehicleWatchlist") != null)
                                {
                                    var allowvehiclewatchlist = node.SelectSingleNode("AllowVehicleWatchlist").InnerText;
                                    if (allowvehiclewatchlist.ToLower().Equals("false"))
                                    {
                                        user.AllowVehicleWatchlist = false;
                                    }
                                    else
                                    {
                                        user.AllowVehicleWatchlist = true;
                                    }
                                }

                                if (node.SelectSingleNode("AllowLPRWatchlist") != null)
                                {
                                    var AllowLPRWatchlist = node.SelectSingleNode("AllowLPRWatchlist").InnerText;
                                    if (AllowLPRWatchlist.ToLower().Equals("false"))
                                    {
                                        user.AllowLPRWatchlist = false;
                                    }
                                    else
                                    {
                                        user.AllowLPRWatchlist = true;
                                    }
                                }
                                if (node.SelectSingleNode("AllowOCRWatchlist") != null)
                                {
                                    var AllowOCRWatchlist = node.SelectSingleNode("AllowOCRWatchlist").InnerText;
                                    if (AllowOCRWatchlist.ToLower().Equals("false"))
                                    {
                                        user.AllowOCRWatchlist = false;
                                    }
                                    else
                                    {
                                        user.AllowOCRWatchlist = true;
                                    }
                                }
                                if (node.SelectSingleNode("AllowContainerWatchlist") != null)
                                {
                                    var AllowContainerWatchlist = node.SelectSingleNode("AllowContainerWatchlist").InnerText;
                                    if (AllowContainerWatchlist.ToLower().Equals("false"))
                                    {
                                        user.AllowContainerWatchlist = false;
                                    }
                                    else
                                    {
                                        user.AllowContainerWatchlist = true;
                                    }
                                }

                                // Each entry is added even when none of its elements were found,
                                // so the list length equals the number of UserMng elements read.
                                result.Add(user);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If an exception is raised while reading, it is logged and the users already
                // added are returned.
                Logger.WriteInfo(e.Message);
            }
            return result;
        }
    }
}
