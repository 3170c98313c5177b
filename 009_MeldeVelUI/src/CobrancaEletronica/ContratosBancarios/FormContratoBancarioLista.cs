namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Contrato Bancário. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormContratoBancarioLista : Nampula.UI.Form
{
    public FormContratoBancarioLista()
    {
        Text = "Contrato Bancário";
    }
}
