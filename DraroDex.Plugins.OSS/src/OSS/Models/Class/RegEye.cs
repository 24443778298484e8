/*
 * Holds the landmark coordinates for one face: right eye, left eye and mouth points, a face
 * rectangle and X/Y scale factors, plus two registration flags that the constructor sets to false.
 */
using System;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class RegEye : IDisposable
    {
        bool _DisposedValue;

        public bool EyeRegist { get; set; }
        public bool Registered { get; set; }

        public int RightX { get; set; }
        public int RightY { get; set; }

        public int LeftX { get; set; }
        public int LeftY { get; set; }

        public int MouseX { get; set; }
        public int MouseY { get; set; }

        public int FacePosX { get; set; }
        public int FacePosY { get; set; }
        public int FacePosW { get; set; }
        public int FacePosH { get; set; }

        public double ScaleX { get; set; }
        public double ScaleY { get; set; }

        public RegEye()
        {
            EyeRegist = false;
            Registered = false;
        }

        /// <summary>
        /// Releases nothing. It only sets _DisposedValue, so a second call does nothing, and the
        /// properties stay readable after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        #region IDisposable メンバー

        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion
    }
}
