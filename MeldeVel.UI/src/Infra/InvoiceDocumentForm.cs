using Nampula.UI;

namespace MeldeVel.UI.Infra;

/// <summary>
/// The client's A/R invoice (Nota Fiscal de Saída) form, watched through FormSystemManager once the menus are built.
/// </summary>
public class InvoiceDocumentForm : FormSystem
{
    public override string FormType => "133";
}
