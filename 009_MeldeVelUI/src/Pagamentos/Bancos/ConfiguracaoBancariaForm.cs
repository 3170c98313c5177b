namespace MeldeVel.UI.Pagamentos.Bancos;

/// <summary>
/// The screen of the menu entry TortaRia > Pagamento > Configurações > Configuração de Dados Bancários. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class ConfiguracaoBancariaForm : Nampula.UI.Form
{
    public ConfiguracaoBancariaForm()
    {
        Text = "Configuração de Dados Bancários";
    }
}
