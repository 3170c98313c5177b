/*
 * Exercises the Incluir path of the payables repository against mocked SAP DI API objects,
 * checking how it picks the company bank account that matches a contract before it builds a
 * payment. Each test calls CriarAmbiente to wire a transaction control that yields a mocked
 * company, whose business objects are a mocked Payments, and a company-accounts lookup that
 * returns a chosen list. Tests expecting the account step to succeed pass an unimplemented payment
 * method, so the "Tipo de Pagamento não implementado" error shows that matching got past the
 * lookup. Others make Payments.Add fail and look for the SAP error text.
 */
using Moq;
using DomainContasAPagar = MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using DomainEmpresa = MeldeVel.Dominio.CobrancaBancaria.Empresa;
using DomainContratos = MeldeVel.Dominio.Pagamentos.Contratos;
using DomainDetalhesDaEmpresa = MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using Xunit.Sdk;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar
{
    public class TesteTodasAsContasAPagar
    {
        [Fact]
        public void Incluir_deve_lancar_excecao_quando_nenhuma_conta_bancaria_corresponde_ao_contrato()
        {
            // No company accounts exist and the contract carries no account id, so neither an id
            // nor agency and number can match.
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa>());
            var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
                codigoDoBanco: "001",
                contaCorrente: "12345-6",
                paisDoBanco: "BR",
                contaBancariaId: null,
                agencia: "0001-0");
            var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar();

            // Record.Exception returns null when nothing is thrown; reading Message then fails the
            // test with a NullReferenceException, so a silent success counts as a failure.
            var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

            Assert.Contains("não foi encontrada", excecao.Message);
        }

        [Fact]
        public void Incluir_deve_lancar_excecao_quando_conta_bancaria_id_do_contrato_nao_e_encontrada_mesmo_havendo_conta_que_bateria_por_agencia_e_numero()
        {
            // The company account has id "500" and the same agency and number as the contract, but
            // the contract names id "999". The test expects a failure, so a given id is not backed
            // up by agency and number matching.
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa(contaBancariaId: "500", numeroDaContaSap: "12345-6", numeroDaAgencia: "0001-0");
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });

            var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
                codigoDoBanco: "001",
                contaCorrente: "12345-6",
                paisDoBanco: "BR",
                contaBancariaId: "999",
                agencia: "0001-0");
            var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar();

            var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

            Assert.Contains("não foi encontrada", excecao.Message);
        }

        [Fact]
        public void Incluir_deve_prosseguir_quando_encontra_conta_bancaria_pelo_conta_bancaria_id_do_contrato()
        {
            // Same account as the previous test, but here the contract's id "500" equals the
            // company account's id.
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa(contaBancariaId: "500", numeroDaContaSap: "12345-6", numeroDaAgencia: "0001-0");
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });

            var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
                codigoDoBanco: "001",
                contaCorrente: "12345-6",
                paisDoBanco: "BR",
                contaBancariaId: "500",
                agencia: "0001-0");
            // The unimplemented payment method makes Incluir throw only after an account was
            // found, so this message, rather than "não foi encontrada", shows the lookup
            // succeeded.
            var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(meioDePagamento: DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoNaoImplementado());

            var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

            Assert.Contains("Tipo de Pagamento não implementado", excecao.Message);
        }

        [Fact]
        public void Incluir_deve_prosseguir_quando_encontra_conta_bancaria_por_agencia_e_numero_no_formato_com_traco()
        {
            // No account id is set on either side, so only agency "0001-0" and number "12345-6",
            // both written with a dash, can produce the match.
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa(numeroDaContaSap: "12345-6", numeroDaAgencia: "0001-0");
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });

            var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
                codigoDoBanco: "001",
                contaCorrente: "12345-6",
                paisDoBanco: "BR",
                contaBancariaId: null,
                agencia: "0001-0");
            var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(meioDePagamento: DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoNaoImplementado());

            var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

            Assert.Contains("Tipo de Pagamento não implementado", excecao.Message);
        }

        [Fact]
        public void Incluir_deve_prosseguir_quando_encontra_conta_bancaria_ignorando_zeros_a_esquerda()
        {
            // The company stores the number as "1001"; the contract sends "0100-1", which with its
            // leading zero and dash removed also reads "1001", while both agencies are "0010-1".
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa(numeroDaContaSap: "1001", numeroDaAgencia: "0010-1");
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });

            var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
                codigoDoBanco: "001",
                contaCorrente: "0100-1",
                paisDoBanco: "BR",
                contaBancariaId: null,
                agencia: "0010-1");
            var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(meioDePagamento: DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoNaoImplementado());

            var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

            Assert.Contains("Tipo de Pagamento não implementado", excecao.Message);
        }

        [Fact]
        public void Incluir_deve_prosseguir_quando_monta_conta_e_agencia_completas_a_partir_dos_campos_de_digito_sem_traco()
        {
            // The company stores the full forms "12345-6" and "0001-0"; the contract splits them
            // into "12345" plus digit "6" and "0001" plus digit "0", which the test expects to be
            // joined back into the same strings.
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa(numeroDaContaSap: "12345-6", numeroDaAgencia: "0001-0");
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });

            var contrato = DadosDeContaAPagarBoletoSapParaTeste.ObterContrato(
                codigoDoBanco: "001",
                contaCorrente: "12345",
                paisDoBanco: "BR",
                contaBancariaId: null,
                agencia: "0001",
                agenciaDigito: "0",
                contaDigito: "6");
            var contaAPagar = DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(meioDePagamento: DadosDeContaAPagarBoletoSapParaTeste.ObterMeioDePagamentoNaoImplementado());

            var excecao = Record.Exception(() => ambiente.Servico.Incluir(contaAPagar, contrato));

            Assert.Contains("Tipo de Pagamento não implementado", excecao.Message);
        }

        /// <summary>
        /// The DI API refuses the payment: its own error reaches the caller, and releasing the
        /// payment object, which is no COM object here, does not replace it.
        /// </summary>
        [Fact]
        public void Incluir_deve_lancar_o_erro_do_sap_quando_o_pagamento_nao_e_adicionado()
        {
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa();
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });
            // A nonzero result from Add is the DI API failure path; this setup replaces the 0
            // returned by CriarAmbiente's default.
            ambiente.Payments.Setup(p => p.Add()).Returns(-10);
            ambiente.Company.Setup(c => c.GetLastErrorDescription()).Returns("Conta de controle inválida");

            // Empty installments and the default contract keep the payment minimal, so the first
            // error raised should come from Add itself.
            var excecao = Record.Exception(() => ambiente.Servico.Incluir(DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(parcelas: []), DadosDeContaAPagarBoletoSapParaTeste.ObterContrato()));

            // The expected text starts with the description from GetLastErrorDescription and
            // continues with a partner segment, so the SAP message is kept at the front of the
            // thrown error.
            Assert.Contains("Conta de controle inválida, Parceiro [ F0001", excecao.Message);
        }

        /// <summary>
        /// The company keeps the account with leading zeros and without its check digit: the second
        /// pass matches it on the contract's number without the digit, and the payment reaches the
        /// DI API.
        /// </summary>
        [Fact]
        public void Incluir_deve_encontrar_a_conta_pelo_numero_do_sap_sem_zeros_a_esquerda_e_sem_digito()
        {
            var contaNaEmpresa = DadosDeContaBancariaDaEmpresaParaTeste.ObterContaBancariaDaEmpresa(numeroDaContaSap: "0012345");
            var ambiente = CriarAmbiente(contaBancariaDaEmpresaNoContrato: null, contasBancariasDaEmpresa: new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa> { contaNaEmpresa });
            // Add fails on purpose: finding SAP's error text in the message proves the account
            // lookup passed and the payment was submitted.
            ambiente.Payments.Setup(p => p.Add()).Returns(-10);
            ambiente.Company.Setup(c => c.GetLastErrorDescription()).Returns("Conta de controle inválida");

            var excecao = Record.Exception(() => ambiente.Servico.Incluir(DadosDeContaAPagarBoletoSapParaTeste.ObterContaAPagar(parcelas: []), DadosDeContaAPagarBoletoSapParaTeste.ObterContrato()));

            Assert.Contains("Conta de controle inválida", excecao.Message);
        }

        /// <summary>
        /// Builds one service over fresh mocks per test. A null account list becomes an empty one,
        /// so the lookup never hands the service a null list.
        /// </summary>
        private Ambiente CriarAmbiente(DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa? contaBancariaDaEmpresaNoContrato, List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa>? contasBancariasDaEmpresa = null)
        {
            var controleDeTransacaoMock = new Mock<IControleDeTransacao>();
            var companyMock = new Mock<SAPbobsCOM.ICompany>();
            var paymentsMock = new Mock<SAPbobsCOM.Payments>();

            // Every business object type yields the same Payments mock. By default Add succeeds
            // with 0 and DocEntry reads 12345, so tests only override what they need.
            companyMock.Setup(c => c.GetBusinessObject(It.IsAny<SAPbobsCOM.BoObjectTypes>())).Returns(paymentsMock.Object);
            paymentsMock.Setup(p => p.Add()).Returns(0);
            paymentsMock.SetupGet(p => p.DocEntry).Returns(12345);

            // The transaction hands out the mocked company, and the company accounts of the
            // contract's bank are the given list.
            controleDeTransacaoMock.Setup(c => c.Crie()).Returns(controleDeTransacaoMock.Object);
            controleDeTransacaoMock
                .Setup(c => c.Company<SAPbobsCOM.ICompany>(It.IsAny<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada>(), It.IsAny<MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado>()))
                .Returns(companyMock.Object);
            // Parameters come back as a default-constructed Parametro, leaving every setting at
            // its initial value.
            var todosOsParametrosMock = new Mock<MeldeVel.Dominio.Pagamentos.Parametros.ITodosOsParametros>();
            todosOsParametrosMock.Setup(p => p.Obter()).Returns(new MeldeVel.Dominio.Pagamentos.Parametros.Parametro());
            var todasAsContasDaEmpresaMock = new Mock<DomainDetalhesDaEmpresa.ITodasAsContasBancariasDaEmpresa>();
            // Any list of keys returns the given accounts, so the test data, not the keys the
            // service builds, decides what can match.
            todasAsContasDaEmpresaMock.Setup(c => c.ObterTodasPor(It.IsAny<List<string>>()))
                .Returns(contasBancariasDaEmpresa ?? new List<DomainDetalhesDaEmpresa.ContaBancariaDaEmpresa>());

            // The connection types, connected company and user are bare Mock.Of instances whose
            // members return default values.
            var servico = new MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar.TodasAsContasAPagar(
                controleDeTransacaoMock.Object,
                Mock.Of<MeldeVel.Dominio.ContextoDaAplicacao.ITiposDeConexaoComBancoDeDados>(),
                Mock.Of<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada>(),
                Mock.Of<MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado>(),
                todosOsParametrosMock.Object,
                todasAsContasDaEmpresaMock.Object);

            return new Ambiente
            {
                ControleDeTransacao = controleDeTransacaoMock,
                Company = companyMock,
                Payments = paymentsMock,
                Servico = servico
            };
        }

        /// <summary>
        /// Holds the mocks next to the service built on them, so a test can add setups after
        /// construction and the service sees them through the same mock objects.
        /// </summary>
        private sealed class Ambiente
        {
            public Mock<IControleDeTransacao> ControleDeTransacao { get; set; }
            public Mock<SAPbobsCOM.ICompany> Company { get; set; }
            public Mock<SAPbobsCOM.Payments> Payments { get; set; }
            public MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar.TodasAsContasAPagar Servico { get; set; }
        }

        /// <summary>
        /// Runs Cancelar with id 10 and a null local company on the service of the given
        /// environment.
        /// </summary>
        private sealed class ContextoDeCancelamento
        {
            /// <summary>
            /// Must be assigned before CancelarContaAPagar is called; while it is null, that call
            /// throws a NullReferenceException.
            /// </summary>
            public Ambiente ambiente;

            internal void CancelarContaAPagar()
            {
                DomainEmpresa.EmpresaLocal? empresa = null;
                ambiente.Servico.Cancelar(10, empresa);
            }
        }
    }
}
