using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.Arquivos.Bancos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.Boletos;

/// <summary>
/// Dados de teste para consultas de boleto.
/// Fornece dados fake de boleto (OBOE), de pagamento (VPM4) e de transacao (OBOT, BOT1)
/// para uso nos testes de integracao das consultas do BoletoRepositorio.
/// </summary>
public static class DadosDeBoletoParaTeste
{
    // Chaves de identificacao dos boletos de teste
    public const int BoeKey = 5001;
    /// <summary>
    /// Default payment number for ObterBoletoOBOE, ObterBoletoEsperado and
    /// ObterBoletoParaComprovante, and the expected object copies it into both PmntNum and
    /// ContaPagarId. ObterContasAPagarOVPM defaults its DocEntry to the literal 3001, which equals
    /// this value but will not follow it if this constant changes, so the two must be edited
    /// together to keep OVPM linked to the payment.
    /// </summary>
    public const int PmntNum = 3001;
    /// <summary>
    /// Fixed boleto number written to BoeNum in OBOE and in the expected object, and to DocNum in
    /// OVPM. No builder takes it as a parameter, so passing another boeKey still leaves the number
    /// at 100. ObterBoletoParaComprovante does not use it and defaults BoeNum to 9999 instead.
    /// </summary>
    public const int NumeroDoBoleto = 100;
    /// <summary>
    /// Supplier code shared by CardCode in OBOE, OVPM and the expected object, and used as the
    /// default cardCode of ObterBoletoParaComprovante, so rows built with defaults all point at the
    /// same business partner.
    /// </summary>
    public const string CodigoDoFornecedor = "F000001";
    /// <summary>
    /// Branch code written as BPLId in OVPM and as CodigoDaFilial in the expected object; neither
    /// the OBOE nor the VPM4 dictionary has a branch column, so OVPM is the only row here carrying
    /// this value.
    /// </summary>
    public const int CodigoDaFilial = 1;
    /// <summary>
    /// Project code written to PrjCode in OVPM. The expected object sets Projeto to the literal
    /// "PROJ1" rather than to this constant, so changing one without the other breaks the match.
    /// </summary>
    public const string ProjetoId = "PROJ1";
    /// <summary>
    /// Contract code written to VPM4 and to the expected object, and the default contract of
    /// ObterBoletoParaComprovante.
    /// </summary>
    public const int CodigoDoContrato = 10;
    /// <summary>
    /// Partner group written to VPM4 and copied unchanged into the expected object.
    /// </summary>
    public const int GrupoParceiro = 1;
    /// <summary>
    /// Payment means stored as a plain int in both VPM4 and the expected object.
    /// ObterBoletoParaComprovante does not read it; it casts its own TiposDeMeioPagamento
    /// parameter, defaulting to PixQrCode, into the same property.
    /// </summary>
    public const int TipoMeioPagamento = 1;
    /// <summary>
    /// Bank payment form written under the key FormaPagtoBanco in VPM4 and expected back under the
    /// property FormaDePagamentoBanco.
    /// </summary>
    public const int FormaDePagamentoBanco = 1;

    // Codigo de barras e protocolo de teste
    public const string CodigoDeBarras = "00190000090123456789012345678901234567890199";
    /// <summary>
    /// Online payment protocol written to VPM4 and copied unchanged into the expected object.
    /// </summary>
    public const string ProtocoloPagamentoOnline = "PROTO-001";
    /// <summary>
    /// Default numeric status for BoletoSituacao in VPM4 and SituacaoDoBoleto in the expected
    /// object. It is independent of the letter status boeStatus, which defaults to "G", so a test
    /// that changes either one has to pass matching values to both the row builders and
    /// ObterBoletoEsperado itself.
    /// </summary>
    public const int SituacaoDoBoletoGerado = 1;
    /// <summary>
    /// Document type set only on the expected object's TipoDeDocumento; none of the dictionaries
    /// here has a matching column.
    /// </summary>
    public const int TipoDeDocumentoPagamento = 18;
    /// <summary>
    /// Document id that, like the document type, is set only on the expected object as DocumentoId.
    /// </summary>
    public const int DocumentoIdDoPagamento = 9001;
    /// <summary>
    /// Payee registration type, set only on the expected object next to the formatted
    /// FavorecidoInscricao "12.345.678/0001-99", while VPM4 carries the same digits unformatted in
    /// CpfCnpj.
    /// </summary>
    public const int FavorecidoTipoInscricaoCnpj = 2;
    /// <summary>
    /// Grouped entry id, set only on the expected object and present in no dictionary.
    /// </summary>
    public const int LancamentoAgrupadoId = 8001;

