/*
 * Splits the boletos and transfers of one bank contract into payment orders, using one of three
 * strategies. Each entry point first keeps only the items whose contract code matches the
 * contract. The per-date strategy opens an order for each distinct calendar day. The single-order
 * strategy puts everything into one order. The per-type strategy hands the items to creators that
 * group them by transfer type or by bank payment form. New orders come from NovaOrdem and their
 * codes are appended to the shared comma-separated ordensGeradas string, while somenteItens
 * decides whether a caller-supplied order is filled instead of opening new ones.
 */
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Contratos;

using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {

        /// <summary>
        /// Creates payment orders split by calendar day. ordemDePagamento and ordensGeradas are
        /// passed by ref, so the caller gets back the last order used and every code that was
        /// created.
        /// </summary>
        private void GerarMultiplasOrdensParaBancoBrasilNYMT(
            Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato,
            List<Boleto> boletos,
            List<TransferenciaEntreConta> transferenciasEntreContas,
            List<TransferenciaParaCliente> transferenciasParaClientes,
            ref OrdemDePagamento ordemDePagamento,
            ref string ordensGeradas,
            bool somenteItens,
            TipoDaOrdemDePagamentoEnum TipoDaOrdemDePagamentoEnum
        )
        {
            var boletosTmp = boletos.Where(x => x.CodigoDoContrato == contrato.Codigo).ToList();
            var transferenciasEntreContasTmp = transferenciasEntreContas.Where(x => x.ContratoOrigem == contrato.Codigo)
                .ToList();
            var transferenciasParaClientesTmp = transferenciasParaClientes.Where(x => x.ContratoOrigem == contrato.Codigo)
                .ToList();

            // Items are keyed by Date, so the time of day is dropped and items at 09:00 and 17:00
            // on the same day end up together. Indexing a lookup with a key it lacks gives an
            // empty sequence, so every date can be looked up in all three lookups.
            var boletosAgrupadosPorData  = boletosTmp.ToLookup(x => x.DueDate.Date);
            var transferenciasEntreContasPorData  = transferenciasEntreContasTmp.ToLookup(x => x.DataTransferencia.Date);
            var transferenciasParaClientesPorData = transferenciasParaClientesTmp.ToLookup(x => x.DataTransferencia.Date);

            // Union removes repeated days and OrderBy sorts them ascending, so orders are opened
            // in date order. Example: boletos due on the 3rd and the 5th plus a transfer on the
            // 3rd give [3rd, 5th]. With somenteItens false this makes two orders, and the first
            // one holds both the boleto and the transfer.
            var datasOrdenadas = boletosTmp.Select(x => x.DueDate.Date)
                .Union(transferenciasEntreContasTmp.Select(x => x.DataTransferencia.Date))
                .Union(transferenciasParaClientesTmp.Select(x => x.DataTransferencia.Date))
                .OrderBy(x => x).ToList();

            foreach (DateTime data in datasOrdenadas)
            {
                var boletosDaData = boletosAgrupadosPorData[data].ToList();
                var transferenciasEntreContasDaData = transferenciasEntreContasPorData[data].ToList();
                var transferenciasParaClientesDaData = transferenciasParaClientesPorData[data].ToList();
                // Skips a date that has no item of any kind.
                if (!boletosDaData.Any() && !transferenciasEntreContasDaData.Any() && !transferenciasParaClientesDaData.Any())
                    continue;
                // With somenteItens true and an order supplied, the items of every date go into
                // that one order. With somenteItens true and a null order, the first date creates
                // an order, and later dates reuse it because the ref variable is no longer null.
                if (!somenteItens || ordemDePagamento == null)
                {
                    ordemDePagamento = NovaOrdem(
                        contrato,
                        TipoDaOrdemDePagamentoEnum);


                    // The first code is written without a separator and later ones get a leading
                    // comma, e.g. "12" and then "12,13".
                    ordensGeradas += ordensGeradas == string.Empty
                        ? $"{ordemDePagamento.Codigo}"
                        : $",{ordemDePagamento.Codigo}";
                }

                // Runs for every date, including dates that reuse an existing order, and always
                // before that date's items are added.
                AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(contrato, ordemDePagamento);
                IncluirPagamento(ordemDePagamento, boletosDaData, transferenciasEntreContasDaData, transferenciasParaClientesDaData);
            }
        }

        /// <summary>
        /// Filters by contract in the same way as the per-date variant, but does not split by date.
        /// At most one new order is opened, and it receives all of the contract's matching items at
        /// once.
        /// </summary>
        private void GerarMultiplasOrdensParaBancoInter(
            Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato,
            List<Boleto> boletos,
            List<TransferenciaEntreConta> transferenciasEntreContas,
            List<TransferenciaParaCliente> transferenciasParaClientes,
            ref OrdemDePagamento ordemDePagamento,
            ref string ordensGeradas,
            bool somenteItens,
            TipoDaOrdemDePagamentoEnum TipoDaOrdemDePagamentoEnum
        )
        {
            var boletosTmp = boletos.Where(x => x.CodigoDoContrato == contrato.Codigo).ToList();
            var transferenciasEntreContasTmp = transferenciasEntreContas.Where(x => x.ContratoOrigem == contrato.Codigo)
                .ToList();
            var transferenciasParaClientesTmp = transferenciasParaClientes.Where(x => x.ContratoOrigem == contrato.Codigo)
                .ToList();
            // When somenteItens is true, the order passed in by the caller receives the items and
            // no code is appended.
            if (!somenteItens)
            {
                ordemDePagamento = NovaOrdem(
                    contrato,
                    TipoDaOrdemDePagamentoEnum);


                ordensGeradas += ordensGeradas == string.Empty
                    ? $"{ordemDePagamento.Codigo}"
                    : $",{ordemDePagamento.Codigo}";
            }

            AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(contrato, ordemDePagamento);
            IncluirPagamento(ordemDePagamento, boletosTmp, transferenciasEntreContasTmp, transferenciasParaClientesTmp);
        }

        /// <summary>
        /// Here ordemDePagamento is passed by value, so the caller's variable keeps referring to
        /// the order it passed in, whatever the helpers do with it.
        /// </summary>
        private void GerarMultiplasOrdensPorTipoPagamentoDiferente(
            Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato,
            List<Boleto> boletos,
            List<TransferenciaEntreConta> transferenciasEntreContas,
            List<TransferenciaParaCliente> transferenciasParaClientes,
            OrdemDePagamento ordemDePagamento,
            ref string ordensGeradas,
            bool somenteItens,
            TipoDaOrdemDePagamentoEnum TipoDaOrdemDePagamentoEnum)
        {
            var transferenciasEntreContasTmpContrato = transferenciasEntreContas.Where(x => x.ContratoOrigem == contrato.Codigo)
                .ToList();
            var transferenciasParaClientesTmp = transferenciasParaClientes.Where(x => x.ContratoOrigem == contrato.Codigo)
                .ToList();
            var boletosTmp = boletos.Where(x => x.CodigoDoContrato == contrato.Codigo)
                .ToList();

            // Returns early, so nothing is created for a contract that has no matching items.
            if (!boletosTmp.Any() && !transferenciasEntreContasTmpContrato.Any() && !transferenciasParaClientesTmp.Any())
                return;
            
            // The three creators run in this order on the same filtered lists. The last one
            // receives only the boletos, with empty transfer lists.
            CriarOrdemTransferencia(
                contrato,
                ordemDePagamento,
                ref ordensGeradas,
                somenteItens,
                TipoDaOrdemDePagamentoEnum,
                boletosTmp,
                transferenciasEntreContasTmpContrato,
                transferenciasParaClientesTmp);

            CriarOrdemPixTransferencia(
                contrato,
                ordemDePagamento,
                ref ordensGeradas,
                somenteItens,
                TipoDaOrdemDePagamentoEnum,
                boletosTmp,
                transferenciasEntreContasTmpContrato,
                transferenciasParaClientesTmp);

            CriarOrdemPagamentos(
                contrato,
                ordemDePagamento,
                ref ordensGeradas,
                somenteItens,
                TipoDaOrdemDePagamentoEnum,
                boletosTmp,
                new List<TransferenciaEntreConta>(),
                new List<TransferenciaParaCliente>());
        }

        private void CriarOrdemPagamentos(
            Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato,
            OrdemDePagamento ordemDePagamento,
            ref string ordensGeradas,
            bool somenteItens,
            TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum,
            List<Boleto> pagamentos,
            List<TransferenciaEntreConta> transfContas,
            List<TransferenciaParaCliente> transfCliente)
        {
            // Boletos whose payment medium is a transfer or any Pix form are excluded from this
            // grouping. Boletos with the Transferencia medium are picked up by
            // CriarOrdemTransferencia instead.
            var meiosPagamentoInvalidos = new List<TiposDeMeioPagamento>()
            {
                TiposDeMeioPagamento.Transferencia,
                TiposDeMeioPagamento.PixTransferencia,
                TiposDeMeioPagamento.PixQrCode,
            };

            // Groups the remaining boletos by FormaDePagamentoBanco and calls CriarOrdemPagamento
            // once for each distinct value. Example: three boletos with two distinct forms lead to
            // two calls. If nothing remains, no call is made.
            var boletosAgrupados = pagamentos
                .Where(x => !meiosPagamentoInvalidos.Contains(x.TipoMeioPagamentoEnum))
                .GroupBy(x => x.FormaDePagamentoBanco)
                .ToDictionary(
                    group => group.Key,
                    group => group.ToList()
                );

            foreach (var boletos in boletosAgrupados)
            {
                CriarOrdemPagamento(
                contrato,
                ordemDePagamento,
                ref ordensGeradas,
                somenteItens,
                tipoDaOrdemDePagamentoEnum,
                boletos.Value,
                new List<TransferenciaEntreConta>(),
                new List<TransferenciaParaCliente>());
            }
        }

        private void CriarOrdemTransferencia(
            Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato,
            OrdemDePagamento ordemDePagamento,
            ref string ordensGeradas,
            bool somenteItens,
            TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum,
            List<Boleto> pagamentos,
            List<TransferenciaEntreConta> transfContas,
            List<TransferenciaParaCliente> transfCliente)
        {
            // Takes only the boletos whose medium is Transferencia; all other boletos are left to
            // the other creators.
            var boletosTransferencia = pagamentos.Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.Transferencia)
                .ToList();
            // Only transfers of these four types qualify for this order. Transfers of any other
            // type are dropped here.
            var tiposTransferenciasValidos = new List<TiposDeTransferenciaEnum>
            {
                TiposDeTransferenciaEnum.TED_STR,
                TiposDeTransferenciaEnum.TED_CIP,
                TiposDeTransferenciaEnum.CreditoEmConta,
                TiposDeTransferenciaEnum.DOC,
            };

            var transfContasTransf = transfContas.Where(x => tiposTransferenciasValidos.Contains(x.TiposDeTransferenciaEnum))
                .ToList();
            var transfClienteTransf = transfCliente.Where(x => tiposTransferenciasValidos.Contains(x.TiposDeTransferenciaEnum))
                .ToList();

            // No call is made when nothing qualifies. Otherwise a single CriarOrdemPagamento call
            // receives the qualifying boletos and both kinds of transfer together.
            if (!boletosTransferencia.Any() && !transfContasTransf.Any() && !transfClienteTransf.Any())
                return;

                CriarOrdemPagamento(
                contrato,
                ordemDePagamento,
                ref ordensGeradas,
                somenteItens,
                tipoDaOrdemDePagamentoEnum,
                boletosTransferencia,
                transfContasTransf,
                transfClienteTransf);
        }
    }
}
