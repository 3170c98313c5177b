/*
 * Adds three nullable columns to Parametro on Up, the flag GerarPagamentoAutomatico and two
 * integers for days of advance and maximum attempts, and drops the same three on Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260206101801, "Criação dos Campos na Tabela Parametro")]
public class _20260206101801_Criar_Campos_Habilitar_Pagamento_Automatico_e_Dias_Antecendencia_no_Parametro_Pagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

    public override void Up()
    {
        // Because all three columns are nullable, existing Parametro rows get null in each.
        Create.Column("GerarPagamentoAutomatico").OnTable(_nomeDaTabela).AsBoolean().Nullable();
        Create.Column("DiasAntecedenciaGerarPagamento").OnTable(_nomeDaTabela).AsInt32().Nullable();
        Create.Column("NumeroMaximoTentativasGerarPagamento").OnTable(_nomeDaTabela).AsInt32().Nullable();
    }

    public override void Down()
    {
        // Each delete discards the values stored in that column.
        Delete.Column("GerarPagamentoAutomatico").FromTable(_nomeDaTabela);
        Delete.Column("DiasAntecedenciaGerarPagamento").FromTable(_nomeDaTabela);
        Delete.Column("NumeroMaximoTentativasGerarPagamento").FromTable(_nomeDaTabela);
    }
}