    /// <summary>
    /// Dicionario com os dados do boleto na tabela OBOE.
    /// Representa o boleto com BoeStatus = "G" (gerado), aguardando aprovacao.
    /// </summary>
    public static Dictionary<string, object?> ObterBoletoOBOE(
        int boeKey = BoeKey,
        int pmntNum = PmntNum,
        string boeStatus = "G"
    ) =>
        new()
        {
            ["BoeKey"] = boeKey,
            ["BoeNum"] = NumeroDoBoleto,
            ["BoeStatus"] = boeStatus,
            ["BoeType"] = "O",
            ["DueDate"] = DateTime.Today.AddDays(5),
            ["PmntDate"] = DateTime.Today,
            ["PmntNum"] = pmntNum,
            ["BoeSum"] = 500.00m,
            ["BoeSumSC"] = 500.00m,
            ["CardCode"] = CodigoDoFornecedor,
            ["CardName"] = "Fornecedor Teste",
            ["BoeAcct"] = "12345",
            ["TotalWords"] = "quinhentos reais",
            ["Signature"] = "usuario.teste",
            ["Address"] = "Rua Teste, 100",
            ["CreateDate"] = DateTime.Today,
            ["TaxDate"] = DateTime.Today,
            ["DataSource"] = "N",
            ["BPBankCod"] = "001",
            ["BPBankNam"] = "Banco Teste",
            ["BPBankBrnc"] = "6789",
            ["BPBankAct"] = "12345",
            ["BPBankCtr"] = "BRA",
            ["Comments"] = "Boleto de teste",
            ["PayMethCod"] = "TED",
            ["PymMethNam"] = "TED",
        };

    /// <summary>
    /// Dicionario com os dados do pagamento na tabela VPM4.
    /// Representa o pagamento de boleto com status Gerado (aguardando aprovacao).
    /// </summary>
    public static Dictionary<string, object?> ObterPagamentoDoBoleto(
        long boletoId = BoeKey,
        int situacaoDoBoleto = SituacaoDoBoletoGerado
    ) =>
        new()
        {
            ["BoletoId"] = boletoId,
            ["BoletoSituacao"] = situacaoDoBoleto,
            ["TipoTransf"] = 0,
            ["CodigoBanco"] = "001",
            ["TipoBoleto"] = 1,
            ["NumeroDoDocumento"] = $"DOC-{boletoId}",
            ["VlDescAntecip1"] = 0.00m,
            ["PrcDescAntecip1"] = 0.00m,
            ["VlDescAntecip2"] = 0.00m,
            ["PrcDescAntecip2"] = 0.00m,
            ["CodigoContaDoForn"] = 1,
            ["NumeroDaConta"] = "12345",
            ["NumeroDaAgencia"] = "6789",
            ["Finalidade"] = "Pagamento de fornecedor",
            ["DataDaTransf"] = DateTime.Today,
            ["TipoMeioPagamento"] = TipoMeioPagamento,
            ["SegmentoDoBoleto"] = 1,
            ["FormaPagtoBanco"] = FormaDePagamentoBanco,
            ["CodigoDaReceita"] = "",
            ["IdentificadorFgts"] = "",
            ["TipoDePagamento"] = 1,
            ["VlrPrincipDarf"] = 0.00m,
            ["VlrMultaDarf"] = 0.00m,
            ["VlrJuroDarf"] = 0.00m,
            ["DtReferenciaDarf"] = DateTime.Today,
            ["ItemDeFormulario"] = 0,
            ["BeneficPag"] = 0,
            ["CnpjContribuinte"] = "",
            ["CpfCnpj"] = "12345678000199",
            ["BoletoMultaJuros"] = false,
            ["ValorOutraEntidade"] = 0.00m,
            ["CodigoDoContrato"] = CodigoDoContrato,
            ["QuantidadeAssinaturas"] = 0,
            ["CodigoBarras"] = CodigoDeBarras,
            ["LinhaDigitavel"] = "00190.00009 01234.567890 12345.678901 2 34567890123456",
            ["TipoContaFornecedor"] = 1, // CorrenteAuto = 1
            ["TipoChavePix"] = 0, // Nenhum = 0
            ["ChavePix"] = "",
            ["QrCodePix"] = "",
            ["TxIdPix"] = "",
            ["LinkUrlPix"] = "",
            ["Observacao"] = "",
            ["NossoNumeroBanco"] = "",
            ["AutenticacaoPagamento"] = "",
            ["TipoIdentificacaoContribuite"] = 0,
            ["DividaAtivaEtiqueta"] = 0,
            ["NumeroParcelaNotificacao"] = "",
            ["ProtocoloPagamentoOnline"] = ProtocoloPagamentoOnline,
            ["DataCriacaoPagamento"] = DateTime.Today,
            ["CentrosDeCusto"] = "",
            ["IdentificacaoJudicial"] = "",
            ["DonoTitular"] = 0,
            ["DonoTitularNome"] = "",
            ["PermitirRiscoSacado"] = false,
            ["TaxaAntecipacao"] = 0.00m,
            ["NumeroDaNota"] = "",
            ["SerieStr"] = "",
            ["DataReferenciaNota"] = DateTime.Today,
            ["GrupoParceiro"] = GrupoParceiro,
            ["NomeDoTerceiro"] = "",
            ["InscricaoTerceiro"] = "",
            ["TipoInscricaoTerceiro"] = 0,
            ["IdentificadorTedJudicial"] = "",
            ["Operacao"] = "",
            ["CodigoSwiftContaParceiro"] = "",
            ["CodigoSwiftContaEmpresa"] = "",
            ["LinkComprovante"] = "",
            ["Moeda"] = "BRL",
            ["TotalMoedaEstrangeira"] = 0.00m,
            ["StatusId"] = 1,
        };

