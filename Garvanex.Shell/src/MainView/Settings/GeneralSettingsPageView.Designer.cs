using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using static Garvanex.Controls.Helpers.LookupHelpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

using System.ComponentModel;

namespace Garvanex.Shell.Views.MainView.Settings
{
    public class GeneralSettingsPageView : GarvanexXtraView
    {
        #region Custom Variables Declaration

        private readonly RepositoryItemLookUpEditManager _languageManager;
        
        #endregion
        #region Variable Declaration

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        private GarvanexViewHeaderControl _header;
        private GarvanexTableLayoutPanel _table;
        private GarvanexCheckEdit _advertizeFeatures;
        private GarvanexLabel _advertizeFeaturesLabel;
        private GarvanexScrollableControl _scrollable;
        private GarvanexCheckEdit _showIds;
        private GarvanexLabel _showIdsLabel;
        private GarvanexLookupEditBox _language;
        private GarvanexSimpleButton _resetNeverShowAgain;
        private GarvanexCheckBox _enableFolders;
        private GarvanexCheckBox _enableServerSwitch;
        private GarvanexSimpleButton _resetNavigationTree;
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public GeneralSettingsPageView()
        {
            InitializeComponent();

            _language.LookUpEdit.Properties.FormatForLookupEntry();
            ViewModelType = typeof(GeneralSettingsPageViewModel);
            _languageManager = new RepositoryItemLookUpEditManager(_language.LookUpEdit.Properties);
        }

        #endregion


        #region Overriding methods


