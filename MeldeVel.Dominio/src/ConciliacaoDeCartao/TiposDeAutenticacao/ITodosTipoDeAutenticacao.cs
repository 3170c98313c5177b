/*
 * Declares a read-only list of authentication types, plus an enum with explicit values: Nenhuma 0,
 * LoginSenha 1 and ChaveDeAutorizacao 2.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.TiposDeAutenticacao
{

    public interface ITodosTipoDeAutenticacao
    {
        List<TipoDeAutenticacao> ObterTodos();
    }

    public enum TipoDeAutenticacaoEnum
    {
        Nenhuma = 0,

        LoginSenha = 1,

        ChaveDeAutorizacao = 2
    }
}
