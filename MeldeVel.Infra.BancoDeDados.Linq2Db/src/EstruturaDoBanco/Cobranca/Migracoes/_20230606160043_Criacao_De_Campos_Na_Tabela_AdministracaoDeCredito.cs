/*
 * Adds a nullable integer column TipoMovimentoId to the AdministracaoDeCredito table, whose name
 * here comes from PrefixoDeTabela, not PrefixoDaCobranca.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230606160043, "Criação da tabela [AdministracaoDeCredito]")]
public class _20230606160043_Criacao_De_Campos_Na_Tabela_AdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCredito".PrefixoDeTabela();
    public override void Up()
    {
        // Being nullable, the column can be added to a table with existing rows, which receive
        // NULL.
        Alter.Table(_nomeDaTabela).AddColumn("TipoMovimentoId").AsInt32().Nullable();
    }

    public override void Down()
    {
    }
}
