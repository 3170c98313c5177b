namespace MeldeVel.UI.ParametrosGerais.Certificados;

/// <summary>
/// The screen of the menu entry TortaRia > Configurações > Cadastro de Certificados. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class ListaCertificadosForm : Nampula.UI.Form
{
    public ListaCertificadosForm()
    {
        Text = "Cadastro de Certificados";
    }
}
