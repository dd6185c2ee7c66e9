/*
 * Builds two kinds of list-row cells in code: a company row with an icon, a name and an address,
 * and a movement row with an icon, a date, a description and an amount. Each factory creates new
 * controls on every call and wires them with string binding paths, so the data comes from whatever
 * object becomes the cell's binding context. The company row nests a vertical text stack inside a
 * horizontal stack, and the movement row uses a three-column grid.
 */
using App.Model;
using Xamarin.Forms;

namespace App.Views
{
    public partial class Contents : ContentView, IView
    {
        /// <summary>
        /// The paths "Image", "Company" and "Address" must match property names on the bound item,
        /// because a binding path that does not match leaves its control empty instead of raising
        /// an error.
        /// </summary>
        private static ViewCell CreateCompanyCell()
        {
            var image = new Image
            {
                WidthRequest = 30d,
                HeightRequest = 30d,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            image.SetBinding(Image.SourceProperty, "Image");

            var companyLabel = new Label
            {
                Margin = new Thickness(5d, 0d, 10d, 3d),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.FromHex("#212121")
            };
            companyLabel.SetBinding(Label.TextProperty, "Company");

            var addressLabel = new Label
            {
                Margin = new Thickness(5d, -7d, 10d, 0d),
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.DarkGray
            };
            addressLabel.SetBinding(Label.TextProperty, "Address");

            var textStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            textStack.Children.Add(companyLabel);
            textStack.Children.Add(addressLabel);

            var rowStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0d, 10d, 0d, 10d)
            };
            rowStack.Children.Add(image);
            rowStack.Children.Add(textStack);

            return new ViewCell { View = rowStack };
        }

        /// <summary>
        /// These bindings go one level deeper through "Movement.", so the bound item must expose a
        /// Movement object that carries Date, Label and Value.
        /// </summary>
        private static ViewCell CreateMovementCell()
        {
            var grid = new Grid
            {
                Margin = new Thickness(0d, 10d, 0d, 10d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // With Auto, Star and Auto, the icon and the amount take only their natural width and
            // the text column gets the rest, so a long description cannot push the amount off the
            // row.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var image = new Image
            {
                WidthRequest = 30d,
                HeightRequest = 30d,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetColumn(image, 0);
            image.SetBinding(Image.SourceProperty, "Image");
            grid.Children.Add(image);

            var textStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(textStack, 1);

            var dateLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                Margin = new Thickness(5d, 0d, 10d, 0d),
                TextColor = Color.DarkGray
            };
            dateLabel.SetBinding(Label.TextProperty, "Movement.Date");
            textStack.Children.Add(dateLabel);

            var descriptionLabel = new Label
            {
                Margin = new Thickness(5d, -5d, 10d, 0d),
                TextColor = Color.FromHex("#434343")
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Movement.Label");
            textStack.Children.Add(descriptionLabel);

            grid.Children.Add(textStack);

            var valueLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Margin = new Thickness(5d, -5d, 10d, 0d),
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#434343")
            };
            Grid.SetColumn(valueLabel, 2);
            // No converter or format string is set, so the amount shows in the bound value's
            // default text form.
            valueLabel.SetBinding(Label.TextProperty, "Movement.Value");
            grid.Children.Add(valueLabel);

            // IsEnabled set to false disables the cell, so movement rows are only for display and
            // cannot be selected.
            return new ViewCell
            {
                IsEnabled = false,
                View = grid
            };
        }
    }
}
