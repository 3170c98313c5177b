namespace MeldeVel.UI.Pagamentos;

/// <summary>
/// The screen of the menu entry TortaRia > Pagamento > Configurações > Vínculo de Tipos de Meios de Pagamento c/ Formas e Pagamento. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class VinculosMeiosPagamentoForm : Nampula.UI.Form
{
    public VinculosMeiosPagamentoForm()
    {
        Text = "Vínculo de Tipos de Meios de Pagamento c/ Formas e Pagamento";
    }
}
