/*
 * Widens the ParceiroNome column of the table mapped by PagamentoParcelaMs to a nullable string of
 * up to 250 characters. There is no rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260915161501, "Alteracao do Tamanho do Campo ParceiroNome da Tabela IV_IB_PagamentoParcela")]
public class _20260915161501_Alteracao_Tamanho_Campo_ParceiroNome_Da_Tabela_IV_IB_PagamentoParcela : Migration
{
    /// <summary>
    /// The installment table's name is resolved from PagamentoParcelaMs, with the table prefix
    /// applied.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(PagamentoParcelaMs.NomeDaTabela);

    /// <summary>
    /// This gives the same length as ParceiroNome on the payment table, and Nullable is restated
    /// because AlterColumn replaces the definition.
    /// </summary>
    public override void Up() => Alter.Table(_nomeDaTabela).AlterColumn("ParceiroNome").AsString(250).Nullable();

    /// <summary>
    /// Empty, so rolling back keeps the wider column.
    /// </summary>
    public override void Down() { }
}
