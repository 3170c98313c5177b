/*
 * Creates the table named by PrefixoDeTabela for LancamentoPagamento, with an identity primary key
 * and ten nullable data columns. Down drops the whole table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230316150258, "Criação da Tabela [LancamentoPagamento]")]
public class _20230316150258_Criacao_da_tabela_de_Lancamento_Pagamento : Migration
{
    /// <summary>
    /// nameof yields the string "LancamentoPagamento", so renaming this field would also rename the
    /// table that is created and dropped.
    /// </summary>
    private static readonly string LancamentoPagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(nameof(LancamentoPagamento));

    public _20230316150258_Criacao_da_tabela_de_Lancamento_Pagamento()
    {
    }

    public override void Up()
    {
        // Codigo is a 16-bit identity key, so generated values cannot exceed 32767. The constraint
        // is named "PK_" plus the prefixed table name.
        Create.Table(LancamentoPagamento)
            .WithColumn("Codigo").AsInt16().PrimaryKey("PK_" + LancamentoPagamento).Identity()
            .WithColumn("CodigoRetorno").AsInt32().Nullable()
            .WithColumn("CodigoParcela").AsInt32().Nullable()
            .WithColumn("IdLancamentoContabil").AsInt32().Nullable()
            .WithColumn("TipoLancamento").AsString(20).Nullable()
            .WithColumn("NumeroDocumento").AsInt32().Nullable()
            .WithColumn("NumeroPagamento").AsInt32().Nullable()
            .WithColumn("NumeroParceiro").AsString(200).Nullable()
            .WithColumn("NomeParceiro").AsString(500).Nullable()
            .WithColumn("CodigoDaFilial").AsInt32().Nullable()
            .WithColumn("Observacao").AsString(4000).Nullable();
    }

    public override void Down()
    {
        Delete.Table(LancamentoPagamento);
    }
}
