/*
 * FluentMigrator schema step, identified by its numeric version, that redefines three
 * discount-percentage columns on the prefixed ContractBank table as nullable decimals.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

[Migration(20211208075101, "Alteração dos campos [AdvDiscountPrcnt1, AdvDiscountPrcnt2, AdvDiscountPrcnt3] na tabela de [ContractBank]")]
public class _20211208075101_Alteracao_Campo_Na_Tabela_ContractBank : Migration
{
    /// <summary>
    /// The table name is resolved once per instance through the prefix helper, and all three
    /// alterations use it.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ContractBank");

    public override void Up()
    {
        // Decimal(10, 4) keeps 4 fractional and 6 integer digits, so 123456.7890 fits, and
        // Nullable lets a row hold no percentage.
        Alter.Column("AdvDiscountPrcnt1")
             .OnTable(_nomeDaTabela)
             .AsDecimal(10, 4)
             .Nullable();

        Alter.Column("AdvDiscountPrcnt2")
             .OnTable(_nomeDaTabela)
             .AsDecimal(10, 4)
             .Nullable();

        Alter.Column("AdvDiscountPrcnt3")
             .OnTable(_nomeDaTabela)
             .AsDecimal(10, 4)
             .Nullable();
    }

    public override void Down()
    {
    }
}
