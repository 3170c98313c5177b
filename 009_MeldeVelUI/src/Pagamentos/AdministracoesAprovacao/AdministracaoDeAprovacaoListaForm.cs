namespace MeldeVel.UI.Pagamentos.AdministracoesAprovacao;

/// <summary>
/// The screen of the menu entry TortaRia > Pagamento > Configurações > Administração de Aprovação. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class AdministracaoDeAprovacaoListaForm : Nampula.UI.Form
{
    public AdministracaoDeAprovacaoListaForm()
    {
        Text = "Administração de Aprovação";
    }
}
