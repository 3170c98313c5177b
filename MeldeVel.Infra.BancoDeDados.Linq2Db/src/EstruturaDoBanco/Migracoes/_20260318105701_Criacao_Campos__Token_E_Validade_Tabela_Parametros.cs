/*
 * Adds two nullable columns to the prefixed Parametro table: a 4000-character access-token string
 * and the token's expiry date-time. Down removes the same two columns again. Both methods read the
 * table name from one field, so they always act on the same table.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;


using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
///  Criação dos campos [EmailAuth2AcessToken,EmailAuth2ValidadeAcessToken] na Tabela [Parametro] Modulo De Pagamentos
/// </summary>
[Migration(20260318105701, "Criação dos campos [EmailAuth2AcessToken,EmailAuth2ValidadeAcessToken] na Tabela [Parametro] Modulo De Pagamentos")]
public class _20260318105701_Criacao_Campos__Token_E_Validade_Tabela_Parametros : Migration
{
    // GERADO AUTOMATICAMENTE PELO TortaRia.TesteInicioProjetoInterBank.
    // NÃO ALTERAR ESTE ARQUIVO
    #region Criação e remoção de registros iniciais
    #endregion

    #region Definição do prefixo para as tabelas do projeto
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");
    #endregion

    public override void Up()
    {

        // The column is nullable and has no default, so the alter can succeed on a table that
        // already holds rows, which simply have no token.
        Create
        .Column("EmailAuth2AcessToken").OnTable(this._nomeDaTabela)
           .AsString(4000).Nullable()
        ;

        // This expiry column is also nullable, so rows without a token also have no expiry.
        Create
        .Column("EmailAuth2ValidadeAcessToken").OnTable(this._nomeDaTabela)
           .AsDateTime().Nullable()
        ;


    }

    /// <summary>
    /// Dropping both columns discards any stored token and expiry values.
    /// </summary>
    public override void Down()
    {
        Delete.Column("EmailAuth2AcessToken")
            .FromTable(this._nomeDaTabela);
        Delete.Column("EmailAuth2ValidadeAcessToken")
            .FromTable(this._nomeDaTabela);
    }
}
