/*
 * Builds the RemessaDadosParceirosLinha table under the billing prefix, where each row holds one
 * partner's data tagged with a RemessaId, and drops it on rollback. Up and Down both check whether
 * the table exists first, so repeated runs change nothing.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the partner-data remittance line table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220045, "Criação da tabela IV_IB_RemessaDadosParceirosLinha")]
public class _20261213220045_Criacao_da_Tabela_RemessaDadosParceirosLinha : Migration
{
    /// <summary>
    /// The name is computed once per instance, so Up and Down target the same table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RemessaDadosParceirosLinha");

    public override void Up()
    {
        // If the table already exists, Up returns and leaves its shape unchanged.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("ParceiroCodigo").AsString(254).Nullable()
            .WithColumn("ParceiroNome").AsString(254).Nullable()
            .WithColumn("NomeFantasia").AsString(254).Nullable()
            .WithColumn("CpfCnpj").AsString(254).Nullable()
            .WithColumn("EstadoUf").AsString(254).Nullable()
            .WithColumn("AdminCreditoStatus").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
