/*
 * Tracks the value at the end of a member chain read from a root object, reads and writes it
 * through reflection, and raises Changed when any object of the chain reports a change. The
 * constructor splits the lambda into its members with GetMemberChain; when that fails, the
 * compiled lambda is used and only reading works. Subscribe walks the chain and calls Listen on
 * each object for the member read from it, adding one undo action per handler to a shared list.
 * Each notice runs OnMemberChanged, which drops all handlers and walks the chain again before
 * raising Changed. ValueConverter converts values written through TrySetValue to the member's
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A member chain (<c>x =&gt; x.A.B</c>) read from a root object. It follows every object of the
    /// chain: INotifyPropertyChanged, or an event named after the member with "Changed" appended,
    /// and reports any change of the value through <see cref="Changed"/>. An expression that is not
    /// a plain member chain is evaluated as a whole and follows every notice of the root.
    /// </summary>
    internal sealed class PropertyPath : IDisposable
    {
        /// <summary>
        /// Bound through Delegate.CreateDelegate to events of any handler type whose second
        /// parameter derives from EventArgs, since OnMemberChanged takes the base types.
        /// </summary>
        private static readonly MethodInfo HandlerMethod =
            typeof(PropertyPath).GetMethod(nameof(OnMemberChanged), BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly object _root;
        private readonly MemberInfo[] _members;
        /// <summary>
        /// Set only when _members is null; it runs the compiled lambda on the root.
        /// </summary>
        private readonly Func<object, object> _evaluate;
        /// <summary>
        /// One entry per attached handler; Unsubscribe runs and clears them all, so handlers never
        /// pile up across resubscriptions.
        /// </summary>
        private readonly List<Action> _unsubscribe = new List<Action>();
        private bool _disposed;

        public PropertyPath(object root, LambdaExpression expression)
        {
            _root = root;
            _members = GetMemberChain(expression.Body, expression.Parameters[0]);
            if (_members == null)
            {
                var compiled = expression.Compile();
                // DynamicInvoke wraps exceptions thrown inside the lambda in
                // TargetInvocationException, which TryGetValue unwraps.
                _evaluate = x => compiled.DynamicInvoke(x);
            }

            Subscribe();
        }

        public event EventHandler Changed;

        /// <summary>
        /// Name of the last member, or null for an expression that is not a member chain.
        /// </summary>
        public string Name => _members?.LastOrDefault()?.Name;

        /// <summary>
        /// The object that holds the last member, or null when the chain is broken by a null.
        /// </summary>
        public object Owner
        {
            // Walks every member but the last; for x => x.A.B it returns root.A, or null as soon
            // as a step gives null. An empty chain, x => x, returns the root itself.
            get
            {
                if (_members == null)
                    return _root;

                var current = _root;
                for (var i = 0; i < _members.Length - 1 && current != null; i++)
                    current = GetMember(_members[i], current);
                return current;
            }
        }

        public Type ValueType => _members == null ? typeof(object) : GetMemberType(_members[_members.Length - 1]);

        /// <summary>
        /// A chain of at least one member whose last member is a property with a setter of any
        /// visibility, or a field that is not readonly.
        /// </summary>
        public bool CanWrite => _members != null && _members.Length > 0 && IsWritable(_members[_members.Length - 1]);

        public bool TryGetValue(out object value)
        {
            value = null;
            // A null reference inside the lambda, such as x.A being null in x => x.A.B + 1, counts
            // as no value; other exceptions propagate.
            if (_members == null)
            {
                try
                {
                    value = _evaluate(_root);
                    return true;
                }
                catch (TargetInvocationException e) when (e.InnerException is NullReferenceException)
                {
                    return false;
                }
            }

            var owner = _members.Length == 0 ? null : Owner;
            if (_members.Length == 0)
            {
                value = _root;
                return true;
            }

            // A null link before the last member means no value, unlike a last member whose value
            // is null, which returns true with null.
            if (owner == null)
                return false;

            value = GetMember(_members[_members.Length - 1], owner);
            return true;
        }

        /// <summary>
        /// Writes the value, converted to the member type; returns false when the chain is broken
        /// or the value cannot be converted.
        /// </summary>
        public bool TrySetValue(object value)
        {
            if (!CanWrite)
                return false;

            var owner = Owner;
            if (owner == null)
                return false;

            var member = _members[_members.Length - 1];
            // A null written to a non-nullable value-type member stores its default, such as 0 for
            // int, since TryConvert succeeds with that.
            if (!ValueConverter.TryConvert(value, GetMemberType(member), out var converted))
                return false;

            if (member is PropertyInfo property)
                property.SetValue(owner, converted);
            else
                ((FieldInfo) member).SetValue(owner, converted);
            return true;
        }

        public void Dispose()
        {
            // Set before unhooking, so a notice that arrives during or after disposal does not
            // subscribe again.
            _disposed = true;
            Unsubscribe();
        }

        private void Subscribe()
        {
            // An expression that is not a member chain can only be followed on the root, where
            // every property notice counts.
            if (_members == null)
            {
                Listen(_root, null);
                return;
            }

            var current = _root;
            foreach (var member in _members)
            {
                // Objects past a null link cannot be listened to; they are picked up on the
                // resubscription after the link is set.
                if (current == null)
                    break;
                Listen(current, member.Name);
                current = GetMember(member, current);
            }
        }

        private void Unsubscribe()
        {
            foreach (var action in _unsubscribe)
                action();
            _unsubscribe.Clear();
        }

        private void Listen(object source, string memberName)
        {
            if (source is INotifyPropertyChanged notifier)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    // A null member name takes every notice, and an empty or null PropertyName
                    // means all properties changed, so both pass the filter.
                    if (memberName == null || string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == memberName)
                        OnMemberChanged(s, e);
                };
                notifier.PropertyChanged += handler;
                _unsubscribe.Add(() => notifier.PropertyChanged -= handler);
                return;
            }

            // Without INotifyPropertyChanged, only a public instance event named after the member
            // plus Changed is tried, such as TitleChanged for Title.
            if (memberName == null)
                return;

            var eventInfo = source.GetType().GetEvent(memberName + "Changed", BindingFlags.Instance | BindingFlags.Public);
            if (eventInfo?.EventHandlerType == null)
                return;

            var invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke?.GetParameters();
            // Only handler types of the (sender, EventArgs-derived) form can be bound to
            // OnMemberChanged; other events are ignored.
            if (parameters == null || parameters.Length != 2 || !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType))
                return;

            var handlerDelegate = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, HandlerMethod);
            eventInfo.AddEventHandler(source, handlerDelegate);
            _unsubscribe.Add(() => eventInfo.RemoveEventHandler(source, handlerDelegate));
        }

        private void OnMemberChanged(object sender, EventArgs e)
        {
            if (_disposed)
                return;

            // An intermediate object may have been replaced, so the chain is followed anew.
            Unsubscribe();
            Subscribe();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private static MemberInfo[] GetMemberChain(Expression body, ParameterExpression parameter)
        {
            var members = new List<MemberInfo>();
            var current = body;
            // Convert nodes are stripped, such as the boxing in x => (object)x.Count, so a chain
            // typed as object still counts as a member chain.
            while (current is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                current = unary.Operand;

            while (current is MemberExpression member)
            {
                // Members are met from the outside in, so each is inserted at the front; x =>
                // x.A.B yields [A, B].
                members.Insert(0, member.Member);
                current = member.Expression;
                while (current is UnaryExpression inner && (inner.NodeType == ExpressionType.Convert || inner.NodeType == ExpressionType.ConvertChecked))
                    current = inner.Operand;
            }

            // The chain must end at the lambda parameter; static members and captured variables
            // end elsewhere and give null, while x => x gives an empty chain.
            return current == parameter ? members.ToArray() : null;
        }

        private static object GetMember(MemberInfo member, object owner)
        {
            return member is PropertyInfo property ? property.GetValue(owner) : ((FieldInfo) member).GetValue(owner);
        }

        private static Type GetMemberType(MemberInfo member)
        {
            return member is PropertyInfo property ? property.PropertyType : ((FieldInfo) member).FieldType;
        }

        private static bool IsWritable(MemberInfo member)
        {
            return member is PropertyInfo property ? property.CanWrite && property.GetSetMethod(true) != null
                : member is FieldInfo field && !field.IsInitOnly;
        }
    }

    /// <summary>
    /// Converts bound values between the types of the two ends.
    /// </summary>
    internal static class ValueConverter
    {
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            var underlying = Nullable.GetUnderlyingType(type);
            // Null and DBNull always succeed: a non-nullable value type gets its default instance,
            // and any other type gets null.
            if (value == null || value is DBNull)
            {
                if (type.IsValueType && underlying == null)
                {
                    result = Activator.CreateInstance(type);
                    return true;
                }

                return true;
            }

            if (type.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }

            // Nullable targets convert to their underlying type, so "5" converts to int for an
            // int? member.
            var target = underlying ?? type;
            try
            {
                if (target == typeof(string))
                    result = Convert.ToString(value);
                else if (value is string text && underlying != null && string.IsNullOrWhiteSpace(text))
                    result = null;
                else if (target.IsEnum)
                    result = value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    result = Convert.ChangeType(value, target);
                else
                {
                    // Other pairs need a TypeConverter for the target that accepts the value's
                    // type; otherwise the conversion fails with false.
                    var converter = TypeDescriptor.GetConverter(target);
                    if (!converter.CanConvertFrom(value.GetType()))
                        return false;
                    result = converter.ConvertFrom(value);
                }

                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException ||
                                      e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }
        }
    }
}
