using Expandable;
using IxleTro.Globals;
using IxleTro.Interfaces;
using IxleTro.Models;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Capture = IxleTro.Models.Capture;

namespace IxleTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DonativoView : ContentPage
	{
        ExpandableView evmb;
        ExpandableView evdd;
        Label datapdError;
        Label titularError;
        Label ibanError;
        Label valorddError;
        Label valormbError;
        Label ibanErrorLength;
        Picker periocidade;
        Picker metodo;
        Entry valordd;
        Entry valormb;
        Entry titular;
        Entry iban;
        DatePicker datapd;

        string Type = string.Empty;
        string[] Metodos = new string[] { "Débito Direto"};
        string[] Periocidade = new string[] { "Mensal", "Trimestral", "Semestral", "Anual"};
        string[] Frequencias = new string[] { "1M", "3M", "6M", "1Y"};
        string[] PaisNIF = new string[] { "PT", "ES", "Outro" };

        string country_code = "PT";
        string phone_ind = string.Empty;
        string phone_number = string.Empty;
        Services serviceAPI = new Services();
        IHudService hud = DependencyService.Get<IHudService>();

        public DonativoView()
		{
            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Formulário";

            InitializeComponent();


            pais.ItemsSource = Vars.Paises;
            pais.SelectedIndex = 0;

            paisnif.ItemsSource = PaisNIF;
            paisnif.SelectedIndex = 0;

            var primeiro = new Label
            {
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#f5f5f5"),
                FontFamily = Vars.GetFont("Bold"),
                TextColor = Vars.TextColor,
                Text = "Débito Direto"
            };

            var segundo = new Label
            {
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#f5f5f5"),
                TextColor = Vars.TextColor,
                FontFamily = Vars.GetFont("Bold"),
                Text = "Multibanco"
            };

            periocidade = new Picker
            {
                ItemsSource = Periocidade,
                SelectedIndex = 0
            };

            metodo = new Picker
            {
                ItemsSource = Metodos,
                SelectedIndex = 0
            };


            valordd = new Entry
            {
                Keyboard = Keyboard.Numeric,
                Text = "5.00"
            };

            datapdError = new Label
            {
                FontFamily = Vars.GetFont("Light"),
                Text = "Este campo é obrigatório",
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.Red,
            };

            datapd = new DatePicker
            {
                Format = "yyyy-MM-dd"
            };

            titularError = new Label
            {
                FontFamily = Vars.GetFont("Light"),
                Text = "Este campo é obrigatório",
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.Red,
            };

            titular = new Entry
            {

            };

            ibanError = new Label
            {
                FontFamily = Vars.GetFont("Light"),
                Text = "Este campo é obrigatório",
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.Red,
            };

            ibanErrorLength = new Label
            {
                FontFamily = Vars.GetFont("Light"),
                Text = "IBAN não é válido",
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.Red,
            };

            valorddError = new Label
            {
                FontFamily = Vars.GetFont("Light"),
                Text = "Este campo é obrigatório",
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.Red,
            };

            valormbError = new Label
            {
                FontFamily = Vars.GetFont("Light"),
                Text = "Este campo é obrigatório",
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.Red,
            };

            iban = new Entry
            {
                Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeCharacter)
            };

            iban.Behaviors.Add(new MaskedBehavior()
            {
                Mask = "XXXX XXXX XXXX XXXX XXXX XXXX X"
            });

            // Both panels are built here so tapping one header can collapse the other. The
            // templates reuse the same field instances, so their values survive collapsing and
            // re-expanding.
            evdd = new ExpandableView
            {
                PrimaryView = primeiro,
                Spacing = 0,
                SecondaryViewTemplate = new DataTemplate(() =>
                {
                    var first = new StackLayout { Spacing = 8, BackgroundColor = Color.FromHex("#f5f5f5"), Padding = new Thickness(10, 10, 10, 35) };
                    first.Children.Add(new Label { Text = "Periocidade", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    first.Children.Add(periocidade);
                    first.Children.Add(new Label { Text = "Método de Pagamento", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    first.Children.Add(metodo);
                    first.Children.Add(new Label { Text = "Valor (€)", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    first.Children.Add(valordd);
                    first.Children.Add(valorddError);
                    first.Children.Add(new Label { Text = "Primeiro Débito", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    first.Children.Add(datapd);
                    first.Children.Add(datapdError);
                    first.Children.Add(new Label { Text = "Titular", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    first.Children.Add(titular);
                    first.Children.Add(titularError);
                    first.Children.Add(new Label { Text = "IBAN", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    first.Children.Add(iban);
                    first.Children.Add(ibanError);
                    first.Children.Add(ibanErrorLength);
                    return first;
                })
            };

            valormb = new Entry
            {
                Keyboard = Keyboard.Numeric,
                Text = "5.00"
            };

            evmb = new ExpandableView
            {
                Spacing = 0,
                PrimaryView = segundo,
                SecondaryViewTemplate = new DataTemplate(() =>
                {
                    var second = new StackLayout { Padding = 10, BackgroundColor = Color.FromHex("#f5f5f5"), Spacing = 8 };
                    second.Children.Add(new Label { Text = "Valor (€)", FontSize = Vars.FontTitleForm, FontFamily = Vars.GetFont("Regular") });
                    second.Children.Add(valormb);
                    second.Children.Add(valormbError);

                    return second;
                })
            };

            var tapdd = new TapGestureRecognizer();
            // Tapping a header records the chosen payment type and closes the other panel, so only
            // one payment type is active at a time.
            tapdd.Tapped += (s, e) => {
                Type = "dd";

                TypeError.IsVisible = false;

                if (evmb.IsExpanded)
                {
                    evmb.IsExpanded = false;
                }
            };
            primeiro.GestureRecognizers.Add(tapdd);

            var tapmb = new TapGestureRecognizer();
            tapmb.Tapped += (s, e) => {
                Type = "mb";

                TypeError.IsVisible = false;
                if (evdd.IsExpanded)
                {
                    evdd.IsExpanded = false;
                }
            };
            segundo.GestureRecognizers.Add(tapmb);

            FormType.Children.Add(evdd);
            FormType.Children.Add(evmb);

            Email1.Completed += (object sender, EventArgs e) => {
                Email2.Focus();
            };

#if __IOS__
            scrollview.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollview.Padding = new Thickness(16, 16, 16, 48);

#endif

            Email2.Completed += (object sender, EventArgs e) => {
                validaEmail();
            };
            Email2.Unfocused += (object sender, FocusEventArgs e) => {
                validaEmail();
            };
            nif.Completed += (object sender, EventArgs e) => {
                logicaNif();
            };
            confirmar.Clicked += delegate {
                validaCampos();
            };
        }

        void Call1(object sender, EventArgs e)
        {
            try
            {
                // The Xamarin.Essentials dialer throws FeatureNotSupportedException on devices
                // without telephony, which is why that case gets its own message.
                PhoneDialer.Open("210000001");
            }
            catch (ArgumentNullException)
            {
                DisplayAlert("Erro", "Tente novamente.", "OK");
                // Number was null or white space
            }
            catch (FeatureNotSupportedException)
            {
                DisplayAlert("Erro", "Não suportado.", "OK");
                // Phone Dialer is not supported on this device.
            }
            catch (Exception)
            {
                DisplayAlert("Erro", "Tente novamente.", "OK");
                // Other error has occurred.
            }
        }

        void Call2(object sender, EventArgs e)
        {
            try
            {
                PhoneDialer.Open("210000002");
            }
            catch (ArgumentNullException)
            {
                DisplayAlert("Erro", "Tente novamente.", "OK");
                // Number was null or white space
            }
            catch (FeatureNotSupportedException)
            {
                DisplayAlert("Erro", "Não suportado.", "OK");
                // Phone Dialer is not supported on this device.
            }
            catch (Exception)
            {
                DisplayAlert("Erro", "Tente novamente.", "OK");
                // Other error has occurred.
            }
        }

        /// <summary>
        /// Any failure to open the mail client is ignored silently, with no alert shown.
        /// </summary>
        void SendMail(object sender, EventArgs e)
        {
            try
            {
                Device.OpenUri(new Uri("mailto:info@charity.example"));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Checks the whole form, then sends a Multibanco single payment or a direct-debit mandate
        /// depending on Type, and opens the result page on success.
        /// </summary>
        void Handle_Clicked(object sender, EventArgs e)
        {
            if(!evmb.IsExpanded && !evdd.IsExpanded)
            {
                Type = string.Empty;
            }

            if (string.IsNullOrEmpty(Type))
            {
                TypeError.IsVisible = true;
                return;
            }

            TypeError.IsVisible = false;

            int count = 0;
            float value = 0;

            // Only the chosen payment type's own fields are checked, and the other type's error
            // labels are hidden so messages from an earlier attempt at the other option don't stay
            // on screen. The amount is read with "." or "," as the decimal point; an amount that is
            // empty or not a number shows the amount's error label.
            if(Type.Equals("mb"))
            {
                if (!float.TryParse(valormb.Text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    valormbError.IsVisible = true;
                    count = 1;
                }
                else
                    valormbError.IsVisible = false;

                valorddError.IsVisible = false;
                datapdError.IsVisible = false;
                titularError.IsVisible = false;
                ibanError.IsVisible = false;
                ibanErrorLength.IsVisible = false;
            }
            else if (Type.Equals("dd"))
            {
                if (!float.TryParse(valordd.Text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    valorddError.IsVisible = true;
                    count = 1;
                }
                else
                    valorddError.IsVisible = false;

                // DateTime.ToString() never returns an empty string, so this branch cannot mark
                // the date as missing; the picker always holds a date.
                if (string.IsNullOrEmpty(datapd.Date.ToString()))
                {
                    datapdError.IsVisible = true;
                    count = 1;
                }
                else
                    datapdError.IsVisible = false;

                if (string.IsNullOrEmpty(titular.Text))
                {
                    titularError.IsVisible = true;
                    count = 1;
                }
                else
                    titularError.IsVisible = false;

                if (string.IsNullOrEmpty(iban.Text))
                {
                    ibanError.IsVisible = true;
                    ibanErrorLength.IsVisible = false;
                    count = 1;
                }
                else if(iban.Text.Replace(" ", "").Length < 25)
                {
                    ibanError.IsVisible = false;
                    ibanErrorLength.IsVisible = true;
                    count = 1;
                }
                else
                {
                    // The first two characters are taken as the country code sent with the
                    // mandate. If they are digits, the IBAN is rejected with the same "not valid"
                    // label that the length check uses.
                    country_code = iban.Text.ElementAt(0).ToString() + iban.Text.ElementAt(1).ToString();

                    if (Regex.IsMatch(country_code, @"^\d+$"))
                    {
                        //Is numeric.
                        ibanError.IsVisible = false;
                        ibanErrorLength.IsVisible = true;
                        count = 1;
                    }
                    else
                    {
                        //Is not numeric.
                        ibanError.IsVisible = false;
                        ibanErrorLength.IsVisible = false;
                    }


                }


                // The Multibanco amount error is hidden so it doesn't stay visible after switching
                // to direct debit.
                valormbError.IsVisible = false;
            }

            // The donor fields below are checked for both payment types, and every failing field
            // is flagged in the same pass, not just the first.
            if (string.IsNullOrEmpty(Nome.Text))
            {
                NomeError.IsVisible = true;
                count = 1;
            }
            else
                NomeError.IsVisible = false;

            if (string.IsNullOrEmpty(Email1.Text))
            {
                Email1Error.IsVisible = true;
                count = 1;
            }
            else
                Email1Error.IsVisible = false;

            if (string.IsNullOrEmpty(Email2.Text))
            {
                Email2Error.IsVisible = true;
                count = 1;
            }
            else
                Email2Error.IsVisible = false;

            
            if (string.IsNullOrEmpty(telefone.Text))
            {
                telefoneError.IsVisible = true;
                count = 1;
            }
            else
                telefoneError.IsVisible = false;


            if (string.IsNullOrEmpty(morada.Text))
            {
                moradaError.IsVisible = true;
                count = 1;
            }
            else
                moradaError.IsVisible = false;


            if (string.IsNullOrEmpty(localidade.Text))
            {
                localidadeError.IsVisible = true;
                count = 1;
            }
            else
                localidadeError.IsVisible = false;


            if (string.IsNullOrEmpty(cpostal.Text))
            {
                cpostalError.IsVisible = true;
                count = 1;
            }
            else
                cpostalError.IsVisible = false;

            // The length check only needs at least 9 characters; longer values pass.
            if (string.IsNullOrEmpty(nif.Text))
            {
                nifError.IsVisible = true;
                nifErrorLength.IsVisible = false;
                count = 1;
            }
            else if(nif.Text.Length < 9)
            {
                nifError.IsVisible = false;
                nifErrorLength.IsVisible = true;
                count = 1;
            }
            else
            {
                nifErrorLength.IsVisible = false;
                nifError.IsVisible = false;
            }

            // Format and match checks run only when both e-mail fields are filled, so an empty
            // field shows just the "required" message.
            if(!string.IsNullOrEmpty(Email1.Text) && !string.IsNullOrEmpty(Email2.Text))
            {
                if(!Vars.IsValidEmail(Email1.Text))
                {
                    Email1ErrorInvalid.IsVisible = true;
                    count = 1;
                }
                else
                {
                    Email1ErrorInvalid.IsVisible = false;
                }

                if (!Vars.IsValidEmail(Email2.Text))
                {
                    Email2ErrorInvalid.IsVisible = true;
                    count = 1;
                }
                else
                {
                    Email2ErrorInvalid.IsVisible = false;
                }

                // The comparison is ordinal and case-sensitive, so addresses that differ only in
                // letter case count as a mismatch.
                if (!Email1.Text.Equals(Email2.Text))
                {
                    Email2ErrorConfirm.IsVisible = true;
                    count = 1;
                }
                else
                {
                    Email2ErrorConfirm.IsVisible = false;
                }
            }
            else
            {
                Email1ErrorInvalid.IsVisible = false;
                Email2ErrorInvalid.IsVisible = false;
                Email2ErrorConfirm.IsVisible = false;
            }


            // count works as a flag: any failed check sets it to 1 and nothing is sent.
            if (count == 1)
                return;

            SinglePaymentModel sp = new SinglePaymentModel();
            FrequentPaymentModel fp = new FrequentPaymentModel();

            // Connectivity is checked only after validation, so field errors are shown even when
            // the device is offline.
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                DisplayAlert("Erro", "Sem ligação à internet disponível", "OK");
                return;
            }

            if (Type.Equals("mb"))
            {
                sp = new SinglePaymentModel
                {
                    type = "sale",
                    currency = "EUR",
                    method = Type,
                    value = value,
                    capture = new Capture
                    {
                        capture_date = DateTime.Now.ToString("yyyy-MM-dd"),
                        descriptive = "Donativo Campanha Exemplo"
                    },
                    customer = new Customer
                    {
                        name = Nome.Text,
                        email = Email1.Text,
                        phone = telefone.Text,
                        fiscal_number = nif.Text
                    }
                };




                // The HUD stays up until the request returns, and the request runs off the UI
                // thread so the page stays responsive.
                hud.Show("Aguarde", MaskType.Black, -1);

                Task.Run(async ()=>
                {
                    var s = await serviceAPI.AddSinglePayment(sp);

                    // Navigation and HUD changes must happen on the main thread, so the result is
                    // marshalled back here before touching the UI.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        hud.Dismiss();

                        // A null result only dismisses the HUD; no error is shown and the donor
                        // stays on the form.
                        if (s != null)
                        {
                            // The amount shown on the result page comes from the submitted value,
                            // not from the response.
                            s.value = sp.value.ToString();
                            await Navigation.PushAsync(new DonativoResultView(s));
                        }
                    });
                    
                });

                return;
            }
            else if (Type.Equals("dd"))
            {
                // For direct debit the entered amount is sent as min_value, with the chosen
                // periodicity as the frequency and the first-debit date as the start.
                fp = new FrequentPaymentModel()
                {
                    currency = "EUR",
                    method = Type,
                    customer = new Customer
                    {
                        name = Nome.Text,
                        email = Email1.Text,
                        phone = telefone.Text,
                        fiscal_number = nif.Text
                    },
                    key = "Merchant Key",
                    min_value = value,
                    frequency = Frequencias[periocidade.SelectedIndex],
                    start_time = datapd.Date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                    sdd_mandate = new SddMandate()
                    {
                        key = "Pagamento Frequente",
                        iban = iban.Text,
                        name = Nome.Text,
                        email = Email1.Text,
                        phone = telefone.Text,
                        account_holder = titular.Text,
                        country_code = country_code
                    }
                };

                hud.Show("Aguarde", MaskType.Black, -1);

                Task.Run(async () =>
                {
                    var p = await serviceAPI.AddFrequentPayment(fp);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        hud.Dismiss();

                        // As with Multibanco, a null result leaves the user on the form without a
                        // message.
                        if (p != null)
                        {
                            await Navigation.PushAsync(new DonativoResultView(p));
                        }
                    });
                });

            }
        }
    }
}
