namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Custódia de Cheques > Administração da Custódia de Cheques. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormAdministracaoCustodiaDeCheque : Nampula.UI.Form
{
    public FormAdministracaoCustodiaDeCheque()
    {
        Text = "Administração da Custódia de Cheques";
    }
}
