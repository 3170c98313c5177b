/*
 * Groups boletos, inter-account transfers and client transfers into payment orders, one contract
 * at a time, and cancels payment orders in bulk. Cancelar runs every cancellation inside one
 * transaction and raises an error only afterwards, naming the online-inclusion orders it skipped.
 * GeraOrdemDePagamentosOuIncluiPagamentosNaOrdemSelecionada collects the distinct contract codes
 * and, inside one transaction, hands each contract either to a bank-specific routine or to a split
 * into Pix and non-Pix items. Each of those two sets goes into either the selected order or a
 * newly created one. Codes of new orders accumulate in a shared comma-separated string that is
 * returned through ref and reflected in the result message.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        public void Cancelar(List<OrdemDePagamento> ordensDePagamento)
        {
            // Skipped orders are only collected here, so one online-inclusion order in the list
            // does not stop the rest from being canceled.
            var ordensParaNaoCancelar = new List<OrdemDePagamento>();

            using (var escopo =
                _controleDeTransacao.Crie())
            {
                foreach (OrdemDePagamento item in ordensDePagamento)
                {
                    // Orders of the online-inclusion type are never canceled by this method; they
                    // are set aside for the error raised after the transaction.
                    if (item.TipoDePagamentoEnum ==
                        TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline)
                    {
                        ordensParaNaoCancelar.Add(item);
                        continue;
                    }

                    this.Cancelar(item);
                }

                // The scope is completed before the error below is raised, so cancellations
                // already made are kept even when the call ends in an exception.
                escopo.Complete();
            }

            this.MostraMensagemErroOrdeCasoNecessario(ordensParaNaoCancelar);
        }

        private void MostraMensagemErroOrdeCasoNecessario(
            List<OrdemDePagamento> ordensParaNaoCancelar)
        {
            // An empty list means nothing was skipped, and the method returns normally.
            if (!ordensParaNaoCancelar.Any())
                return;

            var codigos = ordensParaNaoCancelar.Select(c => c.Codigo);

            // The codes are joined with commas; for example, skipped orders 4 and 9 produce
            // "Ordens [4,9] do tipo …" followed by the type's description.
            throw new Exception(
                $"Ordens [{string.Join(",", codigos)}] do tipo {TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline.GetDescription()} não permitido essa operacão!");
        }

        public string GeraOrdemDePagamentosOuIncluiPagamentosNaOrdemSelecionada(bool somenteItens, List<Boleto> boletos,
                                                                                List<TransferenciaEntreConta>
                                                                                    transferenciasEntreContas,
                                                                                List<TransferenciaParaCliente>
                                                                                    transferenciasParaClientes,
                                                                                OrdemDePagamento
                                                                                    ordemDePagamento,
                                                                                ref string idsOrdensGeradas,
                                                                                TipoDaOrdemDePagamentoEnum
                                                                                    tipoDaOrdemDePagamentoEnum =
                                                                                    TipoDaOrdemDePagamentoEnum
                                                                                        .InclusaoDePagamento )
        {
            // With a null order the ?. yields null and null > 0 is false, so the check passes. An
            // open order that already carries approval signatures is rejected before any contract
            // is read.
            if (ordemDePagamento?.TotalAssinaturas > 0 && ordemDePagamento.Status == StatusDaOrdemDePagamentoEnum.Aberto)
                throw new Exception(
                    $"Não e permitido incluir pagamentos para a ordem [{ordemDePagamento.Codigo}], pois a mesma já contem assinaturas de aprovação");

            var ordensGeradas = string.Empty;

            // GroupBy followed by Key acts as a distinct. Boletos are keyed by CodigoDoContrato,
            // while both transfer kinds are keyed by ContratoOrigem.
            var contratos = boletos.GroupBy(x => x.CodigoDoContrato).Select(x => x.Key).ToList();
            contratos.AddRange(transferenciasEntreContas.GroupBy(x => x.ContratoOrigem).Select(x => x.Key));
            contratos.AddRange(transferenciasParaClientes.GroupBy(x => x.ContratoOrigem).Select(x => x.Key));
            // A contract can appear in more than one list, so the combined list is de-duplicated
            // again, keeping first-appearance order. For example, boletos on contracts 3 and 5
            // plus a transfer on 5 give [3, 5].
            contratos = contratos.GroupBy(x => x).Select(x => x.Key).ToList();

            // A single transaction covers every contract; if any contract throws, Complete is
            // never reached.
            using (var escopo = _controleDeTransacao.Crie())
            {
                foreach (int codigoDoContrato in contratos)
                {
                    ContratoBancarioDePagamento contrato = _servicoDoContrato.ObterPorCodigo(codigoDoContrato, false);

                    // The selected order is passed by value, so each contract starts again from
                    // the caller's order, while ordensGeradas is shared by ref and keeps growing
                    // across contracts.
                    this.GerarMultiplasOrdensCasoNescessario(contrato, boletos, transferenciasEntreContas,
                                                             transferenciasParaClientes, ordemDePagamento,
                                                             ref ordensGeradas, somenteItens, tipoDaOrdemDePagamentoEnum);
                }

                // A non-empty ordensGeradas means at least one new order was created. Otherwise
                // the message names the selected order, and that code is empty when no order was
                // given.
                var msgRetorno = !string.IsNullOrEmpty(ordensGeradas)
                                     ? "Foram Geradas as Ordens de Pagamento " + ordensGeradas
                                     : $"Pagamentos incluidos na ordem [{ordemDePagamento?.Codigo}] com sucesso!";

                escopo.Complete();

                // The ref output is written only after Complete, so on an exception the caller's
                // variable keeps its previous value.
                idsOrdensGeradas = ordensGeradas;

                return msgRetorno;
            }
        }

        private void GerarMultiplasOrdensCasoNescessario(ContratoBancarioDePagamento contrato,
                                                         List<Boleto> boletos,
                                                         List<TransferenciaEntreConta> transferenciasEntreContas,
                                                         List<TransferenciaParaCliente> transferenciasParaClientes,
                                                         OrdemDePagamento ordemDePagamento,
                                                         ref string ordensGeradas,
                                                         bool somenteItens, TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum)
        {
            // These bank codes are handed whole to their own routines, which receive the order by
            // ref, and the method returns without the Pix split below.
            switch (contrato.CodigoDoBanco)
            {
                case "077":
                    this.GerarMultiplasOrdensParaBancoInter(contrato, boletos, transferenciasEntreContas,
                                                            transferenciasParaClientes, ref ordemDePagamento,
                                                            ref ordensGeradas, somenteItens, tipoDaOrdemDePagamentoEnum);
                    return;
                case "084":
                    this.GerarMultiplasOrdensPorTipoPagamentoDiferente(contrato, boletos, transferenciasEntreContas,
                                                                       transferenciasParaClientes, ordemDePagamento,
                                                                       ref ordensGeradas, somenteItens, tipoDaOrdemDePagamentoEnum);
                    return;
                // Code "001" is diverted only when the contract's remittance layout matches this
                // layout; other "001" contracts fall through to the general path.
                case "001" when contrato.CodigoDoLayoutDaRemessa == _beldeLorNovaYorkLayout.CodigoDoLayout:
                    this.GerarMultiplasOrdensParaBancoBrasilNYMT(contrato, boletos, transferenciasEntreContas,
                                                                 transferenciasParaClientes, ref ordemDePagamento,
                                                                 ref ordensGeradas, somenteItens, tipoDaOrdemDePagamentoEnum);
                    return;
            }

            // These four forms define the split: items using any of them go through the Pix path,
            // and all others go through the non-Pix path.
            var formaPag = new List<TiposDeFormaDePagamentoBancoEnum>()
                           {
                               TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco,
                               TiposDeFormaDePagamentoBancoEnum.PixQrCodeOutroBanco,
                               TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco,
                               TiposDeFormaDePagamentoBancoEnum.PixTransferenciaOutroBanco
                           };

            // True only when the selected order is already saved (Codigo > 0) and at least one of
            // its existing payments uses a Pix form. A null order or an unsaved one skips the
            // lookup.
            var ordemEhPix = ordemDePagamento != null && ordemDePagamento.Codigo > 0
                          && _todasOsPagamentosDaOrdemDePagamento
                                .ObterPor(ordemDePagamento.Codigo)
                                .Any(x => formaPag.Contains(x.FormaDePagamentoBancoEnum));

            // Pix items are handled first. GerarOrdensComPix takes the order by value, so an order
            // it creates is not seen by GerarOrdensSemPix, which still starts from the caller's
            // order; Pix and non-Pix items therefore never share a newly created order.
            GerarOrdensComPix(boletos, contrato, transferenciasEntreContas, transferenciasParaClientes,
                              ordemDePagamento, formaPag, tipoDaOrdemDePagamentoEnum, ref ordensGeradas, somenteItens, ordemEhPix);

            GerarOrdensSemPix(boletos, contrato, transferenciasEntreContas,
                              transferenciasParaClientes, formaPag, tipoDaOrdemDePagamentoEnum,
                              ref ordemDePagamento, ref ordensGeradas, somenteItens, ordemEhPix);
        }

        private void GerarOrdensSemPix(List<Boleto> boletos, ContratoBancarioDePagamento contrato,
                                       List<TransferenciaEntreConta> transferenciasEntreContas,
                                       List<TransferenciaParaCliente> transferenciasParaClientes,
                                       List<TiposDeFormaDePagamentoBancoEnum> formaPag,
                                       TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum,
                                       ref OrdemDePagamento ordemDePagamento,
                                       ref string ordensGeradas,
                                       bool somenteItens, bool ordemEhPix)
        {
            // Takes only this contract's items whose form is not a Pix form, casting
            // FormaDePagamentoBanco to the enum for the comparison.
            var boletosAux =
                boletos
                    .Where(x => x.CodigoDoContrato == contrato.Codigo
                                && !formaPag.Contains((TiposDeFormaDePagamentoBancoEnum) x.FormaDePagamentoBanco)
                    )
                    .ToList();


            var transferenciaEntreContaAux = transferenciasEntreContas
                                             .Where(x => x.ContratoOrigem == contrato.Codigo
                                                         &&
                                                         !formaPag.Contains(
                                                                            (TiposDeFormaDePagamentoBancoEnum)
                                                                            x.FormaDePagamentoBanco
                                                                            )).ToList();


            var transferenciaParaClienteAux = transferenciasParaClientes
                                              .Where(x => x.ContratoOrigem == contrato.Codigo
                                                          &&
                                                          !formaPag.Contains(
                                                                             (
                                                                                 TiposDeFormaDePagamentoBancoEnum)x
                                                                             .FormaDePagamentoBanco
                                                                             ))
                                              .ToList();

            // When the contract has no non-Pix items, no order is created and nothing is appended
            // to ordensGeradas.
            if (!boletosAux.Any()
                && !transferenciaEntreContaAux.Any()
                && !transferenciaParaClienteAux.Any())
                return;

            // The selected order is reused only when it exists, somenteItens is true and the order
            // holds no Pix payments. For example, with somenteItens true and a Pix order 10,
            // non-Pix items still get a new order.
            if (ordemDePagamento == null || !somenteItens || ordemEhPix)
            {
                ordemDePagamento = this.NovaOrdem(contrato, tipoDaOrdemDePagamentoEnum);

                // The codes are joined with commas without a leading one; for example, orders 5
                // then 7 build "5" and then "5,7".
                ordensGeradas += ordensGeradas == string.Empty
                                     ? $"{ordemDePagamento.Codigo}"
                                     : $",{ordemDePagamento.Codigo}";
            }

            // This runs for reused and new orders alike, before the payments are included.
            this.AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(contrato, ordemDePagamento);

            this.IncluirPagamento(ordemDePagamento, boletosAux, transferenciaEntreContaAux, transferenciaParaClienteAux);
        }

        private void GerarOrdensComPix(List<Boleto> boletos, ContratoBancarioDePagamento contrato,
                                       List<TransferenciaEntreConta> transferenciasEntreContas,
                                       List<TransferenciaParaCliente> transferenciasParaClientes,
                                       OrdemDePagamento ordemDePagamento,
                                       List<TiposDeFormaDePagamentoBancoEnum> formaPag,
                                       TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum,
                                       ref string ordensGeradas,
                                       bool somenteItens, bool ordemEhPix)
        {
            // This filter is the complement of the one in GerarOrdensSemPix, so each item of this
            // contract is handled by exactly one of the two methods.
            var boletosAux =
                boletos
                    .Where(x => x.CodigoDoContrato == contrato.Codigo
                                && formaPag.Contains((TiposDeFormaDePagamentoBancoEnum) x.FormaDePagamentoBanco))
                    .ToList();


            var transferenciaEntreContaAux = transferenciasEntreContas
                                             .Where(x => x.ContratoOrigem == contrato.Codigo
                                                         &&
                                                         formaPag.Contains(
                                                                           (TiposDeFormaDePagamentoBancoEnum)
                                                                           x.FormaDePagamentoBanco)).ToList();


            var transferenciaParaClienteAux = transferenciasParaClientes
                                              .Where(x => x.ContratoOrigem == contrato.Codigo
                                                          &&
                                                          formaPag.Contains(
                                                                            (TiposDeFormaDePagamentoBancoEnum)
                                                                            x
                                                                            .FormaDePagamentoBanco))
                                              .ToList();

            if (!boletosAux.Any()
                && !transferenciaEntreContaAux.Any()
                && !transferenciaParaClienteAux.Any())
                return;

            // Pix items join the selected order only when it exists, already holds Pix payments
            // and somenteItens is true. For example, with somenteItens true and order 10 holding
            // Pix payments, two Pix boletos go into order 10 and nothing is appended to
            // ordensGeradas.
            if (ordemDePagamento == null || !ordemEhPix || !somenteItens)
            {
                ordemDePagamento = this.NovaOrdem(contrato, tipoDaOrdemDePagamentoEnum);
                ordensGeradas += ordensGeradas == string.Empty
                                     ? $"{ordemDePagamento.Codigo}"
                                     : $",{ordemDePagamento.Codigo}";
            }

            
            // The update is called here as well, so an order that receives Pix items is brought up
            // to date with its contract before the payments are added.
            this.AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(contrato, ordemDePagamento);

            this.IncluirPagamento(ordemDePagamento, boletosAux, transferenciaEntreContaAux, transferenciaParaClienteAux);
        }
    }
}
