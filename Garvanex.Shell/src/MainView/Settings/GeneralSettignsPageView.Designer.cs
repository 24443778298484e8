using System.ComponentModel;
using System.Windows.Forms.Design;

using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Resources;

using DevExpress.XtraEditors.Repository;

namespace Garvanex.Shell.Views.MainView.Settings
{
    partial class GeneralSettignsPageView
    {
        #region Fields

        private LookupHelpers.RepositoryItemLookUpEditManager _languageManager;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
        
        private GarvanexViewHeaderControl _header;
        private GarvanexTableLayoutPanel _table;
        private GarvanexCheckEdit _advertizeFeatures;
        private GarvanexLabel _advertizeFeaturesLabel;
        private GarvanexScrollableControl _scrollable;
        private GarvanexCheckEdit _showIds;
        private GarvanexLabel _showIdsLabel;
        private GarvanexLookupEditBox _language;
        private GarvanexSimpleButton _resetNeverShowAgain;
        private GarvanexSimpleButton _resetMonitoringWarnigns;
        private GarvanexCheckEdit _showMonitoringWarnings;
        private GarvanexLabel _showMonitoringWarningsLabel;

        #endregion Properties

        #region EventHandlers

        private void _languageManager_NotInList(object sender, LookupHelpers.RepositoryItemLookUpEditManager.NotInListEventArgs e)
        {
            e.DisplayText = System.Globalization.CultureInfo.GetCultureInfo(GeneralSettignsPageViewModel.Lcid).DisplayName;
        }

        #endregion EventHandlers

        #region Methods
        
        protected override void BindViewModel()
        {
            ControlBindings.AddBinding(
                _advertizeFeatures, x => x.EditValue, GeneralSettignsPageViewModel, x => x.ShowRestrictedFeatures);

            ControlBindings.AddBinding(
                _showIds, x => x.EditValue, GeneralSettignsPageViewModel, x => x.ShowIds);

            ControlBindings.AddBinding(
                _showMonitoringWarnings, x => x.EditValue, GeneralSettignsPageViewModel, x => x.ShowMonitoringWarnings);
            
            _languageManager.BindLookupEditSource(GeneralSettignsPageViewModel.Locales);
            _languageManager.HandleEmpty(0, string.Empty).HandleNotInList();
            _languageManager.NotInList += _languageManager_NotInList;

            ControlBindings.AddBinding(
                _language.LookUpEdit, x => x.EditValue, GeneralSettignsPageViewModel, x => x.Lcid);

            ControlBindings.AddCommandBinding(
                _resetNeverShowAgain, GeneralSettignsPageViewModel.ResetNeverShowAgainCommand, BindingOptions.UseParentVisibility);

            ControlBindings.AddCommandBinding(
                _resetMonitoringWarnigns, GeneralSettignsPageViewModel.ResetMonitoringWarningsCommand, BindingOptions.UseParentVisibility);
        }

        protected override void UnbindViewModel()
        {
            _languageManager.NotInList -= _languageManager_NotInList;
            _languageManager.Unsubscribe();
            _languageManager.BindLookupEditSource(null);
            ControlBindings.Clear();
        }        

