/*
 * Holds one read-only value, with equality and hash code delegated to EqualityComparer<T>.Default,
 * so two wrappers around equal values compare equal and hash alike.
 */
using System;
using System.Collections.Generic;

namespace Garvanex.Shell.Helpers {
	/// <summary>
	/// Wrap a value in an object
	/// </summary>
	/// <typeparam name="T">Wrapped value</typeparam>
	public class O<T> {
		/// <summary>
		/// Omitting the argument stores default(T), for example null for reference types or 0 for
		/// int.
		/// </summary>
		public O(T value = default(T)) {
			this.Value = value;
		}

		public T Value { get; }

		public override bool Equals(object obj) {
			return this.Equals(obj as O<T>);
		}

		public bool Equals(O<T> other) {
			return other != null &&
				EqualityComparer<T>.Default.Equals(this.Value, other.Value);
		}

		public override int GetHashCode() {
			return EqualityComparer<T>.Default.GetHashCode(this.Value);
		}
	};
}
