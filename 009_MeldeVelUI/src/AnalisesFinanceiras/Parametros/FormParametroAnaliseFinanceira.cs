namespace MeldeVel.UI.AnalisesFinanceiras.Parametros;

/// <summary>
/// The screen of the menu entry TortaRia > Análises Financeiras > Configurações > Parâmetros. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormParametroAnaliseFinanceira : Nampula.UI.Form
{
    public FormParametroAnaliseFinanceira()
    {
        Text = "Parâmetros";
    }
}
