// Stand-in for InventApp.Client (the service registry kept in a LiteDB file): the SAP company connection of a service.
using LiteDB;

namespace InventApp.Client.ServicesConnection
{
    public class ServiceConnection
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ServerName { get; set; }
        public string InstanceName { get; set; }
        public int DBProvider { get; set; }
        public string DBName { get; set; }
        public string DBUser { get; set; }
        public string DBPassword { get; set; }
        public string SAPUserName { get; set; }
        public string SAPUserPassword { get; set; }
        public string SAPHost { get; set; }
        public string SLDServer { get; set; }
        public string ServiceLayer { get; set; }
        public bool ServiceLayerNaoDisponivel { get; set; }
        public bool AmbienteCloud { get; set; }

        [BsonIgnore]
        public SapDBProvider DBProviderEnum => (SapDBProvider)DBProvider;

        /// <summary>server\instance, or the server alone when no instance is named.</summary>
        [BsonIgnore]
        public string FullServerName => string.IsNullOrWhiteSpace(InstanceName) ? ServerName : $@"{ServerName}\{InstanceName}";
    }
}
