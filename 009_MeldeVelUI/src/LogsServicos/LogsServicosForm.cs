namespace MeldeVel.UI.LogsServicos;

/// <summary>
/// The screen of the menu entry TortaRia > TortaRia > Logs dos Erros de Serviços. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class LogsServicosForm : Nampula.UI.Form
{
    public LogsServicosForm()
    {
        Text = "Logs dos Erros de Serviços";
    }
}
