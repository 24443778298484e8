/*
 * ROI region that titles itself from its zero-based Index, shown one-based. It converts its
 * points, location and size between absolute scene coordinates and values relative to
 * SceneData.Bounds.Size. Setting Index refreshes Title and IconId. Copies are made through Clone
 * and the copy constructor.
 */
using System.Linq;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using SD = SharpDX;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors;

internal class GarvanexRoiRegion : RoiRegion , IUiPropertiesProvider
{
    private IUiProperties _uiProperties;
    public ImageType ImageType { get; } = ImageType.Roy;

    public GarvanexRoiRegion()
    {
        UpdateTitle();
    }

    public GarvanexRoiRegion(GarvanexRoiRegion other) : base(other)
    {
        // Assigning through the Index setter also rebuilds the copy's title and icon id.
        Index = other.Index;
    }

    /// <summary>
    /// Index 0 gives "Region 1", and index 4 gives "Region 5".
    /// </summary>
    public string DefaultTitle => string.Format("Region{0}", string.Format(" {0}", Index + 1));

    private int _index;

    public int Index
    {
        get => _index;
        set
        {
            _index = value;
            UpdateTitle();
        }
    }

    public System.Windows.Point[] RelativePoints
    {
        get => Points.Select(x => x.ToRelative(SceneData.Bounds.Size)).ToArray();
        // Converts using the scene bounds current at the time of the set, so stored points depend
        // on SceneData.Bounds when assigned.
        set => Points = value.Select(x => x.ToAbsolute(SceneData.Bounds.Size)).ToArray();
    }

    public SD.Vector2 RelativeLocation
    {
        get => Location.ToRelative(SceneData.Bounds.Size).ToVector2();
    }

    public SD.Size2F RelativeSize
    {
        get => Size.ToRelative(SceneData.Bounds.Size).ToSize2F();
    }

    public IUiProperties GetUiProperties()
    {
        return _uiProperties;
    }

    public override object Clone()
    {
        return new GarvanexRoiRegion(this);
    }

    public void SetUiProperties(IUiProperties properties)
    {
        _uiProperties = properties;
    }

    private void UpdateTitle()
    {
        Title = DefaultTitle;
        IconId = ImageType.GetId();
    }
}
