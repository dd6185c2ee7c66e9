/*
 * Holds one navigation target: a destination kind plus an action string whose meaning depends on
 * that kind, such as a numeric id or a URL.
 */
using App.Model.Type;

namespace App.Model
{
    class Navigation
    {

        #region Property

        public Destination Destination { get; set; }

        public string action { get; set; }

        #endregion        

        #region Constructor

        public Navigation()
        {
            
        }

        #endregion
    }
}
