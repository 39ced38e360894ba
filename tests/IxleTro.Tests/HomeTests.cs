using Xunit;

namespace IxleTro.Tests
{
    public class HomeTests : OnThePhone
    {
        [Fact]
        public void App_reaches_its_three_screens()
        {
            Assert.Contains("Junte-se a nós!", Do("show"));
            Assert.Contains("Escolha um meio de pagamento", Do("tap Formulário", "show"));
            // The asterisks mark the selected tab.
            Assert.Contains("Início | Formulário | *Formulários*", Do("tap Formulários", "show"));
            Assert.Contains("Junte-se a nós!", Do("tap Início", "show"));
        }

        [Fact]
        public void Copiar_IBAN_copies_it_and_shows_a_toast()
        {
            var printed = Do("tap Copiar IBAN");

            // The clipboard receives the IBAN as one unbroken run of characters, and a toast
            // confirms the copy.
            Assert.Contains("clipboard PT50000000000000000000000", printed);
            Assert.Contains("toast Copiado", printed);
        }

        [Fact]
        public void Ligue_dials_the_donation_line()
        {
            // The spaces in the label are dropped from the dialled number.
            Assert.Contains("dial 700000000", Do("tap Ligue 700 00 00 00"));
        }

        [Fact]
        public void Efetuar_Donativo_opens_the_easypay_form()
        {
            // This button opens a different form from the one the Formulários tab loads in its web
            // view.
            Assert.Contains("open https://www.easypay.pt/form/?f=example-charity", Do("tap Efetuar Donativo"));
        }

        [Fact]
        public void Contacts_mail_map_dial_and_open_the_privacy_policy()
        {
            Assert.Contains("open mailto:info@charity.example", Do("tap info@charity.example"));
            // The map query carries the address exactly as tapped, with its spaces and
            // punctuation.
            Assert.Contains("open https://maps.google.com/maps?q=Rua Exemplo, n.º 1 0000-000 Cidade - Portugal", Do("tap Rua Exemplo, n.º 1 0000-000 Cidade - Portugal"));
            // The (+351) prefix and the spaces are left out of the dialled number.
            Assert.Contains("dial 200000001", Do("tap (+351) 200 000 001"));
            Assert.Contains("dial 200000002", Do("tap (+351) 200 000 002"));
            Assert.Contains("open http://www.charity.example/#privacidade", Do("tap Política de privacidade"));
        }

        [Fact]
        public void Social_bar_opens_each_page()
        {
            Assert.Contains("open https://www.facebook.com/examplecharity", Do("tap facebook.png"));
            Assert.Contains("open https://www.youtube.com/user/examplecharity", Do("tap youtube.png"));
            Assert.Contains("open https://twitter.com/examplecharity", Do("tap twitter.png"));
            Assert.Contains("open https://www.instagram.com/examplecharity", Do("tap instagram.png"));
        }

        [Fact]
        public void Web_form_shows_the_hud_while_a_page_loads()
        {
            var printed = Do("tap Formulários");
            Assert.Contains("web https://www.easypay.pt/form/?f=ixletro", printed);
            // Right after the tap the page is still loading, so the screen shows the hud with an
            // empty label.
            Assert.Contains("(hud )", Do("show"));

            // Once the wait on Formulários returns, the hud has been dismissed and is no longer on
            // screen.
            Assert.Contains("hud dismissed", Do("wait Formulários"));
            Assert.DoesNotContain("(hud", Do("show"));
        }
    }
}