    /// <summary>
    /// Cria o objeto Boleto esperado retornado pela ObterBoletoPorChave.
    /// Campos de identificacao e valores principais devem coincidir com os dados
    /// inseridos por ObterBoletoOBOE e ObterPagamentoDoBoleto.
    /// </summary>
    public static Boleto ObterBoletoEsperado(
        int boeKey = BoeKey,
        int pmntNum = PmntNum,
        string boeStatus = "G",
        int situacaoDoBoleto = SituacaoDoBoletoGerado
    ) =>
        new()
        {
            // Identificacao — valores diretos do OBOE
            BoeKey = boeKey,
            BoeNum = NumeroDoBoleto,
            BoeStatus = boeStatus,
            BoeType = "O",
            DueDate = DateTime.Today.AddDays(5),
            PmntDate = DateTime.Today,
            PmntNum = pmntNum,
            BoeSum = 500.00m,
            BoeSumSC = 500.00m,
            CardCode = CodigoDoFornecedor,
            CardName = "Fornecedor Teste",
            BoeAcct = "12345",
            TotalWords = "quinhentos reais",
            Signature = "usuario.teste",
            Address = "Rua Teste, 100",
            CreateDate = DateTime.Today,
            TaxDate = DateTime.Today,
            DataSource = "N",
            BPBankCod = "001",
            BPBankNam = "Banco Teste",
            BPBankBrnc = "6789",
            BPBankAct = "12345",
            BPBankCtr = "BRA",
            Comments = "Boleto de teste",
            PayMethCod = "TED",
            PymMethNam = "TED",
            Usuario = "usuario.teste",

            // Campos VPM4 — os dados do pagamento do boleto
            TipoTransf = 0,
            CodigoBanco = "001",
            TipoBoleto = "1",
            NumeroDoDocumento = $"DOC-{boeKey}",
            VlDescAntecip1 = 0.00m,
            PrcDescAntecip1 = 0.00m,
            VlDescAntecip2 = 0.00m,
            PrcDescAntecip2 = 0.00m,
            CodigoContaDoForn = 1,
            NumeroDaConta = "12345",
            NumeroDaAgencia = "6789",
            Finalidade = "Pagamento de fornecedor",
            DataVencimento = DateTime.Today,
            TipoMeioPagamento = TipoMeioPagamento,
            SegmentoDoBoleto = 1,
            FormaDePagamentoBanco = FormaDePagamentoBanco,
            FavorecidoBanco = "001",
            FavorecidoAgencia = "6789",
            FavorecidoConta = "12345",
            CodigoDaReceita = "",
            IdentificadorFgts = "",
            TipoDePagamentoBanco = 1,
            ValorPrincipal = 0.00m,
            ValorDeMulta = 0.00m,
            ValorDeJuros = 0.00m,
            DataReferencia = DateTime.Today,
            ItemDeFormulario = 0,
            BeneficiarioDePagamento = 0,
            CnpjContribuinte = "",
            CpfCnpj = "12345678000199",
            Projeto = "PROJ1",
            PermitirPagaBoletoMultaJuros = false,
            ValorOutraEntidade = 0.00m,
            SituacaoDoBoleto = situacaoDoBoleto,
            CodigoDoContrato = CodigoDoContrato,
            QuantidadeAssinaturas = 0,
            CodigoBarras = CodigoDeBarras,
            LinhaDigitavel = "00190.00009 01234.567890 12345.678901 2 34567890123456",
            TipoContaFornecedor = TipoContaBancariaEnum.ContaCorrente,
            TipoChavePix = TipoChavePixEnum.NaoDefinido,
            ChavePix = "",
            QrCodePix = "",
            TxIdPix = "",
            LinkUrlPix = "",
            Observacao = "",
            NossoNumeroBanco = "",
            AutenticacaoPagamento = "",
            TipoIdentificacaoContribuite = 0,
            DividaAtivaEtiqueta = 0,
            NumeroParcelaNotificacao = "",
            ProtocoloPagamentoOnline = ProtocoloPagamentoOnline,
            DataCriacaoPagamento = DateTime.Today,
            CentrosDeCusto = "",
            IdentificacaoJudicial = "",
            DonoTitular = 0,
            DonoTitularNome = "",
            PermitirRiscoSacado = false,
            TaxaAntecipacao = 0.00m,
            NumeroDaNota = "",
            SerieStr = "",
            DataReferenciaNota = DateTime.Today,
            ContaPagarId = pmntNum,
            Moeda = null,
            TotalMoedaEstrangeira = 0.00m,
            GrupoParceiro = GrupoParceiro,
            NomeDoTerceiro = "",
            InscricaoTerceiro = "",
            TipoInscricaoTerceiro = 0,
            IdentificadorTedJudicial = "",
            Operacao = "",
            CodigoSwiftContaParceiro = "",
            CodigoSwiftContaEmpresa = "",
            LinkComprovante = "",
            CodigoDaFilial = CodigoDaFilial,

            // Campos calculados/alias do BoletoRepositorio
            DataLancamento = DateTime.Today,
            TotalDesconto = 0.00m,
            FavorecidoTipoInscricao = FavorecidoTipoInscricaoCnpj,
            FavorecidoInscricao = "12.345.678/0001-99",
            FavorecidoEnderecoTipoLogradouro = "Rua",
            FavorecidoEnderecoLogradouro = "Rua Teste",
            FavorecidoEnderecoComplemento = "Sala 1",
            FavorecidoEnderecoNumero = "100",
            FavorecidoEnderecoBairro = "Centro",
            FavorecidoEnderecoCep = "01234567",
            FavorecidoEnderecoMunicipio = "Sao Paulo",
            FavorecidoEnderecoUf = "SP",
            TipoDeDocumento = TipoDeDocumentoPagamento,
            DocumentoId = DocumentoIdDoPagamento,
            DescontoPorInstrucao = false,
            BoletoEhValido = true,
            LogValidacao = "",
            ParceiroTemCredito = true,
            ParceiroTemCreditoMensagem = "",
            NaoValidarCredito = false,
            EmailSolicitante = "solicitante@teste.com.br",
            LancamentoAgrupadoId = LancamentoAgrupadoId,

            // Combos
            StatusCombo = "Gerado",
            SituacaoCombo = "Gerado",
            TipoContaFornecedorCombo = "Corrente",
            TipoDePagamentoBancoCombo = "Fornecedor",
            TipoMeioPagamentoCombo = "Transferencia",
            TipoTransfCombo = "TED",
            ContratoPagamentoCombo = "Contrato Teste",
            FilialCombo = "Filial Teste",
            TipoChavePixCombo = "Nao Definido",
            SegmentosDeBoletoCombo = "Segmento Teste",
            FormaDePagamentoBancoCombo = "TED",
            ContaFornecedorCombo = "Conta Teste",
            TipoIdentificacaoContribuiteCombo = "Nao Definido",
            TipoBoletoCombo = "Boleto Teste",
            BancoCombo = "Banco Teste",
            Ocorrencia = "",
            NumeroDaFatura = "NF-100",
            IBAN = "",
        };

