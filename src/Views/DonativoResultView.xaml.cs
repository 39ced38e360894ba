using System;
using IxleTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxleTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DonativoResultView : ContentPage
    {
		public DonativoResultView (DonativoResponseModel donativo)
		{			
			Title = "Obrigado";

			// Named labels stay null until this call.
			InitializeComponent ();

			// Only "mb" fills these labels; for other types they stay empty. A null method or type
			// throws here.
			if (donativo.method.type.Equals("mb")) {
				title.Text = "Dados para pagamento por referência multibanco:";

				entidadeLabel.Text = "Entidade";
				entidadeValue.Text = donativo.method.entity;

				refLabel.Text = "Referência";
				refValue.Text = donativo.method.reference;

				valorLabel.Text = "Valor";
				valorValue.Text = donativo.value + " €";
			}
		}


		void Handle_Clicked (object sender, System.EventArgs e)
		{
			Navigation.PopToRootAsync (false);
		}
    }
}
