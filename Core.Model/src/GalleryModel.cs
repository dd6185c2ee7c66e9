/*
 * A navigation entry that adds one image string.
 */
namespace Core.Model
{
    public class GalleryModel : NavigationModel
    {
        public string Image { get; set; }
    }
}
