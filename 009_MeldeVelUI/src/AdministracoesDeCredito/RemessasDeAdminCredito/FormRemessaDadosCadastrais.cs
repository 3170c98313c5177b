namespace MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Administração de Crédito > Remessa de Dados Cadastrais. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormRemessaDadosCadastrais : Nampula.UI.Form
{
    public FormRemessaDadosCadastrais()
    {
        Text = "Remessa de Dados Cadastrais";
    }
}
