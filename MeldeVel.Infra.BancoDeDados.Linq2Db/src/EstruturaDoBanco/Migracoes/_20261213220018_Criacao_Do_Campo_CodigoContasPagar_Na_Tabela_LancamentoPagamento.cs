using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds CodigoContasPagar to LancamentoPagamento where it is missing: 20231204130730 creates the
/// table with it only when the table does not exist yet, and 20230316150258 creates it without.
/// </summary>
[Migration(20261213220018, "Criação do campo [CodigoContasPagar] na tabela [LancamentoPagamento]")]
public class _20261213220018_Criacao_Do_Campo_CodigoContasPagar_Na_Tabela_LancamentoPagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LancamentoPagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoContasPagar")?.AsInt32().Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
