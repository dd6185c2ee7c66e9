/*
 * Exposes the current card holder's data for the logon screen. The constructor copies each card
 * field from the wrapper singleton into plain properties, or leaves them at their defaults when no
 * card is loaded. Whether the login form or the card data shows is decided on each read from the
 * card Number, and the gender flags follow from Gender. Only IsBusy raises a change notification.
 */
using Core.Model;
using Core.SDK;
using System;

namespace App.ViewModel
{
    class LogonViewModel : BaseViewModel
    {

        #region Private Properties

        private bool _IsBusy { get; set; }

        #endregion

        #region Property

        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }


        /// <summary>
        /// The negation of IsCardDataVisible, so exactly one of the login form and the card data is
        /// visible.
        /// </summary>
        public bool IsLoginVisible
        {
            get { return !IsCardDataVisible; }
        }

        public bool IsCardDataVisible
        {
            // A card counts as present only when its Number is non-zero. A missing card falls back
            // to 0, which shows the login form.
            get { return Convert.ToBoolean(Control.Wrapper.Instance.Card?.Number ?? 0); }
        }

        #region CardData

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

        /// <summary>
        /// Gender 1 sets IsMale and Gender 2 sets IsFemale. Any other value leaves both false.
        /// </summary>
        public bool IsMale
        {
            get
            {
                if (Gender == 1)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsFemale
        {
            get
            {
                if (Gender == 2)
                {
                    return true;
                }

                return false;
            }
        }

        public string CardImage
        {
            get
            {
                return Control.Wrapper.Instance.CardImage;
            }
        }

#endregion


#endregion        

    #region Constructor

    public LogonViewModel()
        {
            // The copied values are a snapshot and do not follow later wrapper changes. Without a
            // card, each property keeps its type default: 0, null or false.
            if (Control.Wrapper.Instance.Card != null)
            {
                Number = Control.Wrapper.Instance.Card.Number;
                Code = Control.Wrapper.Instance.Card.Code;
                Pin = Control.Wrapper.Instance.Card.Pin;
                Hash = Control.Wrapper.Instance.Card.Hash;
                Credit = Control.Wrapper.Instance.Card.Credit;
                Name = Control.Wrapper.Instance.Card.Name;
                Surname = Control.Wrapper.Instance.Card.Surname;
                Gender = Control.Wrapper.Instance.Card.Gender;
                Birthday = Control.Wrapper.Instance.Card.Birthday;
                PersonalNumber = Control.Wrapper.Instance.Card.PersonalNumber;
                Address = Control.Wrapper.Instance.Card.Address;
                ZipCode = Control.Wrapper.Instance.Card.ZipCode;
                City = Control.Wrapper.Instance.Card.City;
                Phone = Control.Wrapper.Instance.Card.Phone;
                Email = Control.Wrapper.Instance.Card.Email;               
            }
        }

        #endregion

    }
}
