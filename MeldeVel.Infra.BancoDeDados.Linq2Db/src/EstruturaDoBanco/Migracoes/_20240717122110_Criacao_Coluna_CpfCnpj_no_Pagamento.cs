/*
 * Adds a nullable CpfCnpj column of up to 20 characters to the Pagamento table on Up and drops it
 * on Down, so the two steps undo each other.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240717122110, "Criação do Campo[CpfCpnj] na tabela de Pagamento")]
public class _20240717122110_Criacao_Coluna_CpfCnpj_no_Pagamento : Migration
{
    private readonly string _nomeDaTabelaDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        // Nullable lets existing payment rows take the new column without needing a default value.
        Alter.Table(_nomeDaTabelaDePagamento)
            .AddColumn("CpfCnpj")
            .AsString(20)
            .Nullable();
    }

    public override void Down()
    {
        Delete.Column("CpfCnpj").FromTable(_nomeDaTabelaDePagamento);
    }
}
