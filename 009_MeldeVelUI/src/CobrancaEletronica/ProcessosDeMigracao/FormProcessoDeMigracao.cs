namespace MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Integração > Assistente para Migração de Dados. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormProcessoDeMigracao : Nampula.UI.Form
{
    public FormProcessoDeMigracao()
    {
        Text = "Assistente para Migração de Dados";
    }
}
