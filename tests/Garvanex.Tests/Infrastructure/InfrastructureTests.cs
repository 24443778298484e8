/*
 * Tests the infrastructure helpers the views are built on, each with small private types: update
 * scopes over an ISupportUpdate recorder, suspension of BindingList events, a binding proxy that
 * passes property changes through a SynchronizationContext, observable properties and commands,
 * change tracking and validation in a dialog view model, control bindings, dialog hosting through
 * DialogUtils, the serialization extensions and CollectionHelpers.Compare. EditViewModel is shared
 * by several tests: its OK command is enabled only while something has changed and closes with
 * success, and its Port must pass ValidationHelpers.IsValidPort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Bindings.Generic;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Xunit;

namespace Garvanex.Tests.Infrastructure
{
    public class InfrastructureTests
    {
        /// <summary>
        /// Counts suspensions and records the argument of every resume, in order.
        /// </summary>
        private sealed class UpdateTarget : ISupportUpdate
        {
            public int Suspended;
            public readonly List<bool> Resumed = new List<bool>();

            public void SuspendUpdates() => Suspended++;

            public void ResumeUpdates(bool update) => Resumed.Add(update);
        }

        [Fact]
        public void UpdateScopes_SuspendOnCreation_ResumeExactlyOnce()
        {
            var target = new UpdateTarget();
            IDisposable manager = new UpdateManager(target, UpdateManager.UpdateMode.None);
            IDisposable updater = new Updater(target, true);
            // Both scopes suspend as soon as they are created.
            Assert.Equal(2, target.Suspended);

            manager.Dispose();
            // The second Dispose of each scope adds nothing.
            manager.Dispose();
            updater.Dispose();
            updater.Dispose();

            // UpdateMode.None resumes without an update (false); the Updater made with true
            // resumes with true, and each resumes only once.
            Assert.Equal(new[] { false, true }, target.Resumed);
        }

        [Fact]
        public void BindingListMonitor_NestedSuspensionsShareOneMonitorAndResetOnce()
        {
            var list = new BindingList<int>();
            var changes = new List<ListChangedType>();
            list.ListChanged += (s, e) => changes.Add(e.ListChangedType);

            var outer = list.SuspendListChangedEvents();
            // The nested suspension shares the outer one's monitor; its Dispose changes nothing
            // while the outer suspension is active.
            var inner = list.SuspendListChangedEvents(false);
            list.Add(1);
            inner.Dispose();
            list.Add(2);
            Assert.Empty(changes);

            outer.Dispose();
            // Ending the outer suspension, which was made with the default argument, raises a
            // single Reset for both adds and turns RaiseListChangedEvents back on.
            Assert.Equal("Reset", string.Join(",", changes));
            Assert.True(list.RaiseListChangedEvents);

            // A suspension made alone with false ends without a Reset; the next add raises
            // ItemAdded as usual.
            using (list.SuspendListChangedEvents(false))
                list.Add(3);
            list.Add(4);
            Assert.Equal("Reset,ItemAdded", string.Join(",", changes));
        }

        private sealed class Source : INotifyPropertyChanged
        {
            private string _name;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Name
            {
                get => _name;
                // SetProperty stores the value and raises the given PropertyChanged delegate with
                // this as the sender.
                set => PropertyChangedNotifier.SetProperty(ref _name, value, this, PropertyChanged);
            }
        }

        /// <summary>
        /// Runs every Send at once on the calling thread and counts it, so the test can see that
        /// changes pass through the context.
        /// </summary>
        private sealed class RecordingContext : SynchronizationContext
        {
            public int Sends;

            public override void Send(SendOrPostCallback d, object state)
            {
                Sends++;
                d(state);
            }
        }

        [Fact]
        public void UiBindingProxy_ForwardsValuesAndDeliversChangesThroughTheContext()
        {
            var source = new Source { Name = "a" };
            var context = new RecordingContext();
            var proxy = new UiBindingProxy<Source>(source, context);
            // The proxy exposes the source's properties through TypeDescriptor.
            var property = TypeDescriptor.GetProperties(proxy)["Name"];

            // Setting a value through the proxy writes straight to the source.
            property.SetValue(proxy, "b");
            Assert.Equal("b", source.Name);

            var notices = 0;
            property.AddValueChanged(proxy, (s, e) => notices++);
            source.Name = "c";

            Assert.Equal("c", property.GetValue(proxy));
            // One change of the source gives one notice, delivered by one Send on the context.
            Assert.Equal(1, notices);
            Assert.Equal(1, context.Sends);
        }

        [Fact]
        public void UiBindingProxy_TwoListenersThatBothUnsubscribeGetNoMoreChanges()
        {
            var source = new Source { Name = "a" };
            var proxy = new UiBindingProxy<Source>(source, new RecordingContext());
            var property = TypeDescriptor.GetProperties(proxy)["Name"];
            var notices = 0;
            EventHandler first = (s, e) => notices++;
            EventHandler second = (s, e) => notices++;

            property.AddValueChanged(proxy, first);
            property.AddValueChanged(proxy, second);
            property.RemoveValueChanged(proxy, first);
            // With both handlers removed, the later change reaches neither of them.
            property.RemoveValueChanged(proxy, second);
            source.Name = "b";

            Assert.Equal(0, notices);
        }

        [Fact]
        public void ObservableProperty_RaisesValueOnRealChangesOnly()
        {
            var property = new ObservableProperty<int>(1);
            var names = new List<string>();
            property.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            // 1 equals the initial value, so no event is raised; 2 and 3 raise Value once each,
            // the second through the non-generic interface.
            property.Value = 1;
            property.Value = 2;
            ((IObservableProperty) property).Value = 3;

            Assert.Equal(new[] { "Value", "Value" }, names);
            // The non-generic setter needs an int, so a string throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => ((IObservableProperty) property).Value = "x");
        }

        [Fact]
        public void HardUiCommand_CarriesLabelAndRunsTypedAction()
        {
            string received = null;
            // The action and the predicate take the typed parameter; "Go" is the initial Text.
            var command = new HardUiCommand<string>(x => received = x, x => x != null, "Go");
            var names = new List<string>();
            command.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            command.Text = "Run";
            // The predicate refuses null.
            Assert.False(command.CanExecute(null));
            Assert.True(command.CanExecute("p"));
            command.Execute("p");

            // Changing Text raised PropertyChanged for Text only, and Execute passed its parameter
            // to the action.
            Assert.Equal(new[] { "Text" }, names);
            Assert.Equal("p", received);
        }

        private sealed class Changeable : IChangeable
        {
            public bool IsChanged { get; set; }
        }

        [Fact]
        public void ChangeableComparer_EqualOnlyWhileTheSecondIsUnchanged()
        {
            var comparer = ChangeableComparer.Default;
            // Only the second argument counts: changed against unchanged is equal, unchanged
            // against changed is not, and a null second argument is equal.
            Assert.True(comparer.Equals(new Changeable { IsChanged = true }, new Changeable()));
            Assert.False(comparer.Equals(new Changeable(), new Changeable { IsChanged = true }));
            Assert.True(comparer.Equals(new Changeable(), null));
        }

        [DataContract]
        public class Item
        {
            [DataMember] public string Name { get; set; }
            [DataMember] public int Count { get; set; }
        }

        [Fact]
        public void SerializationHelpers_RoundTripAndRejectBadInput()
        {
            var item = new Item { Name = "n", Count = 3 };

            var xml = item.SerializeXml();
            Assert.Equal(3, xml.DeserializeXml<Item>().Count);
            Assert.True(xml.TryDeserializeXml(out Item parsed));
            Assert.Equal("n", parsed.Name);
            Assert.False("<broken".TryDeserializeXml(out Item bad));
            Assert.Null(bad);

            var contract = item.SerializeDataContract();
            Assert.Equal("n", contract.DeserializeDataContract<Item>().Name);

            Assert.Equal(4, "ab".GetBytes().Length);
            Assert.Equal("ab", "ab".GetBytes().GetString());
        }

        private sealed class EditViewModel : DialogViewModel
        {
            private string _title;
            private int _port;

            public EditViewModel()
            {
                // The rule checks Port on the whole view model; its message is what IDataErrorInfo
                // returns once errors have been raised.
                AddValidationRule(() => Port, () => this, x => ValidationHelpers.IsValidPort(x.Port), x => "bad port");
                // Enabled only while IsChanged is true; Close(true) gives a successful result.
                OkCommand = new HardCommand(() => Close(true), () => IsChanged);
            }

            public HardCommand OkCommand { get; }

            [TrackChanges]
            public string Title
            {
                get => _title;
                set => SetField2(ref _title, value);
            }

            [TrackChanges]
            public int Port
            {
                get => _port;
                set => SetField2(ref _port, value);
            }
        }

        [Fact]
        public void ChangeableViewModel_TracksChangesAgainstTheLastReset()
        {
            var vm = new EditViewModel { Title = "a", Port = 80 };
            // The values set in the initializer become the baseline.
            vm.ResetChanges();
            Assert.False(vm.IsChanged);

            var flips = 0;
            vm.IsChangedChanged += (s, e) => flips++;
            vm.Title = "b";
            Assert.True(vm.IsChanged);
            Assert.True(vm.IsPropertyChanged(nameof(EditViewModel.Title)));
            Assert.False(vm.IsPropertyChanged(nameof(EditViewModel.Port)));
            // Setting Title back to the baseline value clears IsChanged again, which is the second
            // flip.
            vm.Title = "a";
            Assert.False(vm.IsChanged);
            // IsChangedChanged fired once on becoming changed and once on going back.
            Assert.Equal(2, flips);
        }

        [Fact]
        public void ValidatableViewModel_ShowsErrorsAfterRaisingOnly()
        {
            var vm = new EditViewModel { Port = 0 };
            var errors = (IDataErrorInfo) vm;
            Assert.False(vm.IsValid);
            // The view model is invalid from the start, but the error text stays empty until
            // RaiseValidationError.
            Assert.Equal(string.Empty, errors["Port"]);

            vm.RaiseValidationError();
            Assert.Equal("bad port", errors["Port"]);

            vm.Port = 8080;
            // With a valid port, Validate returns true and the shown error is cleared.
            Assert.True(vm.Validate());
            Assert.Equal(string.Empty, errors["Port"]);
        }

        private sealed class ClickableButton : Button
        {
            /// <summary>
            /// OnClick is protected; Press raises Click from outside the button.
            /// </summary>
            public void Press() => OnClick(EventArgs.Empty);
        }

        [Fact]
        public void ControlBindings_BindTwoWayAndDriveCommandState()
        {
            var vm = new EditViewModel { Title = "one" };
            vm.ResetChanges();
            using (var panel = new Panel())
            using (var text = new TextBox())
            using (var button = new ClickableButton())
            {
                var bindings = new ControlBindings(panel);
                // OnPropertyChanged pushes every text change to the view model at once.
                bindings.AddBinding(text, x => x.Text, vm, x => x.Title, DataSourceUpdateMode.OnPropertyChanged);
                bindings.AddCommandBinding(button, vm, x => x.OkCommand);
                Assert.Equal("one", text.Text);
                // The button follows OkCommand's CanExecute, which is false right after
                // ResetChanges.
                Assert.False(button.Enabled);

                vm.Title = "two";
                Assert.Equal("two", text.Text);
                text.Text = "three";
                Assert.Equal("three", vm.Title);
                // The edit in the text box changed Title, so the command and the button became
                // enabled.
                Assert.True(button.Enabled);

                button.Press();
                // The click ran OkCommand, which closed the view model with success.
                Assert.True(vm.IsClosed);
                Assert.True(vm.Result.IsSuccess);

                // Clear removes the bindings, so the later Title no longer reaches the text box.
                bindings.Clear();
                vm.Title = "four";
                Assert.Equal("three", text.Text);
            }
        }

        /// <summary>
        /// A minimal dialog view without accept or cancel buttons; DialogViewModel is the ViewModel
        /// when it is a dialog view model, and null otherwise.
        /// </summary>
        private sealed class DialogTestView : UserControl, IDialogView
        {
            public object ViewModel { get; set; }

            public IButtonControl AcceptButton => null;

            public IButtonControl CancelButton => null;

            public IDialogViewModel DialogViewModel => ViewModel as IDialogViewModel;
        }

        [Fact]
        public void DialogUtils_HostsTheViewUntilItsViewModelCloses()
        {
            var vm = new EditViewModel { Caption = "Edit" };
            using (var view = new DialogTestView { ViewModel = vm })
            {
                string caption = null;
                // onDialogShowing gets the form before it is shown; closing the view model once
                // the form is shown ends the modal dialog.
                var options = new DialogOptions(onDialogShowing: args =>
                {
                    caption = args.Form.Text;
                    args.Form.Shown += (s, e) => vm.Close(true);
                });

                var result = DialogUtils.ShowDialogView(view, options);

                // The result comes from the view model, the caption came from vm.Caption, and the
                // view is not disposed along with the form.
                Assert.True(result.IsSuccess);
                Assert.Equal("Edit", caption);
                Assert.False(view.IsDisposed);
            }
        }

        [Fact]
        public void DialogUtils_MakesTheWindowIconAgainOnlyForAnotherImage()
        {
            var vm = new EditViewModel { IconBitmap = new Bitmap(16, 16) };
            using (var view = new DialogTestView { ViewModel = vm })
            {
                var icons = new List<Icon>();
                var options = new DialogOptions(onDialogShowing: args => args.Form.Shown += (s, e) =>
                {
                    icons.Add(args.Form.Icon);
                    // A new bitmap of the same image, and a refresh, which notices the icon again, keep the icon.
                    vm.IconBitmap = new Bitmap(16, 16);
                    vm.Update();
                    icons.Add(args.Form.Icon);
                    var other = new Bitmap(16, 16);
                    // The changed pixel makes this bitmap a different image.
                    other.SetPixel(3, 3, Color.Red);
                    vm.IconBitmap = other;
                    icons.Add(args.Form.Icon);
                    vm.Close(true);
                });

                DialogUtils.ShowDialogView(view, options);

                // The same-looking bitmap and the refresh kept the Icon instance; the changed
                // image produced a new one.
                Assert.Same(icons[0], icons[1]);
                Assert.NotSame(icons[1], icons[2]);
            }
        }

        [Fact]
        public void DialogUtils_GivesARememberedAnswerWithoutShowing()
        {
            // Answers the confirmation as a remembered Yes: Apply accepts it, and setting Cancel
            // keeps the form from being shown.
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                var provider = (IDefaultDialogResultProvider) e.Form;
                Assert.Equal("dialog-id", provider.Id);
                e.Cancel = provider.Apply(DialogResult.Yes);
            };
            // DialogShowing is static, so the handler is removed in finally to keep it from
            // answering dialogs in other tests.
            DialogUtils.DialogShowing += answer;
            try
            {
                Assert.Equal(DialogResult.Yes, DialogUtils.ShowConfirmation("Delete?", dialogId: "dialog-id"));
            }
            finally
            {
                DialogUtils.DialogShowing -= answer;
            }
        }
    
        public sealed class Row
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public List<int> Values { get; set; } = new List<int>();
        }

        [Fact]
        public void CollectionHelpers_SplitsChangesByIdAndStructure()
        {
            // Rows match by Id; the collection initializer takes the equality test and the hash
            // function.
            var byId = new Garvanex.Infrastructure.Utililities.EqualityComparer { (x, y) => x.Id == y.Id, x => x.Id.GetHashCode() };
            var saved = new[] { new Row { Id = 1, Title = "a" }, new Row { Id = 2, Title = "b", Values = { 1 } } };
            var current = new[] { new Row { Id = 2, Title = "b", Values = { 1 } }, new Row { Id = 1, Title = "a2" }, new Row { Id = 3 } };

            // The default comparer decides whether matched rows differ; row 2's two Values lists
            // hold the same item and count as equal.
            var same = CollectionHelpers.Compare(saved, current, byId.GetComparer<Row>(),
                Garvanex.Infrastructure.Utililities.EqualityComparer.Default.GetComparer<Row>(),
                out var added, out var deleted, out var updated, out var unchanged);

            // Row 3 is new, row 1's title changed from a to a2, row 2 is the same and nothing was
            // removed, so the collections are not the same.
            Assert.False(same);
            Assert.Equal(new[] { 3 }, added.Select(x => x.Id));
            Assert.Empty(deleted);
            Assert.Equal(new[] { 1 }, updated.Select(x => x.Id));
            Assert.Equal(new[] { 2 }, unchanged.Select(x => x.Id));
        }
    }
}
