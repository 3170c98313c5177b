/*
 * Creates the ContratoBancarioBandeiraCartao table, which pairs a contract id and a card id with a
 * brand text under an identity key. Down drops the table together with every row in it.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260722100000, "Criação tabela ContratoBancarioBandeiraCartao")]
public class _20260722100000_Criacao_Da_Tabela_De_ContratoBancarioBandeiraCartao : Migration
{
    public override void Up()
    {
        this.Create
            .Table(_nomeDaTabela)
            .WithColumn("Codigo")
            .AsInt32()
            .PrimaryKey($"PK_{_nomeDaTabela}_Id")
            .Identity()
            .NotNullable()
            .WithColumn(nameof(ContratoBancarioBandeiraCartao.ContratoId))
            .AsInt32()
            .Nullable()
            .WithColumn(nameof(ContratoBancarioBandeiraCartao.Bandeira))
            .AsAnsiString(100)
            .Nullable()
            .WithColumn(nameof(ContratoBancarioBandeiraCartao.CartaoId))
            .AsInt32()
            .Nullable();
    }

    public override void Down()
    {
        this.Delete.Table(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("ContratoBancarioBandeiraCartao");
}
