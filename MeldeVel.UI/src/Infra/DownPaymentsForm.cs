using Nampula.UI;

namespace MeldeVel.UI.Infra;

/// <summary>
/// The client's A/R down payment (Adiantamento de Cliente) form, watched through FormSystemManager once the menus are built.
/// </summary>
public class DownPaymentsForm : FormSystem
{
    public override string FormType => "65300";
}
