using FluentMigrator;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
///  Mudança de tipo do compo NumeroDeResumo de int para String da tabela IV_IB_ImportacaoDeMovimentoDeCartaoLinha
/// </summary>
[Migration(20260310094423, "Mudança de tipo do compo NumeroDeResumo de int para String da tabela IV_IB_ImportacaoDeMovimentoDeCartaoLinha")]
public class _20260310094423_mudanca_de_tipo_do_campo_numero_de_resumo_int_para_string_tabela_importacao_de_movimento_de_cartao_linha : Migration
{
    // GERADO AUTOMATICAMENTE PELO TortaRia.TesteInicioProjetoInterBank.
    // NÃO ALTERAR ESTE ARQUIVO
    #region Criação e remoção de registros iniciais
    #endregion

    #region Definição do prefixo para as tabelas do projeto
    private readonly string _tabela_IV_IB_ImportacaoDeMovimentoDeCartaoLinha = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(nameof(ImportacaoDeMovimentoDeCartaoLinha));
    #endregion


    /// <summary>
    /// Down does nothing, so a rollback keeps NumeroDoResumo as text, and rows holding non-numeric
    /// values could not be turned back into integers.
    /// </summary>
    public override void Down()
    {
        // Não existe controle de Versão para esta alteração. Caso ocorra a necessidade e seja solicitado inserir a controle de versão. Caso contrário, não é obrigatório.
    }

    public override void Up()
    {
        #region Alterando as colunas
        // This applies the same 20-character, nullable change as the card-movement table, so both
        // tables can hold the same summary numbers.
        Alter
            .Table(this._tabela_IV_IB_ImportacaoDeMovimentoDeCartaoLinha)
            .AlterColumn(nameof(ImportacaoDeMovimentoDeCartaoLinha.NumeroDoResumo))
            .AsString(20)
            .Nullable()
            ;
        #endregion
    }
}
