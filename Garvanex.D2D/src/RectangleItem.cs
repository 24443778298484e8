/*
 * Base for scene items described by one axis-aligned rectangle. Size, Location and the coordinate
 * properties are all views of that single stored Rect. Subclasses supply cloning and Compute,
 * which turns the item into what gets drawn. When the scene bounds change the rectangle is
 * rescaled in proportion, and hit testing uses visible bounds that subclasses may redefine.
 */
using System;
using System.Windows;

namespace Garvanex.D2D
{
    public abstract class RectangleItem : ISceneDataItem, ICloneable
    {
        private Rect _rectangle;

        #region Constructors

        protected RectangleItem()
        {
        }

        /// <summary>
        /// Copies the rectangle and Status, but not SceneData.
        /// </summary>
        protected RectangleItem(RectangleItem other)
        {
            _rectangle = other._rectangle;
            Status = other.Status;
        }

        #endregion

        public abstract object Clone();

        public abstract ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);

        public Rect Rectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        public double Width
        {
            get { return _rectangle.Width; }
        }

        public double Height
        {
            get { return _rectangle.Height; }
        }

        public double X
        {
            get { return _rectangle.X; }
        }

        public double Y
        {
            get { return _rectangle.Y; }
        }

        public Size Size
        {
            get { return _rectangle.Size; }
            // Rect is a struct; setting Size or Location through the field changes the stored
            // rectangle in place.
            set { _rectangle.Size = value; }
        }

        public Point Location
        {
            get { return _rectangle.Location; }
            set { _rectangle.Location = value; }
        }

        public ItemStatuses Status { get; set; }

        public virtual ISceneData SceneData { get; set; }

        public virtual void RespondSceneBoundsChange(Rect oldBounds, Rect newBounds)
        {
            // Keeps the item at the same relative position and size. For old bounds (0,0,100,100)
            // and new bounds (50,0,200,100), a rectangle at (10,20) sized 30x40 becomes one at
            // (70,20) sized 60x40. An old bound with zero width or height gives infinite or NaN
            // values.
            var width = _rectangle.Width * newBounds.Width / oldBounds.Width;
            var height = _rectangle.Height * newBounds.Height / oldBounds.Height;
            var x = (_rectangle.X - oldBounds.X) / oldBounds.Width * newBounds.Width + newBounds.X;
            var y = (_rectangle.Y - oldBounds.Y) / oldBounds.Height * newBounds.Height + newBounds.Y;
            _rectangle = new Rect(x, y, width, height);
        }

        public virtual bool HitTest(ISceneData sceneData, Point point)
        {
            return GetVisibleBounds(sceneData).Contains(point);
        }

        /// <summary>
        /// Client-area hit testing is off by default; a subclass has to override this to take part.
        /// </summary>
        public virtual bool HitTestClient(ISceneData sceneData, Point point)
        {
            return false;
        }

        /// <summary>
        /// Defaults to the stored rectangle; overriding it changes which points HitTest accepts.
        /// </summary>
        protected virtual Rect GetVisibleBounds(ISceneData sceneData)
        {
            return _rectangle;
        }
    }
}
