/*
 * Confirmation form for a batch of payment orders at disposal, built entirely on
 * ConfirmacaoEmLoteForm with its own title.
 */
using System.Collections.Generic;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Confirms the batch of payment orders at disposal before they are generated.
    /// </summary>
    public class ConfirmacaoDeOpADisposicaoEmLoteForm : ConfirmacaoEmLoteForm
    {
        /// <summary>
        /// The list passed in is the one the grid edits, so every removal made here reaches the
        /// caller's list.
        /// </summary>
        public ConfirmacaoDeOpADisposicaoEmLoteForm(List<Boleto> listaDePrevisaoDePagamento, ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            IServicoDoContrato servicoDoContrato, ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro, ITodosOsBancos todosOsBancos,
            IPermissao permissao, IValidator<ContaBancariaDoParceiro> validadorDeContrato, ITodosOsEnumeradores todosOsEnumeradores, IServicoDePagamento servicoDePagamento)
            : base("Confirmação das Ordens de Pagamento à Disposição em Lote", listaDePrevisaoDePagamento)
        {
        }
    }
}
