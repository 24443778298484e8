/*
 * Extends Slider so the tooltip shown while dragging the thumb displays formatted text instead of
 * the raw number. On each drag start and drag step, the base Slider first updates its own tooltip.
 * FormatAutoTooltipContent then rewrites that content according to FormatType, reaching the
 * tooltip through the reflection lookup in AutoTooltip.
 */
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Common.Helper
{
    public class SliderFormattedHelper : Slider
    {
        private ToolTip _AutoTooltip;
        /// <summary>
        /// When no tooltip has been assigned, the getter reads the private _autoToolTip field of
        /// Slider by reflection. The result is not stored, so each read repeats the lookup, and it
        /// returns null if the field is missing or still empty.
        /// </summary>
        public ToolTip AutoTooltip
        {
            get
            {
                if (_AutoTooltip == null)
                {
                    var tooltipField = typeof(Slider).GetField(
                       "_autoToolTip",
                       BindingFlags.NonPublic | BindingFlags.Instance);

                    if (tooltipField != null)
                        return (ToolTip)tooltipField.GetValue(this);
                }

                return _AutoTooltip;
            }
            set
            {
                _AutoTooltip = value;
            }
        }
        public string AutoTooltipFormat { set; get; }
        /// <summary>
        /// Defaults to RecordingPanel. Only a SliderTooltipFormat equal to "CameraPanel" switches
        /// it, and nothing here switches it back.
        /// </summary>
        public SliderFormatMode FormatType { set; get; } = SliderFormatMode.RecordingPanel;

        private const string CameraPanel = "CameraPanel";
        private string _SliderTooltipFormat;
        public string SliderTooltipFormat
        {
            get => _SliderTooltipFormat;
            set
            {
                _SliderTooltipFormat = value;
                if (_SliderTooltipFormat.Equals(CameraPanel))
                {
                    FormatType = SliderFormatMode.CameraPanel;
                }
            }
        }

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            // The base call runs first so the tooltip already holds the new value as text before
            // it is reformatted.
            base.OnThumbDragStarted(e);
            FormatAutoTooltipContent();
        }

        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            base.OnThumbDragDelta(e);
            FormatAutoTooltipContent();
        }

        private void FormatAutoTooltipContent()
        {
            switch (FormatType)
            {
                case SliderFormatMode.CameraPanel:
                    if (AutoTooltip != null)
                    {
                        if (AutoTooltip.Content is string stateText)
                        {
                            // Maps the three level values "0", "1" and "2" to the Small, Normal
                            // and Large resource texts. Any other content is left as it is.
                            switch (stateText)
                            {
                                case "0":
                                    AutoTooltip.Content = string.Format(AutoTooltipFormat, DraroDex.Plugins.OSS.Properties.Resources.Small);
                                    break;
                                case "1":
                                    AutoTooltip.Content = string.Format(AutoTooltipFormat, DraroDex.Plugins.OSS.Properties.Resources.Normal);
                                    break;
                                case "2":
                                    AutoTooltip.Content = string.Format(AutoTooltipFormat, DraroDex.Plugins.OSS.Properties.Resources.Large);
                                    break;
                            }
                        }
                    }
                    break;
                case SliderFormatMode.RecordingPanel:
                    if (!string.IsNullOrEmpty(AutoTooltipFormat) && AutoTooltip != null)
                    {
                        // Shifts the shown number down by two, so a slider value of 5 reads as 3
                        // and a value of 0 reads as -2.
                        string speeds = (Convert.ToInt32(AutoTooltip.Content) - 2).ToString();
                        AutoTooltip.Content = string.Format(AutoTooltipFormat, speeds);
                    }
                    break;
            }
        }
    }
}
