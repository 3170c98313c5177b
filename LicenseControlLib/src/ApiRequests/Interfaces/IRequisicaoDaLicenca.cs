/*
 * Contract for request objects that can produce a snake_case form of themselves.
 */
namespace LicenseControlLib.ApiRequests.Interfaces;

public interface IRequisicaoDaLicenca
{
    object InSnakeCase();
}
