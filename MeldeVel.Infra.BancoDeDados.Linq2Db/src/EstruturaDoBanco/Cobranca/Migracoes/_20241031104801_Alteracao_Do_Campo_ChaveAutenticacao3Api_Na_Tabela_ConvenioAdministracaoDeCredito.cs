/*
 * Changes the ChaveAutenticacao3Api column of a billing table to a nullable string of up to 4000
 * characters.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241031104801, "Auteração do Campo [ChaveAutenticacao3Api] da Tabela [ConvenioAdministracaoDeCredito]")]
public class _20241031104801_Alteracao_Do_Campo_ChaveAutenticacao3Api_Na_Tabela_ConvenioAdministracaoDeCredito : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("ConvenioAdministracaoDeCredito");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
                .AlterColumn("ChaveAutenticacao3Api")
                .AsString(4000)
                .Nullable();
    }
    /// <summary>
    /// Down is left empty, so a rollback keeps the 4000-character column and the change only moves
    /// forward.
    /// </summary>
    public override void Down()
    {
        
    }
}