        protected override void BindViewModel()
        {
            var vm = (GeneralSettingsPageViewModel)ViewModel;

            ControlBindings.AddBinding<GarvanexLookupEdit, object, GeneralSettingsPageViewModel, int>(_language.LookUpEdit,
                x => x.EditValue, vm, x => x.Lcid, DataSourceUpdateMode.OnPropertyChanged);

            _languageManager.BindLookupEditSource(vm.Locales);

            _languageManager
                .HandleEmpty(0, "")
                .HandleNotInList();

            _languageManager.NotInList += _languageManager_NotInList;

            ControlBindings.AddBinding<GarvanexCheckEdit, object, GeneralSettingsPageViewModel, bool>(_advertizeFeatures,
                x => x.EditValue, vm, x => x.ShowRestrictedFeatures, DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding<GarvanexCheckEdit, object, GeneralSettingsPageViewModel, bool>(_showIds,
                x => x.EditValue, vm, x => x.ShowIds, DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddBinding<GarvanexCheckEdit, object, GeneralSettingsPageViewModel, bool>(_enableFolders.CheckEdit,
                x => x.EditValue, vm, x => x.EnableFolders, DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddOneWayBinding<GarvanexCheckBox, bool, GeneralSettingsPageViewModel, bool>(_enableFolders,
                x => x.Visible, vm, x => x.ShowEnableFolders);
            
            ControlBindings.AddBinding<GarvanexCheckEdit, object, GeneralSettingsPageViewModel, bool>(_enableServerSwitch.CheckEdit,
                x => x.EditValue, vm, x => x.EnableServerSwitch, DataSourceUpdateMode.OnPropertyChanged);

            ControlBindings.AddCommandBinding(_resetNeverShowAgain, vm.ResetNeverShowAgainCommand, Infrastructure.Bindings.Commands.BindingOptions.DisableOnCantExecute);
            ControlBindings.AddCommandBinding(_resetNavigationTree, vm.ResetNavigationTreeCommand, Infrastructure.Bindings.Commands.BindingOptions.DisableOnCantExecute);
        }

        private void _languageManager_NotInList(object sender, RepositoryItemLookUpEditManager.NotInListEventArgs e)
        {
            var vm = (GeneralSettingsPageViewModel)ViewModel;
            e.DisplayText = System.Globalization.CultureInfo.GetCultureInfo(vm.Lcid).DisplayName;
        }

        protected override void UnbindViewModel()
        {
            _languageManager.NotInList -= _languageManager_NotInList;
            _languageManager.Unsubscribe();
            _languageManager.BindLookupEditSource(null);

            ControlBindings.Clear();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }



        #region Designer generated
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsPageView));
            _header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            _table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _enableServerSwitch = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _advertizeFeatures = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            _advertizeFeaturesLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _showIds = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            _showIdsLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _language = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            _resetNeverShowAgain = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _enableFolders = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            _resetNavigationTree = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_enableServerSwitch.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_advertizeFeatures.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_showIds.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_enableFolders.CheckEditProperties)).BeginInit();
            _scrollable.Panel.SuspendLayout();
            _scrollable.SuspendLayout();
            SuspendLayout();
            // 
            // _header
            // 
            resources.ApplyResources(_header, "_header");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(_header.ControlPanel, "_header.Panel");
            _header.ControlPanel.Name = "Panel";
            _header.DrawLine = true;
            _header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.TitleDescription;
            _header.IsFormHeader = true;
            _header.Name = "_header";
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_resetNavigationTree, 0, 8);
            _table.Controls.Add(_enableServerSwitch, 0, 6);
            _table.Controls.Add(_advertizeFeatures, 0, 1);
            _table.Controls.Add(_advertizeFeaturesLabel, 0, 2);
            _table.Controls.Add(_showIds, 0, 3);
            _table.Controls.Add(_showIdsLabel, 0, 4);
            _table.Controls.Add(_language, 0, 0);
            _table.Controls.Add(_resetNeverShowAgain, 0, 7);
            _table.Controls.Add(_enableFolders, 0, 5);
            _table.LineColor = System.Drawing.Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // _enableServerSwitch
            // 
            _enableServerSwitch.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_enableServerSwitch.Appearance.BackColor")));
            _enableServerSwitch.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(_enableServerSwitch, "_enableServerSwitch");
            _enableServerSwitch.Checked = false;
            _enableServerSwitch.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_enableServerSwitch.CheckEditProperties.AutoHeight")));
            _enableServerSwitch.CheckEditProperties.AutoWidth = true;
            _enableServerSwitch.CheckEditProperties.Caption = resources.GetString("_enableServerSwitch.CheckEditProperties.Caption");
            _enableServerSwitch.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _enableServerSwitch.CheckEditProperties.FullFocusRect = true;
            _enableServerSwitch.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            _enableServerSwitch.IsDescriptionVisible = true;
            _enableServerSwitch.Name = "_enableServerSwitch";
            // 
            // _advertizeFeatures
            // 
            _advertizeFeatures.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.RegularControlBold;
            _advertizeFeatures.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Small;
            resources.ApplyResources(_advertizeFeatures, "_advertizeFeatures");
            _advertizeFeatures.Name = "_advertizeFeatures";
            _advertizeFeatures.Properties.AutoHeight = ((bool)(resources.GetObject("_advertizeFeatures.Properties.AutoHeight")));
            _advertizeFeatures.Properties.AutoWidth = true;
            _advertizeFeatures.Properties.Caption = resources.GetString("_advertizeFeatures.Properties.Caption");
            // 
            // _advertizeFeaturesLabel
            // 
            resources.ApplyResources(_advertizeFeaturesLabel, "_advertizeFeaturesLabel");
            _advertizeFeaturesLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GreySmallControl;
            _advertizeFeaturesLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Secondary;
            _advertizeFeaturesLabel.Name = "_advertizeFeaturesLabel";
            // 
            // _showIds
            // 
            _showIds.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.RegularControlBold;
            _showIds.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Small;
            resources.ApplyResources(_showIds, "_showIds");
            _showIds.Name = "_showIds";
            _showIds.Properties.AutoHeight = ((bool)(resources.GetObject("_showIds.Properties.AutoHeight")));
            _showIds.Properties.AutoWidth = true;
            _showIds.Properties.Caption = resources.GetString("_showIds.Properties.Caption");
            // 
            // _showIdsLabel
            // 
            resources.ApplyResources(_showIdsLabel, "_showIdsLabel");
            _showIdsLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GreySmallControl;
            _showIdsLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Secondary;
            _showIdsLabel.Name = "_showIdsLabel";
            // 
            // _language
            // 
            resources.ApplyResources(_language, "_language");
            _language.EditMaximumSize = new System.Drawing.Size(380, 0);
            _language.Name = "_language";
            // 
            // _resetNeverShowAgain
            // 
            resources.ApplyResources(_resetNeverShowAgain, "_resetNeverShowAgain");
            _resetNeverShowAgain.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.SmallControlLink;
            _resetNeverShowAgain.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LinkIcon;
            _resetNeverShowAgain.Name = "_resetNeverShowAgain";
            _resetNeverShowAgain.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _enableFolders
            // 
            _enableFolders.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_enableFolders.Appearance.BackColor")));
            _enableFolders.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(_enableFolders, "_enableFolders");
            _enableFolders.Checked = false;
            _enableFolders.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_enableFolders.CheckEditProperties.AutoHeight")));
            _enableFolders.CheckEditProperties.AutoWidth = true;
            _enableFolders.CheckEditProperties.Caption = resources.GetString("_enableFolders.CheckEditProperties.Caption");
            _enableFolders.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _enableFolders.CheckEditProperties.FullFocusRect = true;
            _enableFolders.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            _enableFolders.IsDescriptionVisible = true;
            _enableFolders.Name = "_enableFolders";
            // 
            // _scrollable
            // 
            _scrollable.BackColor = System.Drawing.Color.Transparent;
            _scrollable.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(_scrollable, "_scrollable");
            _scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            _scrollable.Panel.Controls.Add(_table);
            // 
            // _resetNavigationTree
            // 
            resources.ApplyResources(_resetNavigationTree, "_resetNavigationTree");
            _resetNavigationTree.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.SmallControlLink;
            _resetNavigationTree.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LinkIcon;
            _resetNavigationTree.Name = "_resetNavigationTree";
            _resetNavigationTree.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // GeneralSettingsPageView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_scrollable);
            Controls.Add(_header);
            Name = "GeneralSettingsPageView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_enableServerSwitch.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_advertizeFeatures.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_showIds.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_enableFolders.CheckEditProperties)).EndInit();
            _scrollable.Panel.ResumeLayout(false);
            _scrollable.Panel.PerformLayout();
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
    }
}
