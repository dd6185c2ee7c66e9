/*
 * Manages the account view: login, logout, profile update, QR-code credential capture and
 * navigation to request or info pages, exposed to a parent view through three events. Sincro must
 * run before any handler, because it creates the view model whose IsBusy flag drives the spinner
 * in every async action. A successful login stores the fetched card and movements in the shared
 * Control.Wrapper singleton and writes code and pin to Application.Current.Properties. Update and
 * logout then read and change that same stored card and those same property keys.
 */
using System;
using Xamarin.Forms;
using Core.Model;
using Core.SDK;
using Xamarin.Essentials;
using App.Model;
using App.Model.Type;
using ZXing.Mobile;

namespace App.Views
{
	public partial class Logon : ContentView, IView
	{

		/// <summary>
		/// Raised after a successful login, a logout or a successful profile update, so the parent
		/// can switch between logged-out and logged-in layouts.
		/// </summary>
		public event EventHandler ToggleLogon;
		/// <summary>
		/// Raised to close this view, both from the close button and before navigating away.
		/// </summary>
		public event EventHandler ComeBack;
		/// <summary>
		/// Raised after Control.Navigator has been told where to go.
		/// </summary>
		public event EventHandler NavigateTo;

		/// <summary>
		/// Null until Sincro runs, so any handler that touches IsBusy before then throws.
		/// </summary>
		private ViewModel.LogonViewModel viewModel;

        public Logon()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Intentionally empty; all setup happens in Sincro.
        /// </summary>
        public void Start()
        {

        }

        /// <summary>
        /// Each call builds a fresh view model, discarding any bound state from the previous one.
        /// </summary>
        public void Sincro()
        {
            this.Initialize();
        }

		/// <summary>
		/// Inicializa la vista
		/// </summary>
		void Initialize()
		{
			// Rebinding here replaces the BindingContext, so the spinner tracks this new instance.
			this.viewModel = new ViewModel.LogonViewModel();
			this.BindingContext = viewModel;
		}

        /// <summary>
        /// Este método se encarga de ejecutar el comando para iniciar sesión
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void DoLogin(object sender, EventArgs e)
		{
			// Inicializo el spinner
			viewModel.IsBusy = true;

			// Variables principales
			string code = this.txtUsername.Text;
			string pin = this.txtPassword.Text;
			// Both fields are checked before returning, so both borders reflect their state in a
			// single pass.
			bool hasErrors = false;

			// Comprobamos que el nombre de usuario no esté vacío
			if (this.txtUsername.Text.Equals(""))
			{
				this.txtUsername.BorderColor = Color.Red;
				hasErrors = true;
			}

			// En caso contrario colocamos el borde default
			else
			{
				this.txtUsername.BorderColor = Color.White;
			}

			// Comprobamos que la contraseña no esté vacía
			if (this.txtPassword.Text.Equals(""))
			{
				this.txtPassword.BorderColor = Color.Red;
				hasErrors = true;
			}

			// En caso contrario colocamos el borde default
			else
			{
				this.txtPassword.BorderColor = Color.White;
			}

			// Comprobamos si existen errores
			if (hasErrors)
			{
				viewModel.IsBusy = false;

				await Application.Current.MainPage.DisplayAlert("Alert", "I dati di accesso non sono corretti", "Chiudi");

				return;
			}

			// Probamos recibiendo la tarjeta
			ResponseModel<CardModel> response = await CardWrapper.Get(Control.Wrapper.Instance.IdProject, code, pin);

			// A null card means the code and pin pair was rejected, and the user sees the same
			// message as for empty fields.
			if (response.Result == null)
			{
				viewModel.IsBusy = false;

				await Application.Current.MainPage.DisplayAlert("Alert", "I dati di accesso non sono corretti", "Chiudi");

				return;
			}

			// Guardamos la información dentro de nuestro Wrapper
			Control.Wrapper.Instance.Card = response.Result;

			// Se borra la información del disco
			if (Application.Current.Properties.ContainsKey("code"))
				Application.Current.Properties.Remove("code");

			// Properties.Add throws on an existing key, so both keys are removed first.
			if (Application.Current.Properties.ContainsKey("pin"))
				Application.Current.Properties.Remove("pin");

			// Se añade la información en el disco
			Application.Current.Properties.Add("code", code);
			// Only saved to disk by the SavePropertiesAsync call below; until then the values live
			// only in memory.
			Application.Current.Properties.Add("pin", pin);

			// Guardamos la infomación
			await Application.Current.SavePropertiesAsync();

			// Actualiza el dispositivo en la nube
			if ( Application.Current.Properties.ContainsKey("code") &&
			     Application.Current.Properties.ContainsKey("token")	)
			{
				// Tracking must run before CurrentVersion is read below.
				VersionTracking.Track();

				// The device is registered only when a token key already exists; the code key was
				// just written, so in practice the token decides.
				DeviceModel device = new DeviceModel()
				{
					IdCard = Control.Wrapper.Instance.Card.Id,
					Token = (string) Application.Current.Properties["token"],
					Identifier = DeviceInfo.Manufacturer,
					DeviceName = DeviceInfo.Name,
					DeviceModelName = DeviceInfo.Model,
					DeviceSystem = DeviceInfo.Platform.ToString() + " - " + DeviceInfo.Version,
					AppVersion = VersionTracking.CurrentVersion
				};

				// The result of the device update is not checked, so a failure here does not stop
				// the login.
				await DeviceWrapper.Update(device);
			}

            // Recibe a los movimientos por separado
            ResponseModel<MovementsModel> moves = await CardWrapper.Movements( Control.Wrapper.Instance.IdCard.ToString() );

			// If movements can't be loaded, the login still completes and the previous wrapper
			// movements are left unchanged.
			if ( moves.Result != null )
			{
				// Guardamos en el wrapper
				Control.Wrapper.Instance.Movements = moves.Results;
			}

			// Liberamos el IsBusy
			viewModel.IsBusy = false;

            // Informamos al View pai de que ya se ha logeado
            ToggleLogon?.Invoke(sender, e);
        }

