namespace MeldeVel.UI.ConciliacaoDeCartao.AnaliseComissaoTarifas;

/// <summary>
/// The screen of the menu entry TortaRia > Conciliação de Cartão > Análise de Comissões. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class AnaliseComissaoTarifaForm : Nampula.UI.Form
{
    public AnaliseComissaoTarifaForm()
    {
        Text = "Análise de Comissões";
    }
}
