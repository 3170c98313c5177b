namespace MeldeVel.UI.Inicializacao.Menus.Linkes.Invent;

/// <summary>
/// The screen of the menu entry TortaRia > Configurações > Links da Fabrikam. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormLinksInvent : Nampula.UI.Form
{
    public FormLinksInvent()
    {
        Text = "Links da Fabrikam";
    }
}