        /// <summary>
        /// Este método se encarga de salir de la cuenta del usuario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void DoLogout(object sender, EventArgs e)
		{
			// Eliminamos los datos del usuario
			Control.Wrapper.Instance.Card = null;

			// Eliminamos la información del disco
			Application.Current.Properties.Remove("code");
			// Only code and pin are removed; a stored token stays for the next login.
			Application.Current.Properties.Remove("pin");

			// Guardamos la información sobre la eliminación
			await Application.Current.SavePropertiesAsync();

			// Informamos al View pai de que ya se ha desconectado
			ToggleLogon?.Invoke(sender, e);
		}

        /// <summary>
        /// Este método se encarga de actualizar los datos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void DoUpdate(object sender, EventArgs e)
		{
			// Inicializo el spinner
			viewModel.IsBusy = true;

			// Comprobamos el tipo de sexo
			int sex = 0;

			// Gender is 0 when neither box is checked, 1 for male and 2 for female; the
			// checked-change handlers keep at most one of them set.
			if (this.cmdMale.IsChecked)
				sex = 1;

			if (this.cmdFemale.IsChecked)
				sex = 2;

			// Actualizamos los datos
			Control.Wrapper.Instance.Card.Pin = this.txtPin.Text;
			Control.Wrapper.Instance.Card.Name = this.txtName.Text;
			Control.Wrapper.Instance.Card.Surname = this.txtSurname.Text;
			Control.Wrapper.Instance.Card.Gender = sex;
			Control.Wrapper.Instance.Card.Birthday = this.txtBirthday.Text;
			Control.Wrapper.Instance.Card.PersonalNumber = this.txtPersonalNumber.Text;
			Control.Wrapper.Instance.Card.Address = this.txtAddress.Text;
			Control.Wrapper.Instance.Card.ZipCode = this.txtZipCode.Text;
			Control.Wrapper.Instance.Card.City = this.txtCity.Text;
			Control.Wrapper.Instance.Card.Phone = this.txtPhone.Text;
			Control.Wrapper.Instance.Card.Email = this.txtEmail.Text;

			// Lanzamos la actualización
			ResponseModel<CardModel> response = await CardWrapper.Update(Control.Wrapper.Instance.Card);

			// Si el servidor no la acepta, el PIN del disco no cambia
			if (response?.Result == null)
			{
				// The update response is null-checked as well as its Result.
				viewModel.IsBusy = false;

				await Application.Current.MainPage.DisplayAlert("Alert", "I dati non sono stati aggiornati", "Chiudi");

				return;
			}

			// Guardamos la información en el disco
			Application.Current.Properties["pin"] = Control.Wrapper.Instance.Card.Pin;

			// Guardamos la información sobre la eliminación
			await Application.Current.SavePropertiesAsync();

			// Liberamos el IsBusy
			viewModel.IsBusy = false;

			// Informamos al View pai de que ya se han actualizado los datos
			ToggleLogon?.Invoke(sender, e);
		}

