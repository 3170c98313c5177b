namespace MeldeVel.UI.Pagamentos.AdministracoesAprovacao;

/// <summary>
/// The screen of the menu entry TortaRia > Pagamento > Aprovação de Previsão de Pagamento. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class AprovacaoDePrevisoesPagamentosForm : Nampula.UI.Form
{
    public AprovacaoDePrevisoesPagamentosForm()
    {
        Text = "Aprovação de Previsão de Pagamento";
    }
}