        private void InitializeComponent()
        {            
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettignsPageView));
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._showMonitoringWarnings = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            this._showMonitoringWarningsLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._advertizeFeatures = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            this._advertizeFeaturesLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._showIds = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            this._showIdsLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._language = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._resetNeverShowAgain = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._resetMonitoringWarnigns = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showMonitoringWarnings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._advertizeFeatures.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._showIds.Properties)).BeginInit();
            this._scrollable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            this._header.ControlPanel.Name = "Panel";
            this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.FullHeader;
            this._header.IsFormHeader = true;
            this._header.Name = "_header";
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._resetMonitoringWarnigns, 0, 8);
            this._table.Controls.Add(this._showMonitoringWarnings, 0, 5);
            this._table.Controls.Add(this._showMonitoringWarningsLabel, 0, 6);
            this._table.Controls.Add(this._advertizeFeatures, 0, 1);
            this._table.Controls.Add(this._advertizeFeaturesLabel, 0, 2);
            this._table.Controls.Add(this._showIds, 0, 3);
            this._table.Controls.Add(this._showIdsLabel, 0, 4);
            this._table.Controls.Add(this._language, 0, 0);
            this._table.Controls.Add(this._resetNeverShowAgain, 0, 7);
            this._table.Name = "_table";
            // 
            // _showMonitoringWarnings
            // 
            this._showMonitoringWarnings.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ToggleButton;
            this._showMonitoringWarnings.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToggleButtonUserControlDefault;
            resources.ApplyResources(this._showMonitoringWarnings, "_showMonitoringWarnings");
            this._showMonitoringWarnings.Name = "_showMonitoringWarnings";
            this._showMonitoringWarnings.Properties.AutoHeight = ((bool)(resources.GetObject("_showMonitoringWarnings.Properties.AutoHeight")));
            this._showMonitoringWarnings.Properties.AutoWidth = true;
            this._showMonitoringWarnings.Properties.Caption = resources.GetString("_showMonitoringWarnings.Properties.Caption");
            // 
            // _showMonitoringWarningsLabel
            // 
            resources.ApplyResources(this._showMonitoringWarningsLabel, "_showMonitoringWarningsLabel");
            this._showMonitoringWarningsLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._showMonitoringWarningsLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelSmallGray;
            this._showMonitoringWarningsLabel.Name = "_showMonitoringWarningsLabel";
            // 
            // _advertizeFeatures
            // 
            this._advertizeFeatures.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ToggleButton;
            this._advertizeFeatures.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToggleButtonUserControlDefault;
            resources.ApplyResources(this._advertizeFeatures, "_advertizeFeatures");
            this._advertizeFeatures.Name = "_advertizeFeatures";
            this._advertizeFeatures.Properties.AutoHeight = ((bool)(resources.GetObject("_advertizeFeatures.Properties.AutoHeight")));
            this._advertizeFeatures.Properties.AutoWidth = true;
            this._advertizeFeatures.Properties.Caption = resources.GetString("_advertizeFeatures.Properties.Caption");
            // 
            // _advertizeFeaturesLabel
            // 
            resources.ApplyResources(this._advertizeFeaturesLabel, "_advertizeFeaturesLabel");
            this._advertizeFeaturesLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._advertizeFeaturesLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelSmallGray;
            this._advertizeFeaturesLabel.Name = "_advertizeFeaturesLabel";
            // 
            // _showIds
            // 
            this._showIds.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ToggleButton;
            this._showIds.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ToggleButtonUserControlDefault;
            resources.ApplyResources(this._showIds, "_showIds");
            this._showIds.Name = "_showIds";
            this._showIds.Properties.AutoHeight = ((bool)(resources.GetObject("_showIds.Properties.AutoHeight")));
            this._showIds.Properties.AutoWidth = true;
            this._showIds.Properties.Caption = resources.GetString("_showIds.Properties.Caption");
            // 
            // _showIdsLabel
            // 
            resources.ApplyResources(this._showIdsLabel, "_showIdsLabel");
            this._showIdsLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._showIdsLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelSmallGray;
            this._showIdsLabel.Name = "_showIdsLabel";
            // 
            // _language
            // 
            resources.ApplyResources(this._language, "_language");
            this._language.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._language.Name = "_language";
            // 
            // _resetNeverShowAgain
            // 
            resources.ApplyResources(this._resetNeverShowAgain, "_resetNeverShowAgain");
            this._resetNeverShowAgain.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.EditButtonSimple;
            this._resetNeverShowAgain.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.EditButtonSimpleUserControlFormDialog;
            this._resetNeverShowAgain.Name = "_resetNeverShowAgain";
            // 
            // _scrollable
            // 
            this._scrollable.Control = this._table;
            this._scrollable.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            this._scrollable.Controls.Add(this._table);
            resources.ApplyResources(this._scrollable, "_scrollable");
            this._scrollable.Name = "_scrollable";
            this._scrollable.TabStop = false;
            // 
            // _resetMonitoringWarnigns
            // 
            resources.ApplyResources(this._resetMonitoringWarnigns, "_resetMonitoringWarnigns");
            this._resetMonitoringWarnigns.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.EditButtonSimple;
            this._resetMonitoringWarnigns.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.EditButtonSimpleUserControlFormDialog;
            this._resetMonitoringWarnigns.Name = "_resetMonitoringWarnigns";
            // 
            // GeneralSettignsPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._scrollable);
            this.Controls.Add(this._header);
            this.Name = "GeneralSettignsPageView";
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showMonitoringWarnings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._advertizeFeatures.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._showIds.Properties)).EndInit();
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
                      
        #endregion
    }
}