		/// <summary>
		/// Cerramos la vista
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cmdClose_Tapped(object sender, EventArgs e)
		{
			// Only notifies the parent; closing is up to the parent.
			this.ComeBack?.Invoke(sender, e);
		}

        /// <summary>
        /// Este método se encarga de inicializar el lector de QRs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void cmdQRReader_Tapped(object sender, EventArgs e)
        {
            // Scan opens the camera UI and returns null if the user cancels.
            var scanner = new MobileBarcodeScanner();
            var result = await scanner.Scan();

            if (result != null)
            {
                // The scanned text is split on '='; for example "x=ABC-1234" gives ["x",
                // "ABC-1234"], then the '-' split yields code "ABC" and pin "1234". Any parts
                // after the second are ignored.
                var user = result.ToString().Split('=');

                if (user.Length > 1)
                {
                    var data = user[1].Split('-');

                    // Fields are filled only when both parts are present; the user still has to
                    // press login.
                    if (data.Length > 1)
                    {
                        this.txtUsername.Text = data[0];
                        this.txtPassword.Text = data[1];
                    }
                }
            }
        }

        /// <summary>
        /// Este método se encarga de mostrar la vista para solicitar las credenciales
        /// </summary>
        void cmdRequestLoginData_Tapped(object sender, EventArgs e)
		{
			// Se regresa
			ComeBack?.Invoke(sender, e);

			// Se navega
			Control.Navigator.Instance.NavigateTo(Control.Wrapper.Instance.App.IdRequestLoginData, Control.Wrapper.Instance.App.LinkRequestLoginData);

			// Se informa a la app
			NavigateTo?.Invoke(sender, e);
		}

		/// <summary>
		/// Login con las credenciales
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cmdLogin_Clicked(object sender, EventArgs e)
		{
			// Wrapper so the XAML event can call the async routine; exceptions in it are not
			// observed here.
			DoLogin(sender, e);
		}

		/// <summary>
		/// Logout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void cmdLogout_Tapped(object sender, EventArgs e)
		{
			// Logout asks for no confirmation.
			DoLogout(sender, e);
		}

		void cmdUpdate_Clicked(object sender, EventArgs e)
		{
			// DoUpdate sets IsBusy as well, so this only shows the spinner a step earlier.
			viewModel.IsBusy = true;

			DoUpdate(sender, e);
		}

		/// <summary>
		/// Opens the contents list for the app's info card id, converted to a string for the
		/// navigator.
		/// </summary>
		void cmdInfo_Clicked(object sender, EventArgs e)
		{
			// Se regresa
			ComeBack?.Invoke(sender, e);

			// Se navega
			Control.Navigator.Instance.NavigateTo(Destination.ContentsList, Control.Wrapper.Instance.App.IdInfoCard.ToString());

			// Se informa a la app
			NavigateTo?.Invoke(sender, e);
		}

		void cmdMale_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			// Setting the female box fires its handler, which sets the male box back to its
			// current value, so the pair settles with exactly one checked.
			this.cmdFemale.IsChecked = !this.cmdMale.IsChecked;
		}

		void lblMale_Tapped(object sender, EventArgs e)
		{
			// Tapping the label toggles the box, which then fires cmdMale_CheckedChanged to update
			// the other box.
			this.cmdMale.IsChecked = !this.cmdMale.IsChecked;
		}

		void cmdFemale_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			this.cmdMale.IsChecked = !this.cmdFemale.IsChecked;
		}

		void lblFemale_Tapped(object sender, EventArgs e)
		{
			this.cmdFemale.IsChecked = !this.cmdFemale.IsChecked;
		}
	}
}
