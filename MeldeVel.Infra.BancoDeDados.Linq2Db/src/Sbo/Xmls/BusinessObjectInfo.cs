namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;

/// <summary>
/// Object codes of the DI API business objects that the XML converters write (the Object of the
/// BOM's AdmInfo).
/// </summary>
public static class BusinessObjectInfo
{
    public const int bodi_VendorPayments = 46;
}
