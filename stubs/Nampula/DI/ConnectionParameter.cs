// Stand-in for Nampula.DI (the add-on framework's data layer, not served): where the add-on's
// connection points.
namespace Nampula.DI
{
    public class ConnectionParameter
    {
        public string Server { get; set; }

        public string DBUser { get; set; }

        public string DBPassword { get; set; }

        /// <summary>
        /// The SAP company database the user logged on to.
        /// </summary>
        public string CompanyDb { get; set; }

        /// <summary>
        /// The database the connection opens in; the company database when not set.
        /// </summary>
        public string Database { get; set; }

        public string UserName { get; set; }

        public DbServerType DbServerType { get; set; }

        /// <summary>
        /// A hosted (cloud) install keeps the add-on tables in the company database itself.
        /// </summary>
        public bool IsHostedEnvironment { get; set; }
    }
}
