using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse;
using DraroDex.Plugins.OSS.Properties;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Detail panel of a thumbnail or alarm: the camera it came from and the attributes the AI
    /// server detected on it (one row per reported value; image data is left out).
    /// </summary>
    public partial class AnalysisInformationControl : UserControl
    {
        public AnalysisInformationControl()
        {
            InitializeComponent();
        }

        /// <summary>Gives the scrolling body the height the owner has left for it.</summary>
        public void SetActualHeightBody(double height)
        {
            if (height > 0)
            {
                ScrollBody.MaxHeight = height;
            }
        }

        /// <summary>Shows the camera and the detected attributes of one thumbnail.</summary>
        public void LoadAnalysisInforamation(AICameraInfo cameraInfo, ThumbnailResponse thumbnailInfo, string sourceType)
        {
            TxtCameraName.Text = cameraInfo?.CameraName ?? string.Empty;
            TxtServerName.Text = cameraInfo?.ServerName ?? string.Empty;
            TxtDetectedType.Text = sourceType ?? string.Empty;

            var rows = new List<KeyValuePair<string, string>>();
            if (thumbnailInfo?.ResultBody != null)
            {
                var body = JObject.FromObject(thumbnailInfo.ResultBody);
                foreach (var property in body.Properties())
                {
                    // Images and empty values are not shown as text.
                    if (property.Name.ToLower().Contains("image") || property.Value.Type == JTokenType.Null)
                    {
                        continue;
                    }
                    var text = ToText(property.Value);
                    if (!string.IsNullOrEmpty(text))
                    {
                        rows.Add(new KeyValuePair<string, string>(property.Name, text));
                    }
                }
            }
            ListAttributes.ItemsSource = rows;
        }

        /// <summary>
        /// Names the detail tab: the alarm monitor shows the detected information of the alarm's
        /// application, the recording search that of the thumbnail.
        /// </summary>
        public void SetDisplayDetectedInfoTab(Constants.PluginWorkspaceType workspace, Constants.EventMonitorTabSelected selectedTab, Constants.SystemType systemType)
        {
            var kind = systemType == Constants.SystemType.None ? TxtDetectedType.Text : systemType.ToString();
            TxtDetectedType.Text = workspace == Constants.PluginWorkspaceType.EventMonitor
                ? $"{Properties.Resources.DetectedType}: {kind}"
                : kind;
            PanelHeader.Visibility = selectedTab == Constants.EventMonitorTabSelected.PastEventTab || workspace != Constants.PluginWorkspaceType.EventMonitor
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        private static string ToText(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Array:
                    return string.Join(", ", token.Children().Select(ToText).Where(t => !string.IsNullOrEmpty(t)));
                case JTokenType.Object:
                    return string.Join(", ", ((JObject)token).Properties()
                        .Where(p => p.Value.Type != JTokenType.Null && !p.Name.ToLower().Contains("image"))
                        .Select(p => $"{p.Name} {ToText(p.Value)}".Trim()));
                default:
                    return token.ToString();
            }
        }
    }
}
