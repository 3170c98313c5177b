/*
 * Redefines eleven existing columns of the DDA table so that every one of them accepts null, each
 * with an explicit type and size. Down changes nothing, so a rollback keeps these definitions.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240808165501, "Alteração de Campos na Tabela DDA")]
public class _20240808165501_Alteracao_Campo_Na_Tabela_DDA : Migration
{
    private static readonly string TabelaDeDda = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DDA");

    public override void Up()
    {
        // Alter.Column restates the whole column definition, so the type and length given here
        // replace the current ones as well as the nullability.
        Alter.Column("EmpresaInscricao").OnTable(TabelaDeDda)
            .AsString(20)
            .Nullable();
        
        Alter.Column("EmpresaCodigoBanco").OnTable(TabelaDeDda)
            .AsString(5)
            .Nullable();
        
        Alter.Column("EmpresaCodigoConvenio").OnTable(TabelaDeDda)
            .AsString(20)
            .Nullable();
        
        Alter.Column("EmpresaAgencia").OnTable(TabelaDeDda)
            .AsString(10)
            .Nullable();
        
        Alter.Column("EmpresaContaNumero").OnTable(TabelaDeDda)
            .AsString(15)
            .Nullable();
        
        Alter.Column("NumeroTituloCobranca").OnTable(TabelaDeDda)
            .AsString(30)
            .Nullable();
        
        // AsDecimal with no arguments leaves precision and scale to the generator's default for
        // the target database.
        Alter.Column("ValorNominalTitulo").OnTable(TabelaDeDda)
            .AsDecimal()
            .Nullable();
        
        // This column is redefined as an integer, while every other column in this method gets a
        // string type or decimal.
        Alter.Column("CedenteTipoInscricao").OnTable(TabelaDeDda)
            .AsInt32()
            .Nullable();
        
        Alter.Column("CedenteNumeroInscricao").OnTable(TabelaDeDda)
            .AsString(20)
            .Nullable();
        
        Alter.Column("CedenteNome").OnTable(TabelaDeDda)
            .AsString(100) 
            .Nullable();
        
        Alter.Column("CobrancaCodigoCarteira").OnTable(TabelaDeDda)
            .AsString(5)
            .Nullable();

    }

    public override void Down()
    { }
}
