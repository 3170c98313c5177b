/*
 * Exposes database engine checks as methods, plus a settable EhHana flag.
 */
namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface ITiposDeConexaoComBancoDeDados
    {
        bool IsHana();

        bool IsSqlServer();

        bool EhHana { get; set; }
    }
}
