using System;

namespace DraroDex.Plugins.OSS.Models
{
    /// <summary>
    /// Wraps a value so that grouping and comparing use its text without regard to case
    /// ("Human" and "human" are one key).
    /// </summary>
    public sealed class UniqueCaseInsensitiveString<T> : IEquatable<UniqueCaseInsensitiveString<T>>
    {
        public UniqueCaseInsensitiveString(T value)
        {
            Value = value;
        }

        public T Value { get; }

        private string Key => Value?.ToString() ?? string.Empty;

        public bool Equals(UniqueCaseInsensitiveString<T> other)
        {
            return other != null && string.Equals(Key, other.Key, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UniqueCaseInsensitiveString<T>);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Key);
        }

        public override string ToString()
        {
            return Key;
        }
    }
}
