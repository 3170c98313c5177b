/*
 * Switches the E-Sales VAN process URL from HTTP to HTTPS in VanOnlineApi, only for rows with
 * version VAN_ESales_V1.0. Down swaps the two URLs back.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20261127100001,
    "Atualização da URL de processo da VAN E-Sales de HTTP para HTTPS")]
public class _20261127100001_Atualizacao_Url_Processo_Van_ESales_Para_Https : Migration
{
    private const string VersaoApiVanESales = "VAN_ESales_V1.0";

    private const string UrlProcessoHttp =
        "http://edie.interbancos.com.br/theke/api/v1/integration/file";

    private const string UrlProcessoHttps =
        "https://edie.interbancos.com.br/theke/api/v1/integration/file";

    private readonly string _nomeDaTabelaVanOnlineApi =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VanOnlineApi");

    public override void Up()
    {
        AtualizarUrlDeProcesso(UrlProcessoHttp, UrlProcessoHttps);
    }

    public override void Down()
    {
        AtualizarUrlDeProcesso(UrlProcessoHttps, UrlProcessoHttp);
    }

    private void AtualizarUrlDeProcesso(string urlDe, string urlPara)
    {
        // On SQL Server the expression builder matches on the version and the exact old URL
        // together. Rows holding any other URL stay as they are.
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Update.Table(_nomeDaTabelaVanOnlineApi)
            .Set(new { UrlProcessoApi = urlPara })
            .Where(new { VersaoApi = VersaoApiVanESales, UrlProcessoApi = urlDe });

        // HANA runs hand-written SQL instead of the Update expression. The same filter is kept by
        // the query built below.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(ObterQueryHana(urlDe, urlPara));
    }

    /// <summary>
    /// Builds the HANA UPDATE with N'' literals and wraps UrlProcessoApi in TO_NVARCHAR before
    /// comparing it. The URLs are constants of this class and are inserted straight into the query
    /// text.
    /// </summary>
    private string ObterQueryHana(string urlDe, string urlPara)
    {
        return
            $@"UPDATE ""{_nomeDaTabelaVanOnlineApi}""
                SET ""UrlProcessoApi"" = N'{urlPara}'
                WHERE ""VersaoApi"" = N'{VersaoApiVanESales}'
                AND TO_NVARCHAR(""UrlProcessoApi"") = N'{urlDe}'";
    }
}
