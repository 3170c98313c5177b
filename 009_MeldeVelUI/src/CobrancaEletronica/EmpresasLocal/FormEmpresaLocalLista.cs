namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal;

/// <summary>
/// The screen of the menu entry TortaRia > Cobrança > Configurações > Empresas. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormEmpresaLocalLista : Nampula.UI.Form
{
    public FormEmpresaLocalLista()
    {
        Text = "Empresas";
    }
}
