namespace MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Administração de Crédito > Remessa Administração de Crédito. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRemessaAdminCredito : Nampula.UI.Form
{
    public FormRemessaAdminCredito()
    {
        Text = "Remessa Administração de Crédito";
    }
}
