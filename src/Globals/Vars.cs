/*
 * Holds the app's shared settings and helpers. Services reads ApiUrl, AccountId and ApiKey on
 * every request, and since these three are plain static fields rather than constants, a host can
 * change them before a request is sent. App calls GetFont to fill its font resources. The
 * sanitizers return TextColor when the text they check is valid.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace IxleTro.Globals
{
    public static class Vars
    {
        /// <summary>
        /// The colour the Telefone and Nif sanitizers return when a value passes their check and
        /// its error label is hidden.
        /// </summary>
        public static readonly Color TextColor = Color.FromHex("#353535");
        public const string PhoneNumber = "700000000";
        public const int FontTitleForm = 14;

        /// <summary>
        /// The easypay API 2.0 that the donations are sent to, ending in "/". The merchant's
        /// AccountId and ApiKey are placeholders, like the "Merchant Key" the form sends.
        /// </summary>
        public static string ApiUrl = "https://api.prod.easypay.pt/2.0/";
        /// <summary>
        /// Sent unchanged as the AccountId and ApiKey headers of every request Services posts.
        /// </summary>
        public static string AccountId = "Merchant AccountId";
        public static string ApiKey = "Merchant ApiKey";

        /// <summary>
        /// Portugal is placed first, ahead of the alphabetical rest, so it takes index 0.
        /// </summary>
        public static readonly String[] Paises = new String[] { "Portugal", "Alemanha", "Andorra", "Angola", "Antigua e Barbuda", "Antilhas Holandesas", "Arábia Saudita", "Argélia", "Argentina", "Austrália", "Áustria", "Bahamas", "Bahrein", "Bangladesh", "Barbados", "Bélgica", "Belize", "Benin", "Bermudas", "Bolívia", "Botsuana", "Brasil", "Brunei", "Bulgária", "Burkina Faso", "Burundi", "Butão", "Cabo Verde", "Camarões", "Camboja", "Canadá", "Chade", "Chile", "China", "Chipre", "Colômbia", "Congo", "Coreia do Norte", "Coreia do Sul", "Costa do Marfim", "Costa Rica", "Croácia", "Cuba", "Dinamarca", "Djibouti", "Dominica", "Egito", "El Salvador", "Emirados Árabes Unidos", "Equador", "Eslováquia", "Eslovênia", "Espanha", "Estados Unidos da América", "Estônia", "Etiópia", "Fiji", "Filipinas", "Finlândia", "França", "Gabão", "Gâmbia", "Gana", "Geórgia", "Gibraltar", "Grã-Bretanha", "Grécia", "Guadalupe", "Guam", "Guatemala", "Guiana", "Haiti", "Holanda (Países Baixos)", "Honduras", "Hong Kong", "Hungria", "Ilhas Turks e Caicos", "Ilhas Virgens Americanas", "Ilhas Virgens Britânicas", "Índia", "Indonésia", "Irã", "Iraque", "Irlanda", "Islândia", "Israel", "Itália", "Iugoslávia", "Jamaica", "Japão", "Jordânia", "Kuwait", "Laos", "Lesoto", "Letônia", "Líbano", "Libéria", "Lituânia", "Luxemburgo", "Malásia", "Malta", "Marrocos", "Martinica", "Maurício", "México", "Moçambique", "Mônaco", "Namíbia", "Nepal", "Nicarágua", "Nigéria", "Noruega", "Nova Zelândia", "Omã", "Ornã", "Ornã", "Paquistão (Estado Islâmico do Paquistão)", "Paraguai", "Peru", "Polônia", "Porto Rico", "Qatar", "Quênia", "RepúblicaCentro-Afric", "República Dominicana", "República Tcheca", "Romênia", "Ruanda", "Rússia", "Samoa Americana", "Senegal", "Serra Leoa", "Singapura", "Síria (República Árabe Síria)", "Somália", "Sri Lanka", "Sudão", "Suécia", "Suíça", "Tailândia", "Taiwan", "Tanzânia", "Trinidad-Tobago", "Tunísia", "Turquia", "Ucrânia", "Uganda", "Uruguai", "Vaticano", "Venezuela", "Vietnã", "Zaire", "Zâmbia", "Zimbábue" };

        /// <summary>
        /// The family of the platform's own font for "Bold", "Regular" or "Light".
        /// </summary>
        public static string GetFont(string weight)
        {
            // On iOS the weight becomes a Helvetica Neue face: "Regular" gives "HelveticaNeue" and
            // "Bold" gives "HelveticaNeue-Bold". Any other string is appended as it stands, so
            // "Light" gives "HelveticaNeue-Light".
            if (Device.RuntimePlatform == Device.iOS)
                return weight == "Regular" ? "HelveticaNeue" : "HelveticaNeue-" + weight;

            // Any platform other than iOS gets a generic sans-serif family: "Bold" maps to the
            // medium face, "Light" to the light face, and "Regular" or any other string to plain
            // "sans-serif".
            return weight == "Bold" ? "sans-serif-medium" : weight == "Light" ? "sans-serif-light" : "sans-serif";
        }

        public static bool IsValidEmail(string email)
        {
            return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
