/*
 * Adds a nullable boolean column to the parameter table, and existing rows get null.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250410084900, "Criacao do campo Visuablizar Boletos apos gerados na tabelaParameter")]
public class _20250410084900_Criacao_Campo_Na_Tabela_Parameter : Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("Parameter");

    public override void Up()
    {
        // The column has to be nullable because the table may already hold rows, and a non-null
        // column with no default could not be added to them.
        Alter.Table(_nomeDaTabela)
            .AddColumn("VisualizarBoletosNoCentroDeImpressaoAposGerados").AsBool().Nullable();
    }

    public override void Down()
    {

    }
}
