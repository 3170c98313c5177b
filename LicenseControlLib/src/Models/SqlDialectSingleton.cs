/*
 * Process-wide ISqlDialect used by the query helpers. The first read creates a
 * SqlDialectForHanaConnection unless another dialect was assigned, and assigning null makes the
 * next read create one again.
 */
using LicenseControlLib.ApiRequests.Interfaces;
using LicenseControlLib.Repositories;

namespace LicenseControlLib.Models
{
    public static class SqlDialectSingleton
    {
        private static ISqlDialect _instance { get; set; }

        public static ISqlDialect Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SqlDialectForHanaConnection();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
    }
}
