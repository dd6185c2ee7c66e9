/*
 * A navigation entry that adds an image string and a reserved flag.
 */
namespace Core.Model
{
    public class ConsoleModel : NavigationModel
    {
        public string Image { get; set; }

        public bool Reserved { get; set; }
    }
}
