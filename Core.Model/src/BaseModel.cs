/*
 * Abstract base that supplies the Id and Label shared by derived models.
 */
namespace Core.Model
{
    public abstract class BaseModel
    {
        public int Id { get; set; }
        public string Label { get; set; }
    }
}
