/*
 * Exposes captions as static properties that XAML can read through x:Static, and each read fetches
 * the string from the plug-in's resource table under Resources.Culture. Every property passes
 * nameof of itself as the resource key, so a property and its resource entry must share one name.
 */
using DraroDex.Plugins.OSS.Properties;

namespace DraroDex.Plugins.OSS.Common.Helper
{
    /// <summary>
    /// Captions the XAML reads with x:Static, looked up in the plug-in's resources in the
    /// current plug-in language (Resources.Culture).
    /// </summary>
    public static class MultiLangHelper
    {
        /// <summary>
        /// ResourceManager.GetString returns null when no culture has the key, so renaming a
        /// property without renaming its resource entry yields an empty caption rather than an
        /// error. When Resources.Culture is null, the lookup uses the current UI culture, and a key
        /// missing from that culture falls back to the neutral resources.
        /// </summary>
        public static string CommonLablePreset => Resources.ResourceManager.GetString(nameof(CommonLablePreset), Resources.Culture);

        public static string LabelAdvanceVMSLogShowAllName => Resources.ResourceManager.GetString(nameof(LabelAdvanceVMSLogShowAllName), Resources.Culture);

        public static string LabelAlarmEventSearchHintText => Resources.ResourceManager.GetString(nameof(LabelAlarmEventSearchHintText), Resources.Culture);

        public static string PopupAddBtnToolTipText => Resources.ResourceManager.GetString(nameof(PopupAddBtnToolTipText), Resources.Culture);

        public static string PopupDeleteBtnToolTipText => Resources.ResourceManager.GetString(nameof(PopupDeleteBtnToolTipText), Resources.Culture);

        public static string PopupGroupFilterConditionText => Resources.ResourceManager.GetString(nameof(PopupGroupFilterConditionText), Resources.Culture);

        public static string PopupResetBtnToolTipText => Resources.ResourceManager.GetString(nameof(PopupResetBtnToolTipText), Resources.Culture);

        public static string PopupSaveAsBtnToolTipText => Resources.ResourceManager.GetString(nameof(PopupSaveAsBtnToolTipText), Resources.Culture);

        public static string PopupSaveBtnToolTipText => Resources.ResourceManager.GetString(nameof(PopupSaveBtnToolTipText), Resources.Culture);

        public static string PopupUpdateBtnToolTipText => Resources.ResourceManager.GetString(nameof(PopupUpdateBtnToolTipText), Resources.Culture);

        public static string SearchPeopleOption1Message => Resources.ResourceManager.GetString(nameof(SearchPeopleOption1Message), Resources.Culture);

        public static string SearchPeopleOption2Message => Resources.ResourceManager.GetString(nameof(SearchPeopleOption2Message), Resources.Culture);

        public static string TitleAdvancedModeText => Resources.ResourceManager.GetString(nameof(TitleAdvancedModeText), Resources.Culture);

        public static string TitleCancelAlarmEvent => Resources.ResourceManager.GetString(nameof(TitleCancelAlarmEvent), Resources.Culture);

        public static string TitleRegisterButton => Resources.ResourceManager.GetString(nameof(TitleRegisterButton), Resources.Culture);

        /// <summary>
        /// Each read repeats the lookup, but x:Static evaluates once when the XAML loads, so a view
        /// built before Resources.Culture changes keeps its old text until it is rebuilt.
        /// </summary>
        public static string TitleSearchButton => Resources.ResourceManager.GetString(nameof(TitleSearchButton), Resources.Culture);
    }
}
