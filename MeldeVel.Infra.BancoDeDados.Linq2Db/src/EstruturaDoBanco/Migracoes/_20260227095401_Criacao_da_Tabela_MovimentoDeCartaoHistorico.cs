/*
 * A FluentMigrator migration that creates the card-movement history table in Up and drops it in
 * Down. Both methods use the same name, built once by PrefixoDaCobranca in the field initializer.
 * Up first picks a large-text column type for the current database. It then defines the table: an
 * identity Int64 primary key Codigo, a required movement id, an optional JSON column, a required
 * date-time and a required 50-character process user.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
///  Criação da tabela de [Movimento De Cartao Historico]
/// </summary>
[Migration(20260227095401, "Criação da tabela de [Movimento De Cartao Historico]")]
public class _20260227095401_Criacao_da_Tabela_MovimentoDeCartaoHistorico : Migration
{

    // GERADO AUTOMATICAMENTE PELO TortaRia.TesteInicioProjetoInterBank.
    // NÃO ALTERAR ESTE ARQUIVO
    #region Criação e remoção de registros iniciais
    #endregion


    #region Definição do prefixo para as tabelas do projeto
    private readonly string _nomeTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("MovimentoDeCartaoHistorico");

    #endregion

    /// <summary>
    /// Rollback drops the whole table, so every history row stored since Up ran is lost.
    /// </summary>
    public override void Down()
    {
        // Removendo a Tabela
        Delete.Table(this._nomeTabela);
    }

    public override void Up()
    {
        // The connection-type service is resolved at run time, so this one migration can emit the
        // right column type for whichever database it runs against.
        ITiposDeConexaoComBancoDeDados tiposDeBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
        // HANA gets BLOB and every other database gets nvarchar(MAX). The string goes unchanged
        // into AsCustom, so it must be valid DDL for the target database.
        string tipoTextoMax = tiposDeBancoDeDados.EhHana ? "BLOB" : "nvarchar(MAX)";

        // Criando as tabelas para armazenar o log no banco de dados, para parecer com a estrutura
        Create
            .Table(this._nomeTabela)
            .WithColumn("Codigo")
                .AsInt64()
                .PrimaryKey("PK_" + this._nomeTabela + "_Id")
                .Identity()
                .NotNullable()
            .WithColumn(nameof(MovimentoDeCartaoHistorico.MovimentoId))
                .AsInt64()
                .NotNullable()
            .WithColumn(nameof(MovimentoDeCartaoHistorico.JsonRetorno))
                .AsCustom(tipoTextoMax)
                .Nullable()
            .WithColumn(nameof(MovimentoDeCartaoHistorico.DataHora))
                .AsDateTime()
                .NotNullable()
            .WithColumn(nameof(MovimentoDeCartaoHistorico.UsuarioProcesso))
                .AsString(50)
                .NotNullable()
        ;
    }
}
