/*
 * Holds shared app session state behind a lazily created singleton: the ids passed to the SDK
 * wrappers, the signed-in card, and menu, console, gallery and app data. LoadStartData fills the
 * item lists and image paths from the SDK for IdApp and sets isReady to report whether that load
 * finished. Card drives IdAccount, IdCard and IsAuthenticathed, so assigning or clearing it
 * changes all three.
 */
using System;
using System.Collections.Generic;
using Core.Model;
using Core.SDK;
using System.Threading.Tasks;

namespace App.Control
{
  sealed class Wrapper
    {
        private string _IdCompany = "23";
        public string IdCompany { get
            {
                return _IdCompany;
            }
            set {
                _IdCompany = value;
            }
        }
        private string _IdAccount = "22";
        /// <summary>
        /// A set Card overrides the stored value; the setter only changes the fallback used while
        /// Card is null.
        /// </summary>
        public string IdAccount {
            get {
                return (this.Card?.IdAccount.ToString() ?? this._IdAccount);
            }
            set
            {
                _IdAccount = value;
            }
            
        }
        private string _IdProject = "23";
        public string IdProject {
            get
            {
                return _IdProject;
            }
            set
            {
                _IdProject = value;
            }
        }
        private string _IdApp = "23";
        public string IdApp
        {
            get
            {
                return _IdApp;
            }
            set
            {
                _IdApp = value;
            }
        }
        private AppModel _App;
        public AppModel App { get
            {
                return _App;
            }
            set {
                this._App = value;
            }
        }
        private CardModel _Card;
        public CardModel Card {
            get
            {
                return this._Card;
            }
            set {
                this._Card = value;
            }
        }
        public List<MovementsModel> Movements { get; set; }
        public List<MenuModel> MenuItems { get; set; }
        public List<ConsoleModel> ConsoleItems { get; set; }
        public List<GalleryModel> GalleryItems { get; set; }
        public string MenuImage { get; set; }
        public string BackgroundImage { get; set; }
        public string CardImage { get; set; }
        /// <summary>
        /// True only after LoadStartData completes every request; false before loading and after
        /// any failure.
        /// </summary>
        public bool isReady { get; set; }


        private static readonly Lazy<Wrapper> _Instance = new Lazy<Wrapper>(() =>
        {
            return new Wrapper();
        });

        static internal Wrapper Instance { get { return _Instance.Value; } }
        public Wrapper() : base()
        {
            this.MenuItems = new List<MenuModel>();
            this.ConsoleItems = new List<ConsoleModel>();
            this.GalleryItems = new List<GalleryModel>();
            this.isReady = false;
            this.Movements= new List<MovementsModel>();

        }
        /// <summary>
        /// Requests run one after another, each awaiting the previous. The lists are cleared first,
        /// so a failure leaves whatever was added before the failing call, while App and the image
        /// values keep their earlier values.
        /// </summary>
        public async Task LoadStartData()
        {
            try
            {
                this.MenuItems.Clear();
                this.ConsoleItems.Clear();
                this.GalleryItems.Clear();
                var menus = await MenuWrapper.List(this.IdApp);
                this.MenuItems.AddRange(menus.Results);

                var consola = await ConsoleWrapper.List(this.IdApp);
                this.ConsoleItems.AddRange(consola.Results);

                var galeria = await GalleryWrapper.List(this.IdApp);
                this.GalleryItems.AddRange(galeria.Results);
                var app = await AppWrapper.Get(this.IdApp);

                this.App = app.Result;
                this.MenuImage = app.Result.MenuImage;
                this.BackgroundImage = app.Result.BackgroundImage;
                this.CardImage = app.Result.CardImage;
                this.isReady = true;
            }
            catch (Exception)
            {

                // Every exception ends here without being rethrown, so isReady is the only sign of
                // failure to callers.
                this.isReady = false;
            }
            

        }
        /// <summary>
        /// Convert.ToBoolean of an int is true for any non-zero value: a Card with Id 42 gives
        /// true, and no Card gives 0, so false.
        /// </summary>
        public bool IsAuthenticathed
        {
            get
            {

                return Convert.ToBoolean(this.Card?.Id ?? 0);
            }
        }
        /// <summary>
        /// Returns 0 when no Card is set, the same value that makes IsAuthenticathed false.
        /// </summary>
        public int IdCard
        {
            get
            {

                return this.Card?.Id??0;
            }
        }
    }
}
