/*
 * Wraps one movement for a list row. It raises a change notification when the movement is replaced
 * and derives the arrow image from the movement's Direction.
 */
using Core.Model;

namespace App.ViewModel
{
    class MovementsViewModel : BaseViewModel
    {
        #region Property

        //Private Property
        private MovementsModel _Movement { get; set; }

        //Public Property
        public MovementsModel Movement
        {
            get { return _Movement; }
            set
            {
                _Movement = value;
                NotifyPropertyChanged("Movement");
            }
        }

        /// <summary>
        /// Direction true gives the red arrow, otherwise green. Movement must be set before this is
        /// read, because Direction is read from it.
        /// </summary>
        public string Image
        {
            get
            {
                string result = "arrow_green";
                if (Movement.Direction)
                {
                    result = "arrow_red";
                }

                return result;
            }
        }
        #endregion

        #region Private Method

        private void Initialize()
        {
            // Goes through the property setter, so a change notification is raised at construction
            // too.
            Movement = null;
        }

        #endregion

        #region Constructor

        public MovementsViewModel()
        {
            Initialize();
        }

        #endregion
    }
}
