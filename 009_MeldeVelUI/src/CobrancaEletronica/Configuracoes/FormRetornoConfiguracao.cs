namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Parâmetros do Retorno. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRetornoConfiguracao : Nampula.UI.Form
{
    public FormRetornoConfiguracao()
    {
        Text = "Parâmetros do Retorno";
    }
}
