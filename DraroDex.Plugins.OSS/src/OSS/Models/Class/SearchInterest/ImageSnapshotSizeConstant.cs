
/*
 * String keys for image snapshot resolutions. Each value is the width digits followed directly by
 * the height digits from the constant's name, with no separator: ImageSize_1280_720 is "1280720".
 * The first group lists 16:9 landscape sizes and then their portrait counterparts with width and
 * height swapped. The second group lists 4:3 sizes. Since the values are plain concatenations,
 * code comparing against them must build keys the same way, by appending height digits to width
 * digits.
 */
namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class ImageSnapshotSizeConstant
    {
        public const string ImageSize_640_360 = "640360";
        public const string ImageSize_854_480 = "854480";
        public const string ImageSize_1024_576 = "1024576";
        public const string ImageSize_1280_720 = "1280720";
        public const string ImageSize_1366_768 = "1366768";
        public const string ImageSize_1600_900 = "1600900";
        public const string ImageSize_1920_1080 = "19201080";
        public const string ImageSize_2560_1440 = "25601440";
        public const string ImageSize_3840_2160 = "38402160";
        public const string ImageSize_7600_4320 = "76004320";
        public const string ImageSize_4320_7600 = "43207600";
        public const string ImageSize_2160_3840 = "21603840";
        public const string ImageSize_1440_2560 = "14402560";
        public const string ImageSize_1088_1920 = "10881920";
        public const string ImageSize_1080_1920 = "10801920";
        public const string ImageSize_900_1600 = "9001600";
        public const string ImageSize_768_1366 = "7681366";
        public const string ImageSize_720_1280 = "7201280";
        public const string ImageSize_576_1024 = "5761024";
        public const string ImageSize_480_854 = "480854";
        public const string ImageSize_360_640 = "360640";

        public const string ImageSize_640_480 = "640480";
        public const string ImageSize_800_600 = "800600";
        public const string ImageSize_1024_768 = "1024768";
        public const string ImageSize_1152_864 = "1152864";
        public const string ImageSize_1280_960 = "1280960";
        public const string ImageSize_1400_1050 = "14001050";
        public const string ImageSize_1600_1200 = "16001200";
        public const string ImageSize_2048_1536 = "20481536";

    }
}
