/*
 * License kinds; None comes first, so it is the default value.
 */
namespace LicenseControlLib;

public enum LicenceTypeEnum
{
    None,
    Production,
    Homologation
}
