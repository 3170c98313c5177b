using System;
using System.Collections.Generic;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using Moq;
using SAPbobsCOM;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Adiantamentos
{
    public class TestesDeAdiantamentoDeClienteDiApi
    {
        #region Constantes

        /// <summary>
        /// Key that the success test expects Incluir to return. GetByKey must receive it once, and
        /// the payment invoice line must carry it as DocEntry.
        /// </summary>
        private const int DocEntryDoAdiantamentoCriado = 555;
        /// <summary>
        /// The down payment and payment failures use distinct codes and messages, so each failure
        /// test feeds its own error into the company mock.
        /// </summary>
        private const int CodigoDeErroSimuladoDoAdiantamento = -5002;
        private const int CodigoDeErroSimuladoDoPagamento = -5003;
        private const string MensagemDeErroDoSap = "Erro simulado do SAP";
        private const string MensagemDeErroDoSapNoPagamento = "Erro simulado do SAP no pagamento";
        /// <summary>
        /// Compared with Assert.Equal against the exception's whole Message, so a single differing
        /// character breaks the null-object test.
        /// </summary>
        private const string MensagemDeErroAoTentarCriarObjetoAdiantamento = "Não foi possivel criar o Objeto para gerar o adiantamento";
        private const string PropriedadeBPL_IDAssignedToInvoice = "BPL_IDAssignedToInvoice";
        private const string PropriedadeU_CampoTeste = "U_CampoTeste";
        private const string ValorTeste = "ValorTeste";
        private const string BancoLocal = "BANCO_LOCAL_TESTE";
        private const int CodigoDaFilialLocal = 9;
        private const string NomeDaEmpresaLocal = "Empresa Local Teste";

        #endregion

        #region Campos

        /// <summary>
        /// Each mock is a separate readonly field. This lets a test override one object's setup,
        /// such as an Add result, and later verify it.
        /// </summary>
        private readonly Mock<IControleDeTransacao> _controleDeTransacao;
        private readonly Mock<ICompany> _company;
        private readonly Mock<Documents> _adiantamento;
        private readonly Mock<Document_Lines> _linhaDoAdiantamento;
        private readonly Mock<Payments> _pagamento;
        private readonly Mock<Payments_Invoices> _invoiceDoPagamento;
        private readonly TodosOsAdiantamentoDeCliente _todosOsAdiantamentoDeCliente;

        #endregion

        #region Testes

        /// <summary>
        /// Both Add calls return 0, which the DI API treats as success, so the whole path runs
        /// through. The test then checks the down payment header, its single line, the reload by
        /// key, the payment header and the invoice link.
        /// </summary>
        [Fact]
        public void Deve_criar_adiantamento_e_pagamento_via_di_api()
        {
            // arrange
            _adiantamento.Setup(x => x.Add()).Returns(0);
            _pagamento.Setup(x => x.Add()).Returns(0);

            var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();

            // act
            var retornoDoMetodo = _todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, null);

            // assert
            Assert.Equal(DocEntryDoAdiantamentoCriado, retornoDoMetodo);

            // verifica o preenchimento dos campos do adiantamento
            _adiantamento.VerifySet(x => x.BPL_IDAssignedToInvoice = adiantamentoCliente.FilialId);
            _adiantamento.VerifySet(x => x.CardCode = adiantamentoCliente.ParceiroCodigo);
            _adiantamento.VerifySet(x => x.CardName = adiantamentoCliente.ParceiroNome);
            _adiantamento.VerifySet(x => x.DocDate = adiantamentoCliente.DataDocumento);
            _adiantamento.VerifySet(x => x.TaxDate = adiantamentoCliente.DataLancamento);
            _adiantamento.VerifySet(x => x.DocDueDate = adiantamentoCliente.DataVencimento);
            // The down payment must be created as the invoice type of down payment.
            _adiantamento.VerifySet(x => x.DownPaymentType = DownPaymentTypeEnum.dptInvoice);
            _adiantamento.VerifySet(x => x.PaymentMethod = adiantamentoCliente.FormaDePagamento);
            _adiantamento.VerifySet(x => x.Comments = adiantamentoCliente.Comentarios);

            // verifica o preenchimento das linhas do adiantamento
            _linhaDoAdiantamento.VerifySet(x => x.Quantity = 1);
            // The line total is compared after casting ValorPago to double, so the check matches
            // the value as the double property receives it.
            _linhaDoAdiantamento.VerifySet(x => x.LineTotal = (double) adiantamentoCliente.ValorPago);
            _linhaDoAdiantamento.VerifySet(x => x.ItemCode = adiantamentoCliente.ItemCodigo);

            // verifica se o adiantamento foi criado e recuperado
            _adiantamento.Verify(x => x.Add(), Times.Once);
            // Add alone is not enough: after a successful Add, the document must be read back once
            // with key 555.
            _adiantamento.Verify(x => x.GetByKey(DocEntryDoAdiantamentoCriado), Times.Once);

            // verifica o preenchimento dos campos do pagamento
            _pagamento.VerifySet(x => x.BPLID = adiantamentoCliente.FilialId);
            _pagamento.VerifySet(x => x.CardCode = adiantamentoCliente.ParceiroCodigo);
            _pagamento.VerifySet(x => x.DocDate = adiantamentoCliente.DataDocumento);
            _pagamento.VerifySet(x => x.TaxDate = adiantamentoCliente.DataLancamento);
            _pagamento.VerifySet(x => x.DueDate = adiantamentoCliente.DataVencimento);
            _pagamento.VerifySet(x => x.CashAccount = adiantamentoCliente.ContaContabil);

            // verifica o preenchimento dos dados da invoice do pagamento
            _invoiceDoPagamento.VerifySet(x => x.DocEntry = DocEntryDoAdiantamentoCriado);
            _invoiceDoPagamento.VerifySet(x => x.InvoiceType = BoRcptInvTypes.it_DownPayment);

            // verifica se o pagamento foi criado
            _pagamento.Verify(x => x.Add(), Times.Once);
        }

        /// <summary>
        /// GetBusinessObject returning null for oDownPayments must raise an exception with the
        /// exact message. Neither Add may run, so the check happens before any document is written.
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_quando_sap_nao_retorna_objeto_de_adiantamento_valido()
        {
            // arrange
            _company.Setup(x => x.GetBusinessObject(BoObjectTypes.oDownPayments)).Returns((object)null);

            var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();

            // act
            var excecao = Assert.Throws<Exception>(() => _todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, null));

            // assert
            Assert.Equal(MensagemDeErroAoTentarCriarObjetoAdiantamento, excecao.Message);
            _adiantamento.Verify(x => x.Add(), Times.Never);
            _pagamento.Verify(x => x.Add(), Times.Never);
        }

        [Fact]
        public void Nao_deve_gerar_pagamento_quando_sap_recusa_a_criacao_do_adiantamento()
        {
            // arrange
            _adiantamento.Setup(x => x.Add()).Returns(-1);
            _company.Setup(x => x.GetLastErrorCode()).Returns(CodigoDeErroSimuladoDoAdiantamento);
            _company.Setup(x => x.GetLastErrorDescription()).Returns(MensagemDeErroDoSap);

            var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();

            // act & assert
            Assert.Throws<Exception>(() => _todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, null));
            // A payment is added only after the down payment succeeds, so a rejected down payment
            // leaves no payment behind.
            _pagamento.Verify(x => x.Add(), Times.Never);
        }

        /// <summary>
        /// Here the down payment is accepted and only the payment's Add returns -1. The test checks
        /// just that an Exception is thrown, not its message.
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_quando_sap_recusa_a_criacao_do_pagamento()
        {
            // arrange
            _adiantamento.Setup(x => x.Add()).Returns(0);
            _pagamento.Setup(x => x.Add()).Returns(-1);
            _company.Setup(x => x.GetLastErrorCode()).Returns(CodigoDeErroSimuladoDoPagamento);
            _company.Setup(x => x.GetLastErrorDescription()).Returns(MensagemDeErroDoSapNoPagamento);

            var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();

            // act & assert
            Assert.Throws<Exception>(() => _todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, null));
        }

        [Fact]
        public void Nao_deve_setar_filial_quando_adiantamento_nao_tem_filial_informada()
        {
            // arrange
            _adiantamento.Setup(x => x.Add()).Returns(0);
            _pagamento.Setup(x => x.Add()).Returns(0);

            var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();
            // A FilialId of 0 counts as having no branch. Neither BPL_IDAssignedToInvoice nor
            // BPLID may be assigned with any value, not even 0.
            adiantamentoCliente.FilialId = 0;

            // act
            _todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, null);

            // assert
            _adiantamento.VerifySet(x => x.BPL_IDAssignedToInvoice = It.IsAny<int>(), Times.Never);
            _pagamento.VerifySet(x => x.BPLID = It.IsAny<int>(), Times.Never);
        }

        [Fact]
        public void Deve_setar_campos_de_usuario_customizados_via_user_fields()
        {
            // arrange
            _adiantamento.Setup(x => x.Add()).Returns(0);
            _pagamento.Setup(x => x.Add()).Returns(0);

            // These mocks rebuild the UserFields.Fields.Item(name) chain, so that the Field
            // returned for U_CampoTeste can be checked for the value written into it.
            var userFieldsDoAdiantamento = new Mock<UserFields>();
            var fieldsDoAdiantamento = new Mock<Fields>();
            var fieldDoAdiantamento = new Mock<Field>();

            _adiantamento.Setup(x => x.UserFields).Returns(userFieldsDoAdiantamento.Object);
            userFieldsDoAdiantamento.Setup(x => x.Fields).Returns(fieldsDoAdiantamento.Object);
            fieldsDoAdiantamento.Setup(x => x.Item(PropriedadeU_CampoTeste)).Returns(fieldDoAdiantamento.Object);

            var adiantamentoCliente = DadosDeAdiantamentoClienteParaTeste.ObterAdiantamentoClienteParaTeste();
            ((Dictionary<string, object>) adiantamentoCliente.CamposDeUsuario)[PropriedadeU_CampoTeste] = ValorTeste;

            // act
            _todosOsAdiantamentoDeCliente.Incluir(adiantamentoCliente, null);

            // assert
            fieldDoAdiantamento.VerifySet(x => x.Value = ValorTeste);
        }
        #endregion

        #region Classes privadas

        /// <summary>
        /// Test double for both company interfaces. TemFilial is derived from CodigoDaFilial, so 9
        /// gives true and 0 gives false, and IsSqlServer is always the negation of IsHana.
        /// </summary>
        private class EmpresaDoSapConectadaDeTeste : IEmpresaDoSapConectada, IEmpresaLogada
        {
            public string CompanyDb { get; set; }
            public string NomeDaEmpresa { get; set; }
            public bool TemFilial => this.CodigoDaFilial > 0;
            public int CodigoDaFilial { get; set; }
            public bool IsHana { get; set; }
            public bool IsSqlServer => !IsHana;
            public bool AmbienteCloud { get; set; }
        }
        #endregion
    }
}
