using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card receipt log table (what each reconciliation did to a receipt) on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220025, "Criação da tabela IV_IB_ComprovanteDeCartaoLog")]
public class _20261213220025_Criacao_da_Tabela_ComprovanteDeCartaoLog : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ComprovanteDeCartaoLog");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ComprovanteId").AsInt32().Nullable()
            .WithColumn("DepositoId").AsInt32().Nullable()
            .WithColumn("MensagemLog").AsString(4000).Nullable()
            .WithColumn("Origem").AsInt32().Nullable()
            .WithColumn("Usuario").AsString(254).Nullable()
            .WithColumn("DataDeCricao").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
