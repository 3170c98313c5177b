namespace MeldeVel.UI.ParametrosGerais;

/// <summary>
/// The screen of the menu entry TortaRia > Configurações > Parâmetros Gerais. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class ConfiguracaoGeralParametroForm : Nampula.UI.Form
{
    public ConfiguracaoGeralParametroForm()
    {
        Text = "Parâmetros Gerais";
    }
}
