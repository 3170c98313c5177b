namespace MeldeVel.UI.CobrancaEletronica.RemessasCobranca;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Arquivo de Remessa. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRemessaCobranca : Nampula.UI.Form
{
    public FormRemessaCobranca()
    {
        Text = "Arquivo de Remessa";
    }
}
