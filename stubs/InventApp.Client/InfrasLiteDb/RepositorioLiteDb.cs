// Stand-in for InventApp.Client (the service registry kept in a LiteDB file): a repository of one collection of a LiteDB file.
using LiteDB;

namespace InventApp.Client.InfrasLiteDb
{
    public class RepositorioLiteDb<T>
    {
        public RepositorioLiteDb(string caminhoDoBanco)
        {
            CaminhoDoBanco = caminhoDoBanco;
        }

        /// <summary>
        /// The LiteDB file; opened in shared mode, so the service, its child runs and the add-on
        /// read and write it at once.
        /// </summary>
        public string CaminhoDoBanco { get; }

        protected LiteDatabase AbrirBanco()
        {
            return new LiteDatabase(new ConnectionString { Filename = CaminhoDoBanco, Connection = ConnectionType.Shared });
        }

        public ILiteQueryable<T> ObterQuery()
        {
            return AbrirBanco().GetCollection<T>().Query();
        }

        public BsonValue Inserir(T entidade)
        {
            using (var banco = AbrirBanco())
            {
                return banco.GetCollection<T>().Insert(entidade);
            }
        }
    }
}
