/*
 * Runs migrations against a connection string, with the ehHana flag passed alongside.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.WebClient
{
    public interface IExecutorDeMigracoesWebClient
    {
        void Executar(string connectionString, bool ehHana);
    }
}
