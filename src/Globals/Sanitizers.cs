using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace IxleTro.Globals.Sanitizers
{
    /// <summary>
    /// The colour of a phone number's text: red while its error label shows or it is not digits,
    /// with an optional leading + and spaces.
    /// </summary>
    public static class Telefone
    {
        public static Color validateFormat(string text, Label error)
        {
            if (error.IsVisible || text == null || !Regex.IsMatch(text, @"^\+?( *\d)+ *$"))
                return Color.Red;

            return Vars.TextColor;
        }
    }

    /// <summary>
    /// The colour of a NIF's text: red while its error label shows or it is not exactly 9 digits.
    /// </summary>
    public static class Nif
    {
        public static Color validateFormat(string text, Label error)
        {
            if (error.IsVisible || text == null || !Regex.IsMatch(text, @"^\d{9}$"))
                return Color.Red;

            return Vars.TextColor;
        }
    }
}
