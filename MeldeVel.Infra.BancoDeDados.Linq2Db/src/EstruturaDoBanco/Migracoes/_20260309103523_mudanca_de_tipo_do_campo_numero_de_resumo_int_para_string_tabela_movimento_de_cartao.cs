using FluentMigrator;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
///  Mudança de tipo do compo NumeroDeResumo de int para String da tabela IV_IB_MovimentosDeCartao
/// </summary>
[Migration(20260309103523, "Mudança de tipo do compo NumeroDeResumo de int para String da tabela IV_IB_MovimentosDeCartao")]
public class _20260309103523_mudanca_de_tipo_do_campo_numero_de_resumo_int_para_string_tabela_movimento_de_cartao : Migration
{
    // GERADO AUTOMATICAMENTE PELO TortaRia.TesteInicioProjetoInterBank.
    // NÃO ALTERAR ESTE ARQUIVO
    #region Criação e remoção de registros iniciais
    #endregion

    #region Definição do prefixo para as tabelas do projeto
    private readonly string _tabela_IV_IB_MovimentosDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("MovimentosDeCartao");
    #endregion


    /// <summary>
    /// Down is empty, so rolling back leaves NumeroDoResumo as text; any value that is not a number
    /// would block turning it back into an integer.
    /// </summary>
    public override void Down()
    {
        // Não existe controle de Versão para esta alteração. Caso ocorra a necessidade e seja solicitado inserir a controle de versão. Caso contrário, não é obrigatório.
    }

    public override void Up()
    {
        #region Alterando as colunas
        // Existing integer values must fit in 20 characters, which holds any 64-bit integer
        // including its sign. The column also becomes nullable.
        Alter
            .Table(this._tabela_IV_IB_MovimentosDeCartao)
            .AlterColumn(nameof(MovimentoDeCartao.NumeroDoResumo)) 
            .AsString(20)
            .Nullable()
            ;
        #endregion
    }
}
