/*
 * Builds in-memory accounts-payable domain objects for repository tests: a payable document and
 * the parcel, boleto, cheque and transfer objects that can hang off it. Each factory takes
 * optional arguments with fixed defaults, so a test names only the fields it cares about. Child
 * objects are built by their own factories and passed into ObterContaPagar through its parcelas,
 * cheques, boleto and transferencia parameters. Every call creates new objects.
 */
using System.Reflection;
using MeldeVel.Dominio.Sbo.ContasPagar;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasPagar
{
    public static class DadosDeContaPagarParaTeste
    {
        /// <summary>
        /// Numeric and money fields default to zero and text fields to null, except the partner
        /// code and name. The partner code "F0001" is the same one used in the first raw row of
        /// DadosDeSboContaPagarParaTeste. taxaMoeda defaults to 0 here but to 1.0 in
        /// ObterTransferencia, so a test that compares the two must pass the rate explicitly.
        /// </summary>
        public static ContaPagar ObterContaPagar(
            int numeroInterno = 0,
            int numeroDocumento = 0,
            string? tipoDocumento = null,
            ContaPagarTipoEnum tipoDeObjeto = ContaPagarTipoEnum.ContaPagarFornecedor,
            string? codigoDoParceiro = "F0001",
            string? nomeDoParceiro = "Fornecedor Um",
            int codigoDaFilial = 1,
            DateTime? dataDeLancamento = null,
            DateTime? dataDoDocumento = null,
            DateTime? dataDeVencimento = null,
            string? obervacoesDoDiario = null,
            string? contaContabilDinheiro = null,
            decimal valorPagamentoDinheiro = 0,
            decimal valorTotal = 0,
            string? contaContabil = null,
            int transacaoId = 0,
            int itemDeFormulario = 0,
            int anexoId = 0,
            string? moeda = null,
            decimal taxaMoeda = 0,
            List<ContaPagarParcela>? parcelas = null,
            List<ContaPagarCheque>? cheques = null,
            ContaPagarBoleto? boleto = null,
            ContaPagarTransferencia? transferencia = null)
        {
            // Null dates fall back to fixed defaults: the document date is five days before
            // posting and the due date five days after it. Null parcel and cheque lists become
            // empty lists, so code under test can enumerate them without null checks. Boleto and
            // Transferencia stay null unless a test supplies them.
            var contaPagar = new ContaPagar
            {
                NumeroInterno = numeroInterno,
                NumeroDocumento = numeroDocumento,
                TipoDocumento = tipoDocumento,
                TipoDeObjeto = tipoDeObjeto,
                CodigoDoParceiro = codigoDoParceiro,
                NomeDoParceiro = nomeDoParceiro,
                CodigoDaFilial = codigoDaFilial,
                DataDeLancamento = dataDeLancamento ?? new DateTime(2026, 1, 10),
                DataDoDocumento = dataDoDocumento ?? new DateTime(2026, 1, 5),
                DataDeVencimento = dataDeVencimento ?? new DateTime(2026, 1, 15),
                ObervacoesDoDiario = obervacoesDoDiario,
                ContaContabilDinheiro = contaContabilDinheiro,
                ValorPagamentoDinheiro = valorPagamentoDinheiro,
                ValorTotal = valorTotal,
                ContaContabil = contaContabil,
                TransacaoId = transacaoId,
                ItemDeFormulario = itemDeFormulario,
                AnexoId = anexoId,
                Moeda = moeda,
                TaxaMoeda = taxaMoeda,
                Parcelas = parcelas ?? new List<ContaPagarParcela>(),
                Cheques = cheques ?? new List<ContaPagarCheque>(),
                Boleto = boleto,
                Transferencia = transferencia
            };

            return contaPagar;
        }

        /// <summary>
        /// By default the parcel is fully paid: the document total and the payment total are both
        /// 500, with no discount and nothing applied. A missing user-field dictionary becomes an
        /// empty one.
        /// </summary>
        public static ContaPagarParcela ObterParcela(
            int documentoId = 100,
            int tipoDocumentoId = 18,
            int parcelaId = 1,
            decimal valorTotalDocumento = 500m,
            decimal valorTotalPagamento = 500m,
            decimal valorDoDesconto = 0m,
            decimal valorAplicado = 0m,
            string? dimensao1 = null,
            string? dimensao2 = null,
            string? dimensao3 = null,
            string? dimensao4 = null,
            string? dimensao5 = null,
            Dictionary<string, object>? camposDeUsuario = null)
        {
            var parcela = new ContaPagarParcela
            {
                DocumentoId = documentoId,
                TipoDocumentoId = tipoDocumentoId,
                ParcelaId = parcelaId,
                ValorTotalDocumento = valorTotalDocumento,
                ValorTotalPagamento = valorTotalPagamento,
                ValorDoDesconto = valorDoDesconto,
                Dimensao1 = dimensao1,
                Dimensao2 = dimensao2,
                Dimensao3 = dimensao3,
                Dimensao4 = dimensao4,
                Dimensao5 = dimensao5,
                CamposDeUsuario = camposDeUsuario ?? new Dictionary<string, object>()
            };

            // ValorAplicado is left out of the initializer and written through reflection. The
            // lookup asks only for a public instance property. If none with that name exists,
            // GetProperty returns null and the null-forgiving call below throws
            // NullReferenceException. The boxed decimal must also match the property's type, or
            // SetValue throws ArgumentException.
            var propriedade = typeof(ContaPagarParcela).GetProperty(nameof(ContaPagarParcela.ValorAplicado), BindingFlags.Instance | BindingFlags.Public);
            propriedade!.SetValue(parcela, valorAplicado);

            return parcela;
        }

        /// <summary>
        /// Bank, country, account and branch values are strings, so their leading zeros are kept.
        /// The payment defaults to 1500.50, the same total as the first raw row in
        /// DadosDeSboContaPagarParaTeste.
        /// </summary>
        public static ContaPagarBoleto ObterBoleto(
            string formaDePagamento = "01",
            string? codigoDoBanco = "001",
            string paisDoBanco = "076",
            string contaCorrente = "12345",
            string agencia = "1234",
            DateTime? dataPagamento = null,
            decimal valorPagamento = 1500.50m,
            string? observacoes = null)
        {
            var boleto = new ContaPagarBoleto
            {
                FormaDePagamento = formaDePagamento,
                CodigoDoBanco = codigoDoBanco,
                PaisDoBanco = paisDoBanco,
                ContaCorrente = contaCorrente,
                Agencia = agencia,
                DataPagamento = dataPagamento ?? new DateTime(2026, 1, 15),
                ValorPagamento = valorPagamento,
                Observacoes = observacoes
            };

            return boleto;
        }

        /// <summary>
        /// The bank, branch, account and amount defaults repeat the boleto's values. numeroCheque
        /// stays 0 and chequeManual false unless a test sets them.
        /// </summary>
        public static ContaPagarCheque ObterCheque(
            string? codigoDoBanco = "001",
            string paisDoBanco = "076",
            string contaCorrente = "12345",
            string agencia = "1234",
            string? contaContabil = "110000",
            bool chequeManual = false,
            int numeroCheque = 0,
            decimal valor = 1500.50m,
            DateTime? dataVencimento = null,
            string? observacao = null)
        {
            var cheque = new ContaPagarCheque
            {
                CodigoDoBanco = codigoDoBanco,
                PaisDoBanco = paisDoBanco,
                ContaCorrente = contaCorrente,
                Agencia = agencia,
                ContaContabil = contaContabil,
                ChequeManual = chequeManual,
                NumeroCheque = numeroCheque,
                Valor = valor,
                DataVencimento = dataVencimento ?? new DateTime(2026, 1, 15),
                Observacao = observacao
            };

            return cheque;
        }

        /// <summary>
        /// The transfer defaults to BRL at rate 1.0, with the same 1500.50 total and 110000 account
        /// as the cheque. That account is also the CashAcct of the first raw row.
        /// </summary>
        public static ContaPagarTransferencia ObterTransferencia(
            string? contaContabil = "110000",
            DateTime? dataTransferencia = null,
            string? referencia = "REF-001",
            decimal valorTotal = 1500.50m,
            string? moeda = "BRL",
            decimal taxaMoeda = 1.0m)
        {
            var transferencia = new ContaPagarTransferencia
            {
                ContaContabil = contaContabil,
                DataTransferencia = dataTransferencia ?? new DateTime(2026, 1, 15),
                Referencia = referencia,
                ValorTotal = valorTotal,
                Moeda = moeda,
                TaxaMoeda = taxaMoeda
            };

            return transferencia;
        }
    }
}
