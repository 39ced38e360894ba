using System.Text.RegularExpressions;
using IxleTro.Globals;
using Xamarin.Essentials;
using Xunit;

namespace IxleTro.Tests
{
    /// <summary>
    /// The form's inputs, numbered on screen: with no panel open Nome is [1] and the NIF [10]; the
    /// Multibanco panel adds its amount as [1]; the direct-debit panel adds six, the IBAN [6].
    /// </summary>
    public class DonativoTests : OnThePhone
    {
        public DonativoTests()
        {
            Do("tap Formulário");
        }

        [Fact]
        public void Payment_type_opens_its_panel_closes_the_other_and_is_required()
        {
            Assert.Contains("Tem de selecionar um meio de pagamento", Do("tap Confirmar", "show"));

            var debit = Do("tap Débito Direto", "show");
            Assert.Contains("Periocidade", debit);
            Assert.DoesNotContain("Tem de selecionar um meio de pagamento", debit);

            var multibanco = Do("tap Multibanco", "show");
            Assert.Contains("Valor (€)", multibanco);
            Assert.DoesNotContain("Periocidade", multibanco);

            // Tapping the already open Multibanco closes it, so no type is chosen and the message
            // returns.
            Assert.Contains("Tem de selecionar um meio de pagamento", Do("tap Multibanco", "tap Confirmar", "show"));
        }

        [Fact]
        public void Multibanco_donation_shows_entity_reference_and_amount_and_Fechar_goes_back()
        {
            Do("tap Multibanco");
            // Nome is [2] because the amount takes [1]; the amount is left as the panel has it,
            // and the service line is still expected to say 5 EUR.
            Donor(2);
            var printed = Do("tap Confirmar", "wait Referência");
            // The line printed while sending gives the entity and the nine-digit reference; the
            // screen must then show those same two values, in this order, followed by the amount.
            var payment = Regex.Match(printed, @"easypay single .*: 5 EUR, entity (\d+), reference (\d{9})");
            Assert.True(payment.Success, printed);

            var result = Do("show");
            Assert.Contains($"Entidade\n{payment.Groups[1]}\nReferência\n{payment.Groups[2]}\nValor\n5 €", result);
            Assert.Contains("Escolha um meio de pagamento", Do("tap Fechar", "show"));
        }

        [Fact]
        public void Direct_debit_donation_thanks_the_donor()
        {
            // Inputs 1 to 6 belong to the direct-debit panel: Anual is sent as the 1Y period,
            // 10,50 with its decimal comma is read as 10.5, and the IBAN is sent grouped in fours.
            Do("tap Débito Direto", "set 1 Anual", "set 3 10,50", "set 4 2027-01-05", "set 5 Ana Silva", "set 6 PT50000201231234567890154");
            // Nome is [7], after the panel's six inputs.
            Donor(7);
            var printed = Do("tap Confirmar", "wait Obrigado pelo seu contributo");
            Assert.Contains("10.5 EUR every 1Y from 2027-01-05 00:00, IBAN PT50 0002 0123 1234 5678 9015 4", printed);

            var result = Do("show");
            Assert.Contains("= Obrigado =", result);
            // A direct debit ends with thanks and no Multibanco entity or reference.
            Assert.DoesNotContain("Entidade", result);
        }

        [Fact]
        public void Confirmar_flags_every_failed_check_in_one_pass_and_sends_nothing()
        {
            // Under Multibanco the NIF is [11]; the amount is not a number, Email Confirmar [4] is
            // not an address and the NIF has four digits, while Telefone through Código Postal
            // stay empty.
            Do("tap Multibanco", "set 1 abc", "set 2 Ana Silva", "set 3 ana@example.pt", "set 4 ana.example.pt", "set 11 1234");
            var screen = Do("tap Confirmar", "show");

            // The amount, Telefone, Morada, Localidade and Código Postal; a filled-in Nome stays uncoloured.
            Assert.Equal(5, Regex.Matches(screen, "Este campo é obrigatório").Count);
            Assert.Matches(@"(?m)^\[2\] Ana Silva$", screen);
            Assert.Contains("[4] ana.example.pt (red)", screen);
            Assert.Contains("Este email não é válido", screen);
            Assert.Contains("Este campo tem de ter 9 dígitos", screen);
            // Once [4] holds a valid address, its mismatch with [3] is what Confirmar reports.
            Assert.Contains("O campo Email e Confirmar Email não são iguais", Do("set 4 outra@example.pt", "tap Confirmar", "show"));

            // Clearing the NIF removes its digit check, so an empty NIF is accepted.
            Assert.DoesNotContain("Este campo tem de ter 9 dígitos", Do("set 11", "tap Confirmar", "show"));
            // No waiting hud is on screen, so none of these attempts started a request.
            Assert.DoesNotContain("hud Aguarde", Do("show"));
        }

