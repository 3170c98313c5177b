namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Situações do Boleto Bancário. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormSituacaoDeBoletoLista : Nampula.UI.Form
{
    public FormSituacaoDeBoletoLista()
    {
        Text = "Situações do Boleto Bancário";
    }
}
