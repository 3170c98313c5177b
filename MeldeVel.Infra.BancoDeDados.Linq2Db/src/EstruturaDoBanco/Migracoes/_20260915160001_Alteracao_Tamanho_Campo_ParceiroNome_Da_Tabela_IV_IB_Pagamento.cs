/*
 * Widens the ParceiroNome column of the table mapped by PagamentoMs to a nullable string of up to
 * 250 characters. There is no rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260915160001, "Alteracao do Tamanho do Campo ParceiroNome da Tabela IV_IB_Pagamento")]
public class _20260915160001_Alteracao_Tamanho_Campo_ParceiroNome_Da_Tabela_IV_IB_Pagamento : Migration
{
    /// <summary>
    /// The table name comes from the PagamentoMs mapping, with the table prefix applied.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(PagamentoMs.NomeDaTabela);

    /// <summary>
    /// The full definition is restated, including Nullable, because AlterColumn replaces it.
    /// </summary>
    public override void Up() => Alter.Table(_nomeDaTabela).AlterColumn("ParceiroNome").AsString(250).Nullable();

    /// <summary>
    /// Empty, so the column stays at 250 after a rollback.
    /// </summary>
    public override void Down() { }
}
