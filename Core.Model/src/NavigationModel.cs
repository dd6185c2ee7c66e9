/*
 * Base for navigation entries, holding a destination id, an action string and an ordering key.
 */
using System;

namespace Core.Model
{
    public class NavigationModel : BaseModel
    {
        public int IdDestination { get; set; }
        public string Action { get; set; }
        public int OrderKey { get; set; }
    }
}
