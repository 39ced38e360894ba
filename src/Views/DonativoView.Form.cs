using System;
using System.Text.RegularExpressions;
using IxleTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxleTro.Globals;
using IxleTro.Globals.Sanitizers;
using Xamarin.Essentials;

namespace IxleTro.Views
{
    public partial class DonativoView : ContentPage
    {
        StackLayout MainGrid;
        ScrollView scrollview;
        Label DonativoLabel;
        Label DonativoLabelDesc;
        Label TypeError;
        StackLayout FormType;
        Label Info;
        StackLayout FormInfo;
        Entry Nome;
        Label NomeError;
        Entry Email1;
        Label Email1Error;
        Label Email1ErrorInvalid;
        Entry Email2;
        Label Email2Error;
        Label Email2ErrorConfirm;
        Label Email2ErrorInvalid;
        Entry telefone;
        Label telefoneError;
        Entry morada;
        Label moradaError;
        Entry localidade;
        Label localidadeError;
        Entry cpostal;
        Label cpostalError;
        Picker pais;
        DatePicker datanascimento;
        Entry nif;
        Label nifError;
        Label nifErrorLength;
        Picker paisnif;
        Button confirmar;

        /// <summary>
        /// Builds the page in code. The order of FormInfo's children fixes the on-screen input
        /// numbers the tests use, from Nome [1] to the NIF country [11] with no panel open.
        /// </summary>
        void InitializeComponent()
        {
            DonativoLabel = new Label { Text = "Donativo", FontSize = 28 };
            DonativoLabel.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");

            DonativoLabelDesc = new Label { Text = "Escolha um meio de pagamento", FontSize = 16 };
            DonativoLabelDesc.SetDynamicResource(Label.FontFamilyProperty, "LightFont");

            TypeError = new Label
            {
                Text = "Tem de selecionar um meio de pagamento",
                FontSize = 12,
                TextColor = Color.Red,
                IsVisible = false
            };

            FormType = new StackLayout { Spacing = 10, VerticalOptions = LayoutOptions.CenterAndExpand };

            var separador = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#E6E6E6"),
                Margin = new Thickness(0, 20, 0, 20)
            };

            Info = new Label { Text = "Informação Pessoal", FontSize = 28 };
            Info.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");

            Nome = new Entry();
            NomeError = createErrorLabel("Este campo é obrigatório", true);
            var nomeField = createField(createFieldLabel("Nome"), Nome, NomeError);

            Email1 = new Entry { Keyboard = Keyboard.Email };
            Email1Error = createErrorLabel("Este campo é obrigatório", true);
            Email1ErrorInvalid = createErrorLabel("Este email não é válido", true);
            var email1Field = createField(createFieldLabel("Email"), Email1, Email1Error, Email1ErrorInvalid);

            Email2 = new Entry { Keyboard = Keyboard.Email };
            Email2Error = createErrorLabel("Este campo é obrigatório", false);
            Email2ErrorConfirm = createErrorLabel("O campo Email e Confirmar Email não são iguais", true);
            Email2ErrorInvalid = createErrorLabel("Este email não é válido", true);
            var email2Field = createField(createFieldLabel("Confirmar Email"), Email2, Email2Error, Email2ErrorConfirm, Email2ErrorInvalid);

            telefone = new Entry { Keyboard = Keyboard.Telephone };
            telefoneError = createErrorLabel("Este campo é obrigatório", true);
            var telefoneField = createField(createFieldLabel("Telefone"), telefone, telefoneError);

            morada = new Entry();
            moradaError = createErrorLabel("Este campo é obrigatório", true);
            var moradaField = createField(createFieldLabel("Morada"), morada, moradaError);

            localidade = new Entry();
            localidadeError = createErrorLabel("Este campo é obrigatório", true);
            var localidadeField = createField(createFieldLabel("Localidade"), localidade, localidadeError);

