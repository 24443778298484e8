/*
 * A dialog view for entering a channel count. When a view model is bound, the view casts it to
 * ChannelCountViewModel, binds the text box's edit value to ChannelCount, and binds the footer
 * buttons to the OK and Cancel commands. Through IDialogView it exposes its view model and reports
 * the footer buttons as its accept and cancel buttons.
 */
using System;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views.DetailViews.Device {
    /// <summary>
    /// Диалог ввода количества каналов устройства.
    /// </summary>
    public partial class ChannelCounView : GarvanexXtraView, IDialogView {
        private GarvanexViewHeaderControl _header;
        private GarvanexScrollableControl _scrollable;
        private GarvanexTableLayoutPanel _table;
        private GarvanexTextBox _channelCount;
        private DialogViewFooterControl _footer;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ChannelCounView"/>.
        /// </summary>
        public ChannelCounView() {
            InitializeComponent();
            // The bindings wait for ViewModelBinding because they need the assigned view model.
            this.ViewModelBinding += ChannelCounView_ViewModelBinding;
        }

        private void ChannelCounView_ViewModelBinding(object sender, EventArgs e) {
            // This is a direct cast, so a non-null view model of any other type throws
            // InvalidCastException here.
            ChannelCountViewModel viewModel = (ChannelCountViewModel)this.ViewModel;

            ControlBindings.AddBinding(_channelCount.TextEdit, x => x.EditValue, viewModel, x => x.ChannelCount);

            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);
        }

        IDialogViewModel IDialogView.DialogViewModel {
            // Uses "as", so a view model that is not an IDialogViewModel yields null instead of
            // throwing.
            get { return ViewModel as IDialogViewModel; }
        }

        /// <summary>
        /// The accept and cancel buttons are the same footer buttons bound to OkCommand and
        /// CancelCommand above.
        /// </summary>
        IButtonControl IDialogView.AcceptButton {
            get { return _footer.OkButton; }
        }

        IButtonControl IDialogView.CancelButton {
            get { return _footer.CancelButton; }
        }      
    }
}
