/*
 * Exercises the binding helpers on plain objects. Aggregated properties read a shared value from
 * several items, track whether an edit differs from what was read, and write it back. A converted
 * property compares and saves through a conversion delegate. A view model counts the changes of a
 * submodel it assigned. A list wrapper reports source list changes together with the affected
 * item. Clearing control bindings runs their cleanup and detaches the WinForms binding. Each test
 * builds its own data, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.AggregatedProperties;
using Xunit;

namespace Garvanex.Tests.Infrastructure
{
    public class PropertyTests
    {
        /// <summary>
        /// Minimal target for the property wrappers; Secure is a plain bool but is read below
        /// through a bool? aggregated property.
        /// </summary>
        private sealed class Item
        {
            public string Name { get; set; }
            public int Port { get; set; }
            public bool Secure { get; set; }
        }

        [Fact]
        public void SimpleAggregatedProperty_ReadsSharedValue_TracksEdit_SavesIntoItems()
        {
            // The names differ while Secure agrees, so reading gives one mixed value and one
            // shared value.
            var items = new List<Item> { new Item { Name = "a", Secure = true }, new Item { Name = "b", Secure = true } };
            var name = new SimpleAggregatedProperty<string>(PropertyWrapperFactory.CreatePropertyWrapper((Item x) => x.Name, false), null);
            var secure = new SimpleAggregatedProperty<bool?>(PropertyWrapperFactory.CreatePropertyWrapper((Item x) => x.Secure, false), null);

            name.Read(items);
            secure.Read(items);
            // Differing names leave no single value, so IsValue is false and Value is null; the
            // equal Secure flags give IsValue true with Value true.
            Assert.False(name.IsValue);
            Assert.Null(name.Value);
            Assert.True(secure.IsValue);
            Assert.True(secure.Value);

            // Assigning the value that was already read does not count as a change.
            secure.Value = true;
            Assert.False(secure.IsChanged);

            // A new name makes the property hold a value and be changed; Save then writes it into
            // every item, replacing a and b with c.
            name.Value = "c";
            Assert.True(name.IsValue);
            Assert.True(name.IsChanged);
            items.ForEach(name.Save);
            Assert.All(items, x => Assert.Equal("c", x.Name));
        }

        [Fact]
        public void ConvertedAggregatedProperty_ComparesAndSavesConvertedInput()
        {
            var item = new Item { Port = 80 };
            // The converter parses the text form of the input and falls back to 0, so the string
            // 80 compares equal to the stored int 80.
            var port = new ConvertedAggregatedProperty(PropertyWrapperFactory.CreatePropertyWrapper((Item x) => x.Port, false),
                x => int.TryParse(x?.ToString(), out var p) ? p : 0);

            port.Read(new[] { item });
            port.Value = "80";
            Assert.False(port.IsChanged);

            // 8080 parses to a different int, which marks the change and is what Save writes into
            // Port.
            port.Value = "8080";
            Assert.True(port.IsChanged);
            port.Save(item);
            Assert.Equal(8080, item.Port);
        }

        private sealed class OwnerViewModel : ChangeableViewModel
        {
            public OwnerViewModel()
            {
                // The test below relies on AssignSubmodel storing the new property in ServerId and
                // counting that property's changes in the owner's IsChanged.
                AssignSubmodel(this, x => x.ServerId, new BaseProperty<int>());
            }

            public BaseProperty<int> ServerId { get; private set; }
        }

        [Fact]
        public void AssignSubmodel_StoresThePropertyAndCountsItsChanges()
        {
            var vm = new OwnerViewModel();
            Assert.NotNull(vm.ServerId);
            Assert.False(vm.IsChanged);

            vm.ServerId.ValueT = 5;
            Assert.True(vm.IsChanged);
        }

        [Fact]
        public void BindingListWrapper_MirrorsTheListAndReportsTheRemovedItem()
        {
            var source = new BindingList<string> { "a", "b" };
            var wrapper = new BindingListWrapper<string>(source);
            var changes = new List<BindingListChangedEventArgs<string>>();
            wrapper.TargetListChanged += (s, e) => changes.Add(e);

            // One add and one delete on the source. The wrapper must mirror both and report each
            // with its item, including the removed a, which the source no longer holds after
            // RemoveAt.
            source.Add("c");
            source.RemoveAt(0);

            Assert.Equal(new[] { "b", "c" }, wrapper);
            Assert.Equal(ListChangedType.ItemAdded, changes[0].ListChangedType);
            Assert.Equal("c", changes[0].Item);
            Assert.Equal(ListChangedType.ItemDeleted, changes[1].ListChangedType);
            Assert.Equal("a", changes[1].Item);
        }

        [Fact]
        public void ControlBinding_OverWinFormsBinding_RunsCleanupAndUnbinds()
        {
            var source = new Item { Name = "x" };
            // The binding is added to the control's DataBindings before registration, so Clear has
            // a binding to remove.
            using (var textBox = new TextBox())
            {
                var binding = new Binding(nameof(TextBox.Text), source, nameof(Item.Name));
                textBox.DataBindings.Add(binding);
                var cleaned = 0;
                var bindings = new ControlBindings(textBox);
                bindings.Register(new ControlBinding(binding, () => cleaned++));

                // Clear must call the registered cleanup exactly once and take the binding out of
                // the TextBox.
                bindings.Clear();

                Assert.Equal(1, cleaned);
                Assert.Empty(textBox.DataBindings);
            }
        }
    }
}
