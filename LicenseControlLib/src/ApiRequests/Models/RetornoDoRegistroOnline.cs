/*
 * Online registration response, adding nothing to its license-key base.
 */
namespace LicenseControlLib.ApiRequests.Models;

public class RetornoDoRegistroOnline : RetornoDaChaveDaLicenca
{
}
