/*
 * Contract for reading SLD license server data through a database connection, including a check on
 * the access URL column.
 */
using LicenseControlLib.ApiRequests.Models;
using LicenseControlLib.Repositorio;

namespace LicenseControlLib.ApiRequests.Interfaces;

public interface ISLDLicenseServers
{
    SLDLicenseServersData ValueSldFromCommon(DbConnectionString connectionString);
    int ExistsColumnAccessUrl(DbConnectionString connectionString);
    SLDLicenseServersData GetSldLicenseServer(DbConnectionString connectionString);
}
