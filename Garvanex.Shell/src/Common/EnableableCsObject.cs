/*
 * Exposes an enabled flag held inside an ICSObject as one Enabled property, using a getter and
 * setter delegate supplied by the caller. Clone copies the wrapped object through its Clone and
 * reuses the same delegates, so the copy's Enabled reads and writes the cloned object.
 */
using System;
using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    public class EnableableCsObject<T> : IEnableableCsObject, ICloneable where T : ICSObject
    {
        private readonly T _object;
        private readonly Action<T, bool> _setEnabled;
        private readonly Func<T, bool> _getEnabled;

        public EnableableCsObject(T csObject, Func<T, bool> getEnabled, Action<T, bool> setEnabled)
        {
            _object = csObject;
            _getEnabled = getEnabled;
            _setEnabled = setEnabled;
        }

        public bool Enabled
        {
            get => _getEnabled(_object);
            set => _setEnabled(_object, value);
        }

        public ICSObject CsObject => _object;

        public object Clone()
        {
            return new EnableableCsObject<T>((T)_object.Clone(), _getEnabled, _setEnabled);
        }
    }
}
