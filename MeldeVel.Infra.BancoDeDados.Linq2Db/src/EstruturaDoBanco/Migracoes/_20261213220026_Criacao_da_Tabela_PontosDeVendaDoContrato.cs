/*
 * Creates, on a database that lacks it, a table of points of sale per contract. It has an identity
 * key, the contract code, the point number and description, credit and rent accounts with their
 * descriptions, the rent amount and a status. Up skips an existing table and Down drops the table
 * only when it is present, so each can run on a database in either state.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card contract points-of-sale table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220026, "Criação da tabela IV_IB_PontosDeVendaDoContrato")]
public class _20261213220026_Criacao_da_Tabela_PontosDeVendaDoContrato : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PontosDeVendaDoContrato");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // ValorDoAluguel holds 19 digits with 6 after the point, so a rent of 150.5 is stored as
        // 150.500000; Status is Int32.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ContratoCodigo").AsInt32().Nullable()
            .WithColumn("NumeroDoPv").AsString(254).Nullable()
            .WithColumn("DescricaoDoPv").AsString(254).Nullable()
            .WithColumn("ContaCredito").AsString(254).Nullable()
            .WithColumn("ContaCreditoDescricao").AsString(254).Nullable()
            .WithColumn("ContaDoAluguel").AsString(254).Nullable()
            .WithColumn("ContaDoAluguelDescricao").AsString(254).Nullable()
            .WithColumn("ValorDoAluguel").AsDecimal(19, 6).Nullable()
            .WithColumn("Status").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
