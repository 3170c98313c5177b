/*
 * Declares storage for VinculoDeFormaDePgtoEMeioDePgto links: list, insert, update and remove. A
 * single link can be looked up either by a payment-form string or by a TiposDeMeioPagamento value.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto
{
    public interface ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto
    {
        List<VinculoDeFormaDePgtoEMeioDePgto> ObterTodos();
        void Incluir(VinculoDeFormaDePgtoEMeioDePgto formaDePgtoEMeioDeMeio);
        void Remover(VinculoDeFormaDePgtoEMeioDePgto formaDePgtoEMeioDeMeio);
        VinculoDeFormaDePgtoEMeioDePgto ObterPor(string formaPgto);
        void Atualizar(VinculoDeFormaDePgtoEMeioDePgto obj);
        /// <summary>
        /// Keyed by the enum from the Administracoes namespace, while ObterPor takes the form as a
        /// string.
        /// </summary>
        VinculoDeFormaDePgtoEMeioDePgto ObterPorMeioDePgto(TiposDeMeioPagamento tipoDeMeioDePagamento);
    }
}
