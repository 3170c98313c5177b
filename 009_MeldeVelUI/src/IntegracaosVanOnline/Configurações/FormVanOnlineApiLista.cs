namespace MeldeVel.UI.IntegracaosVanOnline.Configurações;

/// <summary>
/// The screen of the menu entry TortaRia > Integração com VAN via API > Configurações > VANs. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormVanOnlineApiLista : Nampula.UI.Form
{
    public FormVanOnlineApiLista()
    {
        Text = "VANs";
    }
}
