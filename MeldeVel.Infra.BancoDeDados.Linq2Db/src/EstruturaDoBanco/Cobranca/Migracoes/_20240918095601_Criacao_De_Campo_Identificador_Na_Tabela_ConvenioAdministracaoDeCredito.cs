/*
 * Adds an integer column Identificador with a default value of 1 to the prefixed
 * ConvenioAdministracaoDeCredito table; Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240918095601, "Criação do Campo [Identificador] da Tabela [ConvenioAdministracaoDeCredito]")]
public class _20240918095601_Criacao_De_Campo_Identificador_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = "ConvenioAdministracaoDeCredito".PrefixoDaCobranca();

    /// <summary>
    /// The column is not marked Nullable, so the default of 1 supplies the value for any insert
    /// that omits it.
    /// </summary>
    public override void Up() => Alter.Table(_nomeDaTabela)
        .AddColumn("Identificador").AsInt32().WithDefaultValue(1);

    public override void Down() => Delete.Column("Identificador").FromTable(_nomeDaTabela);
}
