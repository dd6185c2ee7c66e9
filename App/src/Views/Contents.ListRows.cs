/*
 * Builds the row templates for the list views in this content view. The first template shows an
 * icon bound from the item next to a single text. The second, for notifications, shows a fixed
 * icon beside a date stacked above a text. Each template wraps a factory that builds fresh
 * controls for each row, and those controls bind to that row's item. The selection handlers only
 * check the sender and then return.
 */
using App.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contents : ContentView, IView
    {

        //***********************************
        // Layout
        //***********************************
        DataTemplate CreateListItemTemplate()
        {
            // ListView runs this factory for each cell it creates, so no two rows share controls.
            // Each cell's BindingContext is its row item, so items need properties named Image and
            // Label.
            return new DataTemplate(() =>
            {
                Image image = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // A path that the item doesn't have leaves the image empty instead of throwing an
                // error.
                image.SetBinding(Image.SourceProperty, "Image");

                Label label = new Label
                {
                    Margin = new Thickness(5, 5, 10, 0),
                    TextColor = Color.FromHex("#434343")
                };
                label.SetBinding(Label.TextProperty, "Label");

                StackLayout layout = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 10),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                layout.Children.Add(image);
                layout.Children.Add(label);

                // ListView rows have to be Cells, so the layout is wrapped in a ViewCell.
                return new ViewCell { View = layout };
            });
        }

        DataTemplate CreateNotifyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The string converts to a file-based ImageSource, so every notification row shows
                // the same icon.
                Image image = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = "notify_dark",
                    Margin = new Thickness(10, 0, 0, 0)
                };

                // The negative top margins (-3 here, -7 on the text) pull the two labels closer
                // together in the vertical stack.
                Label lblDate = new Label
                {
                    Margin = new Thickness(5, -3, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    TextColor = Color.DarkGray
                };
                // Items in this list need a SendDate property, plus the Label property bound
                // below.
                lblDate.SetBinding(Label.TextProperty, "SendDate");

                Label lblText = new Label
                {
                    Margin = new Thickness(5, -7, 10, 0),
                    FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                    TextColor = Color.FromHex("#434343")
                };
                lblText.SetBinding(Label.TextProperty, "Label");

                StackLayout texts = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                texts.Children.Add(lblDate);
                texts.Children.Add(lblText);

                // The outer margin and orientation match the first template, so the rows of both
                // lists line up.
                StackLayout layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 10, 0, 10)
                };
                layout.Children.Add(image);
                layout.Children.Add(texts);

                return new ViewCell { View = layout };
            });
        }

        //***********************************
        // Eventos Botões
        //***********************************
        
        void lvwList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // The cast is direct, so a null sender returns here, and a sender that isn't a
            // VisualElement throws InvalidCastException. Either way, nothing else runs.
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }
        /// <summary>
        /// Same pattern as above, for the notification list.
        /// </summary>
        void lvwNotifyList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }
        /// <summary>
        /// Same pattern, for the movements list.
        /// </summary>
        void lvwMovements_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }


        /// <summary>
        /// Same pattern, for the company list.
        /// </summary>
        void lvwCompanyList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            VisualElement v = (VisualElement)sender;
            if (v == null) return;
        }
    }
}
