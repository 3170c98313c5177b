namespace MeldeVel.UI.IntegracaosVanOnline;

/// <summary>
/// The screen of the menu entry TortaRia > Integração com VAN via API > Histórico de Integração com as VANs. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class FormHistoricoIntegracaoVanApi : Nampula.UI.Form
{
    public FormHistoricoIntegracaoVanApi()
    {
        Text = "Histórico de Integração com as VANs";
    }
}
