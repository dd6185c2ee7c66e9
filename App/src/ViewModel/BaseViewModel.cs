using System.ComponentModel;

namespace App.ViewModel
{
    /// <summary>
    /// Base of every view model: raises PropertyChanged and hands on the loaded app's colours,
    /// which the views bind whatever their context is.
    /// </summary>
    class BaseViewModel : INotifyPropertyChanged
    {
        #region Property

        public event PropertyChangedEventHandler PropertyChanged;

        public string AppVariant
        {
            get { return Control.Wrapper.Instance.App?.AppVariant; }
        }

        public string BackgroundColor
        {
            get { return Control.Wrapper.Instance.App?.Background; }
        }

        #endregion

        #region Protected Method

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
