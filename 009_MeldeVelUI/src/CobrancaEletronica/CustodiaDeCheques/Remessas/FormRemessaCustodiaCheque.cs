namespace MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Remessas;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Custódia de Cheques > Remessa de Custódia de Cheques. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRemessaCustodiaCheque : Nampula.UI.Form
{
    public FormRemessaCustodiaCheque()
    {
        Text = "Remessa de Custódia de Cheques";
    }
}
