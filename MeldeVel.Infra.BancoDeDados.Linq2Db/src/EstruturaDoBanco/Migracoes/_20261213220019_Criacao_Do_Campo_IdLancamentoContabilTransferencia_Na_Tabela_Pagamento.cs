using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to Pagamento the journal entry of the transfer that the payment-return service records on
/// the payments of a grouped posting, only where it is missing.
/// </summary>
[Migration(20261213220019, "Criação do campo [IdLancamentoContabilTransferencia] na tabela [Pagamento]")]
public class _20261213220019_Criacao_Do_Campo_IdLancamentoContabilTransferencia_Na_Tabela_Pagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "IdLancamentoContabilTransferencia")?.AsInt32().Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
