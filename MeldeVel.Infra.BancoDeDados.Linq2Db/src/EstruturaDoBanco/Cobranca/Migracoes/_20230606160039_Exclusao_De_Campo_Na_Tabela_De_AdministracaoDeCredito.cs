/*
 * Drops three columns, DataGeracaoBoleto, DataVencimento and DataBoleto, from the
 * AdministracaoDeCredito table, whose name gets the PrefixoDaCobranca prefix.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230606160039, "Exclusão de Campo na Tabela AdministracaoDeCredito")]
public class _20230606160039_Exclusao_De_Campo_Na_Tabela_De_AdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCredito".PrefixoDaCobranca();
    public override void Up()
    {
        // Each delete is issued without an existence check, so each column must exist when this
        // runs; DataVencimento is the one added by version 20230606160038.
        Delete.Column("DataGeracaoBoleto").FromTable(_nomeDaTabela);
        Delete.Column("DataVencimento").FromTable(_nomeDaTabela);
        Delete.Column("DataBoleto").FromTable(_nomeDaTabela);
    }

    public override void Down()
    {
    }
}
