using FluentMigrator;
using MeldeVel.Dominio.TiposDeEndereco;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the address-type table on a fresh database, with the columns of its entity (no migration
/// creates it), holding the two types a payment contract takes its partners' addresses by: payment
/// (SAP's bill-to address) and delivery (ship-to).
/// </summary>
[Migration(20261213220023, "Criação da tabela IV_IB_TipoDeEndereco")]
public class _20261213220023_Criacao_da_Tabela_TipoDeEndereco : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TipoDeEndereco");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").NotNullable()
            .WithColumn("Descricao").AsString(254).Nullable();

        Insert.IntoTable(_nomeDaTabela)
            .Row(new { Codigo = (int)TipoDeEnderecoEnum.Pagamento, Descricao = "Pagamento" })
            .Row(new { Codigo = (int)TipoDeEnderecoEnum.Entrega, Descricao = "Entrega" });
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
