using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Busca compo conciliação de cartão: 
    ///  - Crédito
    ///  - Débito
    ///  - Multi
    ///  - Qualquer
    /// </summary>
    public interface ITodoTipoDeConciliacaoDeCartao
    {
        /// <summary>
        /// Returns id and name pairs of the card reconciliation types.
        /// </summary>
        List<KeyValuePair<Int32, String>> ObterTodos();
    }
}
