using System;
using System.Collections.Generic;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// Keeps disposables in the order they were added and disposes them in reverse order.
    /// </summary>
    public class DisposableCollection : IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();

        public void Add(IDisposable item)
        {
            if (item != null)
            {
                _items.Add(item);
            }
        }

        public void DisposeAndClear()
        {
            for (var i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].Dispose();
            }
            _items.Clear();
        }

        public void Dispose()
        {
            DisposeAndClear();
        }
    }
}
