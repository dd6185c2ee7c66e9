/*
 * Describes a content item: an ordering key, text fields, image and gallery strings, a layout, a
 * URL with an external-open flag, a reserved flag with card category and subcategory ids, and up
 * to four custom buttons. It holds data only, and nothing here enforces how these fields combine.
 */
namespace Core.Model
{
    public class ContentsModel : BaseModel
    {
        public int OrderKey { get; set; }

        public string Subtitle { get; set; }
        public string Description { get; set; }

        public string Image { get; set; }
        public string Gallery { get; set; }

        public string Layout { get; set; }

        public string Url { get; set; }
        public bool OpenAsExternalUrl { get; set; }

        public bool Reserved { get; set; }

        public int IdCardCategory { get; set; }
        public int IdCardSubCategory { get; set; }

        /// <summary>
        /// Each of the four buttons below takes a label, an integer destination and an action
        /// string.
        /// </summary>
        public bool ShowCustomButton { get; set; }

        public string Button1Label { get; set; }
        public int Button1Destination { get; set; }
        public string Button1Action { get; set; }

        public string Button2Label { get; set; }
        public int Button2Destination { get; set; }
        public string Button2Action { get; set; }

        public string Button3Label { get; set; }
        public int Button3Destination { get; set; }
        public string Button3Action { get; set; }

        public string Button4Label { get; set; }
        public int Button4Destination { get; set; }
        public string Button4Action { get; set; }



    }
}
