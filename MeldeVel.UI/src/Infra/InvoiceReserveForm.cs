using Nampula.UI;

namespace MeldeVel.UI.Infra;

/// <summary>
/// The client's A/R reserve invoice (Nota Fiscal de Entrega Futura) form, watched through FormSystemManager once the menus are built.
/// </summary>
public class InvoiceReserveForm : FormSystem
{
    public override string FormType => "60091";
}
