/*
 * Builds fixed sample data for repository tests of client transfers, in two matching forms: a
 * TransferenciaParaCliente entity and a dictionary of column-style values. The public constants
 * feed both builders, so a test can insert one form and check it against the other or against the
 * constants. All dates are relative to DateTime.Today, so expected values must be computed the
 * same way rather than hard-coded. Optional parameters let a test change status, situation,
 * payment date, SAP code and the favored party's address without touching the other fields. A
 * third method returns three transfers with spread dates for filter tests.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Infra.Arquivos.Bancos;
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasParaClientes
{
    public static class DadosDeTransferenciaParaClienteParaTeste
    {
        /// <summary>
        /// The same client code is written as a literal in
        /// DadosDeTransferenciaParaClienteParcelaParaTeste, so changing it here does not change the
        /// installment data.
        /// </summary>
        public const string CodigoCliente = "C000001";

        public const int ContratoOrigem = 30;

        public const string ProtocoloPagamentoOnline = "PROTO-TPC-001";

        public const string SacadoBancoCodigo = "341";

        public const string SacadoBancoNome = "Banco Itau";

        public const string SacadoBancoConta = "98765";

        public const string SacadoBancoAgencia = "1234";

        public const string SacadoBancoPais = "BR";

        public const int FavorecidoTipoInscricao = 2;

        public const string FavorecidoInscricao = "12345678000199";

        /// <summary>
        /// Used for both FormaDePagamentoBanco and TipoDePagamentoBanco in the entity, and for
        /// FormaDePagamentoBanco in the dictionary.
        /// </summary>
        public const int TipoDePagamentoBanco = 1;

        public const string FavorecidoNome = "Favorecido Teste";

        public const TipoContaBancariaEnum TipoContaFornecedor = TipoContaBancariaEnum.ContaCorrente;

        public const string FavorecidoEnderecoTipoLogradouroPadrao = "Rua";

        public const string FavorecidoEnderecoLogradouroPadrao = "Rua das Flores";

        public const string FavorecidoEnderecoComplementoPadrao = "Sala 10";

        public const string FavorecidoEnderecoNumeroPadrao = "100";

        public const string FavorecidoEnderecoBairroPadrao = "Centro";

        public const string FavorecidoEnderecoCepPadrao = "01000000";

        public const string FavorecidoEnderecoMunicipioPadrao = "Sao Paulo";

        public const string FavorecidoEnderecoUfPadrao = "SP";

        public const string AutenticacaoDoPagamentoPadrao = "AUTH-TPC-001";

        public const string NossoNumeroBancoPadrao = "00012345678";

        public const string ObservacaoPadrao = "Observacao de teste";

        public const int QuantidadeAssinaturasPadrao = 2;

        public const TipoChavePixEnum TipoChavePixPadrao = TipoChavePixEnum.ChaveCpfCnpj;

        /// <summary>
        /// The PIX key is the favored party's registration number ("12345678000199"), which matches
        /// the CPF/CNPJ key type above; changing FavorecidoInscricao also changes the expected PIX
        /// key.
        /// </summary>
        public const string ChavePixPadrao = FavorecidoInscricao;

        public const string TxIdPixPadrao = "TXID-TPC-001";

        /// <summary>
        /// Kept as a string: the entity builder parses it to the int 1, while the dictionary
        /// builder stores the string "1" unchanged.
        /// </summary>
        public const string ItemDeFormularioPadrao = "1";

        /// <summary>
        /// Returns a fully populated transfer with a value of 500 and a transfer date two days
        /// after today. When comDataDoPagamento is false, DataDoPagamento is null. Passing null for
        /// codigoTransferenciaSap yields a transfer without an SAP code. The address parameters
        /// default to the constants and can be given empty or null values to test how the
        /// repository handles incomplete addresses.
        /// </summary>
        public static TransferenciaParaCliente ObterTransferenciaParaCliente(
            BoletoStatus status = BoletoStatus.Gerado,
            BoletoSituacao situacao = BoletoSituacao.Gerado,
            bool comDataDoPagamento = true,
            int? codigoTransferenciaSap = 500,
            string favorecidoEnderecoTipoLogradouro = FavorecidoEnderecoTipoLogradouroPadrao,
            string favorecidoEnderecoLogradouro = FavorecidoEnderecoLogradouroPadrao,
            string favorecidoEnderecoComplemento = FavorecidoEnderecoComplementoPadrao,
            string favorecidoEnderecoNumero = FavorecidoEnderecoNumeroPadrao,
            string favorecidoEnderecoBairro = FavorecidoEnderecoBairroPadrao,
            string favorecidoEnderecoCep = FavorecidoEnderecoCepPadrao,
            string favorecidoEnderecoMunicipio = FavorecidoEnderecoMunicipioPadrao,
            string favorecidoEnderecoUf = FavorecidoEnderecoUfPadrao)
        {
            return new TransferenciaParaCliente
            {
                DataLancamento = DateTime.Today,
                DataTransferencia = DateTime.Today.AddDays(2),
                DataDoPagamento = comDataDoPagamento ? DateTime.Today : null,
                CodigoCliente = CodigoCliente,
                NomeCliente = "Cliente Teste",
                ContratoOrigem = ContratoOrigem,
                ValorDaTransferencia = 500m,
                TiposDeTransferenciaEnum = TiposDeTransferenciaEnum.TED_STR,
                FormaDePagamentoBanco = TipoDePagamentoBanco,
                StatusEnum = status,
                SituacaoEnum = situacao,
                Finalidade = "Transferencia de teste",
                ValorPorExtenso = "quinhentos reais",
                SacadoBancoCodigo = SacadoBancoCodigo,
                SacadoBancoNome = SacadoBancoNome,
                SacadoBancoConta = SacadoBancoConta,
                SacadoBancoAgencia = SacadoBancoAgencia,
                SacadoBancoPais = SacadoBancoPais,
                FavorecidoBanco = "001",
                FavorecidoAgencia = "6789",
                FavorecidoConta = "12345",
                FavorecidoTipoInscricao = FavorecidoTipoInscricao,
                FavorecidoInscricao = FavorecidoInscricao,
                TipoDePagamentoBanco = TipoDePagamentoBanco,
                FavorecidoNome = FavorecidoNome,
                ProtocoloPagamentoOnline = ProtocoloPagamentoOnline,
                Usuario = "usuario.teste",
                FavorecidoEnderecoTipoLogradouro = favorecidoEnderecoTipoLogradouro,
                FavorecidoEnderecoLogradouro = favorecidoEnderecoLogradouro,
                FavorecidoEnderecoComplemento = favorecidoEnderecoComplemento,
                FavorecidoEnderecoNumero = favorecidoEnderecoNumero,
                FavorecidoEnderecoBairro = favorecidoEnderecoBairro,
                FavorecidoEnderecoCep = favorecidoEnderecoCep,
                FavorecidoEnderecoMunicipio = favorecidoEnderecoMunicipio,
                FavorecidoEnderecoUf = favorecidoEnderecoUf,
                TipoContaFornecedor = TipoContaFornecedor,
                AutenticacaoDoPagamento = AutenticacaoDoPagamentoPadrao,
                NossoNumeroBanco = NossoNumeroBancoPadrao,
                CodigoTransferenciaSap = codigoTransferenciaSap,
                Observacao = ObservacaoPadrao,
                QuantidadeAssinaturas = QuantidadeAssinaturasPadrao,
                DataCriacaoPagamento = DateTime.Today,
                TipoChavePix = TipoChavePixPadrao,
                ChavePix = ChavePixPadrao,
                TxIdPix = TxIdPixPadrao,
                ItemDeFormulario = int.Parse(ItemDeFormularioPadrao)
            };
        }

        /// <summary>
        /// Returns the values that ObterTransferenciaParaCliente sets for the same arguments, keyed
        /// by field name. Enum values (status, situation, transfer type, PIX key type) are stored
        /// as their int values rather than as enums. The dictionary has no sacado bank, favored
        /// bank, account type or address entries, so comparisons through it cover only the listed
        /// keys. Its address fields stay at the defaults because the method takes no address
        /// parameters.
        /// </summary>
        public static Dictionary<string, object> ObterTransferenciaParaClienteParaTeste(
            BoletoStatus status = BoletoStatus.Gerado,
            BoletoSituacao situacao = BoletoSituacao.Gerado,
            bool comDataDoPagamento = true,
            int? codigoTransferenciaSap = 500)
        {
            // With comDataDoPagamento false or codigoTransferenciaSap null, the key is still
            // present and holds null.
            return new Dictionary<string, object>
            {
                ["DataLancamento"] = DateTime.Today,
                ["DataTransferencia"] = DateTime.Today.AddDays(2),
                ["CodigoCliente"] = CodigoCliente,
                ["NomeCliente"] = "Cliente Teste",
                ["ContratoOrigem"] = ContratoOrigem,
                ["ValorDaTransferencia"] = 500m,
                ["TipoDeTransfrencia"] = (int)TiposDeTransferenciaEnum.TED_STR,
                ["FormaDePagamentoBanco"] = TipoDePagamentoBanco,
                ["Status"] = (int)status,
                ["Situacao"] = (int)situacao,
                ["Finalidade"] = "Transferencia de teste",
                ["ValorPorExtenso"] = "quinhentos reais",
                ["AutenticacaoDoPagamento"] = AutenticacaoDoPagamentoPadrao,
                ["NossoNumeroBanco"] = NossoNumeroBancoPadrao,
                ["DataDoPagamento"] = comDataDoPagamento ? DateTime.Today : null,
                ["Observacao"] = ObservacaoPadrao,
                ["QuantidadeAssinaturas"] = QuantidadeAssinaturasPadrao,
                ["ProtocoloPagamentoOnline"] = ProtocoloPagamentoOnline,
                ["DataCriacaoPagamento"] = DateTime.Today,
                ["Usuario"] = "usuario.teste",
                ["TipoChavePix"] = (int)TipoChavePixPadrao,
                ["ChavePix"] = ChavePixPadrao,
                ["TxIdPix"] = TxIdPixPadrao,
                ["CodigoTransferenciaSap"] = codigoTransferenciaSap,
                ["ItemDeFormulario"] = ItemDeFormularioPadrao
            };
        }

        /// <summary>
        /// Returns three transfers whose launch, transfer and payment dates are equal within each
        /// item and spread around today. Ids 1, 2 and 3 carry today, today+5 and today-5. A range
        /// from yesterday to tomorrow therefore matches only Id 1, and a range starting today
        /// matches Ids 1 and 2. None of the other fields are set.
        /// </summary>
        public static List<TransferenciaParaCliente> ObterTransferenciasParaTesteDeFiltro()
        {
            int item1 = 1;
            int item2 = 2;
            int item3 = 3;

            // Ids are set by hand so that a test can check which items a filter returned by Id.
            return new List<TransferenciaParaCliente>
            {
                new TransferenciaParaCliente { Id = item1, DataLancamento = DateTime.Today, DataTransferencia = DateTime.Today, DataDoPagamento = DateTime.Today },
                new TransferenciaParaCliente { Id = item2, DataLancamento = DateTime.Today.AddDays(5), DataTransferencia = DateTime.Today.AddDays(5), DataDoPagamento = DateTime.Today.AddDays(5) },
                new TransferenciaParaCliente { Id = item3, DataLancamento = DateTime.Today.AddDays(-5), DataTransferencia = DateTime.Today.AddDays(-5), DataDoPagamento = DateTime.Today.AddDays(-5) }
            };
        }
    }
}
