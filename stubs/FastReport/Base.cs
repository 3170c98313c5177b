// Stand-in for FastReport's object model (the report renderer is not served here): the named
// objects of a loaded template.
using System.Drawing;
using System.Xml.Linq;

namespace FastReport
{
    public class Base
    {
        public string Name { get; set; }
        public Report Report { get; internal set; }
        internal XElement Elemento { get; set; }
    }

    public class ReportComponentBase : Base
    {
        public RectangleF Bounds { get; set; }
        public RectangleF AbsBounds => Bounds;
    }

    public class PictureObject : ReportComponentBase
    {
    }

    /// <summary>
    /// Paper sizes and margins are in millimetres, A4 with 10 mm margins unless the template says
    /// otherwise.
    /// </summary>
    public class ReportPage : Base
    {
        public float PaperWidth { get; set; } = 210;
        public float PaperHeight { get; set; } = 297;
        public float LeftMargin { get; set; } = 10;
        public float TopMargin { get; set; } = 10;
        public float RightMargin { get; set; } = 10;
        public float BottomMargin { get; set; } = 10;
    }
}