    /// <summary>
    /// Dicionário com os dados do contas a pagar (OVPM) para o comprovante.
    /// Contém os campos necessários: DocEntry, DocType, CardCode, etc.
    /// </summary>
    public static Dictionary<string, object?> ObterContasAPagarOVPM(int docEntry = 3001) =>
        new()
        {
            ["DocEntry"] = docEntry,
            ["DocNum"] = NumeroDoBoleto,
            ["DocType"] = "O",
            ["Canceled"] = "N",
            ["DocDate"] = DateTime.Today,
            ["DocDueDate"] = DateTime.Today.AddDays(5),
            ["CardCode"] = CodigoDoFornecedor,
            ["CardName"] = "Fornecedor Teste",
            ["Address"] = "Rua Teste, 100",
            ["BPLId"] = CodigoDaFilial,
            ["BPLName"] = "Filial Teste",
            ["DocTotal"] = 500.00,
            ["PrjCode"] = ProjetoId,
            ["TransId"] = 1,
        };

    /// <summary>
    /// Cria um Boleto mínimo para testes do comprovante.
    /// Contém apenas os campos necessários para a construção do comprovante.
    /// </summary>
    public static Boleto ObterBoletoParaComprovante(
        int boeNum = 9999,
        int codigoDoContrato = CodigoDoContrato,
        string cardCode = CodigoDoFornecedor,
        int pmntNum = PmntNum,
        TiposDeMeioPagamento tipoMeioPagamento = TiposDeMeioPagamento.PixQrCode
    ) =>
        new()
        {
            BoeNum = boeNum,
            CodigoDoContrato = codigoDoContrato,
            CardCode = cardCode,
            CardName = "Favorecido Teste LTDA",
            PmntNum = pmntNum,
            BPBankCod = "001",
            FavorecidoBanco = "001",
            FavorecidoAgencia = "6789",
            FavorecidoConta = "12345",
            FavorecidoInscricao = "12.345.678/0001-99",
            TipoMeioPagamento = (int)tipoMeioPagamento,
            DueDate = DateTime.Today.AddDays(5),
            DataPagamento = DateTime.Today,
            CodigoBarras = "",
            LinhaDigitavel = "",
            AutenticacaoPagamento = "AUTH123",
            Observacao = "",
            BoeSum = 500.00m,
            Parcelas = [],
        };

