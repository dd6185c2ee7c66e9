/*
 * A card movement: a value, a boolean direction and a date string.
 */
namespace Core.Model
{
    public class MovementsModel : BaseModel
    {
        public int IdCard { get; set; }
        public double Value { get; set; }
        public bool Direction { get; set; }
        public string Date { get; set; }
    }
}
