namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Parâmetros Renegociação. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRenegociacaoParametroLista : Nampula.UI.Form
{
    public FormRenegociacaoParametroLista()
    {
        Text = "Parâmetros Renegociação";
    }
}
