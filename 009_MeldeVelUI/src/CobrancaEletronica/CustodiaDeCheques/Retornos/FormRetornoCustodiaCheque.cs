namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Retornos;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Custódia de Cheques > Retorno de Custódia de Cheques. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRetornoCustodiaCheque : Nampula.UI.Form
{
    public FormRetornoCustodiaCheque()
    {
        Text = "Retorno de Custódia de Cheques";
    }
}