            cpostal = new Entry();
            cpostal.Behaviors.Add(new MaskedBehavior { Mask = "XXXX-XXX" });
            cpostalError = createErrorLabel("Este campo é obrigatório", true);
            var cpostalField = createField(createFieldLabel("Código Postal"), cpostal, cpostalError);

            pais = new Picker();
            var paisField = createField(createFieldLabel("País"), pais);

            datanascimento = new DatePicker();
            var datanascimentoField = createField(createFieldLabel("Data de Nascimento"), datanascimento);

            nif = new Entry { Keyboard = Keyboard.Numeric };
            nif.Behaviors.Add(new MaskedBehavior { Mask = "XXXXXXXXX" });
            nifError = createErrorLabel("Este campo é obrigatório", true);
            nifErrorLength = createErrorLabel("Este campo tem de ter 9 dígitos", true);
            var nifField = createField(createFieldLabel("Nº de Contribuinte"), nif, nifError, nifErrorLength);
            Grid.SetColumn(nifField, 0);

            paisnif = new Picker();
            var paisnifField = createField(new Label { Text = " ", FontSize = 14 }, paisnif);
            Grid.SetColumn(paisnifField, 1);

            var nifGrid = new Grid { ColumnSpacing = 16 };
            nifGrid.Children.Add(nifField);
            nifGrid.Children.Add(paisnifField);

            var ajuda = new FormattedString();
            ajuda.Spans.Add(new Span { Text = "Em caso de dúvida ligue " });
            ajuda.Spans.Add(createLinkSpan("210000001", Call1));
            ajuda.Spans.Add(new Span { Text = " / " });
            ajuda.Spans.Add(createLinkSpan("210000002", Call2));
            ajuda.Spans.Add(new Span { Text = " ou envie um email para " });
            ajuda.Spans.Add(createLinkSpan("info@charity.example", SendMail));

            var ajudaLabel = new Label { FontSize = 14, LineHeight = 1.3, FormattedText = ajuda };
            ajudaLabel.SetDynamicResource(Label.FontFamilyProperty, "LightFont");

            var ajudaField = new StackLayout { Spacing = 8, Margin = new Thickness(0, 20, 0, 0) };
            ajudaField.Children.Add(ajudaLabel);

            FormInfo = new StackLayout { Spacing = 16, VerticalOptions = LayoutOptions.CenterAndExpand };
            FormInfo.Children.Add(nomeField);
            FormInfo.Children.Add(email1Field);
            FormInfo.Children.Add(email2Field);
            FormInfo.Children.Add(telefoneField);
            FormInfo.Children.Add(moradaField);
            FormInfo.Children.Add(localidadeField);
            FormInfo.Children.Add(cpostalField);
            FormInfo.Children.Add(paisField);
            FormInfo.Children.Add(datanascimentoField);
            FormInfo.Children.Add(nifGrid);
            FormInfo.Children.Add(ajudaField);

            var conteudo = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            conteudo.Children.Add(DonativoLabel);
            conteudo.Children.Add(DonativoLabelDesc);
            conteudo.Children.Add(TypeError);
            conteudo.Children.Add(FormType);
            conteudo.Children.Add(separador);
            conteudo.Children.Add(Info);
            conteudo.Children.Add(FormInfo);

            var margens = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(16, 16, 16, 48),
                Spacing = 0
            };
            margens.Children.Add(conteudo);

