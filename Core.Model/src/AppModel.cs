/*
 * Holds per-app settings as plain auto-properties: image and background strings, contact fields,
 * identifiers and a link for login-data requests, display labels, and a flag for showing
 * movements. It adds no logic of its own to BaseModel.
 */
namespace Core.Model
{
    public class AppModel : BaseModel
    {
        public string BackgroundImage { get; set; }
        public string MenuImage { get; set; }

        public string Mail { get; set; }
        public string Sms { get; set; }
        public string CardImage { get; set; }

        public int IdInfoCard { get; set; }
        public int IdCardArea { get; set; }
        public int IdRequestLoginData { get; set; }
        public string LinkRequestLoginData { get; set; }
        public string AppVariant { get; set; }

        public string Background { get; set; }

        public bool ShowMovements { get; set; }

        public string CreditLabel { get; set; }
        public string CardAreaLabel { get; set; }

    }
}
