/*
 * Adds an integer TipoRelatorio column to a billing table and drops it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241114082530, "Criação do Campo [TipoRelatorio] da Tabela [ConvenioAdministracaoDeCredito]")]
public class _20241114082530_Criacao_De_Campo_TipoRelatorio_Na_Tabela_ConvenioAdministracaoDeCredito : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("ConvenioAdministracaoDeCredito");

    public override void Up()
    {
        // The default of 0 fills the column when an insert leaves it out, and because the column
        // stays nullable an explicit null is still accepted.
        Alter.Table(_nomeDaTabela)
                .AddColumn("TipoRelatorio")
                .AsInt32()
                .WithDefaultValue(0)
                .Nullable();
    }
    public override void Down()
    {
        Delete.Column("TipoRelatorio").FromTable(_nomeDaTabela);
    }
}
