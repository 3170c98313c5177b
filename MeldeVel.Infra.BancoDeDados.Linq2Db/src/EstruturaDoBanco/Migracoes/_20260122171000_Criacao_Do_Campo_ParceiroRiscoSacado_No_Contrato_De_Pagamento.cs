/*
 * Adds two nullable text columns to IV_IB_ContratoDePagamento: ParceiroRiscoSacadoCodigo, up to
 * 100 characters, and ParceiroRiscoSacadoDescricao, up to 150.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260122171000, "Criação dos Campos [ParceiroRiscoSacadoCodigo] na Tabela de Contrato de Pagamento")]
public class _20260122171000_Criacao_Do_Campo_ParceiroRiscoSacado_No_Contrato_De_Pagamento : Migration
{
    /// <summary>
    /// The table name is a literal and is not built through PrefixoDeTabela, so changes to that
    /// helper do not reach it.
    /// </summary>
    private string NomeDaTabela => "IV_IB_ContratoDePagamento";

    public override void Up()
    {
        Create.Column("ParceiroRiscoSacadoCodigo")
            .OnTable(NomeDaTabela)
            .AsString(100)
            .Nullable();

        Create.Column("ParceiroRiscoSacadoDescricao")
            .OnTable(NomeDaTabela)
            .AsString(150)
            .Nullable();
    }

    public override void Down()
    {
    }
}
