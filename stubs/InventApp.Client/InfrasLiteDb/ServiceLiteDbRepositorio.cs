// Stand-in for InventApp.Client (the service registry kept in a LiteDB file): the registered services of this machine.
using System;
using System.IO;
using InventApp.Client.ServicesConnection;

namespace InventApp.Client.InfrasLiteDb
{
    public class ServiceLiteDbRepositorio : RepositorioLiteDb<Service>
    {
        /// <summary>
        /// Without a path, the registry of the machine: InventApp.db in the folder named by
        /// INVENTAPP_DATA, or else in InventApp under the common application data folder.
        /// </summary>
        public ServiceLiteDbRepositorio(string caminhoDoBanco = null)
            : base(caminhoDoBanco ?? Path.Combine(ObterPastaDoRegistro(), "InventApp.db"))
        {
        }

        private static string ObterPastaDoRegistro()
        {
            var pasta = Environment.GetEnvironmentVariable("INVENTAPP_DATA");
            if (string.IsNullOrEmpty(pasta))
                pasta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "InventApp");
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        public Service ObterPorId(string id)
        {
            using (var banco = AbrirBanco())
            {
                return banco.GetCollection<Service>().FindById(int.Parse(id));
            }
        }
    }
}
