namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos;

/// <summary>
/// The screen of the menu entry TortaRia > Conciliação de Cartão > Configurações > Administração de Consolidadores. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class ContratoDeCartaoFormList : Nampula.UI.Form
{
    public ContratoDeCartaoFormList()
    {
        Text = "Administração de Consolidadores";
    }
}
