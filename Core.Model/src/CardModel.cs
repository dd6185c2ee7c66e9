/*
 * Describes a card with plain auto-properties: its project, number and code, PIN and hash, a
 * credit balance held as a double, the holder's identity, address and contact fields, category and
 * subcategory ids, and an account reference. Nothing here validates or links these values.
 */
namespace Core.Model
{
    public class CardModel : BaseModel
    {
        public int IdProject { get; set; }

        public int Number { get; set; }
        public string Code { get; set; }

        public string Pin { get; set; }
        public string Hash { get; set; }
        public double Credit { get; set; }

        public string Name { get; set; }
        public string Surname { get; set; }
        public int Gender { get; set; }
        public string Birthday { get; set; }
        public string PersonalNumber { get; set; }

        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }

        public string Phone { get; set; }
        public string Email { get; set; }

        public int IdCategory { get; set; }
        public int IdSubCategory { get; set; }

        public int IdAccount { get; set; }
        public string Account { get; set; }
    }

}
