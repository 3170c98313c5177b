/*
 * Reports the connection type from the settable EhHana flag: HANA when true, SQL Server otherwise.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class TiposDeConexaoComBancoDeDados : ITiposDeConexaoComBancoDeDados
{
    public bool IsHana() => EhHana;

    public bool IsSqlServer() => !EhHana;

    public bool EhHana { get; set; }
}
