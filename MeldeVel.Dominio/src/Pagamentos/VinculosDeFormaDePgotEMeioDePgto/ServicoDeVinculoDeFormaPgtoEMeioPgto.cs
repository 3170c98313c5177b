/*
 * Reads payment forms and stored links through injected repositories and replaces the stored links
 * with a given set, validating every item before any write.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.FormasDePagamento;

namespace MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto
{
    /// <summary>
    /// Links of the SAP payment forms (of the paying kind) to the means of payment. Atualizar
    /// receives the whole set: links of forms left out are removed, the others are updated or
    /// inserted, keyed by the payment form.
    /// </summary>
    public class ServicoDeVinculoDeFormaPgtoEMeioPgto
    {
        private readonly ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto _todosOsVinculos;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        private readonly IValidator<VinculoDeFormaDePgtoEMeioDePgto> _validadorDeVinculo;

        public ServicoDeVinculoDeFormaPgtoEMeioPgto(ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto todosOsVinculos,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            IValidator<VinculoDeFormaDePgtoEMeioDePgto> validadorDeVinculo)
        {
            _todosOsVinculos = todosOsVinculos;
            _todasAsFormasDePagamento = todasAsFormasDePagamento;
            _validadorDeVinculo = validadorDeVinculo;
        }

        /// <summary>
        /// Only forms of the Pagamento type are offered for linking.
        /// </summary>
        public List<FormaDePagamento> ObterTodasAsFormas() =>
            _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Pagamento);

        public List<VinculoDeFormaDePgtoEMeioDePgto> ObterTodos() => _todosOsVinculos.ObterTodos();

        public void Atualizar(VinculoDeFormaDePgtoEMeioDePgto[] vinculos)
        {
            // A null argument counts as an empty set, which removes every stored link.
            vinculos = vinculos ?? new VinculoDeFormaDePgtoEMeioDePgto[0];
            // All links are validated before any change, so one invalid item throws while the
            // stored links are still as they were.
            foreach (var vinculo in vinculos)
                _validadorDeVinculo.ValidateAndThrow(vinculo);

            // For example, with stored links for A, B and C and input B and D, A and C are
            // removed, B is updated and D is inserted. Form codes are compared with string
            // equality, so case matters.
            var formasInformadas = vinculos.Select(v => v.FormaDePagamento).ToList();
            foreach (var vinculoGravado in _todosOsVinculos.ObterTodos().Where(v => !formasInformadas.Contains(v.FormaDePagamento)))
                _todosOsVinculos.Remover(vinculoGravado);

            foreach (var vinculo in vinculos)
            {
                // Each item is looked up again just before it is written, so duplicate forms in
                // the input are processed one after another in input order.
                if (_todosOsVinculos.ObterPor(vinculo.FormaDePagamento) == null)
                    _todosOsVinculos.Incluir(vinculo);
                else
                    _todosOsVinculos.Atualizar(vinculo);
            }
        }
    }
}
