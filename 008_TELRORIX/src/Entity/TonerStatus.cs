/*
 * Holds display values for one toner entry: two integers, TonerColorValue and TonerColorText, plus
 * strings for color, bar and bar name, percent, border and its thickness, label color, alert and
 * text, and several visibility settings.
 */
namespace TELRORIX.Entity
{
    public class TonerStatus
    {
        public string TonerColor { set; get; }
        public int TonerColorValue { set; get; }
        public int TonerColorText { set; get; }
        public string TonerColorBar { set; get; }
        public string TonerColorBarName { set; get; }
        public string TonerValuePercent { set; get; }
        public string TonerBoder { set; get; }
        public string TonerBorderThickness { set; get; }
        public string LabelTonerColor { set; get; }
        public string VisibleTonerAlert { set; get; }


        public string VisibleText { set; get; }
        public string TextValue { get; set; }

        public string TonnerVisible { set; get; }
        public string ProcessBarVisible { set; get; }
    }
}
