using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card-terminal history table on a fresh company database, before the first migration
/// that alters it, with the columns of its entity but Observacao, which a later migration adds.
/// </summary>
[Migration(20190705085800, "Criação da tabela IV_IB_EquipamentoDeCartaoHistorico")]
public class _20190705085800_Criacao_da_Tabela_EquipamentoDeCartaoHistorico : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("EquipamentoDeCartaoHistorico");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("NumeroSerieTerminal").AsString(50).Nullable()
            .WithColumn("Projeto").AsString(50).Nullable()
            .WithColumn("DataInicial").AsDateTime().Nullable()
            .WithColumn("DataFinal").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
