// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        private System.Windows.Forms.TextImageRelation _textImageRelation;

        public string DataSourceInformation { get; set; }

        /// <summary>
        /// Places the caption against the box's image; with no image the caption stands beside the box, as .NET
        /// draws it. Mono lays the caption out in the box less 4 px a side for any relation but Overlay, image or
        /// none, and in a 17 px high box that leaves no room for a line.
        /// </summary>
        public new System.Windows.Forms.TextImageRelation TextImageRelation
        {
            get { return _textImageRelation; }
            set { _textImageRelation = value; base.TextImageRelation = Image == null ? System.Windows.Forms.TextImageRelation.Overlay : value; }
        }
    }
}
