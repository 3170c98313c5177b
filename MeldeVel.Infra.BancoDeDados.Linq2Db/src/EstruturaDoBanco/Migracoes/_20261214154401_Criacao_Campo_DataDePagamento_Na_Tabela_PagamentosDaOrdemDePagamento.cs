using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// The payment date of the payment order's payments, which the remittance writes beside the due
/// date: the slip's DueDate, as 20160922105501 copies it, or the transfer's date. A column that
/// already exists is left as it is.
/// </summary>
[Migration(20261214154401, "Criação do Campo [DataDePagamento] na Tabela PagamentosDaOrdemDePagamento")]
public class _20261214154401_Criacao_Campo_DataDePagamento_Na_Tabela_PagamentosDaOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

    public override void Up()
    {
        if (!Schema.Table(_nomeDaTabela).Column("DataDePagamento").Exists())
            Create.Column("DataDePagamento").OnTable(_nomeDaTabela).AsDateTime().Nullable();
    }

    /// <summary>
    /// Nothing is dropped: the column may have existed before this migration, with its data.
    /// </summary>
    public override void Down()
    {
    }
}