    /// <summary>
    /// Lista de 3 boletos para teste de filtro por data.
    /// </summary>
    public static List<Boleto> ObterBoletosParaTesteDeFiltro() =>
        [
            new Boleto
            {
                // Keys 1 to 3 are distinct, with due dates of today, five days ahead and five days
                // back and statuses G, C and P, so a date filter yields a predictable subset: an
                // inclusive range from today to today plus five keeps keys 1 and 2 and drops key
                // 3. Only BoeKey, DueDate and BoeStatus are set; every other property keeps its
                // Boleto default.
                BoeKey = 1,
                DueDate = DateTime.Today,
                BoeStatus = "G",
            },
            new Boleto
            {
                BoeKey = 2,
                DueDate = DateTime.Today.AddDays(5),
                BoeStatus = "C",
            },
            new Boleto
            {
                BoeKey = 3,
                DueDate = DateTime.Today.AddDays(-5),
                BoeStatus = "P",
            },
        ];

    /// <summary>
    /// Dicionario com os dados do cabecalho da transacao de boleto (OBOT).
    /// Representa transacao aprovada (StatusTo = 'P') do boleto 1.
    /// </summary>
    public static Dictionary<string, object?> ObterTransacaoBoletoOBOT(
        int transacaoId = 1,
        DateTime? dataLancamento = null,
        string status = "P"
    ) =>
        new()
        {
            ["AbsEntry"] = transacaoId,
            ["TransId"] = transacaoId,
            ["PostDate"] = dataLancamento ?? DateTime.Today,
            ["TranDate"] = dataLancamento ?? DateTime.Today,
            ["StatusTo"] = status,
        };

    /// <summary>
    /// Dicionario com os dados da linha da transacao de boleto (BOT1).
    /// Contem o numero do boleto e referencia para a transacao.
    /// </summary>
    public static Dictionary<string, object?> ObterTransacaoBoletoLinhaBOT1(
        int numeroBoleto = 1,
        int transacaoId = 1,
        int boletoId = 5001
    ) =>
        new()
        {
            ["BOENumber"] = numeroBoleto,
            ["AbsEntry"] = transacaoId,
            ["BOEAbs"] = boletoId,
        };
}
