/*
 * A content item that extends ContentsModel with an attachment string and its label.
 */
namespace Core.Model
{
    public class ContentAttachmentModel : ContentsModel
    {
        public string Attachment { get; set; }
        public string AttachmentLabel { get; set; }

    }
}
