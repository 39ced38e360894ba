/*
 * Builds the home screen entirely in code: a scrolling column with header art, headings and an
 * appeal text, then three white cards for bank transfer, a phone line with its cost shown, and an
 * online donation form, followed by a slogan block and a contacts section. A fixed bar of four
 * social links is laid over the bottom of the screen. The constructor assembles every view and
 * attaches tap recognizers. The three named handlers and the inline lambdas do the work: copying
 * to the clipboard, opening the dialer, or handing a URI to the system. The only field, hud, is
 * used solely by the copy handler.
 */
using System;
using IxleTro.Globals;
using IxleTro.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxleTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentPage
    {
        /// <summary>
        /// Resolved when the page is constructed, before the constructor body runs. If no
        /// IHudService implementation is registered, DependencyService.Get returns null. ShowToast
        /// in Copy_TappedAsync then throws after the clipboard has already been written, and that
        /// method's catch shows the error alert.
        /// </summary>
        IHudService hud = DependencyService.Get<IHudService>();
        public HomeView()
        {
            // Hides the navigation bar while this page is hosted in a NavigationPage. The empty
            // back title is what a page pushed on top of this one shows beside its back arrow.
            // Both are attached properties, so setting them before InitializeComponent works.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
            InitializeComponent();

            // Root of the scrollable content. The header image, the magenta band and the main
            // column are all children of this layout and are drawn in the order they are added
            // near the end of the constructor, so the column sits over the art.
            AbsoluteLayout content = new AbsoluteLayout();
            Image back = new Image
            {
                Source = "back.png",
                Aspect = Aspect.AspectFill,
            };

            // With every flag proportional, the header image spans the full width and 21 percent
            // of the absolute layout's height from the top. AspectFill crops the picture rather
            // than stretching it.
            AbsoluteLayout.SetLayoutBounds(back, new Rectangle(0, 0, 1, 0.21));
            AbsoluteLayout.SetLayoutFlags(back, AbsoluteLayoutFlags.All);

            Image magenta = new Image
            {
                Source = "rect1.png",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The magenta band has an absolute height (485 on tablets, 515 otherwise) but a
            // proportional position and width. A proportional Y places the child at (parent height
            // − child height) × 0.15. On a phone with a 3000-unit tall layout, the band's top
            // therefore sits at (3000 − 515) × 0.15 ≈ 373.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                AbsoluteLayout.SetLayoutBounds(magenta, new Rectangle(0, 0.15, 1, 485));
                AbsoluteLayout.SetLayoutFlags(magenta, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(magenta, new Rectangle(0, 0.15, 1, 515));
                AbsoluteLayout.SetLayoutFlags(magenta, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            }

            // Main vertical column holding every section in order: logo, heading, circled
            // subtitle, appeal text, donation cards, slogan block and contacts. The 40-unit
            // spacing is applied between each adjacent pair of these seven children.
            StackLayout layout = new StackLayout
            {
                Spacing = 40,
                Padding = 0
            };

            Image logo = new Image
            {
                Source = "logowhite.png",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 228,
                HeightRequest = 110,
                Margin = new Thickness(30, 15, 0, 0)
            };

            layout.Children.Add(logo);

            Label title = new Label
            {
                Text = "Junte-se a nós!",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Bold"),
                FontSize = 40,
                Margin = new Thickness(30, 0, 30, 0)

            };

            layout.Children.Add(title);

            // Three star columns in a 2:6:2 ratio put the circled subtitle in the middle 60
            // percent of the width. At 400 units wide, the columns come out as 80, 240 and 80.
            Grid subtitleGrid = new Grid();
            subtitleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            subtitleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            subtitleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            subtitleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            Image circle = new Image()
            {
                Source = "circulo.png",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };

            Label title1 = new Label
            {
                Text = "Faça um",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Light"),
                FontSize = 38,
                Margin = new Thickness(10, 0, 10, 0)

            };

            Label title2 = new Label
            {
                Text = "Donativo",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Bold"),
                FontSize = 38,
                Margin = new Thickness(10, 0, 10, 0)
            };

            StackLayout title1n2 = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 5,
                Children =
                {
                    title1,
                    title2
                }
            };

            // The circle and the two-line text share column 1, row 0. The text is added second, so
            // it is drawn on top of the circle image. The side columns stay empty and only provide
            // the margins.
            subtitleGrid.Children.Add(circle, 1, 0);
            subtitleGrid.Children.Add(title1n2, 1, 0);
            layout.Children.Add(subtitleGrid);

            Label description = new Label
            {
                Text = "A sua ajuda faz a diferença! Ao fazer um donativo à Fundação Exemplo está a contribuir para que mais rapidamente os nossos cientistas encontrem a cura ou novas terapias para as doenças que nos afetam a todos.",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = 20,
                FontFamily = Vars.GetFont("Regular"),
                Margin = new Thickness(40, 0, 40, 30)
            };

            layout.Children.Add(description);

            // Single-cell grid used to overlay two layers: the column of decorative images and the
            // donation cards. itemsLayout is added to the same cell later, so the cards end up
            // above the images.
            Grid patients = new Grid();

            patients.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            patients.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // The decorative images alternate between end and start alignment. The −30 margin on
            // the aligned side pushes each image 30 units past that screen edge, so it appears cut
            // off.
            Image blue = new Image()
            {
                Source = "azul.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 190,
                HeightRequest = 190,
                Margin = new Thickness(0, 0, -30, 0)
            };

            Image yellow = new Image()
            {
                Source = "amarelo.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 170,
                HeightRequest = 170,
                Margin = new Thickness(-30, 0, 0, 0)
            };

            Image pink = new Image()
            {
                Source = "rosa.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 170,
                HeightRequest = 170,
                Margin = new Thickness(0, 0, -30, 0)
            };

            Image blue1 = new Image()
            {
                Source = "azul1.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 170,
                HeightRequest = 170,
                Margin = new Thickness(-30, 0, 0, 0)
            };

            Image yellow1 = new Image()
            {
                Source = "amarelo.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 200,
                HeightRequest = 200,
                Margin = new Thickness(0, 0, -30, 0)
            };

            // Five images spaced 20 apart, with 55 units of empty space after the last one. This
            // column shares its grid cell with itemsLayout instead of following it.
            StackLayout images = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 20,
                Padding = new Thickness(0, 0, 0, 55),
                Children =
                {
                    blue,
                    yellow,
                    pink,
                    blue1,
                    yellow1
                }
            };

            patients.Children.Add(images);

            // Holds the three donation cards 80 units apart, with 10 units of padding on each
            // side.
            StackLayout itemsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 80,
                Padding = new Thickness(10,0,10,0)
            };

            // Tap target for copying the bank details. The gradient strip and the button caption
            // are overlaid in one cell, and the grid itself carries the recognizer attached below
            // the payment card.
            Grid copy = new Grid();

            copy.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            copy.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Image line1 = new Image
            {
                Source = "gradient2.png",
                Aspect = Aspect.Fill,
                HeightRequest = 50,
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center
            };

            // The button is only a styled caption. InputTransparent lets touches pass through to
            // the copy grid's recognizer; without it, the tap would go to this Button, which has
            // no Clicked handler here.
            Button button_copy = new Button
            {
                Text = "Copiar IBAN",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 30,
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Bold"),
                InputTransparent = true
            };

            // Its 50-unit height matches the gradient image's height, so the caption lines up over
            // the gradient strip.
            StackLayout stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 50,
                Padding = 0,
                Children =
                {
                    button_copy
                }
            };

            copy.Children.Add(line1);
            copy.Children.Add(stack);

            // White card listing transfer details: a heading, two caption-and-value label pairs,
            // and the copy grid as the last child. The IBAN text shown here is separate from the
            // fixed string Copy_TappedAsync puts on the clipboard, so editing one does not change
            // the other.
            Frame payment = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.White,
                CornerRadius = 25f,
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = 15,
                    Children =
                    {
                        //title
                        new Label
                            {
                                Text = "Transferência",
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Vars.TextColor,
                                FontFamily = Vars.GetFont("Bold"),
                                FontSize = 36,
                                Margin = new Thickness(0,0,0,10)
                            },
                        //Iban
                        new Label
                            {
                                Text = "IBAN:",
                                HorizontalTextAlignment = TextAlignment.Start,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Vars.TextColor,
                                FontFamily = Vars.GetFont("Light"),
                                FontSize = 16
                            },
                        new Label
                            {
                                Text = "PT50 0000 0000 00000000 000 00",
                                HorizontalTextAlignment = TextAlignment.Start,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Vars.TextColor,
                                FontFamily = Vars.GetFont("Bold"),
                                FontSize = 20
                            },
                         //bic/swift
                        new Label
                            {
                                Text = "BIC SWIFT:",
                                HorizontalTextAlignment = TextAlignment.Start,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Vars.TextColor,
                                FontFamily = Vars.GetFont("Light"),
                                FontSize = 16
                            },
                        new Label
                            {
                                Text = "CGDIPTLP",
                                HorizontalTextAlignment = TextAlignment.Start,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Vars.TextColor,
                                FontFamily = Vars.GetFont("Bold"),
                                FontSize = 20
                            },
                        // button copy
                        copy,

                    }
                }
            };

            // The recognizer goes on the copy grid rather than on the whole card, so only the
            // gradient button area triggers Copy_TappedAsync; tapping the labels does nothing.
            var tgrcopy = new TapGestureRecognizer();
            tgrcopy.Tapped += Copy_TappedAsync;
            copy.GestureRecognizers.Add(tgrcopy);


            itemsLayout.Children.Add(payment);



            // Same overlay pattern as the copy grid: gradient strip underneath, input-transparent
            // button on top, and the tap handled by the grid.
            Grid textCall = new Grid();
            textCall.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            textCall.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Image line2 = new Image
            {
                Source = "gradient2.png",
                Aspect = Aspect.Fill,
                HeightRequest = 50,
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center
            };

            // InputTransparent lets the tap reach tgrCall on textCall. The number in this text is only
            // a label; the dialer is opened with Vars.PhoneNumber, so the two are kept in step by
            // hand.
            Button button_call = new Button
            {
                Text = "Ligue 700 00 00 00",
                Image = "telefone.png",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 30,
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Bold"),
                InputTransparent = true
            };

            StackLayout stack2 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 50,
                Padding = 0,
                Children =
                {
                    button_call
                }
            };

            textCall.Children.Add(line2);
            textCall.Children.Add(stack2);


            // Call card: the tappable textCall grid followed by a label stating the call's cost,
            // spaced 30 apart.
            Frame call = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.White,
                CornerRadius = 25f,
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = 30,
                    Children =
                    {
                        textCall,
                            new Label
                            {
                                Text = "(custo da chamada: 1€ + IVA)",
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Vars.TextColor,
                                FontFamily = Vars.GetFont("Light"),
                                FontSize = 16
                            }
                    }
                }
            };

            var tgrCall = new TapGestureRecognizer();
            tgrCall.Tapped += Call_TappedAsync;
            // The tap target is the whole textCall grid; the cost label below it is not tappable.
            textCall.GestureRecognizers.Add(tgrCall);

            itemsLayout.Children.Add(call);



            // Third card, built like the other two. This grid receives the taps that open the
            // donation form through Easypay_TappedAsync.
            Grid textEasypay = new Grid();
            textEasypay.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            textEasypay.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Image line3 = new Image
            {
                Source = "gradient2.png",
                Aspect = Aspect.Fill,
                HeightRequest = 50,
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center
            };

            Button button_donate = new Button
            {
                Text = "Efetuar Donativo",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 30,
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Bold"),
                InputTransparent = true
            };

            StackLayout stack3 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 50,
                Padding = 0,
                Children =
                {
                    button_donate
                }
            };

            textEasypay.Children.Add(line3);
            textEasypay.Children.Add(stack3);


            // Shows a logo image above the tappable grid. Only the grid has a recognizer, so
            // tapping the logo does nothing.
            Frame easypay = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.White,
                CornerRadius = 25f,
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = 30,
                    Children =
                    {
                        new Image
                            {
                                Source = "easypay.png",
                                HorizontalOptions = LayoutOptions.Center, 
                                VerticalOptions = LayoutOptions.Center
                            },
                        textEasypay
                    }
                }
            };

            var tgrEasypay = new TapGestureRecognizer();
            tgrEasypay.Tapped += Easypay_TappedAsync;
            textEasypay.GestureRecognizers.Add(tgrEasypay);

            itemsLayout.Children.Add(easypay);

            // itemsLayout is added after the images to the same cell, so the cards draw above the
            // decorative pictures. The whole overlay then becomes one section of the main column.
            patients.Children.Add(itemsLayout);
            layout.Children.Add(patients);

            // Slogan block: the ellipse image fills the cell behind three stacked labels. Its −25
            // horizontal margins stretch it 25 units past each side of the grid, and Aspect.Fill
            // lets it distort to that size.
            Grid faith = new Grid();

            faith.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            faith.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Image ellipse = new Image()
            {
                Source = "elipse.png",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill,
                Margin = new Thickness(-25,0,-25,0)
            };

            Label title3 = new Label
            {
                Text = "DESCOBRIR A CURA.",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 30,
                Margin = new Thickness(30,0,30,0)

            };

            Label title4 = new Label
            {
                Text = "MUDAR ATITUDES.",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 30,
                Margin = new Thickness(30, 0, 30, 0)
            };

            Label title5 = new Label
            {
                Text = "JUNTE-SE A NÓS.",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 30,
                Margin = new Thickness(30, 0, 30, 0)
            };

            StackLayout description1n2 = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 5,
                Children =
                {
                    title3,
                    title4,
                    title5
                }
            };

            faith.Children.Add(ellipse);
            faith.Children.Add(description1n2);
            layout.Children.Add(faith);

            // Contacts section built as four layers in one cell, drawn in add order: background
            // image, small icon, heading text, then the stack of contact entries.
            Grid contacts = new Grid();
            contacts.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            contacts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Image cyan = new Image
            {
                Source = "rect2.png",
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };


            // The icon and heading are positioned only by margins from the cell's top-left corner.
            // The text's left margin of 50 puts it to the right of the icon, and its top margin of
            // 93, against the icon's 80, shifts it down slightly.
            Image contactIcon = new Image
            {
                Source = "rosapeq.png",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 80, 0, 0)
            };

            Label contactTxt = new Label
            {
                Text = "Contactos",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Bold"),
                FontSize = 40,
                Margin = new Thickness(50,93,0,0)
            };


            // Android gets a larger heading offset (60, 105) than the default (50, 93). The icon's
            // margin is not adjusted, so the gap between icon and text differs by platform.
            if (Device.RuntimePlatform == Device.Android)
            {
                contactTxt.Margin = new Thickness(60,105,0,0);
            }

            // The 200-unit top padding starts the contact entries below the heading and icon that
            // share this cell. The bottom padding adds empty space after the last entry. Android
            // uses 220 and 230 instead.
            StackLayout stackContact = new StackLayout
            {
                Padding = new Thickness(15, 200, 15, 250),
                Spacing = 30,
                VerticalOptions = LayoutOptions.StartAndExpand
            };


            if (Device.RuntimePlatform == Device.Android)
            {
                stackContact.Padding = new Thickness(15, 220, 15, 230);
            }

            Image iconMail = new Image
            {
                Source = "mail.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label textMail = new Label
            {
                Text = "info@charity.example",
                Margin = new Thickness(30, 0, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 18
            };

            // Opens the system mail handler with a mailto URI. Any exception is caught and
            // ignored, so a failed tap gives the user no feedback.
            var tgrMail = new TapGestureRecognizer();
            tgrMail.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri("mailto:info@charity.example"));
                }
                catch (Exception)
                {
                }
            };
            textMail.GestureRecognizers.Add(tgrMail);

            Image iconMap = new Image
            {
                Source = "map.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label labelmap = new Label
            {
                Text = "Rua Exemplo, n.º 1 0000-000 Cidade - Portugal",
                Margin = new Thickness(30, 0, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 18
            };

            // Builds a map search URL from the label's own text, so editing the address label also
            // changes the search. Only iOS and Android assign a URL. The empty catch swallows any
            // exception from building or opening the Uri.
            var tgrMap = new TapGestureRecognizer();
            tgrMap.Tapped += (s, e) =>
            {
                try
                {
                    string url = string.Empty;

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        url = string.Format("https://maps.apple.com/maps?q={0}", labelmap.Text); //apple;
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        url = string.Format("https://maps.google.com/maps?q={0}", labelmap.Text); //google maps
                    }

                    Device.OpenUri(new Uri(url));
                }
                catch (Exception)
                {
                }
            };

            labelmap.GestureRecognizers.Add(tgrMap);

            Image iconPhone = new Image
            {
                Source = "phone.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label textPhone = new Label
            {
                Text = "(+351) 200 000 001",
                Margin = new Thickness(30, 0, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 18
            };

            // Dials a number written directly in this call rather than read from textPhone, so the
            // label and this string must be changed together. The specific exception types must
            // come before the general Exception, or C# rejects the code. A blank number raises
            // ArgumentNullException and an unsupported device raises FeatureNotSupportedException;
            // each ends in an alert.
            var tgrPhone = new TapGestureRecognizer();
            tgrPhone.Tapped += async (s, e) =>
            {
                try
                {
                    PhoneDialer.Open("200000001");
                }
                catch (ArgumentNullException)
                {
                    await DisplayAlert("Erro","Tente novamente.","OK");
                }
                catch (FeatureNotSupportedException)
                {
                    await DisplayAlert("Erro","Não suportado.","OK");
                }

                catch (Exception)
                {
                    await DisplayAlert("Erro", "Tente novamente.", "OK");
                }
            };

            textPhone.GestureRecognizers.Add(tgrPhone);


            Label textPhone2 = new Label
            {
                Text = "(+351) 200 000 002",
                Margin = new Thickness(30, 0, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 18
            };

            // Same handling as the first number, applied to the second label's hard-coded number.
            var tgrPhone2 = new TapGestureRecognizer();
            tgrPhone2.Tapped += async (s, e) =>
            {
                try
                {
                    PhoneDialer.Open("200000002");
                }
                catch (ArgumentNullException)
                {
                    await DisplayAlert("Erro", "Tente novamente.", "OK");
                }
                catch (FeatureNotSupportedException)
                {
                    await DisplayAlert("Erro", "Não suportado.", "OK");
                }

                catch (Exception)
                {
                    await DisplayAlert("Erro", "Tente novamente.", "OK");
                }
            };

            textPhone2.GestureRecognizers.Add(tgrPhone2);

            // Both phone labels sit in their own tighter stack, 10 apart, so they form a single
            // entry under the one phone icon in the contact stack, which spaces its children 30
            // apart.
            StackLayout Phones = new StackLayout
            {
              Orientation = StackOrientation.Vertical,
              Spacing = 10,
              Children =
              {
                 textPhone,
                 textPhone2,
              }
            };

            Image iconLock = new Image
            {
                Source = "lock.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            Label textLock = new Label
            {
                Text = "Política de privacidade",
                Margin = new Thickness(30, 0, 30, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = Vars.GetFont("Regular"),
                FontSize = 18
            };

            // Opens the privacy policy page. As with the other contact links, any failure is
            // caught and ignored.
            var tgrLock = new TapGestureRecognizer();
            tgrLock.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri("http://www.charity.example/#privacidade"));
                }
                catch (Exception)
                {
                }
            };
            textLock.GestureRecognizers.Add(tgrLock);

            // Entries are added as icon then text, four times. The stack's 30-unit spacing
            // separates every child, including each icon from its own text.
            stackContact.Children.Add(iconMail);
            stackContact.Children.Add(textMail);
            stackContact.Children.Add(iconMap);
            stackContact.Children.Add(labelmap);
            stackContact.Children.Add(iconPhone);
            stackContact.Children.Add(Phones);
            stackContact.Children.Add(iconLock);
            stackContact.Children.Add(textLock);



            contacts.Children.Add(cyan, 0, 0);
            contacts.Children.Add(contactIcon, 0, 0);
            contacts.Children.Add(contactTxt, 0, 0);
            contacts.Children.Add(stackContact, 0, 0);

            layout.Children.Add(contacts);


            // The main column fills the whole absolute layout. It is added last below, so it draws
            // above the header image and the magenta band.
            AbsoluteLayout.SetLayoutBounds(layout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(layout, AbsoluteLayoutFlags.All);

            content.Children.Add(back);
            content.Children.Add(magenta);
            content.Children.Add(layout);

            // The white background shows wherever the header art, band and section images leave
            // gaps. The scroll view is what lets the tall column move while the footer bar stays
            // in place.
            ScrollView mainScrollView = new ScrollView
            {
                BackgroundColor = Color.White,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = content

            };

            // RelativeLayout lets the scroll view and the footer bar be positioned independently.
            // The footer is added second, so it floats above the scrolled content.
            RelativeLayout mainView = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand

            };

            // These constraints give the scroll view the parent's full width and height. The X and
            // Y constraints take the parent's own position values.
            mainView.Children.Add(mainScrollView,
                Constraint.RelativeToParent((parent) => {
                    return parent.X;
                }),
                Constraint.RelativeToParent((parent) => {
                    return parent.Y;
                }),
                Constraint.RelativeToParent((parent) => {
                    return parent.Width;
                }),
                Constraint.RelativeToParent((parent) => {
                    return parent.Height;
                }));

            // Height of the footer bar: 120 by default, 100 on Android. It sets the grid row
            // height, the footer image's requested height and the bar's placement constraints, so
            // changing it moves all three together.
            int heightbottom = 120;

            if(Device.RuntimePlatform == Device.Android)
            {
                heightbottom = 100;
            }

            // Four equal star columns, one per social link. At 400 units wide, each column is 100.
            Grid bottomView = new Grid();
            bottomView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(heightbottom) });
            bottomView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            bottomView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            bottomView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            bottomView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


            Image footer = new Image()
            {
                HeightRequest = heightbottom,
                Source = "rect.png",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Same pattern as the donation buttons: the icon Button is input-transparent, so the
            // tap falls through to fbLayout's recognizer, which covers the layout's whole area.
            Button fb = new Button()
            {
                Image = "facebook.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 0,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                InputTransparent = true
            };

            // The 30-unit left margin here, together with the 30-unit right margin on the fourth
            // layout, insets the outer icons from the screen edges.
            StackLayout fbLayout = new StackLayout
            {          
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30,0,0,0),
                Children =
                {
                    fb
                }

            };

            // Each social link opens its page through the system handler. Exceptions are caught
            // and ignored.
            var fblink = new TapGestureRecognizer();
            fblink.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri("https://www.facebook.com/examplecharity"));
                }
                catch (Exception)
                {
                }
            };
            fbLayout.GestureRecognizers.Add(fblink);


            Button ytube = new Button()
            {
                Image = "youtube.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 0,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                InputTransparent = true
            };

            StackLayout ytLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    ytube
                }

            };

            var ytLink = new TapGestureRecognizer();
            ytLink.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri("https://www.youtube.com/user/examplecharity"));
                }
                catch (Exception)
                {
                }
            };
            ytLayout.GestureRecognizers.Add(ytLink);


            Button twitter = new Button()
            {
                Image = "twitter.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 0,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                InputTransparent = true
            };

            StackLayout twitterLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    twitter
                }
            };

            var twLink= new TapGestureRecognizer();
            twLink.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri("https://twitter.com/examplecharity"));
                }
                catch (Exception)
                {
                }
            };
            twitterLayout.GestureRecognizers.Add(twLink);


            Button instagram = new Button()
            {
                Image = "instagram.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderWidth = 0,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                InputTransparent = true
            };

            StackLayout inslayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0,0,30,0),
                Children =
                {
                   instagram
                }

            };

            var insLink = new TapGestureRecognizer();
            insLink.Tapped += (s, e) =>
            {
                try
                {
                    Device.OpenUri(new Uri("https://www.instagram.com/examplecharity"));
                }
                catch (Exception)
                {
                }
            };
            inslayout.GestureRecognizers.Add(insLink);

            // The footer image is added first and spans all four columns. The four link layouts,
            // added after it, each take one column on top of it.
            bottomView.Children.Add(footer, 0, 0);
            Grid.SetColumnSpan(footer, 4);
            bottomView.Children.Add(fbLayout, 0, 0);
            bottomView.Children.Add(ytLayout, 1, 0);
            bottomView.Children.Add(twitterLayout, 2, 0);
            bottomView.Children.Add(inslayout, 3, 0);

            // Added after the scroll view, so it covers the bottom of the screen and stays put
            // while the content scrolls. Its width follows the parent, and its height is the fixed
            // heightbottom.
            mainView.Children.Add(bottomView,
                Constraint.RelativeToParent((parent) => {
                    return parent.X;
                }),
                Constraint.RelativeToParent((parent) => {
                    // The bar is placed heightbottom - 10 above the parent's bottom edge and given
                    // its row's height, heightbottom, so its lowest 10 fall below that edge.
                    return parent.Height-heightbottom+10;
                }),
                Constraint.RelativeToParent((parent) => {
                    return parent.Width;
                }),
                Constraint.RelativeToParent((parent) => {
                    return heightbottom;
                }));

            // Replaces any content InitializeComponent set, so this tree is all the page shows.
            Content = mainView;

        }

        /// <summary>
        /// Handler for the copy grid. As an async void event handler, it has no caller to pass an
        /// exception to, so both the clipboard write and the toast are inside the try. A failure in
        /// either one shows the error alert. The clipboard receives a fixed string, not the text of
        /// the IBAN label.
        /// </summary>
        async void Copy_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await Clipboard.SetTextAsync("PT50000000000000000000000");
                // Reached only after the clipboard write completes without throwing, so the toast
                // is never shown for a failed copy.
                hud.ShowToast("Copiado", MaskType.Black, true, 1000);

            }
            catch (Exception)
            {
                await DisplayAlert("Erro", "Tente novamente.", "OK");
            }
        }

        /// <summary>
        /// Call card handler. It dials Vars.PhoneNumber and maps errors the same way as the contact
        /// phone handlers: a blank number or an unsupported device each get their own alert, and
        /// anything else falls to the general catch.
        /// </summary>
        async void Call_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                PhoneDialer.Open(Vars.PhoneNumber);
            }
            catch (ArgumentNullException)
            {
                await DisplayAlert("Erro", "Tente novamente.", "OK");
            }
            catch (FeatureNotSupportedException)
            {
                await DisplayAlert("Erro", "Não suportado.", "OK");
            }

            catch (Exception)
            {
                await DisplayAlert("Erro", "Tente novamente.", "OK");
            }
        }

        /// <summary>
        /// Opens the fixed donation form URL. Unlike the footer and contact links, a failure here
        /// is reported with an alert instead of being ignored, and the method is async only so it
        /// can await that alert.
        /// </summary>
        async void Easypay_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri("https://www.easypay.pt/form/?f=example-charity"));
            }
            catch (Exception)
            {
                await DisplayAlert("Erro", "Tente novamente.", "OK");
            }
        }
    }
}
