namespace MeldeVel.UI.AdministracoesDeCredito.HistoricosDeAdminCredito;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Administração de Crédito > Arquivos de Administração de Crédito. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormArquivosAdministracaoDeCredito : Nampula.UI.Form
{
    public FormArquivosAdministracaoDeCredito()
    {
        Text = "Arquivos de Administração de Crédito";
    }
}
