/*
 * Binds a parameter editor view model to the form: the id, required flag and parameter type are
 * shown read-only, the custom title is editable, and one value editor is chosen by parameter type.
 * Changing the parameter type swaps which editor is visible and bound to Value, while apply and
 * cancel run the view model's commands.
 */
using Garvanex.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Editors;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors {
    public partial class ParameterEditorView : GarvanexXtraView {
        public ParameterEditorView() {
            InitializeComponent();

            // Assigned after InitializeComponent, because only then do _type and _table exist.
            this._type.HtmlImages = UiGlobals.ImageStore16.ImageCollection;

            _table.LineWidth = .2F;
            // Draws faint grid lines in a colour derived from the disabled text colour at
            // brightness .9.
            _table.LineColor = UiGlobals.DisabledTextColor.ChangeColorBrightness(.9F);
            _table.DrawLines = true;
        }


        protected override void BindViewModel() {
            // The cast throws if ViewModel is not a ParameterEditorViewModel.
            var vm = (ParameterEditorViewModel)ViewModel;

            ControlBindings.Register(new Garvanex.Controls.Helpers.DxPropertyErrorManager(this) { DataSource = vm });
            ControlBindings.AddOneWayBinding(_id, (GarvanexTextEdit x) => x.EditValue, vm, (x) => x.Token);
            ControlBindings.AddBinding(_title, (GarvanexTextEdit x) => x.EditValue, vm, (x) => x.CustomTitle);
            ControlBindings.AddActionPropertyBinding(this._title, vm, (x) => x.CustomTitle, (te, value) => {
                // A blank or whitespace CustomTitle shows DefaultTitle as the prompt, and any
                // other title clears it; the prompt is then sent to the native mask box, with an
                // empty string in place of null.
                te.Properties.NullValuePrompt = string.IsNullOrWhiteSpace(value) ? vm.DefaultTitle : null;
                WinApi.SendMessage(te.MaskBox.Handle, 5377, 1, te.Properties.NullValuePrompt ?? string.Empty);
            });

            ControlBindings.AddOneWayBinding(_required, (GarvanexCheckEdit x) => x.EditValue, vm, (x) => x.IsRequired);
            ControlBindings.AddOneWayBinding(_parameterType, (GarvanexTextEdit x) => x.EditValue, vm, (x) => x.ParameterType, x => x.FormatWith(Garvanex.Shell.Globals.Formatters.EnumDisplayNameFormatter));

            // Captured by the closure below, so each type change can dispose the previous value
            // binding before binding the other editor to Value.
            ControlBinding valueBinding = null;
            ControlBindings.AddActionPropertyBinding(this, vm, (x) => x.ParameterType, (v, type) => {
                using (this._table.NoLayout(true)) {

                    valueBinding?.Dispose();
                    valueBinding = null;


                    // Every value control is hidden first, so only the pair chosen below stays
                    // visible.
                    _password.Visible = false;
                    _parameterValue.Visible = false;
                    _passwordTitle.Visible = false;
                    _valueTitle.Visible = false;
                    if (type == SecurityActionParameterTypes.Password) {
                        _password.Visible = true;
                        _passwordTitle.Visible = true;
                        valueBinding = this.ControlBindings.AddBinding(_password, (GarvanexIconPasswordEdit x) => x.EditValue, vm, (x) => x.Value);
                    } else {
                    _valueTitle.Visible = true;

                        _parameterValue.Visible = true;
                        valueBinding = this.ControlBindings.AddBinding(_parameterValue, (GarvanexTextEdit x) => x.EditValue, vm, (x) => x.Value);
                    }
                }
            });

            // The apply button's caption follows IsNew.
            ControlBindings.AddActionBinding(_apply, vm, (x) => x.IsNew, (c, f) => c.Text = f.IsNew ? Properties.Resources.DirectoryEditorView_AddButtonText_IsNew : Properties.Resources.DirectoryEditorView_AddButtonText_IsNotNew);


            ControlBindings.AddCommandBinding(this._apply, vm.ApplyCommand);
            ControlBindings.AddCommandBinding(this._cancel, vm.CancelCommand);

            ControlBindings.Register(new Garvanex.Controls.Helpers.DxPropertyErrorManager(this) { DataSource = ViewModel });

            // Stores the title caption's text as the display name for CustomTitle.
            vm.FieldNames[nameof(vm.CustomTitle)] = this._titleCaption.Text;



        }

        protected override void UnbindViewModel() {
            // Clear also drops the current value binding.
            ControlBindings.Clear();
        }
    }
}
