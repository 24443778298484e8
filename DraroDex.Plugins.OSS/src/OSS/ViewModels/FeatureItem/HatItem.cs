/*
 * A FeatureItem subtype with no state of its own. Its Dispose override only passes the call on to
 * the base class.
 */
using System;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureItem
{
    public class HatItem : FeatureItem
    {
        public HatItem()
        {

        }
        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

    }
}
