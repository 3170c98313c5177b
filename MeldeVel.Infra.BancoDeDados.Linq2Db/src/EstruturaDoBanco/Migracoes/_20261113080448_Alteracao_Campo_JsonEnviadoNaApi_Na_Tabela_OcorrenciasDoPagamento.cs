/*
 * Widens JsonEnviadoNaApi in OcorrenciasDoPagamento beyond 4000 characters. On SQL Server the
 * column is altered in place. On HANA a temporary column is added, the data is copied into it, the
 * original is dropped and the temporary one is renamed. Down follows the same path back to a
 * 4000-character string.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20261113080448,
    "Alteração do Tamanho do campo [JsonEnviadoNaApi] na Tabela OcorrenciasDoPagamento")]
public class _20261113080448_Alteracao_Campo_JsonEnviadoNaApi_Na_Tabela_OcorrenciasDoPagamento : Migration
{
    private const string NomeDaColuna = "JsonEnviadoNaApi";
    private const string NomeDaColunaTemporaria = "JsonEnviadoNaApiTmp";
    /// <summary>
    /// This is the size the column is restored to by Down and the length that HANA values are cut
    /// to during the copy.
    /// </summary>
    private const int TamanhoAnterior = 4000;

    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciasDoPagamento");

    public override void Up()
    {
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Alter.Column(NomeDaColuna)
            .OnTable(_nomeDaTabela)
            .AsCustom("nvarchar(MAX)")
            .Nullable();

        // On HANA the type is changed by adding a new NCLOB column. The existing data is then
        // copied in the next statement.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Alter.Table(_nomeDaTabela)
            .AddColumn(NomeDaColunaTemporaria)
            .AsCustom("NCLOB")
            .Nullable();

        // The copy must run before SubstituirColunaPelaTemporariaNoHana drops the original column,
        // otherwise the stored JSON would be lost.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(
            $"UPDATE \"{_nomeDaTabela}\" SET \"{NomeDaColunaTemporaria}\" = \"{NomeDaColuna}\"");

        SubstituirColunaPelaTemporariaNoHana();
    }

    public override void Down()
    {
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Alter.Column(NomeDaColuna)
            .OnTable(_nomeDaTabela)
            .AsString(TamanhoAnterior)
            .Nullable();

        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Alter.Table(_nomeDaTabela)
            .AddColumn(NomeDaColunaTemporaria)
            .AsString(TamanhoAnterior)
            .Nullable();

        // SUBSTRING keeps the first 4000 characters, so a value of 6000 characters returns with
        // only characters 1 to 4000.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(
            $"UPDATE \"{_nomeDaTabela}\" SET \"{NomeDaColunaTemporaria}\" = SUBSTRING(\"{NomeDaColuna}\", 1, {TamanhoAnterior})");

        SubstituirColunaPelaTemporariaNoHana();
    }

    /// <summary>
    /// Drops the original column and gives its name to the temporary one. Both steps are
    /// conditioned on HANA, so SQL Server runs neither of them.
    /// </summary>
    private void SubstituirColunaPelaTemporariaNoHana()
    {
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Delete.Column(NomeDaColuna).FromTable(_nomeDaTabela);

        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Rename.Column(NomeDaColunaTemporaria)
            .OnTable(_nomeDaTabela)
            .To(NomeDaColuna);
    }
}
