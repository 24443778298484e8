// Keys of Resources.resx that the initial-setup wizard, its dialogs and the server auto-discovery read.
namespace Garvanex.Shell.Properties
{
    public partial class Resources
    {
        /// <summary>
        /// Each getter does a fresh lookup by its literal key in the current Culture, so a caption
        /// read once and stored elsewhere does not follow a later change of culture.
        /// </summary>
        public static string EventsActionsWizardViewModel_Caption => ResourceManager.GetString("EventsActionsWizardViewModel_Caption", Culture);
        public static string EventsActionsWizardView_AddRule_Text => ResourceManager.GetString("EventsActionsWizardView_AddRule_Text", Culture);
        public static string EventsActionsWizardView_IsOpenConfigurator_Caption => ResourceManager.GetString("EventsActionsWizardView_IsOpenConfigurator_Caption", Culture);
        public static string EventsActionsWizardView_RemoveRule_Text => ResourceManager.GetString("EventsActionsWizardView_RemoveRule_Text", Culture);
        /// <summary>
        /// The duplicated-title error and the plain title error are independent entries. If one is
        /// absent, reading it returns null and never falls back to the other.
        /// </summary>
        public static string FoundServerGridItem_TitleField_Duplicated_Error => ResourceManager.GetString("FoundServerGridItem_TitleField_Duplicated_Error", Culture);
        public static string FoundServerGridItem_TitleField_Error => ResourceManager.GetString("FoundServerGridItem_TitleField_Error", Culture);
        public static string FoundServerParametersView_IsSelected_Caption => ResourceManager.GetString("FoundServerParametersView_IsSelected_Caption", Culture);
        public static string FoundServerParametersView_Port_Caption => ResourceManager.GetString("FoundServerParametersView_Port_Caption", Culture);
        public static string FoundServerParametersView_Title_Caption => ResourceManager.GetString("FoundServerParametersView_Title_Caption", Culture);
        public static string FoundServersGridView_HostColumn => ResourceManager.GetString("FoundServersGridView_HostColumn", Culture);
        public static string FoundServersGridView_PortColumn => ResourceManager.GetString("FoundServersGridView_PortColumn", Culture);
        public static string FoundServersGridView_SelectedColumn => ResourceManager.GetString("FoundServersGridView_SelectedColumn", Culture);
        public static string FoundServersGridView_TitleColumn => ResourceManager.GetString("FoundServersGridView_TitleColumn", Culture);
        public static string FoundServersGridView_VersionColumn => ResourceManager.GetString("FoundServersGridView_VersionColumn", Culture);
        public static string ServerAutoDiscoveryViewModel_Cancelled => ResourceManager.GetString("ServerAutoDiscoveryViewModel_Cancelled", Culture);
        public static string ServerAutoDiscoveryViewModel_Caption => ResourceManager.GetString("ServerAutoDiscoveryViewModel_Caption", Culture);
        /// <summary>
        /// A key ending in Format comes back exactly as stored, because this property inserts no
        /// values into the text.
        /// </summary>
        public static string ServerAutoDiscoveryViewModel_Found_Format => ResourceManager.GetString("ServerAutoDiscoveryViewModel_Found_Format", Culture);
        public static string ServerAutoDiscoveryViewModel_Searching => ResourceManager.GetString("ServerAutoDiscoveryViewModel_Searching", Culture);
        public static string UserDetailPageViewModel_LoginName_Error => ResourceManager.GetString("UserDetailPageViewModel_LoginName_Error", Culture);
        /// <summary>
        /// Error keys are plain text lookups as well; nothing here checks a login name or password.
        /// </summary>
        public static string UserDetailPageViewModel_Password_Error => ResourceManager.GetString("UserDetailPageViewModel_Password_Error", Culture);
        public static string UserDetailPageViewModel_Text => ResourceManager.GetString("UserDetailPageViewModel_Text", Culture);
        public static string UserDetailPageView_FullNameColumn => ResourceManager.GetString("UserDetailPageView_FullNameColumn", Culture);
        public static string UserDetailPageView_GroupColumn => ResourceManager.GetString("UserDetailPageView_GroupColumn", Culture);
        public static string UserDetailPageView_LoginNameColumn => ResourceManager.GetString("UserDetailPageView_LoginNameColumn", Culture);
        public static string UserDetailPageView_PasswordColumn => ResourceManager.GetString("UserDetailPageView_PasswordColumn", Culture);
        public static string UserGroupDetailPageViewModel_Title_Error => ResourceManager.GetString("UserGroupDetailPageViewModel_Title_Error", Culture);
        public static string UserGroupDetailPageView_TitleColumn => ResourceManager.GetString("UserGroupDetailPageView_TitleColumn", Culture);
        /// <summary>
        /// If this key is missing, the property returns null, and passing that null as the format
        /// string to string.Format throws ArgumentNullException.
        /// </summary>
        public static string UserGroupResourcesPageViewModel_Entry_Format => ResourceManager.GetString("UserGroupResourcesPageViewModel_Entry_Format", Culture);
        public static string UserWizardViewModel_Caption => ResourceManager.GetString("UserWizardViewModel_Caption", Culture);
        /// <summary>
        /// These column keys are separate from the detail page columns above, so the same word on
        /// two grids is still two entries to translate.
        /// </summary>
        public static string WizardCheckListPageView_CheckedColumn => ResourceManager.GetString("WizardCheckListPageView_CheckedColumn", Culture);
        public static string WizardCheckListPageView_TitleColumn => ResourceManager.GetString("WizardCheckListPageView_TitleColumn", Culture);
        public static string WizardRowsPageView_Create_Text => ResourceManager.GetString("WizardRowsPageView_Create_Text", Culture);
        public static string WizardRowsPageView_Delete_Text => ResourceManager.GetString("WizardRowsPageView_Delete_Text", Culture);
    }
}
