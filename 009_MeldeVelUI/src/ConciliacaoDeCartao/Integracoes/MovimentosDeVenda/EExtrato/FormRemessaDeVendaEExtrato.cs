namespace MeldeVel.UI.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;

/// <summary>
/// The screen of the menu entry TortaRia > Conciliação de Cartão > Integrações Vendas > Remessa E-Extrato. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRemessaDeVendaEExtrato : Nampula.UI.Form
{
    public FormRemessaDeVendaEExtrato()
    {
        Text = "Remessa E-Extrato";
    }
}
