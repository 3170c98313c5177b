/*
 * Adds a nullable Int32 column LancamentoRiscoSacadoId to IV_IB_PagamentoParcela, and existing
 * rows get null.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260127110500, "Criação dos Campos [LancamentoRiscoSacadoId] na Tabela de Pagamento Parcela")]
public class _20260127110500_Adicionar_Campo_LancamentoRiscoSacadoId_Na_Tabela_Pagamento_parcela : Migration
{
    /// <summary>
    /// The table name is a literal, so it does not pass through PrefixoDeTabela.
    /// </summary>
    private string NomeDaTabela => "IV_IB_PagamentoParcela";

    public override void Up()
    {
        Create.Column("LancamentoRiscoSacadoId")
            .OnTable(NomeDaTabela)
            .AsInt32()
            .Nullable();
    }

    public override void Down()
    {
    }
}
