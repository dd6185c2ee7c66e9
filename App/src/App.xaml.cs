using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// The shared application: one instance, made on first use of Current once Forms is
    /// initialised, with MainPage as its page.
    /// </summary>
    public partial class App : Application
    {
        private static App _Current;

        public static new App Current
        {
            get
            {
                if (_Current == null)
                {
                    _Current = new App();
                }
                return _Current;
            }
        }

        #region Constructor
        private App()
        {
            InitializeComponent();
            MainPage = new MainPage();
        }
        #endregion
    }
}
