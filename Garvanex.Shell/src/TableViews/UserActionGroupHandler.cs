/*
 * Drives a drop-down button from a list of user actions. The first action that is visible and
 * enabled becomes the button's face: it supplies the button's text and runs on click. The other
 * visible actions go into a popup menu that is built on demand. Every property or can-execute
 * change on any action funnels into Calculate, which refreshes Count and Text, marks the menu
 * dirty and re-raises CanExecuteChanged. The menu is rebuilt lazily when the button asks to show
 * its drop-down, and Dispose detaches what Subscribe attached.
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
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.TableViews
{
    public class UserActionGroupHandler : PropertyChangedNotifierEx, ICommand, IRaiseCanExecuteChanged, IDisposable
    {
        /// <summary>
        /// Bindings for the current popup menu items; DeleteMenu unregisters them before the menu
        /// is disposed or rebuilt.
        /// </summary>
        private readonly List<BindingBase> _bindings = new List<BindingBase>();

        private readonly ControlBindings _controlBindings;
        private readonly GarvanexDropDownButton _dropDownButton;
        private readonly List<UserAction> _userActions;

        private string _defaultText;
        private DXPopupMenu _dxCreatePopupMenu;
        /// <summary>
        /// Starts true so the first drop-down request builds the menu; Calculate sets it again
        /// after any action changes.
        /// </summary>
        private bool _isMenuDirty = true;

        public UserActionGroupHandler(ControlBindings controlBindings, GarvanexDropDownButton dropDownButton,
            IEnumerable<UserAction> actions)
        {
            _controlBindings = controlBindings;
            _dropDownButton = dropDownButton;

            _userActions = new List<UserAction>();

            Subscribe(actions);

            // Runs after Subscribe, so the bindings added there receive the initial text, arrow
            // style and visibility.
            Calculate();
        }

        public string DefaultText
        {
            get => _defaultText;
            set => SetProperty(ref _defaultText, value);
        }

        [NotifyPropertyChanged(false)] public string Text { get; private set; }

        [NotifyPropertyChanged(false)] public int Count { get; private set; }

        public bool IsDisposed { get; private set; }

        [NotifyPropertyChanged(false)] public bool Visible => Count > 0;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Asks the face action with that action's own Parameter and ignores the argument; with no
        /// visible actions the group cannot execute.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            var first = GetUserActions().FirstOrDefault();
            return first != null && first.CanExecute(first.Parameter);
        }

        public void Execute(object parameter)
        {
            var first = GetUserActions().FirstOrDefault();
            if (first != null) first.Execute(first.Parameter);
        }

        public void Dispose()
        {
            // A second call returns here, so handlers and registrations are only removed once.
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

        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        public bool CanRaiseCanExecuteChanged => true;

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Calculate()
        {
            // Materialized once so Count and the face action come from the same snapshot.
            var actions = GetUserActions().ToList();

            Count = actions.Count;
            // DefaultText is used only when no action is visible.
            Text = actions.FirstOrDefault()?.Text ?? DefaultText;

            // Count and Text are auto-properties that raise nothing when set, so this call is what
            // lets bindings on Text, Count and Visible see the new values.
            NotifyProperties(false);

            _isMenuDirty = true;

            RaiseCanExecuteChanged();
        }

        private void createDropDownButton_ShowDropDownControl(object sender, ShowDropDownControlEventArgs e)
        {
            PreparePopupMenu();
            if (_dxCreatePopupMenu != null)
            {
                var skin = UserLookAndFeel.Default;
                var butt = (GarvanexDropDownButton)sender;
                var pt = new System.Drawing.Point(0, butt.Height + 1);
                ((IDXDropDownControl)_dxCreatePopupMenu).Show(new SkinMenuManager(skin), butt, pt);
            }
        }

        internal DXPopupMenu PreparePopupMenu()
        {
            // The null check also covers a previous build that made no menu because the list was
            // empty, so that case is retried on every call.
            if (_isMenuDirty || _dxCreatePopupMenu == null) InitializePopupMenu();

            return _dxCreatePopupMenu;
        }

        private void DeleteMenu()
        {
            foreach (var binding in _bindings) _controlBindings.Unregister(binding);

            _bindings.Clear();

            _dxCreatePopupMenu?.Dispose();
            _dxCreatePopupMenu = null;
        }

        /// <summary>
        /// Example: A has Visibility and cannot execute, B has None. B is the first
        /// visible-and-enabled action, so the order is B then A. B gives the text and runs on
        /// click, A goes into the menu, and Count is 2. The reference check keeps the face action
        /// from being yielded twice.
        /// </summary>
        private IEnumerable<UserAction> GetUserActions(object arg = null)
        {
            var face = GetVisibleEnabledUserActions(arg).FirstOrDefault();
            if (face != null) yield return face;

            foreach (var userAction in GetVisibleUserActions(arg))
            {
                if (userAction == face) continue;
                yield return userAction;
            }
        }

        private IEnumerable<UserAction> GetVisibleEnabledUserActions(object arg = null)
        {
            // None actions always pass; any other action passes only if CanExecute accepts the
            // argument, which is null when called without one.
            return _userActions.Where(userAction =>
                userAction.BindingOption == BindingOptions.None || userAction.CanExecute(arg));
        }

        private IEnumerable<UserAction> GetVisibleUserActions(object arg = null)
        {
            // Visibility actions stay listed even while they cannot execute.
            return _userActions.Where(userAction =>
                userAction.BindingOption == BindingOptions.None ||
                userAction.BindingOption == BindingOptions.Visibility || userAction.CanExecute(arg));
        }

        private void InitializePopupMenu()
        {
            DeleteMenu();

            if (_userActions.Any())
            {
                _dxCreatePopupMenu = new DXPopupMenu();
                // Skip(1) drops the face action, which the button itself runs.
                foreach (var userAction in GetUserActions().Skip(1))
                {
                    var createMenuItem = new DXMenuItem();

                    // Menu items run their action with its own Parameter, the same way Execute
                    // calls the face action.
                    _bindings.Add(
                        _controlBindings.AddCommandBinding(createMenuItem, userAction, BindingOptions.Visibility,
                            userAction.Parameter));

                    // Captions follow each action's Text as it changes, without a rebuild.
                    _bindings.Add(_controlBindings
                        .AddNotifyPropertyChangedBinding(createMenuItem, x => x.Caption, userAction, x => x.Text));

                    _dxCreatePopupMenu.Items.Add(createMenuItem);
                }

                _dxCreatePopupMenu.MenuViewType = MenuViewType.Menu;
            }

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
                    // Registered under the bindings' owner; Dispose unregisters with the same
                    // owner.
                    CommandManager.Instance.Register(raiseSelf, _controlBindings.Owner);

                    userAction.CanExecuteChanged += userAction_CanExecuteChanged;
                }

                userAction.PropertyChanged += userAction_PropertyChanged;
            }

            _controlBindings.AddBinding(_dropDownButton, x => x.Text, this, x => x.Text,
                updateModeTarget: DataSourceUpdateMode.OnPropertyChanged, makeResponsive: false);
            _controlBindings.AddActionBinding(_dropDownButton, this, x => x.Count, (button, handler) =>
            {
                // One visible action shows no arrow. Any other count uses the split style.
                button.DropDownArrowStyle = handler.Count == 1 ? DropDownArrowStyle.Hide : DropDownArrowStyle.SplitButton;
            });
            // The button uses this handler as its command, and the CanExecuteChanged raised from
            // Calculate refreshes it.
            _controlBindings.AddCommandBinding(_dropDownButton, this, BindingOptions.Visibility);
            _controlBindings.AddOneWayBinding(_dropDownButton, x => x.Visible, this, x => x.Visible);
        }

        private void userAction_CanExecuteChanged(object sender, EventArgs e)
        {
            // Any change can move which action is the face, so everything is recalculated.
            Calculate();
        }

        private void userAction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Calculate();
        }
    }
}
