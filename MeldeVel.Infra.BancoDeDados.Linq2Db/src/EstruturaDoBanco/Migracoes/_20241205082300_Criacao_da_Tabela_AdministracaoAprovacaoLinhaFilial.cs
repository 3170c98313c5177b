using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the approval-line branch table on a fresh company database, before the first migration
/// that alters it, with the columns of its entity but ValorMinimoPrevisao and ValorMinimoOrdem,
/// which later migrations add.
/// </summary>
[Migration(20241205082300, "Criação da tabela IV_IB_AdministracaoAprovacaoLinhaFilial")]
public class _20241205082300_Criacao_da_Tabela_AdministracaoAprovacaoLinhaFilial : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinhaFilial");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("AprovacaoLinhaCodigo").AsInt32().Nullable()
            .WithColumn("FilialCodigo").AsInt32().Nullable()
            .WithColumn("FilialNome").AsString(100).Nullable()
            .WithColumn("ValorLimitePrevisao").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorLimiteOrdem").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
