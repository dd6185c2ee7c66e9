/*
 * A notification entry with a description, ShowFrom and ShowTo DateTime values, and a send date
 * stored as text.
 */
using System;

namespace Core.Model
{
    public class NotifyModel : NavigationModel
    {
        public string Description { get; set; }
        public DateTime ShowFrom { get; set; }
        public DateTime ShowTo { get; set; }
        public string SendDate { get; set; }
    }
}
