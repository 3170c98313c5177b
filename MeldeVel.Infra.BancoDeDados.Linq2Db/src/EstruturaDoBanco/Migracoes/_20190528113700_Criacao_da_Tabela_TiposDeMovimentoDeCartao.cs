using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the table of card movement types, where it is missing: no migration creates it;
/// 20190528113701 inserts its types as id/tipo, 20190906084101 and 20191021080101 as Key/Value
/// (the columns the mapping reads).
/// </summary>
[Migration(20190528113700, "Criação da tabela [TiposDeMovimentoDeCartao]")]
public class _20190528113700_Criacao_da_Tabela_TiposDeMovimentoDeCartao : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TiposDeMovimentoDeCartao");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Key").AsInt32().Nullable()
            .WithColumn("Value").AsString(100).Nullable()
            .WithColumn("id").AsInt32().Nullable()
            .WithColumn("tipo").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
