/*
 * Connection-environment settings. Ambientes is the list registered as a singleton;
 * ServiceConfiguration fills it with one entry, and ActionFilter selects from it by ClientId.
 */
using System.Collections.Generic;

namespace TortaRia.Servico.API.Inicializacao.Configuracoes
{
    public class Ambientes : List<Ambiente>
    {
    }

    public class Ambiente
    {
        public string CompanyDb { get; set; }
        public string Name { get; set; }
        public string ServiceLayer { get; set; }
        /// <summary>
        /// Server may carry a backslash and an instance name, while DbHost holds the bare server
        /// name.
        /// </summary>
        public string Server { get; set; }
        public string DbUser { get; set; }
        public string DbPassword { get; set; }
        public bool IsHana { get; set; }

        public bool AmbienteCloud { get; set; }

        public string BancoDoAddon { get; set; }

        public int DBProvider { get; set; }
        public string DbHost { get; set; }
        public string SapHost { get; set; }
        public string SapUser { get; set; }
        public string SapPassword { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }

        public bool UseServiceLayer { get; set; }
    }
}
