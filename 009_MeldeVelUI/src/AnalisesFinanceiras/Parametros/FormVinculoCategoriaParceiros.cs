namespace MeldeVel.UI.AnalisesFinanceiras.Parametros;

/// <summary>
/// The screen of the menu entry TortaRia > Análises Financeiras > Configurações > Vínculo de Categoria a Parceiros. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormVinculoCategoriaParceiros : Nampula.UI.Form
{
    public FormVinculoCategoriaParceiros()
    {
        Text = "Vínculo de Categoria a Parceiros";
    }
}
