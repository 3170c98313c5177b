namespace MeldeVel.UI.CobrancaEletronica.ImportacoesBoletosOutrosSoftware;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Integração > Assistente para Importação de Boletos de Outros Softwares. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormImportacaoBoletosOutroSoftware : Nampula.UI.Form
{
    public FormImportacaoBoletosOutroSoftware()
    {
        Text = "Assistente para Importação de Boletos de Outros Softwares";
    }
}
