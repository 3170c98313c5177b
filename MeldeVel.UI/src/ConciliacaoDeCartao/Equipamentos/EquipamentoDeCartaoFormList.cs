namespace MeldeVel.UI.ConciliacaoDeCartao.Equipamentos;

/// <summary>
/// The screen of the menu entry TortaRia > Conciliação de Cartão > Configurações > Equipamentos de Cartão de Crédito. No file of the add-on lays out its
/// contents: it opens as a plain add-on window under the entry's caption.
/// </summary>
public class EquipamentoDeCartaoFormList : Nampula.UI.Form
{
    public EquipamentoDeCartaoFormList()
    {
        Text = "Equipamentos de Cartão de Crédito";
    }
}
