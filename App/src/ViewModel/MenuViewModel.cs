/*
 * Builds the menu bindings once at construction. The rows and logo are copied from the wrapper
 * singleton, while IsAuthenticathed is read live from the card Id. It declares no base class, so
 * none of its properties notify.
 */
using System;
using System.Collections.ObjectModel;
using Core.Model;

namespace App.ViewModel
{
    class MenuViewModel
    {
        #region Property

        public ObservableCollection<MenuModel> Rows { get; set; }

        public string Logo { get; set; }

        public bool IsAuthenticathed
        {
            get
            {
                return System.Convert.ToBoolean(Control.Wrapper.Instance.Card?.Id ?? 0);
            }
        }

        #endregion        

        #region Constructor

        public MenuViewModel()
        {
            Rows = new ObservableCollection<MenuModel>();
            foreach (MenuModel item in Control.Wrapper.Instance.MenuItems)
            {
                Rows.Add(item);
            }

            Logo = Control.Wrapper.Instance.MenuImage;
        }

        #endregion
    }
}
