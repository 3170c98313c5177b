namespace MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Instruções de Protesto / Cliente. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormInstrucaoDeProtestoPorParceiro : Nampula.UI.Form
{
    public FormInstrucaoDeProtestoPorParceiro()
    {
        Text = "Instruções de Protesto / Cliente";
    }
}
