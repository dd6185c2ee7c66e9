/*
 * Holds a company's profile and contact links, and derives display state from them. Each of six
 * link fields (maps, website, Facebook, YouTube, phone, email) has an IsEnabled flag that is false
 * only for an exact empty string. Each also has a matching Opacity property built on that flag,
 * which returns 1 when enabled and the shared disabled opacity otherwise.
 */
using System;

namespace Core.Model
{
    public class CompanyModel : BaseModel
    {
        public string Image { get; set; }
        public int orderKey { get; set; }

        public string Company { get; set; }

        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }

        public string VatCode { get; set; }

        public string WorkTime { get; set; }

        public string MapsLink { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }

        public string Phone { get; set; }

        public string Website { get; set; }
        public bool OpenWebsiteAsExternalUrl { get; set; }


        public string Facebook { get; set; }
        public bool OpenFacebookAsExternalUrl { get; set; }

        public string Youtube { get; set; }
        public bool OpenYoutubeAsExternalUrl { get; set; }

        public string PaymentCode { get; set; }

        public string Notes { get; set; }

        public string Email { get; set; }


        /// <summary>
        /// Joins the three address parts with " - " and no trimming, so Address "A", ZipCode "Z"
        /// and City "C" give "A - Z - C". Null parts become empty text, but their separators stay.
        /// </summary>
        public string CompleteAddress
        {
            get { return Address + " - " + ZipCode + " - " + City; }
        }

        /// <summary>
        /// Disabled value used by all six Opacity getters; it is private and has no setter, so it
        /// stays at 0.4.
        /// </summary>
        private float _DisabledOpacity = 0.4f;

        /// <summary>
        /// Compares against an empty string with Equals, so MapsLink must be set before this is
        /// read. Whitespace-only text counts as enabled. The other five IsEnabled properties follow
        /// the same rule for their own fields.
        /// </summary>
        public bool IsEnabledMaps
        {
            get
            {
                if (MapsLink.Equals("")) return false;
                return true;
            }
        }
        /// <summary>
        /// Example: MapsLink "" makes IsEnabledMaps false, so this returns 0.4, while any other
        /// text returns 1.
        /// </summary>
        public float OpacityMaps
        {
            get
            {
                if (IsEnabledMaps) return 1;
                return _DisabledOpacity;
            }
        }

        public bool IsEnabledWebsite
        {
            get
            {
                if (Website.Equals("")) return false;
                return true;
            }
        }
        public float OpacityWebsite
        {
            get
            {
                if (IsEnabledWebsite) return 1;
                return _DisabledOpacity;
            }
        }

        public bool IsEnabledFacebook
        {
            get
            {
                if (Facebook.Equals("")) return false;
                return true;
            }
        }
        public float OpacityFacebook
        {
            get
            {
                if (IsEnabledFacebook) return 1;
                return _DisabledOpacity;
            }
        }

        public bool IsEnabledYoutube
        {
            get
            {
                if (Youtube.Equals("")) return false;
                return true;
            }
        }
        public float OpacityYoutube
        {
            get
            {
                if (IsEnabledYoutube) return 1;
                return _DisabledOpacity;
            }
        }

        public bool IsEnabledPhone
        {
            get
            {
                if (Phone.Equals("")) return false;
                return true;
            }
        }
        public float OpacityPhone
        {
            get
            {
                if (IsEnabledPhone) return 1;
                return _DisabledOpacity;
            }
        }

        public bool IsEnabledEmail
        {
            get
            {
                if (Email.Equals("")) return false;
                return true;
            }
        }
        public float OpacityEmail
        {
            get
            {
                if (IsEnabledEmail) return 1;
                return _DisabledOpacity;
            }
        }

    }
}
