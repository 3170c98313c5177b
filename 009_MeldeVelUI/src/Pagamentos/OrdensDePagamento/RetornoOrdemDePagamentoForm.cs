namespace MeldeVel.UI.Pagamentos.OrdensDePagamento;

/// <summary>
/// The screen of the menu entry TortaRia > Pagamento > Retorno da Ordem de Pagamento Eletrônico. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class RetornoOrdemDePagamentoForm : Nampula.UI.Form
{
    public RetornoOrdemDePagamentoForm()
    {
        Text = "Retorno da Ordem de Pagamento Eletrônico";
    }
}
