using System;

using Xamarin.Forms;

using App.Model;
using Core.SDK;
using Core.Mobile;

namespace App.Views
{
	public partial class Contents : ContentView, IView
	{
		public string xWorkType;

		public Contents()
		{
			InitializeComponent();

			// Every XAML binding here resolves against this ContentsModel.
			BindingContext = new ContentsModel();
		}

		public void OnSelectedViewModel()
		{

		}

		
		/// <summary>
		/// Wired by name from the back image's tap gesture in the XAML, so renaming needs both
		/// files.
		/// </summary>
		void cmdComeBack_Tapped(
			object sender
			, EventArgs e)
		{
			GeneralClass.This.NavigateBackModal(CoreViews.Contents);
		}
	}
}
