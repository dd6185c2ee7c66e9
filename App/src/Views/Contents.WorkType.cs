/*
 * Adds a public xWorkType string field to the partial Contents view.
 */
using System;

using Xamarin.Forms;

using App.Model;
using Core.SDK;

namespace App.Views
{
	public partial class Contents : ContentView, IView
	{
		public string xWorkType;

		public void OnSelectedViewModel()
		{

		}
	}
}
