namespace MeldeVel.UI.CobrancaEletronica.AdministracoesDeAprovacao;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Administração de Aprovação de Renegociação. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormAdministracaoDeAprovacaoCobrancaListar : Nampula.UI.Form
{
    public FormAdministracaoDeAprovacaoCobrancaListar()
    {
        Text = "Administração de Aprovação de Renegociação";
    }
}
