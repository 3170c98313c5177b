namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Parâmetros Gerais. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormConfiguracaoGeral : Nampula.UI.Form
{
    public FormConfiguracaoGeral()
    {
        Text = "Parâmetros Gerais";
    }
}
