/*
 * Ambientes is the configured list of database environments, and each Ambiente holds the server,
 * credentials and flags for one company database.
 */
using System.Collections.Generic;

namespace TortaRia.Web.API.Inicializacao
{
    /// <summary>
    /// ActionFilter searches this list by CompanyDb to find the environment for the session.
    /// </summary>
    public class Ambientes : List<Ambiente>
    {
        public Ambientes()
        { }
    }

    /// <summary>
    /// DbConnectionString reads and writes these fields through its own properties.
    /// </summary>
    public class Ambiente
    {
        public string CompanyDb { get; set; }
        public string Name { get; set; }
        public string ServiceLayer { get; set; }
        public string Server { get; set; }
        public string DbUser { get; set; }
        public string DbPassword { get; set; }
        public bool IsHana { get; set; }
        public bool AmbienteCloud {get; set;}
        /// <summary>
        /// This is used as the add-on database only when AmbienteCloud is false; otherwise
        /// CompanyDb is used.
        /// </summary>
        public string BancoDoAddon {get; set;}
        public int DBProvider { get; set; }
        public string DbHost { get; set; }
        public string SapHost{get; set;}
        public string SLDServer {get; set;}
    }
}