            scrollview = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = margens };

            confirmar = new Button { Text = "Confirmar" };
            confirmar.Clicked += Handle_Clicked;
            confirmar.HorizontalOptions = LayoutOptions.FillAndExpand;
            confirmar.FontAttributes = FontAttributes.Bold;
            confirmar.FontSize = 18;
            confirmar.BorderWidth = 0;
            confirmar.CornerRadius = 0;
            confirmar.VerticalOptions = LayoutOptions.FillAndExpand;
            confirmar.BackgroundColor = Color.FromHex("#0074CC");
            confirmar.TextColor = Color.White;

            var barraBotao = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                HeightRequest = 50
            };
            barraBotao.Children.Add(confirmar);

            MainGrid = new StackLayout { Spacing = 0 };
            MainGrid.Children.Add(scrollview);
            MainGrid.Children.Add(barraBotao);

            Content = MainGrid;
        }

        Label createFieldLabel(String text)
        {
            var label = new Label { Text = text, FontSize = 14 };
            label.SetDynamicResource(Label.FontFamilyProperty, "RegularFont");
            return label;
        }

        /// <summary>
        /// Every error label starts hidden; the checks below only toggle IsVisible.
        /// </summary>
        Label createErrorLabel(String text, Boolean lightFont)
        {
            var label = new Label { Text = text, FontSize = 12, TextColor = Color.Red, IsVisible = false };
            if (lightFont)
            {
                label.SetDynamicResource(Label.FontFamilyProperty, "LightFont");
            }
            return label;
        }

        StackLayout createField(params View[] children)
        {
            var field = new StackLayout { Spacing = 8 };
            foreach (var child in children)
            {
                field.Children.Add(child);
            }
            return field;
        }

        Span createLinkSpan(String text, EventHandler tapped)
        {
            var span = new Span { Text = text, TextColor = Color.Blue, TextDecorations = TextDecorations.Underline };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            span.GestureRecognizers.Add(tap);
            return span;
        }


        /// <summary>
        /// The Email1 block runs last and its results win: an empty or invalid Email1 hides the
        /// mismatch error that the Email2 checks may have shown.
        /// </summary>
        void validaEmail()
        {
            var emailIsValid = Vars.IsValidEmail(Email2.Text);
            Boolean emailNaoEIgual = false;
            // The comparison is exact and case-sensitive; null and "" count as different.
            if (Email1.Text != Email2.Text)
            {
                emailNaoEIgual = true;
            }
            if (emailIsValid == true && emailNaoEIgual == false)
            {
                Email1ErrorInvalid.IsVisible = false;
                Email2ErrorInvalid.IsVisible = false;
                Email2ErrorConfirm.IsVisible = false;
            }
            else
            {
                if (emailIsValid == false)
                {
                    Email2ErrorInvalid.IsVisible = true;
                    Email1Error.IsVisible = false;
                    Email2ErrorConfirm.IsVisible = false;
                }
                else {
                    Email2ErrorInvalid.IsVisible = false;
                    Email1Error.IsVisible = false;
                    Email2ErrorConfirm.IsVisible = false;
                }
                if (emailNaoEIgual == true && emailIsValid == true)
                {
                    Email2ErrorConfirm.IsVisible = true;
                    Email1Error.IsVisible = false;
                    Email2ErrorInvalid.IsVisible = false;
                }
                else
                {
                    Email2ErrorConfirm.IsVisible = false;
                }
            }
            // Email2's colour follows its format only, not whether it matches Email1.
            changeColor(Email2, emailIsValid);


            if (Email1.Text == "" || Email1.Text == null)
            {
                Email1Error.IsVisible = true;
                Email1ErrorInvalid.IsVisible = false;
                Email2ErrorConfirm.IsVisible = false;
            }
            else
            {
                Email1Error.IsVisible = false;
            }

            if (!String.IsNullOrEmpty(Email1.Text)) {
                var email1IsValid = Vars.IsValidEmail(Email1.Text);
                if (email1IsValid == true)
                {
                    Email1ErrorInvalid.IsVisible = false;
                }
                else
                {
                    Email1ErrorInvalid.IsVisible = true;
                    Email1Error.IsVisible = false;
                    Email2ErrorConfirm.IsVisible = false;
                }
                changeColor(Email1, email1IsValid);
            }
        }

        void logicaNif()
        {
            // Length is checked only for the "PT" NIF country and a non-empty NIF: 12345 is
            // flagged, and an empty NIF is left to nifError.
            if (paisnif.SelectedItem?.ToString() == "PT" && nif.Text != null && nif.Text.Length != 9 && nif.Text.Length != 0)
            {
                nifErrorLength.IsVisible = true;
            }
            else
            {
                nifErrorLength.IsVisible = false;
            }
        }

        void changeColor(Entry inputType, Boolean validInput) {
            if (validInput == true) {
                inputType.TextColor = Vars.TextColor;
            }
            else
            {
                inputType.TextColor = Color.Red;
            }
        }

        void changeColorForLoopEntry(Entry inputType, Boolean validInput)
        {
            // An empty entry keeps the normal colour even while its required error shows.
            if (validInput == true || inputType.Text == null || inputType.Text == "")
            {
                inputType.TextColor = Vars.TextColor;
            }
            else
            {
                inputType.TextColor = Color.Red;
            }
        }

        void validaIsEmpty(Entry inputType, Label errorTextEntry)
        {
            if (inputType.Text == "" || inputType.Text == null)
            {
                errorTextEntry.IsVisible = true;
            }
            else
            {
                errorTextEntry.IsVisible = false;
            }
        }

        void validaIsEmptyOrMin9(Entry inputType, Label errorTextEntry)
        {
            if (inputType.Text == "" || inputType.Text == null || inputType.Text.Length != 9)
            {
                errorTextEntry.IsVisible = true;
            }
            else if (inputType.Text.Length == 9 || inputType.Text == "" || inputType.Text == null)
            {
                errorTextEntry.IsVisible = false;
            }
        }

        void validaIsEmptyOrNonBrasil(Entry inputType, Label errorTextEditor, String pais)
        {
            // The postal code is required only when "Portugal" is picked; with no country or any
            // other, an empty one passes.
            if ((inputType.Text == "" || inputType.Text == null) && pais == "Portugal")
            {
                errorTextEditor.IsVisible = true;
            }
            else
            {
                errorTextEditor.IsVisible = false;
            }
        }

        void changeColorEntry(Entry inputType, Label errorTextEntry)
        {
            // Unlike changeColorForLoopEntry, this turns an empty entry red.
            if (errorTextEntry.IsVisible == true || inputType.Text == "" || inputType.Text == null)
            {
                inputType.TextColor = Color.Red;
            }
            else
            {
                inputType.TextColor = Vars.TextColor;
            }
        }


        void validaTelefone()
        {
            if (telefone.Text == "" || telefone.Text == null)
            {
                telefoneError.IsVisible = true;
            }
            else
            {
                telefoneError.IsVisible = false;
            }
            telefone.TextColor = Telefone.validateFormat(telefone.Text, telefoneError);
        }

        void validaLocalidade() {
            validaIsEmpty(morada, moradaError);
            validaIsEmpty(localidade, localidadeError);
            validaIsEmptyOrNonBrasil(cpostal, cpostalError, pais.SelectedItem?.ToString());

            changeColorEntry(morada, moradaError);
            changeColorEntry(localidade, localidadeError);
            changeColorEntry(cpostal, cpostalError);


            if (pais.SelectedItem?.ToString() == "Brasil" || Regex.IsMatch(cpostal.Text ?? "", @"^\d{4}-\d{3}$")) {
                cpostalError.IsVisible = false;
            }
        }

        void validaOutros()
        {
            validaIsEmpty(nif, nifError);

            nif.TextColor = Nif.validateFormat(nif.Text, nifError);

            // Checking also selects the first NIF country when none is chosen, a change the donor
            // sees.
            if (paisnif.SelectedItem == null)
            {
                paisnif.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Every check runs in one pass, so all failing fields are flagged together rather than
        /// stopping at the first.
        /// </summary>
        void validaCampos() {
            validaIsEmpty(Nome, NomeError);
            // Nome's colour reads the error label set on the line before, so this order matters.
            changeColorForLoopEntry(Nome, !NomeError.IsVisible);

            validaEmail();
            validaTelefone();
            validaLocalidade();
            validaOutros();
        }
    }
}
