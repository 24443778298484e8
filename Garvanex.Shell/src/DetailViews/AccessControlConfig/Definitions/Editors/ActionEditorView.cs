/*
 * Edits an action definition through an ActionEditorViewModel. When a ViewModel is bound, it wires
 * the type label, read-only token, title, monitor check box, parameter list and the apply/cancel
 * buttons to that model's properties and commands. When the model is unbound, it clears all of
 * those bindings. The parameter list box refits its height whenever its data source is replaced or
 * the bound parameter list reports a change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Data;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors
{
    /// <summary>
    /// Generic editor control for any <see cref="CsObject"/> <see cref="ActionDefinition"/>.
    /// </summary>
    public partial class ActionEditorView : GarvanexXtraView
    {
        /// <summary>
        /// Readable type name of the current action set to <see cref="ViewModel"/> editor.
        /// </summary>
        private readonly string _typeDisplayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEditorView"/> class.
        /// </summary>
        public ActionEditorView()
        {
            // InitializeComponent must run first, because every following line touches controls
            // the designer creates.
            InitializeComponent();
            _type.HtmlImages = UiGlobals.ImageStore16.ImageCollection;
            _parameters.HtmlImages = UiGlobals.ImageStore16.ImageCollection;
            _table.LineWidth = 0.2f;
            _table.LineColor = UiGlobals.DisabledTextColor.ChangeColorBrightness(0.9f);
            _table.DrawLines = true;

            // The designer caption is captured before any binding rewrites _type.Text, so each
            // binding rebuilds the label from this plain name rather than from a previous HTML
            // result.
            _typeDisplayName = _type.Text;

            _parameters.DataSourceChanged += _parameters_DataSourceChanged;
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void _parameters_DataSourceChanged(object? sender, EventArgs e)
        {
            RecalcSize();
        }

        /// <summary>
        /// Covers item additions, removals and edits in the view model's list, which do not replace
        /// the data source and so do not raise DataSourceChanged.
        /// </summary>
        private void HtmlParameters_ListChanged(object sender, ListChangedEventArgs e)
        {
            RecalcSize();
        }

        /// <summary>
        /// Привязывает стили и свойства к элементам представления при привязке модели.
        /// </summary>
        /// <param name="sender"><see cref="ViewModel"/></param>
        /// <param name="e"></param>
        private void OnViewModelBinding(object? sender, EventArgs e)
        {
            // The cast throws if ViewModel is not an ActionEditorViewModel.
            var vm = (ActionEditorViewModel)ViewModel;
            ControlBindings.Register(new DxPropertyErrorManager(this) {DataSource = vm});

            // The label allows HTML, so the type name is escaped and prefixed with the image tag
            // taken from ResourceType's object info.
            ControlBindings.AddOneWayBinding(_type, x => x.Text, vm, x => x.ResourceType,
                x => Shell.Helpers.CsObjectHelpers.CombineImageTitle(
                    // картинка в типе
                    x.GetCsObjectInfo().ImageType.CreateImageTag(),

                    // название типа с экранированными html-тэгами
                    _typeDisplayName.EscapeHtmlTags()
                ));

            ControlBindings.AddOneWayBinding(_id, x => x.EditValue, vm, x => x.Token);

            ControlBindings.AddBinding(_title, x => x.EditValue, vm, x => x.CustomTitle);
            // An empty or whitespace CustomTitle shows DefaultTitle as a prompt, and a filled one
            // clears it. EM_SETCUEBANNER pushes the same text to the inner native edit box, with
            // wParam 1 keeping the cue visible while focused, and an empty string removing it.
            ControlBindings.AddActionPropertyBinding(_title, vm, x => x.CustomTitle, (te, value) =>
            {
                te.Properties.NullValuePrompt = string.IsNullOrWhiteSpace(value) ? vm.DefaultTitle : null;
                WinApi.SendMessage(te.MaskBox.Handle, WinApi.EM_SETCUEBANNER, (IntPtr)1,
                    te.Properties.NullValuePrompt ?? string.Empty);
            });

            ControlBindings.AddBinding(_showInMonitor, x => x.EditValue, vm, x => x.IsVisibleInMonitor);

            ControlBindings.AddOneWayBinding(_parameters, x => x.DataSource, vm, x => x.HtmlParameters);


            ControlBindings.AddActionBinding(_apply, vm, x => x.IsNew, (c, f) =>
                c.Text = f.IsNew
                    ? Properties.Resources.DirectoryEditorView_AddButtonText_IsNew
                    : Properties.Resources.DirectoryEditorView_AddButtonText_IsNotNew);

            ControlBindings.AddCommandBinding(_apply, vm.ApplyCommand, BindingOptions.OnEnabled);
            ControlBindings.AddCommandBinding(_cancel, vm.CancelCommand, BindingOptions.OnEnabled);

            ControlBindings.Register(new DxPropertyErrorManager(this){DataSource = ViewModel});
            // The indexer assignment overwrites an existing entry, so binding repeatedly does not
            // throw.
            vm.FieldNames[nameof(vm.CustomTitle)] = _titleCaption.Text;

            vm.HtmlParameters.ListChanged += HtmlParameters_ListChanged;
            // The handler is attached to the model directly. The matching DisposeAction is kept in
            // ControlBindings so the unsubscription is held with the other bindings that
            // OnViewModelUnbinding clears.
            ControlBindings.Register(new DisposeAction(() => vm.HtmlParameters.ListChanged -= HtmlParameters_ListChanged));
        }

        /// <summary>
        /// Очищает представление при отвязке модели.
        /// </summary>
        /// <param name="sender"><see cref="ViewModel"/></param>
        /// <param name="e"></param>
        private void OnViewModelUnbinding(object? sender, EventArgs e)
        {
            ControlBindings.Clear();
        }

        private void RecalcSize()
        {
            var viewInfo = _parameters.GetViewInfo();
            using var g = _parameters.CreateGraphics();
            // The best-fit height is capped at 80. With 30-pixel items, a fit of 60 stays 60,
            // while three items needing about 90 shrink to 80.
            _parameters.Height = Math.Min(viewInfo.CalcBestFit(g).Height, 80);
        }
    }
}
