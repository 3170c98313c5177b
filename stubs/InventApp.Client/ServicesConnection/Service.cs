// Stand-in for InventApp.Client (the service registry kept in a LiteDB file): one registered service.
using System.Collections.Generic;
using LiteDB;

namespace InventApp.Client.ServicesConnection
{
    public class Service
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        /// <summary>The job's command, matched against the Commando of the program's jobs.</summary>
        public string Arguments { get; set; }
        public int ServiceConnectionId { get; set; }
        public ServiceConnection Connection { get; set; }
        public List<Parametro> Parametros { get; set; } = new List<Parametro>();
        public bool UseServiceLayer { get; set; }
        /// <summary>Minutes between two runs of the service's job.</summary>
        public int IntervaloEmMinutos { get; set; }
        /// <summary>Name of the LiteDB file, beside the registry, that holds this service's log.</summary>
        public string BancoDadosLog { get; set; }
        public string Schema { get; set; }
        public string Host { get; set; }
        public int? Port { get; set; }
        public bool UseSsl { get; set; }
        /// <summary>The SSL certificate in Base64.</summary>
        public string Certificado { get; set; }
        public string CertificadoFileName { get; set; }
        public string CertificadoPassword { get; set; }

        public string FullHostUrl()
        {
            return $"{Schema ?? "http"}://{Host}:{Port}";
        }
    }
}
