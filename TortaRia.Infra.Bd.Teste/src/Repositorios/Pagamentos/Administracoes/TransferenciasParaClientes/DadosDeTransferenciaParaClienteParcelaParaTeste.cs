/*
 * Builds one sample installment for a client transfer, both as a TransferenciaParaClienteParcela
 * entity and as a dictionary with the same field values, linked to a transfer through the Id that
 * the caller passes in. The amounts and client data match the transfer data in
 * DadosDeTransferenciaParaClienteParaTeste: one installment of 500 that covers the whole note and
 * is still fully open.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasParaClientes
{
    public static class DadosDeTransferenciaParaClienteParcelaParaTeste
    {
        /// <summary>
        /// transferenciaId is copied unchanged into TransferenciaId, so a test usually passes the
        /// Id of a transfer it has already created. Nothing here checks that such a transfer
        /// exists. codigoDoTipoDeDocumento lets a test vary the document type, while the
        /// description text stays "Nota Fiscal de Saída".
        /// </summary>
        public static TransferenciaParaClienteParcela ObterTransferenciaParaClienteParcela(
            int transferenciaId,
            int codigoDoTipoDeDocumento = 1)
        {
            // TotalNota, ValorParcela, SaldoParcela and TotalAPagar are all 500 with
            // NumeroDaParcela 1, which makes this a single installment with no amount paid yet.
            // DataVencimento falls five days after today.
            return new TransferenciaParaClienteParcela
            {
                NumeroInterno = 1,
                NumeroManual = 1001,
                NumeroNota = 1,
                CodigoDoTipoDeDocumento = codigoDoTipoDeDocumento,
                DescricaoTipoDeDocumento = "Nota Fiscal de Saída",
                CodigoCliente = "C000001",
                NomeCliente = "Cliente Teste",
                DataLancamento = DateTime.Today,
                DataVencimento = DateTime.Today.AddDays(5),
                DataDocumento = DateTime.Today,
                TotalNota = 500m,
                NumeroDaParcela = 1,
                ValorParcela = 500m,
                SaldoParcela = 500m,
                TotalAPagar = 500m,
                CodigoDaFilial = 1,
                CodigoDoStatusDaParcela = "Aberto",
                Observacao = "Parcela de teste",
                Projeto = "PROJ1",
                TaxaMoeda = 1m,
                Moeda = "BRL",
                TransferenciaId = transferenciaId,
                NumeroDocumento = 1001,
                TransacaoId = 1,
                FilialDescricao = "Filial Matriz"
            };
        }

        /// <summary>
        /// Has the same values as ObterTransferenciaParaClienteParcela for the same arguments,
        /// except that it has no FilialDescricao entry.
        /// </summary>
        public static Dictionary<string, object> ObterTransferenciaParaClienteParcelaParaTeste(
            int transferenciaId,
            int codigoDoTipoDeDocumento = 1)
        {
            return new Dictionary<string, object>
            {
                ["NumeroInterno"] = 1,
                ["NumeroManual"] = 1001,
                ["NumeroNota"] = 1,
                ["CodigoDoTipoDeDocumento"] = codigoDoTipoDeDocumento,
                ["DescricaoTipoDeDocumento"] = "Nota Fiscal de Saída",
                ["CodigoCliente"] = "C000001",
                ["NomeCliente"] = "Cliente Teste",
                ["DataLancamento"] = DateTime.Today,
                ["DataVencimento"] = DateTime.Today.AddDays(5),
                ["DataDocumento"] = DateTime.Today,
                ["TotalNota"] = 500m,
                ["NumeroDaParcela"] = 1,
                ["ValorParcela"] = 500m,
                ["SaldoParcela"] = 500m,
                ["TotalAPagar"] = 500m,
                ["CodigoDaFilial"] = 1,
                ["CodigoDoStatusDaParcela"] = "Aberto",
                ["Observacao"] = "Parcela de teste",
                ["Projeto"] = "PROJ1",
                ["TaxaMoeda"] = 1m,
                ["Moeda"] = "BRL",
                ["TransferenciaId"] = transferenciaId,
                ["NumeroDocumento"] = 1001,
                ["TransacaoId"] = 1
            };
        }
    }
}
