/*
 * Represents one row of the folder tree grid. A row is built either from explicit id, text, icon
 * and parent values, or from a cached Folder. For a Folder row, the display text and icon are
 * computed on each read.
 */
namespace Garvanex.Shell.Views.Common.Folders;

  using Garvanex.Controls;
  using Garvanex.Infrastructure.Bindings;
  using Garvanex.Infrastructure.Utililities;
  using CentralServer;

  public class FolderTreeGridItem : PropertyChangedNotifier
  {
    private readonly ImageType? _imageType;
    private readonly string _text;
    private readonly Folder _folder;

    public FolderTreeGridItem(
      int id,
      string text,
      ImageType imageType,
      int? parentId,
      bool isSelectable,
      bool isVirtual)
    {
      Id = id;
      ParentId = parentId;
      _text = text;
      _imageType = imageType;
      IsSelectable = isSelectable;
      IsVirtual = isVirtual;
    }

    public FolderTreeGridItem(Folder folder, bool isSelectable)
    {
      Id = folder.Id;
      // A Folder with FolderId 0 gets a null ParentId and so shows as a top-level row.
      ParentId = folder.FolderId == 0 ? null : folder.FolderId;
      _folder = folder;
      IsSelectable = isSelectable;
    }

    /// <summary>
    /// Explicit text wins. Otherwise the Folder is formatted on every read. A row from the first
    /// constructor has no Folder, so it needs non-null text to show anything.
    /// </summary>
    public string Text => _text ?? _folder?.FormatWith(Globals.Formatters.ResourceFormatter);

    public bool IsDefault { get; set; }
    public int VisibleIndex { get; set; }

    public int Id { get; private set; }

    public bool IsVirtual { get; set; }

    /// <summary>
    /// An explicit image type wins. Otherwise IsDefault picks the default-folder icon.
    /// </summary>
    public ImageType ImageType => _imageType ?? (IsDefault ? ImageType.FolderDefault : ImageType.Folder);

    public bool IsSelectable { get; }

    public int? ParentId { get; private set; }

    public string DisplayText => Text;

    /// <summary>
    /// The folder search looks in this text.
    /// </summary>
    public override string ToString() => Text;
  }