        [Fact]
        public void Confirmar_refuses_an_iban_too_short_or_without_a_country_code()
        {
            Do("tap Débito Direto");

            // Too few characters fail, and so does a full-length number with no letters in front;
            // only the complete IBAN passes, even with every donor field empty.
            Assert.Contains("IBAN não é válido", Do("set 6 PT5000", "tap Confirmar", "show"));
            Assert.Contains("IBAN não é válido", Do("set 6 5000000201231234567890154", "tap Confirmar", "show"));
            Assert.DoesNotContain("IBAN não é válido", Do("set 6 PT50000201231234567890154", "tap Confirmar", "show"));
        }

        [Fact]
        public void Offline_donor_is_told_so_and_nothing_is_sent()
        {
            Do("tap Multibanco");
            Donor(2);
            // Set after the base constructor put the phone online, so only this test runs offline.
            Connectivity.NetworkAccess = NetworkAccess.None;

            var printed = Do("tap Confirmar");
            Assert.Contains("alert Erro: Sem ligação à internet disponível", printed);
            Assert.DoesNotContain("hud Aguarde", printed);
        }

        [Fact]
        public void Refused_or_unreachable_payment_dismisses_the_hud_and_keeps_the_donor_on_the_form()
        {
            // An amount of 0 gets the request refused; the output up to the wait must show the hud
            // dismissed, and the screen stays on the form.
            Do("tap Multibanco", "set 1 0");
            Donor(2);
            Assert.Contains("hud dismissed", Do("tap Confirmar", "wait Referência"));
            Assert.Contains("Escolha um meio de pagamento", Do("show"));

            // Nothing is expected to answer on port 1 of the local machine, so the same path is
            // checked for a service that cannot be reached; the amount goes back to 5 so only the
            // address differs.
            Vars.ApiUrl = "http://127.0.0.1:1/";
            Assert.Contains("hud dismissed", Do("set 1 5", "tap Confirmar", "wait Referência"));
            Assert.Contains("Escolha um meio de pagamento", Do("show"));
        }

        [Fact]
        public void Checks_run_as_the_donor_types()
        {
            // With no panel open Email is [2]; pressing enter there moves focus to Email Confirmar
            // [3].
            Assert.Contains("focus [3]", Do("set 2 ana@example.pt", "enter 2"));
            // The mismatch shows as soon as another input is edited, before any Confirmar.
            Assert.Contains("O campo Email e Confirmar Email não são iguais", Do("set 3 outra@example.pt", "set 4 912345678", "show"));
            Assert.DoesNotContain("não são iguais", Do("set 3 ana@example.pt", "enter 3", "show"));

            // The NIF is [10] here; five digits draw the nine-digit message on enter.
            Assert.Contains("Este campo tem de ter 9 dígitos", Do("set 10 12345", "enter 10", "show"));
            // Once [11] is set to ES, the same five-digit NIF no longer draws it.
            Assert.DoesNotContain("Este campo tem de ter 9 dígitos", Do("set 11 ES", "enter 10", "show"));
        }

        [Fact]
        public void Masks_group_the_iban_and_shape_postal_code_and_nif()
        {
            // With the direct-debit panel open, Código Postal is [13] and the NIF [16].
            var screen = Do("tap Débito Direto", "set 6 PT50000201231234567890154", "set 13 1000001", "set 16 1234567890", "show");

            Assert.Contains("[6] PT50 0002 0123 1234 5678 9015 4", screen);
            Assert.Contains("[13] 1000-001", screen);
            // The anchors show the tenth digit was dropped, not merely that nine are present.
            Assert.Matches(@"(?m)^\[16\] 123456789$", screen);
        }

        [Fact]
        public void Help_line_dials_and_mails()
        {
            Assert.Contains("dial 210000001", Do("tap 210000001"));
            Assert.Contains("dial 210000002", Do("tap 210000002"));
            Assert.Contains("open mailto:info@charity.example", Do("tap info@charity.example"));
        }
    }
}
