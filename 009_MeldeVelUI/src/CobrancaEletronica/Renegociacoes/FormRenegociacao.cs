namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Renegociação. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRenegociacao : Nampula.UI.Form
{
    public FormRenegociacao()
    {
        Text = "Renegociação";
    }
}
