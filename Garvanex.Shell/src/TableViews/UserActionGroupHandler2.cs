/*
 * Drives a drop-down button with a hidden arrow. Its popup menu lists every visible user action,
 * and no action acts as the button's face. The button's Enabled state is bound to whether any
 * action can execute with its own Parameter, and its text is bound to this handler's Text. Changes
 * on any action mark the menu dirty and call UpdateState; the menu itself is rebuilt only when the
 * drop-down is next requested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.TableViews
{
    public class UserActionGroupHandler2 : CommandViewModel, IDisposable
    {
        private readonly List<BindingBase> _bindings = new List<BindingBase>();

        private readonly ControlBindings _controlBindings;
        private readonly GarvanexDropDownButton _dropDownButton;
        private readonly List<UserAction> _userActions;

        private DXPopupMenu _dxCreatePopupMenu;
        private bool _isMenuDirty = true;
        private string _text;

        public UserActionGroupHandler2(ControlBindings controlBindings, GarvanexDropDownButton dropDownButton,
            IEnumerable<UserAction> actions)
        {
            _controlBindings = controlBindings;
            _dropDownButton = dropDownButton;

            _userActions = new List<UserAction>();

            Subscribe(actions);
        }

        /// <summary>
        /// Computed on each read: one action that can execute is enough.
        /// </summary>
        [NotifyPropertyChanged(false)] public bool Enabled => _userActions.Any(x => x.CanExecute(x.Parameter));

        public bool IsDisposed { get; private set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public void Dispose()
        {
            // A second call returns here, so the unhooking below runs once.
            if (IsDisposed) return;
            IsDisposed = true;

            _dropDownButton.ShowDropDownControl -= createDropDownButton_ShowDropDownControl;

            foreach (var userAction in _userActions)
            {
                if (userAction is IRaiseCanExecuteChanged raiseSelf)
                {
                    CommandManager.Instance.Unregister(raiseSelf, _controlBindings.Owner);

                    userAction.CanExecuteChanged -= userAction_CanExecuteChanged;
                }

                userAction.PropertyChanged -= userAction_PropertyChanged;
            }

            DeleteMenu();
        }

        private void createDropDownButton_ShowDropDownControl(object sender, ShowDropDownControlEventArgs e)
        {
            PreparePopupMenu();
            if (_dxCreatePopupMenu != null)
            {
                var butt = (GarvanexDropDownButton)sender;
                // Places the menu one pixel below the button's bottom edge.
                var pt = new System.Drawing.Point(0, butt.Height + 1);
                DumpMenuItems(_dxCreatePopupMenu.Items, 0);
                _dxCreatePopupMenu.ShowPopup(butt, pt);
            }
        }

        internal DXPopupMenu PreparePopupMenu()
        {
            // Rebuilds when an action changed since the last build or when no menu exists, which
            // includes the empty-list case.
            if (_isMenuDirty || _dxCreatePopupMenu == null) InitializePopupMenu();

            return _dxCreatePopupMenu;
        }

        /// <summary>
        /// Walks submenu items depth first; level counts the nesting.
        /// </summary>
        private void DumpMenuItems(DXMenuItemCollection items, int level)
        {
            foreach (DXMenuItem item in items)
            {
                if (item is DXSubMenuItem sub) DumpMenuItems(sub.Items, level + 1);
            }
        }

        private void DeleteMenu()
        {
            // Unregistering first keeps the bindings from touching menu items that are about to be
            // disposed.
            foreach (var binding in _bindings) _controlBindings.Unregister(binding);

            _bindings.Clear();

            _dxCreatePopupMenu?.Dispose();
            _dxCreatePopupMenu = null;
        }

        private IEnumerable<UserAction> GetVisibleUserActions()
        {
            // Example: an action whose options include Enabled is listed only while CanExecute
            // passes with its Parameter; a None or Visibility action is always listed.
            return _userActions.Where(x => !x.BindingOption.HasFlag(BindingOptions.Enabled) || x.CanExecute(x.Parameter));
        }

        private void InitializePopupMenu()
        {
            DeleteMenu();

            // With no actions no menu is created, so the show handler finds null and opens
            // nothing.
            if (!_userActions.Any())
            {
                _isMenuDirty = false;
                return;
            }

            _dxCreatePopupMenu = new DXPopupMenu();
            // No action is skipped here, because the button has no face action of its own.
            foreach (var userAction in GetVisibleUserActions())
            {
                var createMenuItem = new DXMenuItem();

                // Each item runs its action with that action's Parameter, and its caption follows
                // the action's Text.
                _bindings.Add(
                    _controlBindings.AddCommandBinding(createMenuItem, userAction, BindingOptions.Visibility,
                        userAction.Parameter));

                _bindings.Add(_controlBindings
                    .AddNotifyPropertyChangedBinding(createMenuItem, x => x.Caption, userAction, x => x.Text));

                _dxCreatePopupMenu.Items.Add(createMenuItem);
            }

            _dxCreatePopupMenu.MenuViewType = MenuViewType.Menu;
            _isMenuDirty = false;
        }

        private void Subscribe(IEnumerable<UserAction> userActions)
        {
            _dropDownButton.ShowDropDownControl += createDropDownButton_ShowDropDownControl;

            foreach (var userAction in userActions)
            {
                _userActions.Add(userAction);
                if (userAction is IRaiseCanExecuteChanged raiseSelf)
                {
                    CommandManager.Instance.Register(raiseSelf, _controlBindings.Owner);

                    userAction.CanExecuteChanged += userAction_CanExecuteChanged;
                }

                userAction.PropertyChanged += userAction_PropertyChanged;
            }

            _controlBindings.AddBinding(_dropDownButton, x => x.Text, this, x => x.Text,
                updateModeTarget: DataSourceUpdateMode.OnPropertyChanged, makeResponsive: false);
            _controlBindings.AddOneWayBinding(_dropDownButton, x => x.Enabled, this, x => x.Enabled);
            // Set once here; nothing in this class changes it later.
            _dropDownButton.DropDownArrowStyle = DropDownArrowStyle.Hide;

            Update();
        }

        private void userAction_CanExecuteChanged(object sender, EventArgs e)
        {
            // Only marks the menu dirty; the rebuild waits for the next drop-down request.
            _isMenuDirty = true;
            UpdateState();
        }

        private void userAction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _isMenuDirty = true;
            UpdateState();
        }
    }
}
