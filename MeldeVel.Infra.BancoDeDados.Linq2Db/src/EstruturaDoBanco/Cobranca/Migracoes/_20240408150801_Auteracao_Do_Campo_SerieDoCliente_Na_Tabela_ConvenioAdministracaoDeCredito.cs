/*
 * Redefines SerieDoCliente on the prefixed ConvenioAdministracaoDeCredito table as a nullable
 * string of 20 characters. Down leaves the column as altered.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240408150801, "Auteração do Campo [SerieDoCliente] da Tabela [ConvenioAdministracaoDeCredito]")]
public class _20240408150801_Auteracao_Do_Campo_SerieDoCliente_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
{
    /// <summary>
    /// AlterColumn restates the whole definition, so both the length and Nullable must be given
    /// here.
    /// </summary>
    public override void Up()
    => Alter.Table(_nomeDaTabela)
            .AlterColumn("SerieDoCliente")
            .AsString(20)
            .Nullable();

    /// <summary>
    /// The empty body means a rollback keeps the altered definition in place.
    /// </summary>
    public override void Down()
    {
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("ConvenioAdministracaoDeCredito");
}
