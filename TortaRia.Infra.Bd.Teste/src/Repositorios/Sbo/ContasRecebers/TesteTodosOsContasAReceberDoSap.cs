/*
 * Unit tests for the repository that reads, adds and cancels receivable payments through SAP
 * Business One DI API objects, all replaced here by Moq mocks. Reads go through a mocked
 * Recordset, and the tests compare the exact SQL produced for SQL Server and for HANA. Additions
 * go through a mocked Payments object whose Add return code selects the path: success, codes that
 * are retried, a budget warning that the general parameter may waive, or an error that is thrown.
 * Each addition test then checks whether the transaction control was completed and whether the
 * payment COM object was released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using SAPbobsCOM;
using Moq;
using System.Runtime.InteropServices;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.ParametroGerais;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers
{
    public partial class TesteTodosOsContasAReceberDoSap
    {
        /// <summary>
        /// Name of the non-public repository method that InvocarAtualizarItemDeFormulario calls by
        /// reflection; it must match the real method name exactly, or GetMethod returns null and
        /// the Invoke call fails.
        /// </summary>
        private const string MetodoQueAtualizaOItemDeFormulario = "AtualizarItemFormularioLcmCasoNecessario";
        /// <summary>
        /// Named booleans so that setups such as IsHana() and ObterParametroGeral read as intent
        /// rather than as bare true or false.
        /// </summary>
        private const bool EhHana = true;
        private const bool ComLinhas = true;
        private const bool EstaEmTransacao = true;
        private const bool NaoEstaEmTransacao = false;
        private const bool EncontrouOPagamento = true;
        private const bool NaoEncontrouOPagamento = false;
        private const bool FimDaConsulta = true;
        private const bool NaoEhFimDaConsulta = false;
        private const bool IgnoraAvisoDeOrcamento = true;
        /// <summary>
        /// Expected return of Marshal.ReleaseComObject on a payment object that the repository has
        /// already released; ValidarPagamentoLiberado compares against it.
        /// </summary>
        private const int ErroNoCancelamento = -1;
        /// <summary>
        /// A cast value used as an account type the repository does not support; adding an account
        /// with it must throw ArgumentOutOfRangeException before Add runs.
        /// </summary>
        private const ContaReceberTipoEnum TipoDeContaAReceberInexistente = (ContaReceberTipoEnum)99;

        /// <summary>
        /// Mocks shared by every test; the repository in _repositorio and the ones from
        /// CriarRepositorio are built over the same instances, so Verify calls see calls from
        /// either.
        /// </summary>
        private readonly Mock<IEmpresaDoSapConectada> _empresaDoSapConectada;
        private readonly Mock<IControleDeTransacao> _controleDeTransacao;
        private readonly Mock<ITiposDeConexaoComBancoDeDados> _tiposDeConexao;
        private readonly Mock<ITodasAsContaContabilDoSap> _contasContabeis;
        private readonly Mock<ITodosOsLancamentoContabilDoSap> _lancamentosContabeis;
        private readonly Mock<ICompany> _company;
        private readonly Mock<Payments> _pagamento;
        private readonly Mock<DataBrowser> _navegadorDoPagamento;
        private readonly Mock<Recordset> _consulta;

        /// <summary>
        /// Real converter, not a mock, so tests can compute the expected XML for an account and
        /// compare it with _xmlLido.
        /// </summary>
        private readonly ConversaoDeContasAReceberEmXml _conversaoEmXml;
        private readonly TodosOsContasAReceberDoSap _repositorio;
        /// <summary>
        /// Holds the SQL text that the deve_consultar tests compare, character for character, with
        /// the expected query.
        /// </summary>
        private string _consultaExecutada;
        /// <summary>
        /// Holds the XML the payment object was given, compared with _conversaoEmXml.ObterXml of
        /// the same account after inclusion.
        /// </summary>
        private string _xmlLido;
        private List<string> _contasConsultadas;
        private LancamentoContabil _lancamentoAtualizado;

        [Fact]
        public void Deve_obter_a_conta_a_receber_pelo_numero_interno()
        {
            // The recordset yields one row for the partner name, and the read by internal number
            // 7801 must map every column onto the expected account.
            ConfigurarConsulta(DadosDeContaReceberDaDiApiParaTeste.ObterRegistroDaContaNoSap("Cliente de Teste", 4101));

            var contaDoSap = _repositorio.ObterPor(7801, null);

            ValidarContaReceber(DadosDeContaReceberDaDiApiParaTeste.ObterContaEsperadaDoSap("Cliente de Teste"), contaDoSap);
        }

        [Fact]
        public void Deve_ignorar_os_campos_vazios_da_consulta()
        {
            // An empty partner name in the row must come back as a null ParceiroNome, so empty
            // columns are treated as missing.
            ConfigurarConsulta(DadosDeContaReceberDaDiApiParaTeste.ObterRegistroDaContaNoSap("", 4101));

            var contaDoSap = _repositorio.ObterPor(7801, null);

            ValidarContaReceber(DadosDeContaReceberDaDiApiParaTeste.ObterContaEsperadaDoSap(null), contaDoSap);
        }

        [Fact]
        public void Nao_deve_obter_conta_a_receber_quando_a_consulta_nao_retorna_registros()
        {
            // A null row makes the recordset empty, and ObterPor must then return null rather than
            // an empty account.
            ConfigurarConsulta(null);

            var contaDoSap = _repositorio.ObterPor(7801, null);

            Assert.Null(contaDoSap);
        }

        [Fact]
        public void Deve_consultar_a_conta_com_o_banco_e_sem_bloqueio_no_sql_server()
        {
            ConfigurarConsulta(null);

            _repositorio.ObterPor(7801, null);

            // On SQL Server the table is addressed as database..table with a with(nolock) hint;
            // for DocEntry 7801 the query ends in "SBO_EMPRESA".."ORCT" with(nolock) Where
            // "DocEntry" = 7801, with the spacing shown.
            Assert.Equal(@"SELECT ""DocEntry"" as ""NumeroInterno"", ""DocEntry"" as ""DocNumero"", ""ObjType"" as ""TipoDocumento"", ""TransId"" as ""TransacaoId"", ""DocDate"" as ""DataDocumento"", ""DocDueDate"" as ""DataVencimento"", ""TaxDate"" as ""DataLancamento"", ""CardCode"" as ""ParceiroCodigo"", ""CardName"" as ""ParceiroNome"", ""CashSum"" as ""ValorPago"", ""DocTotal"" as ""ValorTotal"", ""BPLId"" as ""FilialCodigo"", ""CashAcct"" as ""ContaContabil"" FROM ""SBO_EMPRESA"".."
                + @"""ORCT""  with(nolock)  Where ""DocEntry"" = 7801 ", _consultaExecutada);
        }

        [Fact]
        public void Deve_consultar_a_conta_com_o_esquema_do_banco_no_hana()
        {
            _tiposDeConexao.Setup(x => x.IsHana()).Returns(EhHana);
            ConfigurarConsulta(null);

            _repositorio.ObterPor(7801, null);

            // On HANA the schema is joined to the table with a single dot and no lock hint, so the
            // text differs from the SQL Server query only in the FROM part.
            Assert.Equal(@"SELECT ""DocEntry"" as ""NumeroInterno"", ""DocEntry"" as ""DocNumero"", ""ObjType"" as ""TipoDocumento"", ""TransId"" as ""TransacaoId"", ""DocDate"" as ""DataDocumento"", ""DocDueDate"" as ""DataVencimento"", ""TaxDate"" as ""DataLancamento"", ""CardCode"" as ""ParceiroCodigo"", ""CardName"" as ""ParceiroNome"", ""CashSum"" as ""ValorPago"", ""DocTotal"" as ""ValorTotal"", ""BPLId"" as ""FilialCodigo"", ""CashAcct"" as ""ContaContabil"" FROM ""SBO_EMPRESA""."
                + @"""ORCT""   Where ""DocEntry"" = 7801 ", _consultaExecutada);
        }

        [Fact]
        public void Deve_finalizar_a_transacao_da_empresa_na_consulta_quando_e_outra_empresa()
        {
            // The connected company reports a different database than SBO_EMPRESA used in the
            // query, and the read must roll back that company's transaction exactly once.
            _company.Setup(x => x.CompanyDB).Returns("SBO_OUTRA_EMPRESA");
            ConfigurarConsulta(null);

            _repositorio.ObterPor(7801, null);

            _company.Verify(x => x.EndTransaction(BoWfTransOpt.wf_RollBack), Times.Once);
        }

        [Fact]
        public void Deve_incluir_a_conta_e_atualizar_os_numeros_com_a_chave_gerada_pelo_sap()
        {
            // Add returning 0 means success; the key 7801 then has to be copied into both
            // NumeroInterno and DocNumero, with no error code or message.
            _pagamento.Setup(x => x.Add()).Returns(0);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Incluir(conta, null);

            Assert.Equal(7801, conta.NumeroInterno);
            Assert.Equal(7801, conta.DocNumero);
            Assert.Equal(0, conta.CodigoDoErro);
            Assert.Null(conta.MensagemExcessao);
            _pagamento.Verify(x => x.Add(), Times.Once);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
            ValidarPagamentoLiberado();
        }

        [Fact]
        public void Deve_ler_no_pagamento_o_xml_da_conta_a_receber()
        {
            _pagamento.Setup(x => x.Add()).Returns(0);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Incluir(conta, null);

            // Without cards the account's XML reaches the payment unchanged, and no credit card
            // object is ever fetched.
            Assert.Equal(_conversaoEmXml.ObterXml(conta), _xmlLido);
            _company.Verify(x => x.GetBusinessObject(BoObjectTypes.oCreditCards), Times.Never);
        }

        [Fact]
        public void Deve_finalizar_a_transacao_da_outra_empresa_na_inclusao_quando_esta_em_transacao()
        {
            _pagamento.Setup(x => x.Add()).Returns(0);
            _company.Setup(x => x.CompanyDB).Returns("SBO_OUTRA_EMPRESA");
            // In inclusion the rollback of the other company's transaction happens while it
            // reports being in a transaction, and the own transaction control still completes.
            _company.Setup(x => x.InTransaction).Returns(true);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Incluir(conta, null);

            _company.Verify(x => x.EndTransaction(BoWfTransOpt.wf_RollBack), Times.Once);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Deve_atribuir_as_linhas_e_a_conta_contabil_do_sap_aos_cartoes()
        {
            _pagamento.Setup(x => x.Add()).Returns(0);
            var cartaoDebito = ObterCartaoDoSap("1.01.05.01");
            var cartaoCredito = ObterCartaoDoSap("1.01.05.02");
            // The first and second credit card objects requested return the debit and credit card
            // accounts respectively.
            _company.SetupSequence(x => x.GetBusinessObject(BoObjectTypes.oCreditCards)).Returns(cartaoDebito.Object).Returns(cartaoCredito.Object);

            var conta = DadosDeContaReceberDaDiApiParaTeste.ObterContaComCartoes();

            _repositorio.Incluir(conta, null);

            // Card lines are numbered 0, 1, 2 in list order before the XML is built.
            Assert.Equal(new[] { 0, 1, 2 }, conta.CartoesCredito.Select(c => c.LinhaId));
            // Three cards get accounts although only two card objects are fetched, so the third
            // card reuses the account already looked up for the first.
            Assert.Equal(new[] { "1.01.05.01", "1.01.05.02", "1.01.05.01" }, conta.CartoesCredito.Select(c => c.CreditAcct));
            _company.Verify(x => x.GetBusinessObject(BoObjectTypes.oCreditCards), Times.Exactly(2));
            // The card codes 4 and 5 are each looked up once, on the object returned for that
            // request.
            cartaoDebito.Verify(x => x.GetByKey(4), Times.Once);
            cartaoCredito.Verify(x => x.GetByKey(5), Times.Once);
            // The XML compared is built after the lines and accounts were filled in, so those
            // values must be in what the payment read.
            Assert.Equal(_conversaoEmXml.ObterXml(conta), _xmlLido);
        }

        [Fact]
        public void Deve_lancar_excecao_sem_incluir_e_sem_liberar_o_pagamento_quando_o_tipo_da_conta_nao_e_suportado()
        {
            // An unsupported type must fail before anything is sent: no Add, no Complete, and the
            // payment is not released.
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber(TipoDeContaAReceberInexistente);

            var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

            Assert.IsType<ArgumentOutOfRangeException>(excecao);
            _pagamento.Verify(x => x.Add(), Times.Never);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Never);
            ValidarPagamentoNaoLiberado();
        }

        [Fact]
        public void Deve_ignorar_o_aviso_de_orcamento_e_concluir_a_inclusao_quando_o_parametro_permite()
        {
            var repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral(IgnoraAvisoDeOrcamento));
            // Add returns -10 with a budget message; with the parameter allowing it, the
            // repository must treat this as success.
            ConfigurarErroNaInclusao(-10, "O valor excede o orçamento anual para a conta");
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();
            // Numbers preset to 7801 must be reset to 0, since no document key is taken from a
            // waived warning.
            conta.NumeroInterno = 7801;
            conta.DocNumero = 7801;

            repositorio.Incluir(conta, null);

            // Waiving sets the error code to 0, yet the message is still stored, built with code 0
            // and the SAP text.
            Assert.Equal(0, conta.DocNumero);
            Assert.Equal(0, conta.NumeroInterno);
            Assert.Equal(0, conta.CodigoDoErro);
            Assert.Equal(
                DadosDeContaReceberDaDiApiParaTeste.ObterMensagemComCodigoDoErro(0, "O valor excede o orçamento anual para a conta"),
                conta.MensagemExcessao);
            _pagamento.Verify(x => x.Add(), Times.Once);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
            // O pagamento deve ser liberado independentemente do erro ser ignorado
            ValidarPagamentoLiberado();
        }

        [Fact]
        public void Deve_usar_o_modelo_de_mensagem_da_conta_ao_ignorar_o_aviso_de_orcamento()
        {
            var repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral(IgnoraAvisoDeOrcamento));
            ConfigurarErroNaInclusao(-10, "O valor excede o orçamento anual para a conta");
            // An account carrying its own message template must have the waived budget message
            // formatted by that template.
            var conta = DadosDeContaReceberDaDiApiParaTeste.ObterContaComModeloDeMensagemDeErro();

            repositorio.Incluir(conta, null);

            Assert.Equal(
                DadosDeContaReceberDaDiApiParaTeste.ObterMensagemDoModelo(0, "O valor excede o orçamento anual para a conta"),
                conta.MensagemExcessao);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Fact]
        public void Deve_lancar_excecao_de_orcamento_quando_o_parametro_nao_permite()
        {
            ConfigurarErroNaInclusao(-10, "O valor excede o orçamento anual para a conta");
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

            // With the default repository the parameter does not allow waiving, so the same -10
            // budget warning is thrown as an error.
            ValidarErroNaInclusao(-10, DadosDeContaReceberDaDiApiParaTeste.ObterMensagemComCodigoDoErro(-10, "O valor excede o orçamento anual para a conta"), excecao, conta);
        }

        [Fact]
        public void Deve_lancar_excecao_de_orcamento_quando_os_parametros_gerais_nao_existem()
        {
            // Quando o parâmetro fica faltando assumimos que não é possível ignorar o aviso de orçamento
            var repositorio = CriarRepositorio(parametroGeral: null);
            ConfigurarErroNaInclusao(-10, "O valor excede o orçamento anual para a conta");
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            var excecao = Record.Exception(() => repositorio.Incluir(conta, null));

            ValidarErroNaInclusao(-10, DadosDeContaReceberDaDiApiParaTeste.ObterMensagemComCodigoDoErro(-10, "O valor excede o orçamento anual para a conta"), excecao, conta);
        }

        [Fact]
        public void Deve_lancar_excecao_quando_o_codigo_e_de_orcamento_mas_a_mensagem_nao_e()
        {
            // Nunca podemos ignorar o erro por causa do código sem ser sobre orçamento
            var repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral(IgnoraAvisoDeOrcamento));
            // Code -10 alone is not enough; a message that is not about the budget is thrown even
            // with the parameter allowing it.
            ConfigurarErroNaInclusao(-10, "Parceiro invalido");
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            var excecao = Record.Exception(() => repositorio.Incluir(conta, null));

            ValidarErroNaInclusao(-10, DadosDeContaReceberDaDiApiParaTeste.ObterMensagemComCodigoDoErro(-10, "Parceiro invalido"), excecao, conta);
        }

        [Fact]
        public void Deve_lancar_excecao_com_o_erro_do_sap_sem_repetir_a_inclusao()
        {
            // A plain SAP error is thrown with code and message, Add runs only once, Complete is
            // never called, and the payment is still released.
            ConfigurarErroNaInclusao(-5002, "Parceiro invalido");
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

            ValidarErroNaInclusao(-5002, DadosDeContaReceberDaDiApiParaTeste.ObterMensagemComCodigoDoErro(-5002, "Parceiro invalido"), excecao, conta);
            _pagamento.Verify(x => x.Add(), Times.Once);
        }

        [Fact]
        public void Deve_usar_o_modelo_de_mensagem_da_conta_ao_lancar_o_erro_do_sap()
        {
            ConfigurarErroNaInclusao(-5002, "Parceiro invalido");
            var conta = DadosDeContaReceberDaDiApiParaTeste.ObterContaComModeloDeMensagemDeErro();

            var excecao = Record.Exception(() => _repositorio.Incluir(conta, null));

            // The thrown message and the account's stored message both follow the account's
            // template when one is present.
            ValidarErroNaInclusao(-5002, DadosDeContaReceberDaDiApiParaTeste.ObterMensagemDoModelo(-5002, "Parceiro invalido"), excecao, conta);
        }

        [Theory]
        [InlineData(-2038)]
        [InlineData(-2035)]
        public void Deve_repetir_a_inclusao_quando_o_sap_retorna_erro_de_bloqueio(int codigoDoErroDeBloqueio)
        {
            // The first Add fails with the theory's code and the second succeeds, so the account
            // gets key 7801 after one retry.
            _pagamento.SetupSequence(x => x.Add()).Returns(codigoDoErroDeBloqueio).Returns(0);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Incluir(conta, null);

            Assert.Equal(7801, conta.NumeroInterno);
            Assert.Equal(7801, conta.DocNumero);
            Assert.Equal(0, conta.CodigoDoErro);
            _pagamento.Verify(x => x.Add(), Times.Exactly(2));
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
            ValidarPagamentoLiberado();
        }

        [Fact]
        public void Deve_concluir_sem_registrar_erro_quando_o_bloqueio_persiste_em_todas_as_tentativas()
        {
            // Every Add returns -2038, which keeps the retry loop going until its attempts run
            // out.
            ConfigurarErroNaInclusao(-2038, "Parceiro invalido");
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Incluir(conta, null);

            // After the attempts run out, nothing is thrown and no error is recorded: numbers stay
            // 0, code 0, message null, and the transaction still completes.
            Assert.Equal(0, conta.NumeroInterno);
            Assert.Equal(0, conta.DocNumero);
            Assert.Equal(0, conta.CodigoDoErro);
            Assert.Null(conta.MensagemExcessao);
            // Three calls to Add is the total number of attempts the retry loop makes.
            _pagamento.Verify(x => x.Add(), Times.Exactly(3));
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
            ValidarPagamentoLiberado();
        }

        [Fact]
        public void Nao_deve_atualizar_o_lancamento_ao_incluir_a_conta_sem_item_de_formulario()
        {
            _pagamento.Setup(x => x.Add()).Returns(0);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Incluir(conta, null);

            // Inclusion of an account without a form item must leave the journal entry and account
            // repositories untouched.
            _lancamentosContabeis.VerifyNoOtherCalls();
            _contasContabeis.VerifyNoOtherCalls();
            // The business object of type 300 must not be requested either.
            _company.Verify(x => x.GetBusinessObject((BoObjectTypes)300), Times.Never);
        }

        [Theory]
        [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterMensagensDeOrcamento), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
        public void Deve_reconhecer_a_mensagem_de_orcamento_quando_o_parametro_permite(string mensagemDeOrcamento)
        {
            var repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral(IgnoraAvisoDeOrcamento));

            // The tested text is the SAP message prefixed the way the repository formats errors
            // with code -10, so recognition must work on the formatted text.
            var mensagemDoErro = DadosDeContaReceberDaDiApiParaTeste.ObterMensagemComCodigoDoErro(-10, mensagemDeOrcamento);

            var resultado = repositorio.ValidaMensagemOrcamento(mensagemDoErro);

            Assert.True(resultado);
        }

        [Fact]
        public void Nao_deve_reconhecer_mensagem_que_nao_e_de_orcamento()
        {
            var repositorio = CriarRepositorio(DadosDeContaReceberDaServiceLayerParaTeste.ObterParametroGeral(IgnoraAvisoDeOrcamento));

            // A message with no budget text is rejected even when waiving is allowed.
            var resultado = repositorio.ValidaMensagemOrcamento("Parceiro invalido");

            Assert.False(resultado);
        }

        [Fact]
        public void Nao_deve_reconhecer_a_mensagem_de_orcamento_quando_o_parametro_nao_permite()
        {
            // Sem a flag liberada nunca reconhecemos a mensagem como de orçamento
            var resultado = _repositorio.ValidaMensagemOrcamento("O valor excede o orçamento anual para a conta");

            // _repositorio is built without waiving allowed, so even the exact budget text is not
            // recognised.
            Assert.False(resultado);
        }

        [Fact]
        public void Nao_deve_reconhecer_a_mensagem_de_orcamento_quando_os_parametros_gerais_nao_existem()
        {
            var repositorio = CriarRepositorio(parametroGeral: null);

            // A missing general parameter counts as waiving not allowed.
            var resultado = repositorio.ValidaMensagemOrcamento("O valor excede o orçamento anual para a conta");

            Assert.False(resultado);
        }

        [Fact]
        public void Deve_lancar_excecao_quando_o_objeto_de_pagamento_nao_e_criado_no_cancelamento()
        {
            // GetBusinessObject for incoming payments yields null, and Cancelar must throw a plain
            // Exception with the exact message asserted below.
            _company.Setup(x => x.GetBusinessObject(BoObjectTypes.oIncomingPayments)).Returns((Func<object>)null);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            var excecao = Record.Exception(() => _repositorio.Cancelar(conta, null));

            Assert.IsType<Exception>(excecao);
            Assert.Equal("Não foi possivel criar o objeto para o contas a Recber", excecao.Message);
        }

        [Fact]
        public void Deve_finalizar_a_transacao_da_outra_empresa_quando_esta_em_transacao()
        {
            ConfigurarCancelamentoBemSucedido();
            // As in inclusion, cancelling while another company is in a transaction rolls that
            // transaction back once and still completes the own control.
            _company.Setup(x => x.CompanyDB).Returns("SBO_OUTRA_EMPRESA");
            _company.Setup(x => x.InTransaction).Returns(true);
            var conta = DadosDeContaReceberParaTeste.ObterContaReceber();

            _repositorio.Cancelar(conta, null);

            _company.Verify(x => x.EndTransaction(BoWfTransOpt.wf_RollBack), Times.Once);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Once);
        }

        [Theory]
        [MemberData(nameof(DadosDeContaReceberDaServiceLayerParaTeste.ObterContasSemItemDeFormulario), MemberType = typeof(DadosDeContaReceberDaServiceLayerParaTeste))]
        public void Nao_deve_atualizar_o_lancamento_quando_a_conta_ou_o_item_de_formulario_nao_sao_informados(ContaReceber conta)
        {
            // Each data row lacks the account or its form item, so the non-public update method
            // must return without touching any dependency.
            InvocarAtualizarItemDeFormulario(conta, DadosDeContaReceberDaServiceLayerParaTeste.ObterEmpresaLocal("SBO_EMPRESA"));

            _lancamentosContabeis.VerifyNoOtherCalls();
            _contasContabeis.VerifyNoOtherCalls();
            _company.Verify(x => x.GetBusinessObject((BoObjectTypes)300), Times.Never);
        }

        private TodosOsContasAReceberDoSap CriarRepositorio(ParametroGeral parametroGeral)
        {
            // Each repository gets its own parameter source that returns the given value, which
            // may be null to test the absent parameter path.
            var todosOsParametrosGerais = new Mock<ITodosOsParametrosGerais>();
            todosOsParametrosGerais.Setup(x => x.Obter()).Returns(parametroGeral);

            // Everything but the parameter source and a blank connected user comes from the shared
            // fields, so verifications on those mocks cover this repository as well.
            return new TodosOsContasAReceberDoSap(
                _empresaDoSapConectada.Object,
                _controleDeTransacao.Object,
                Mock.Of<IUsuarioConectado>(),
                _tiposDeConexao.Object,
                _conversaoEmXml,
                todosOsParametrosGerais.Object,
                _contasContabeis.Object,
                _lancamentosContabeis.Object);
        }

        private void ConfigurarErroNaInclusao(int codigoDoErro, string mensagem)
        {
            // The same code is returned on every Add call, and the error text comes from
            // GetLastErrorDescription on the company.
            _pagamento.Setup(x => x.Add()).Returns(codigoDoErro);
            _company.Setup(x => x.GetLastErrorDescription()).Returns(mensagem);
        }

        private static Mock<CreditCards> ObterCartaoDoSap(string contaContabil)
        {
            // Only GLAccount is set up; GetByKey is left to Moq's default so it can be verified
            // afterwards.
            var cartao = new Mock<CreditCards>();
            cartao.Setup(x => x.GLAccount).Returns(contaContabil);

            return cartao;
        }

        private void InvocarAtualizarItemDeFormulario(ContaReceber conta, EmpresaLocal empresaLocal)
        {
            // Reflection reaches the private instance method; the argument array must match its
            // parameters, account then local company, or Invoke throws.
            typeof(TodosOsContasAReceberDoSap)
                .GetMethod(MetodoQueAtualizaOItemDeFormulario, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(_repositorio, new object[] { conta, empresaLocal });
        }

        private void ValidarPagamentoLiberado()
        {
            // Counts the payment as released when ReleaseComObject on it returns -1, the value in
            // ErroNoCancelamento.
            Assert.Equal(ErroNoCancelamento, Marshal.ReleaseComObject(_pagamento.Object));
        }

        private void ValidarPagamentoNaoLiberado()
        {
            // Here 0 is expected instead, marking a payment that the repository left unreleased.
            Assert.Equal(0, Marshal.ReleaseComObject(_pagamento.Object));
        }

        private void ValidarErroNaInclusao(int codigoDoErro, string mensagemEsperada, Exception excecao, ContaReceber conta)
        {
            // The error must be thrown as a base Exception, with the formatted message on both the
            // exception and the account.
            Assert.IsType<Exception>(excecao);
            Assert.Equal(mensagemEsperada, excecao.Message);
            Assert.Equal(codigoDoErro, conta.CodigoDoErro);
            Assert.Equal(mensagemEsperada, conta.MensagemExcessao);
            // A failed inclusion leaves NumeroInterno at 0, never completes the transaction, and
            // still releases the payment.
            Assert.Equal(0, conta.NumeroInterno);
            _controleDeTransacao.Verify(x => x.Complete(), Times.Never);
            ValidarPagamentoLiberado();
        }

        private static void ValidarContaReceber(ContaReceber contaEsperada, ContaReceber contaDoSap)
        {
            // Compares field by field, covering each column the SELECT maps, in the same order as
            // its aliases.
            Assert.Equal(contaEsperada.NumeroInterno, contaDoSap.NumeroInterno);
            Assert.Equal(contaEsperada.DocNumero, contaDoSap.DocNumero);
            Assert.Equal(contaEsperada.TipoDocumento, contaDoSap.TipoDocumento);
            Assert.Equal(contaEsperada.TransacaoId, contaDoSap.TransacaoId);
            Assert.Equal(contaEsperada.DataDocumento, contaDoSap.DataDocumento);
            Assert.Equal(contaEsperada.DataVencimento, contaDoSap.DataVencimento);
            Assert.Equal(contaEsperada.DataLancamento, contaDoSap.DataLancamento);
            Assert.Equal(contaEsperada.ParceiroCodigo, contaDoSap.ParceiroCodigo);
            Assert.Equal(contaEsperada.ParceiroNome, contaDoSap.ParceiroNome);
            Assert.Equal(contaEsperada.ValorPago, contaDoSap.ValorPago);
            Assert.Equal(contaEsperada.ValorTotal, contaDoSap.ValorTotal);
            Assert.Equal(contaEsperada.FilialCodigo, contaDoSap.FilialCodigo);
            Assert.Equal(contaEsperada.ContaContabil, contaDoSap.ContaContabil);
        }
    }
}
