using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Garvanex.D2D
{
    /// <summary>
    /// The data a controller edits and a renderer draws: the view (bounds, client size, scale,
    /// viewport, transform from scene to client) and the step that turns it into a scene.
    /// </summary>
    public interface ISceneData
    {
        Rect Bounds { get; }

        Size ClientSize { get; set; }

        Vector ScaleVector { get; }

        Rect ViewPort { get; set; }

        Matrix Transform { get; }

        /// <summary>
        /// Builds the scene to draw at the given render time; items compute their frame copies.
        /// </summary>
        IScene Compute(TimeSpan renderTime);
    }

    /// <summary>
    /// An element of the scene data that yields its drawable frame copy.
    /// </summary>
    public interface ISceneDataItem
    {
        ItemStatuses Status { get; set; }

        ISceneData SceneData { get; set; }

        ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);
    }

    /// <summary>
    /// A drawable element of a computed scene.
    /// </summary>
    public interface ISceneItem
    {
        bool IsDrawableOnLayer(ILayer layer);
    }

    /// <summary>
    /// A computed frame: its items in drawing order and the scene bounds.
    /// </summary>
    public interface IScene
    {
        IEnumerable<ISceneItem> Items { get; }

        Rect Bounds { get; }
    }

    /// <summary>
    /// One drawing pass of a scene.
    /// </summary>
    public interface ILayer
    {
        int Index { get; }
    }

    [Flags]
    public enum ItemStatuses
    {
        None = 0,
        MouseOver = 1,
        Selected = 2,
        Active = 4
    }

    /// <summary>
    /// The grip of a map item under the pointer.
    /// </summary>
    public enum HandleType
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Rotation,
        Radius,
        ViewAngle,
        Vertex
    }

    /// <summary>
    /// An editable view of an item for the property grid.
    /// </summary>
    public interface IUiProperties
    {
        IUiPropertiesProvider Owner { get; }

        event EventHandler Updated;

        void UpdateOwner();

        bool Fix();
    }

    public interface IUiPropertiesProvider
    {
        IUiProperties GetUiProperties();
    }

    /// <summary>
    /// Scene controller seen by the host: a lock around the data, update requests, the Updated
    /// event and the latest snapshot for drawing.
    /// </summary>
    public interface IController
    {
        IDisposable Lock();

        void RequestUpdate();

        event EventHandler Updated;

        ISceneData GetBuffer();
    }

    /// <summary>
    /// Builds what a BetterWfHost needs for one kind of scene.
    /// </summary>
    public interface IFactory
    {
        ISceneRenderer CreateRenderer();

        IController CreateController(IUiEventSource ui);

        ISceneResources CreateResources();
    }
}
