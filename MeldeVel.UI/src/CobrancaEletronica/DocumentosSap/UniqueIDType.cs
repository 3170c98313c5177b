/*
 * String constants naming button and menu identifiers; a struct with only const members needs no
 * instance. The menu values are not declared in numeric order.
 */
namespace MeldeVel.UI.CobrancaEletronica.DocumentosSap;

public struct UniqueIDType
{
    #region Buttons

    public const string OkButton = "1";

    public const string CancelButton = "2";

    #endregion

    #region Menus

    public const string FindMenu = "1281";

    public const string AddMenu = "1282";

    public const string MoveFirstMenu = "1290";

    public const string MoveNextMenu = "1288";

    public const string MovePreviousMenu = "1289";

    public const string MoveLastMenu = "1291";

    #endregion
}
