namespace MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;

/// <summary>
/// The screen of the menu entry TortaRia > Análises Financeiras > Visões para Análises de Fluxo Financeiro. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormVisaoDeFluxoLista : Nampula.UI.Form
{
    public FormVisaoDeFluxoLista()
    {
        Text = "Visões para Análises de Fluxo Financeiro";
    }
}
