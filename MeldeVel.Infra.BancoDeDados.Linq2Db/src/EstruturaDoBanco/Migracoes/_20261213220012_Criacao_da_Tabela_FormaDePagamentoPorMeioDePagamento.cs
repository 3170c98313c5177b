using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the payment-form by means-of-payment table on a fresh company database, with the columns
/// of its entity (no migration creates it).
/// </summary>
[Migration(20261213220012, "Criação da tabela IV_IB_FormaDePagamentoPorMeioDePagamento")]
public class _20261213220012_Criacao_da_Tabela_FormaDePagamentoPorMeioDePagamento : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FormaDePagamentoPorMeioDePagamento");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("FormaDePagamento").AsString(254).PrimaryKey("PK_" + _nomeDaTabela + "_FormaDePagamento").NotNullable()
            .WithColumn("TipoDoMeioPagamento").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
