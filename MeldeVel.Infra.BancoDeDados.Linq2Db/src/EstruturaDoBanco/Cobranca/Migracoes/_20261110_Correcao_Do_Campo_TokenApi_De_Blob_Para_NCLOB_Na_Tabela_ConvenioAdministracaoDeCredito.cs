/*
 * On HANA only, changes TokenApi in the prefixed ConvenioAdministracaoDeCredito table from BLOB to
 * NCLOB. It adds a temporary NCLOB column, copies converted values into it, drops the original and
 * renames the temporary column to the old name. On any other database every step is skipped and
 * the schema is left unchanged.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

#pragma warning disable CS8618

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261110_140000, "Alteração do Campo [TokenApi] da Tabela [ConvenioAdministracaoDeCredito] de BLOB para NCLOB em HANA")]
public class _20261110140000_Alteracao_Do_Campo_TokenApi_De_Blob_Para_Nclob_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCredito");
    private const string _nomeDaColuna = "TokenApi";
    private const string _nomeDaColunaTemporaria = "TokenApiTexto";

    public override void Up()
    {
        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Alter
            .Table(_nomeDaTabela)
            .AddColumn(_nomeDaColunaTemporaria)
            .AsCustom("NCLOB").Nullable();

        // BINTOSTR(TO_BINARY(...)) turns the binary content into a string. Rows where TokenApi is
        // null are not touched, so they stay null in the new nullable column.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Execute
            .Sql($"UPDATE \"{_nomeDaTabela}\" SET \"{_nomeDaColunaTemporaria}\" = BINTOSTR(TO_BINARY(\"{_nomeDaColuna}\")) WHERE \"{_nomeDaColuna}\" IS NOT NULL");

        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Delete
            .Column(_nomeDaColuna)
            .FromTable(_nomeDaTabela);

        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Rename
            .Column(_nomeDaColunaTemporaria)
            .OnTable(_nomeDaTabela)
            .To(_nomeDaColuna);
    }

    public override void Down()
    {
        
    }
}
