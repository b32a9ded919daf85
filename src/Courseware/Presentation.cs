/*
 * Object model of a courseware's data file. A presentation holds slides and a catalog, and each
 * slide holds shapes with a position, a size and an optional typed extension style. Slide finds
 * its book-page image shape by tag. It reads that image's resource name from a reading shape's
 * page info, or from another shape's media. SlideFactory makes an empty white slide with a new id.
 */
using DalviTraTools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalviTra.Courseware
{
    /// <summary>
    /// 课件（课件目录中的 data 文件）
    /// </summary>
    public class Presentation
    {
        public int version { get; set; }

        public int width { get; set; }

        /// <summary>
        /// 宽高比
        /// </summary>
        public float ratio { get; set; }

        public int lastPageIndex { get; set; }

        /// <summary>
        /// Initialised so that a new presentation never has null collections. ObservableCollection
        /// notifies bound views when slides or catalog entries are added or removed.
        /// </summary>
        public ObservableCollection<Slide> slides { get; set; } = new ObservableCollection<Slide>();

        public ObservableCollection<ReadCatalogModel> catalogs { get; set; } = new ObservableCollection<ReadCatalogModel>();
    }

    /// <summary>
    /// 课件的一页，对应书本一页
    /// </summary>
    public class Slide
    {
        public string id { get; set; }

        public string name { get; set; }

        public int PageId { get; set; }

        public string NaturalCode { get; set; }

        public string PageImageUrl { get; set; }

        public string thumbnailPath { get; set; }

        public string BackgroundColor { get; set; }

        public List<Shape> shapes { get; set; } = new List<Shape>();

        /// <summary>
        /// 书页图片对象（标记为 MediaTags.DititalPageImage）
        /// </summary>
        [JsonIgnore]
        public Shape DititalPageImageShape
        {
            // Returns the first shape with the page-image tag, or null when shapes is null or no
            // shape carries the tag.
            get { return shapes?.FirstOrDefault(s => s.tag == MediaTags.DititalPageImage); }
        }

        /// <summary>
        /// 书页图片的资源名：图片对象的 media，点读对象为其页面的本地图片名
        /// </summary>
        [JsonIgnore]
        public string DititalPageImageShapeMediaName
        {
            get
            {
                var shape = DititalPageImageShape;
                // For reading shapes the name comes from the page info. If extensionStyle is not a
                // ReadingExtStyle or has no pageInfo, the result is null rather than media.
                if (shape?.shapeType == ShapeType.Reading)
                {
                    return (shape.extensionStyle as ReadingExtStyle)?.pageInfo?.image_local_path;
                }
                // Any other shape type returns its media, and with no tagged shape the result is
                // null.
                return shape?.media;
            }
        }
    }

    /// <summary>
    /// 新建页
    /// </summary>
    public static class SlideFactory
    {
        public static Slide BlankSlide()
        {
            // The id comes from TimeHelper.GetOneId, and the shape list starts empty.
            return new Slide { id = TimeHelper.GetOneId(), BackgroundColor = "#FFFFFF" };
        }
    }

    /// <summary>
    /// 对象类型
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// As the first member this is value 0, the type a shape has when shapeType is never set.
        /// </summary>
        Picture,
        Reading
    }

    /// <summary>
    /// 对象标记
    /// </summary>
    public static class MediaTags
    {
        /// <summary>
        /// 书页图片
        /// </summary>
        public const string DititalPageImage = "DititalPageImage";
    }

    /// <summary>
    /// 页面上的对象
    /// </summary>
    public class Shape
    {
        public string id { get; set; }

        public string name { get; set; }

        public ShapeType shapeType { get; set; }

        /// <summary>
        /// Compared with MediaTags constants; DititalPageImage marks the slide's book-page image.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// 图片资源名
        /// </summary>
        public string media { get; set; }

        /// <summary>
        /// Initialised so that a new shape always has a style to write its rectangle into.
        /// </summary>
        public ShapeStyle shapeStyle { get; set; } = new ShapeStyle();

        /// <summary>
        /// 扩展样式，按保存时的类读回
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public ExtensionStyle extensionStyle { get; set; }
    }

    /// <summary>
    /// 对象位置与大小
    /// </summary>
    public class ShapeStyle
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool AutoResetHeight { get; set; }

        public bool IsWhRatioLock { get; set; }

        public bool IsLock { get; set; }

        /// <summary>
        /// Sets the rectangle in one call and leaves the three flags unchanged.
        /// </summary>
        public void SetRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// 扩展样式基类
    /// </summary>
    public class ExtensionStyle
    {
    }

    /// <summary>
    /// 点读对象的扩展样式
    /// </summary>
    public class ReadingExtStyle : ExtensionStyle
    {
        /// <summary>
        /// Reads back as this type only because Shape.extensionStyle uses TypeNameHandling.Auto.
        /// That setting records the concrete type whenever it differs from the declared
        /// ExtensionStyle.
        /// </summary>
        public PageModel pageInfo { get; set; }
    }
}
