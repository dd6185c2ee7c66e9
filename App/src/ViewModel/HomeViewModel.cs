/*
 * Provides the home screen's bindings. The constructor copies console rows, gallery rows and the
 * background image from the wrapper singleton. The labels, card, welcome text, authentication flag
 * and credit balance are read live from the wrapper on each get. No property raises a change
 * notification, so the copied values stay as they were at construction.
 */
using Core.Model;
using System.Collections.ObjectModel;

namespace App.ViewModel
{
    class HomeViewModel : BaseViewModel
    {
        #region Property

        public string AppName
        {
            get
            {
                return Control.Wrapper.Instance.App.Label;
            }
        }

        public string CardLabel
        {
            get
            {
                return Control.Wrapper.Instance.App.CardAreaLabel;
            }
        }

        public ObservableCollection<ConsoleModel> ConsoleRows { get; set; }

        public ObservableCollection<GalleryModel> GalleryRows { get; set; }

        public string BackgroundImage { get; set; }

        public bool IsAuthenticathed
        {
            get
            {
                return System.Convert.ToBoolean(Control.Wrapper.Instance.Card?.Id ?? 0);
            }
        }

        public CardModel Card
        {
            get
            {
                return Control.Wrapper.Instance.Card;
            }
        }

        public string WelcomeMessage
        {
            get
            {
                // With no card the name part is empty, so the text is just the greeting. The
                // exclamation mark is added only when movements are hidden.
                string welcomeMessage = "Ciao " + Card?.Name;

                if (!ShowMovements)
                {
                    welcomeMessage += "!";
                }

                return welcomeMessage;
            }
        }

        public bool ShowMovements
        {
            get
            {
                return Control.Wrapper.Instance.App.ShowMovements;
            }
        }

        public string Credit
        {
            get
            {
                // Same rule as the content screen: Direction true subtracts the value and false
                // adds it, then the credit label is appended.
                double result = 0;
                foreach (MovementsModel item in Control.Wrapper.Instance.Movements)
                {
                    if (item.Direction)
                    {
                        result -= item.Value;
                    }
                    else
                    {
                        result += item.Value;
                    }
                }

                return result.ToString() + " " + Control.Wrapper.Instance.App.CreditLabel;
            }
        }

        public bool IsVisibleGallery
        {
            get
            {
                // Visible when the constructor copied at least one gallery item.
                return System.Convert.ToBoolean(GalleryRows.Count);
            }
        }

        #endregion

        #region Constructor

        public HomeViewModel()
        {
            ConsoleRows = new ObservableCollection<ConsoleModel>();
            foreach (ConsoleModel item in Control.Wrapper.Instance.ConsoleItems)
            {
                ConsoleRows.Add(item);
            }

            GalleryRows = new ObservableCollection<GalleryModel>();
            foreach (GalleryModel item in Control.Wrapper.Instance.GalleryItems)
            {
                GalleryRows.Add(item);
            }

            BackgroundImage = Control.Wrapper.Instance.BackgroundImage;
        }
        #endregion
    }
}
