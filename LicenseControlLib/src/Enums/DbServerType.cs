/*
 * Database server kinds with fixed explicit values; None is zero and therefore the default.
 */
namespace LicenseControlLib.Enums;

public enum DbServerType
{
    None = 0,
    SqlServer2005 = 4,
    SqlServer2008 = 6,
    Hana = 7
}
