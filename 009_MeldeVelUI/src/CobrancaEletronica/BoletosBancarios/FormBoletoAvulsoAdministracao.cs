namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Cobranças Avulsas. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormBoletoAvulsoAdministracao : Nampula.UI.Form
{
    public FormBoletoAvulsoAdministracao()
    {
        Text = "Cobranças Avulsas";
    }
}
