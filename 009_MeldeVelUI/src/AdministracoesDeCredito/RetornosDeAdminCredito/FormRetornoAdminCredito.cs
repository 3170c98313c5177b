namespace MeldeVel.UI.AdministracoesDeCredito.RetornosDeAdminCredito;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Administração de Crédito > Retorno Administração de Crédito. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRetornoAdminCredito : Nampula.UI.Form
{
    public FormRetornoAdminCredito()
    {
        Text = "Retorno Administração de Crédito";
    }
}
