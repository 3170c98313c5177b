/*
 * Adds a nullable integer RetornoId column to the prefixed ArquivosAdministracaoDeCredito table.
 * Down removes it, so a rollback discards any values stored there.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240220154001, "Criação campo [RetornoId] na tabela de [ArquivosAdministracaoDeCredito]")]
public class _20240220154001_Criacao_Coluna_RetornoId_Na_Tabela_ArquivosAdministracaoDeCredito : Migration
{
    /// <summary>
    /// Nullable lets existing rows take NULL for the new column, since no default is given.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("RetornoId")
            .AsInt32()
            .Nullable();

    public override void Down() =>
        Delete.Column("RetornoId").FromTable(_nomeDaTabela);

    /// <summary>
    /// Both Up and Down use this PrefixoDaCobranca result, so they target the same table.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("ArquivosAdministracaoDeCredito");
}
