/*
 * Adds a nullable integer MovimentoId column to the prefixed AdministracaoDeCreditoRemessaLinha
 * table, and Down drops it.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240319085701, "Criação campo [MovimentoId] na tabela de [AdministracaoDeCreditoRemessaLinha]")]
public class _20240319085701_Criacao_Coluna_MovimentoId_Na_Tabela_AdministracaoDeCreditoRemessaLinha : Migration 
{
    /// <summary>
    /// With no default given, existing rows get NULL.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("MovimentoId")
            .AsInt32()
            .Nullable();

    /// <summary>
    /// Rollback discards any MovimentoId values already stored.
    /// </summary>
    public override void Down() =>
        Delete.Column("MovimentoId").FromTable(_nomeDaTabela);

    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRemessaLinha");
}
