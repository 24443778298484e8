/*
 * Extends FeaturePreset with face-search fields: a matching list id, a thumbnail string, a face
 * rectangle in integer coordinates and a filter tab index.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class FaceItemPreset : FeaturePreset
    {
        public string MatchingListId { get; set; }
        public string SearchThumbnail { get; set; }

        public int FaceCoordinateX { get; set; }

        public int FaceCoordinateY { get; set; }

        public int FaceWidth { get; set; }

        public int FaceHeight { get; set; }

        public int FaceSearchFilterTab { get; set; }    
        
        public FaceItemPreset()
        {
           
        }
    }

}
