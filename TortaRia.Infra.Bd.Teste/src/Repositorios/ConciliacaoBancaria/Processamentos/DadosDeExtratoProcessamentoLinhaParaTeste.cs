/*
 * Supplies fixed sample data for bank-statement processing lines. It holds constants for a default
 * line, for three bank lines and for an "updated" variant whose values mostly differ from the
 * defaults. ObterExtratoProcessamentoLinha builds the entity from the default constants, taking
 * only processing, account, document, pre-posting, value and operation as arguments, and the four
 * bank-specific methods call it with their own constants. ConverterParaColunas turns an entity
 * into a name-to-value dictionary, and the ...ParaTeste methods build their dictionaries from the
 * same entity builders, so both forms carry the same values. All members are static and nothing is
 * changed after creation, so tests may call them in any order and get equal results each time.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos;

public static class DadosDeExtratoProcessamentoLinhaParaTeste
{
    /// <summary>
    /// Processing ids per bank: the two BeldeLor lines share 501, Itaú uses 502 and Bradesco 504,
    /// which leaves 503 free for the updated line.
    /// </summary>
    public const int IdDoProcessamentoDoBeldeLor = 501;
    public const int IdDoProcessamentoDoItau = 502;
    public const int IdDoProcessamentoDoBradesco = 504;

    /// <summary>
    /// Used only by ObterExtratoProcessamentoLinhaAtualizada; because it is apart from 501, 502 and
    /// 504, a read-back shows whether an update moved the line to another processing.
    /// </summary>
    public const int IdDoProcessamentoAtualizado = 503;

    /// <summary>
    /// Accounts differ per bank, so filtering by Conta separates the BeldeLor, Itaú and Bradesco
    /// lines.
    /// </summary>
    public const string ContaDoBeldeLor = "12345-6";
    public const string ContaDoItau = "98765-4";
    public const string ContaDoBradesco = "45678-9";

    /// <summary>
    /// Each line has its own document string, including the two BeldeLor lines that share
    /// processing and account, so Documento is what tells those two apart.
    /// </summary>
    public const string DocumentoDoCreditoDoBeldeLor = "DOC-BB-0001";
    public const string DocumentoDoDebitoDoBeldeLor = "DOC-BB-0002";
    public const string DocumentoDoCreditoDoItau = "DOC-ITAU-0001";
    public const string DocumentoDoCreditoDoBradesco = "DOC-BRAD-0001";

    /// <summary>
    /// Only the BeldeLor and Itaú credits carry a pre-posting number; the other two lines pass
    /// SemPreLancamento.
    /// </summary>
    public const int PreLancamentoDoCreditoDoBeldeLor = 7001;
    public const int PreLancamentoDoCreditoDoItau = 7002;
    /// <summary>
    /// Zero stands for a line with no pre-posting; the BeldeLor debit and the Bradesco
    /// credit use it, unlike the two credits that carry one.
    /// </summary>
    public const int SemPreLancamento = 0;

    public const int CodigoDaFilial = 1;

    public const string Convenio = "1234567";

    /// <summary>
    /// Same string as DadosDeExtratoProcessamentoParaTeste.CodigoDoBeldeLor, yet the builder writes
    /// it to Banco on every line, including the Itaú and Bradesco ones, which differ only in
    /// processing, account, document, pre-posting and value.
    /// </summary>
    public const string CodigoDoBanco = "001";

    public const string Agencia = "3344";

    public const string NumeroDaInscricao = "12345678000199";

    public const string NumeroLancamento = "LAN-0001";

    public const string Categoria = "Recebimentos de clientes";

    public const string Historico = "PIX RECEBIDO";

    public const string Ocorrencia = "Lançamento conciliado";

    /// <summary>
    /// Same string as DadosDeExtratoProcessamentoParaTeste.CodigoDoItau; it fills BancoOrigem on
    /// every line from the default builder.
    /// </summary>
    public const string CodigoDoBancoDeOrigem = "341";

    public const string AgenciaDeOrigem = "0110";

    public const string ContaDeOrigem = "55443-2";

    public const string ContaContabil = "1.1.1.02.001";

    public const string ContaContabilContraPartida = "1.1.2.01.001";

    public const string DescricaoContraPartida = "Clientes nacionais";

    public const int CodigoDoExtratoNoSap = 3001;

    public const int TransacaoId = 4001;

    /// <summary>
    /// LinhaId is a fixed field, equal on all four bank lines; it is not Id.
    /// </summary>
    public const int LinhaId = 2;

    public const int ConciliacaoId = 5001;

    public const string CnpjFilial = "12345678000280";

    public const string Projeto = "PRJ-TESOURARIA";

    public const string Dimensao1 = "DIM1-ADM";

    public const string Dimensao2 = "DIM2-FIN";

    public const string Dimensao3 = "DIM3-SP";

    public const string Dimensao4 = "DIM4-MATRIZ";

    public const string Dimensao5 = "DIM5-BANCOS";

    public const string LogDoErro = "Conta contábil não encontrada no SAP";

    public const string ComplementoDocumento = "Complemento do documento do extrato";

    public const int CodigoContaAReceber = 6001;

    public const int ItemFormularioPadrao = 15;

    public const int CodigoContaAPagar = 6002;

    public const string CodigoIdentificadorExtrato = "ID-EXTRATO-0001";

    public const string TextoInformacaoComplementar = "Informação complementar do lançamento";

    /// <summary>
    /// These enum defaults feed the default builder; the updated line moves inscription type,
    /// operation, posting type, counterpart origin and identified transaction to other members, but
    /// keeps the same criterion and the same Sim for generating unidentified credits.
    /// </summary>
    public const ExtratoTipoDeInscricaoEnum TipoDeInscricao = ExtratoTipoDeInscricaoEnum.Cnpj;

    public const ExtratoTipoLancamentoEnum TipoDeLancamento = ExtratoTipoLancamentoEnum.PreLancamentoContabil;

    public const ExtratoOrigemDaContaContabilEnum OrigemDaContraPartida = ExtratoOrigemDaContaContabilEnum.MovimentoCreditoBancoPre;

    public const ExtratoCriterioConciliacaoEnum CriterioDaConciliacao = ExtratoCriterioConciliacaoEnum.DataEValor;

    public const ExtratoTransacaoIdentificadaEnum TransacaoIdentificada = ExtratoTransacaoIdentificadaEnum.ContaDaEmpresaOuContaDoParceiro;

    public const ExtratoGerarCreditoRegistroNaoIdentificadoEnum TipoGerarCreditoRegistroNaoIdentificado =
        ExtratoGerarCreditoRegistroNaoIdentificadoEnum.Sim;

    /// <summary>
    /// The ...Atualizado and ...Atualizada constants feed only
    /// ObterExtratoProcessamentoLinhaAtualizada, and each differs from its default counterpart, so
    /// a changed value shows up when the row is read back.
    /// </summary>
    public const int CodigoDaFilialAtualizada = 2;

    public const string ConvenioAtualizado = "7654321";

    public const string CodigoDoBancoAtualizado = "237";

    public const string AgenciaAtualizada = "5566";

    public const string ContaAtualizada = "11223-3";

    /// <summary>
    /// The updated inscription number has 11 digits against 14 in NumeroDaInscricao, matching the
    /// updated line's switch from Cnpj to Cpf.
    /// </summary>
    public const string NumeroDaInscricaoAtualizado = "12345678901";

    public const string DocumentoAtualizado = "DOC-BB-0001-A";

    public const string NumeroLancamentoAtualizado = "LAN-0002";

    public const string CategoriaAtualizada = "Tarifas bancárias";

    public const string HistoricoAtualizado = "TARIFA DE MANUTENÇÃO";

    public const string OcorrenciaAtualizada = "Lançamento com erro";

    public const string CodigoDoBancoDeOrigemAtualizado = "104";

    public const string AgenciaDeOrigemAtualizada = "0220";

    public const string ContaDeOrigemAtualizada = "66778-9";

    public const string ContaContabilAtualizada = "3.1.1.01.004";

    public const string ContaContabilContraPartidaAtualizada = "2.1.1.01.002";

    public const string DescricaoContraPartidaAtualizada = "Fornecedores nacionais";

    public const int CodigoDoExtratoNoSapAtualizado = 3002;

    public const int TransacaoIdAtualizada = 4002;

    public const int LinhaIdAtualizada = 3;

    public const int PreLancamentoAtualizado = 7003;

    public const int ConciliacaoIdAtualizada = 5002;

    public const string CnpjFilialAtualizado = "12345678000361";

    public const string ProjetoAtualizado = "PRJ-CONTROLADORIA";

    public const string Dimensao1Atualizada = "DIM1-COM";

    public const string Dimensao2Atualizada = "DIM2-CTB";

    public const string Dimensao3Atualizada = "DIM3-RJ";

    public const string Dimensao4Atualizada = "DIM4-FILIAL";

    public const string Dimensao5Atualizada = "DIM5-TARIFAS";

    public const string LogDoErroAtualizado = "Período contábil fechado";

    public const string ComplementoDocumentoAtualizado = "Complemento atualizado";

    public const int CodigoContaAReceberAtualizado = 6003;

    public const int ItemFormularioPadraoAtualizado = 16;

    public const int CodigoContaAPagarAtualizado = 6004;

    public const string CodigoIdentificadorExtratoAtualizado = "ID-EXTRATO-0002";

    public const string TextoInformacaoComplementarAtualizado = "Informação complementar atualizada";

    /// <summary>
    /// Equals the 1200.50m literal default of ObterExtratoProcessamentoLinha, so calling the
    /// builder with no arguments yields the same values as ObterCreditoDoBeldeLor.
    /// </summary>
    public const decimal ValorDoCreditoDoBeldeLor = 1200.50m;

    /// <summary>
    /// Debit and credit amounts are both positive; the builder gives the direction only through
    /// tipoDeOperacao, e.g. the BeldeLor debit is 350.25 with Debito.
    /// </summary>
    public const decimal ValorDoDebitoDoBeldeLor = 350.25m;

    public const decimal ValorDoCreditoDoItau = 8900.40m;

    public const decimal ValorDoCreditoDoBradesco = 2750.80m;

    /// <summary>
    /// Same amount as DadosDeExtratoProcessamentoParaTeste.SaldoInicialPadrao, so a default line
    /// and a default processing carry matching opening balances.
    /// </summary>
    public const decimal SaldoInicial = 15230.75m;

    public const decimal ValorAtualizado = 49.90m;

    public const decimal SaldoInicialAtualizado = 14000.10m;

    /// <summary>
    /// DateTime has no constant form, so these are static readonly; the accounting date falls one
    /// day after the posting date, and the updated pair keeps that one-day gap with different
    /// times.
    /// </summary>
    public static readonly DateTime DataContabil = new(2026, 9, 16);

    public static readonly DateTime DataLancamento = new(2026, 9, 15, 10, 30, 0);

    public static readonly DateTime DataContabilAtualizada = new(2026, 9, 18);

    public static readonly DateTime DataLancamentoAtualizada = new(2026, 9, 17, 16, 45, 0);

    /// <summary>
    /// Builds a line from the default constants, varying only the six arguments, whose defaults
    /// give the BeldeLor credit. Id is not set, so it keeps its type default until something else
    /// assigns it.
    /// </summary>
    public static ExtratoProcessamentoLinha ObterExtratoProcessamentoLinha(
        int processamentoId = IdDoProcessamentoDoBeldeLor,
        string conta = ContaDoBeldeLor,
        string documento = DocumentoDoCreditoDoBeldeLor,
        int preLancamento = PreLancamentoDoCreditoDoBeldeLor,
        decimal valorLancamento = 1200.50m,
        ExtratoTipoOperacaoEnum tipoDeOperacao = ExtratoTipoOperacaoEnum.Credito)
    {
        // Three flags are fixed here: Conciliado true, ErroNaConciliacao false and
        // NaoIdentificadoParceiro false, while LogDoErro still holds an error text; the updated
        // line flips all three.
        return new ExtratoProcessamentoLinha
        {
            ProcessamentoId = processamentoId,
            CodigoDaFilial = CodigoDaFilial,
            Convenio = Convenio,
            DataContabil = DataContabil,
            DataLancamento = DataLancamento,
            Banco = CodigoDoBanco,
            Agencia = Agencia,
            Conta = conta,
            TipoDeInscricaoEnum = TipoDeInscricao,
            NumeroDaInscricao = NumeroDaInscricao,
            Documento = documento,
            NumeroLancamento = NumeroLancamento,
            Categoria = Categoria,
            Historico = Historico,
            Ocorrencia = Ocorrencia,
            ValorLancamento = valorLancamento,
            BancoOrigem = CodigoDoBancoDeOrigem,
            AgenciaOrigem = AgenciaDeOrigem,
            ContaOrigem = ContaDeOrigem,
            TipoDeOperacaoEnum = tipoDeOperacao,
            TipoDeLancamentoEnum = TipoDeLancamento,
            ContaContabil = ContaContabil,
            OrigemDaContraPartidaEnum = OrigemDaContraPartida,
            ContaContabilContraPartida = ContaContabilContraPartida,
            DescricaoContraPartida = DescricaoContraPartida,
            CriterioDaConciliacaoEnum = CriterioDaConciliacao,
            CodigoDoExtratoNoSap = CodigoDoExtratoNoSap,
            Conciliado = true,
            TransacaoId = TransacaoId,
            LinhaId = LinhaId,
            PreLancamento = preLancamento,
            ConciliacaoId = ConciliacaoId,
            TransacaoIdentificadaEnum = TransacaoIdentificada,
            CnpjFilial = CnpjFilial,
            Projeto = Projeto,
            Dimensao1 = Dimensao1,
            Dimensao2 = Dimensao2,
            Dimensao3 = Dimensao3,
            Dimensao4 = Dimensao4,
            Dimensao5 = Dimensao5,
            ErroNaConciliacao = false,
            LogDoErro = LogDoErro,
            ComplementoDocumento = ComplementoDocumento,
            CodigoContaAReceber = CodigoContaAReceber,
            ItemFormularioPadrao = ItemFormularioPadrao,
            CodigoContaAPagar = CodigoContaAPagar,
            SaldoInicial = SaldoInicial,
            TipoGerarCreditoRegistroNaoIdentificadoEnum = TipoGerarCreditoRegistroNaoIdentificado,
            CodigoIdentificadorExtrato = CodigoIdentificadorExtrato,
            NaoIdentificadoParceiro = false,
            TextoInformacaoComplementar = TextoInformacaoComplementar
        };
    }

    /// <summary>
    /// Processing 501, pre-posting 7001 and a Credito of 1200.50.
    /// </summary>
    public static ExtratoProcessamentoLinha ObterCreditoDoBeldeLor()
    {
        return ObterExtratoProcessamentoLinha(
            IdDoProcessamentoDoBeldeLor,
            ContaDoBeldeLor,
            DocumentoDoCreditoDoBeldeLor,
            PreLancamentoDoCreditoDoBeldeLor,
            ValorDoCreditoDoBeldeLor,
            ExtratoTipoOperacaoEnum.Credito);
    }

    /// <summary>
    /// Shares processing 501 and the account with the BeldeLor credit, but has its own document, no
    /// pre-posting and a Debito of 350.25.
    /// </summary>
    public static ExtratoProcessamentoLinha ObterDebitoDoBeldeLor()
    {
        return ObterExtratoProcessamentoLinha(
            IdDoProcessamentoDoBeldeLor,
            ContaDoBeldeLor,
            DocumentoDoDebitoDoBeldeLor,
            SemPreLancamento,
            ValorDoDebitoDoBeldeLor,
            ExtratoTipoOperacaoEnum.Debito);
    }

    /// <summary>
    /// Processing 502, pre-posting 7002 and a Credito of 8900.40.
    /// </summary>
    public static ExtratoProcessamentoLinha ObterCreditoDoItau()
    {
        return ObterExtratoProcessamentoLinha(
            IdDoProcessamentoDoItau,
            ContaDoItau,
            DocumentoDoCreditoDoItau,
            PreLancamentoDoCreditoDoItau,
            ValorDoCreditoDoItau,
            ExtratoTipoOperacaoEnum.Credito);
    }

    /// <summary>
    /// Processing 504, no pre-posting and a Credito of 2750.80; it is left out of
    /// ObterLinhasDosExtratosParaTeste and is reached through ObterCreditoDoBradescoParaTeste.
    /// </summary>
    public static ExtratoProcessamentoLinha ObterCreditoDoBradesco()
    {
        return ObterExtratoProcessamentoLinha(
            IdDoProcessamentoDoBradesco,
            ContaDoBradesco,
            DocumentoDoCreditoDoBradesco,
            SemPreLancamento,
            ValorDoCreditoDoBradesco,
            ExtratoTipoOperacaoEnum.Credito);
    }

    /// <summary>
    /// Sets the caller's id and gives every constant-backed field its Atualizado value, so the
    /// result can stand in for an existing row with that Id; CriterioDaConciliacaoEnum (DataEValor)
    /// and TipoGerarCreditoRegistroNaoIdentificadoEnum (Sim) still equal the defaults.
    /// </summary>
    public static ExtratoProcessamentoLinha ObterExtratoProcessamentoLinhaAtualizada(int id)
    {
        // Besides the constants, the enums move to Cpf, Debito, PreLancamentoManual, Tcc and Nao,
        // and the three flags are the inverse of those set by the default builder.
        return new ExtratoProcessamentoLinha
        {
            Id = id,
            ProcessamentoId = IdDoProcessamentoAtualizado,
            CodigoDaFilial = CodigoDaFilialAtualizada,
            Convenio = ConvenioAtualizado,
            DataContabil = DataContabilAtualizada,
            DataLancamento = DataLancamentoAtualizada,
            Banco = CodigoDoBancoAtualizado,
            Agencia = AgenciaAtualizada,
            Conta = ContaAtualizada,
            TipoDeInscricaoEnum = ExtratoTipoDeInscricaoEnum.Cpf,
            NumeroDaInscricao = NumeroDaInscricaoAtualizado,
            Documento = DocumentoAtualizado,
            NumeroLancamento = NumeroLancamentoAtualizado,
            Categoria = CategoriaAtualizada,
            Historico = HistoricoAtualizado,
            Ocorrencia = OcorrenciaAtualizada,
            ValorLancamento = ValorAtualizado,
            BancoOrigem = CodigoDoBancoDeOrigemAtualizado,
            AgenciaOrigem = AgenciaDeOrigemAtualizada,
            ContaOrigem = ContaDeOrigemAtualizada,
            TipoDeOperacaoEnum = ExtratoTipoOperacaoEnum.Debito,
            TipoDeLancamentoEnum = ExtratoTipoLancamentoEnum.PreLancamentoManual,
            ContaContabil = ContaContabilAtualizada,
            OrigemDaContraPartidaEnum = ExtratoOrigemDaContaContabilEnum.Tcc,
            ContaContabilContraPartida = ContaContabilContraPartidaAtualizada,
            DescricaoContraPartida = DescricaoContraPartidaAtualizada,
            CriterioDaConciliacaoEnum = ExtratoCriterioConciliacaoEnum.DataEValor,
            CodigoDoExtratoNoSap = CodigoDoExtratoNoSapAtualizado,
            Conciliado = false,
            TransacaoId = TransacaoIdAtualizada,
            LinhaId = LinhaIdAtualizada,
            PreLancamento = PreLancamentoAtualizado,
            ConciliacaoId = ConciliacaoIdAtualizada,
            TransacaoIdentificadaEnum = ExtratoTransacaoIdentificadaEnum.Nao,
            CnpjFilial = CnpjFilialAtualizado,
            Projeto = ProjetoAtualizado,
            Dimensao1 = Dimensao1Atualizada,
            Dimensao2 = Dimensao2Atualizada,
            Dimensao3 = Dimensao3Atualizada,
            Dimensao4 = Dimensao4Atualizada,
            Dimensao5 = Dimensao5Atualizada,
            ErroNaConciliacao = true,
            LogDoErro = LogDoErroAtualizado,
            ComplementoDocumento = ComplementoDocumentoAtualizado,
            CodigoContaAReceber = CodigoContaAReceberAtualizado,
            ItemFormularioPadrao = ItemFormularioPadraoAtualizado,
            CodigoContaAPagar = CodigoContaAPagarAtualizado,
            SaldoInicial = SaldoInicialAtualizado,
            TipoGerarCreditoRegistroNaoIdentificadoEnum = ExtratoGerarCreditoRegistroNaoIdentificadoEnum.Sim,
            CodigoIdentificadorExtrato = CodigoIdentificadorExtratoAtualizado,
            NaoIdentificadoParceiro = true,
            TextoInformacaoComplementar = TextoInformacaoComplementarAtualizado
        };
    }

    /// <summary>
    /// Only the processing and account can be varied; document, pre-posting, value and operation
    /// are always those of the BeldeLor credit.
    /// </summary>
    public static Dictionary<string, object> ObterExtratoProcessamentoLinhaParaTeste(
        int processamentoId = IdDoProcessamentoDoBeldeLor,
        string conta = ContaDoBeldeLor)
    {
        // The entity is built first and then converted, so this dictionary holds what
        // ObterExtratoProcessamentoLinha returns for the same processing and account.
        return ConverterParaColunas(
            ObterExtratoProcessamentoLinha(
                processamentoId,
                conta,
                DocumentoDoCreditoDoBeldeLor,
                PreLancamentoDoCreditoDoBeldeLor,
                ValorDoCreditoDoBeldeLor,
                ExtratoTipoOperacaoEnum.Credito));
    }

    /// <summary>
    /// Dictionary form of the Bradesco credit, for inserting the processing-504 row apart from the
    /// list of three.
    /// </summary>
    public static Dictionary<string, object> ObterCreditoDoBradescoParaTeste()
    {
        return ConverterParaColunas(ObterCreditoDoBradesco());
    }

    /// <summary>
    /// Two BeldeLor lines share processing 501 and one Itaú line uses 502, so a query by
    /// processing should return two rows for 501 and one for 502.
    /// </summary>
    public static List<Dictionary<string, object>> ObterLinhasDosExtratosParaTeste()
    {
        // Order is BeldeLor credit, BeldeLor debit, Itaú credit; no Bradesco row is included.
        return
        [
            ConverterParaColunas(ObterCreditoDoBeldeLor()),
            ConverterParaColunas(ObterDebitoDoBeldeLor()),
            ConverterParaColunas(ObterCreditoDoItau())
        ];
    }

    /// <summary>
    /// Maps one entity to a dictionary keyed by property names. Id is not a key, so rows built from
    /// it carry none. For the inscription, operation, posting-type, counterpart-origin, criterion,
    /// identified-transaction and generate-credit fields it reads the properties without the Enum
    /// suffix rather than the ...Enum ones the builders set, so their values take whatever form the
    /// entity gives them.
    /// </summary>
    private static Dictionary<string, object> ConverterParaColunas(ExtratoProcessamentoLinha linha)
    {
        return new Dictionary<string, object>
        {
            ["ProcessamentoId"] = linha.ProcessamentoId,
            ["CodigoDaFilial"] = linha.CodigoDaFilial,
            ["Convenio"] = linha.Convenio,
            ["DataContabil"] = linha.DataContabil,
            ["DataLancamento"] = linha.DataLancamento,
            ["Banco"] = linha.Banco,
            ["Agencia"] = linha.Agencia,
            ["Conta"] = linha.Conta,
            ["TipoDeInscricao"] = linha.TipoDeInscricao,
            ["NumeroDaInscricao"] = linha.NumeroDaInscricao,
            ["Documento"] = linha.Documento,
            ["NumeroLancamento"] = linha.NumeroLancamento,
            ["Categoria"] = linha.Categoria,
            ["Historico"] = linha.Historico,
            ["Ocorrencia"] = linha.Ocorrencia,
            ["ValorLancamento"] = linha.ValorLancamento,
            ["BancoOrigem"] = linha.BancoOrigem,
            ["AgenciaOrigem"] = linha.AgenciaOrigem,
            ["ContaOrigem"] = linha.ContaOrigem,
            ["TipoDeOperacao"] = linha.TipoDeOperacao,
            ["TipoDeLancamento"] = linha.TipoDeLancamento,
            ["ContaContabil"] = linha.ContaContabil,
            ["OrigemDaContraPartida"] = linha.OrigemDaContraPartida,
            ["ContaContabilContraPartida"] = linha.ContaContabilContraPartida,
            ["DescricaoContraPartida"] = linha.DescricaoContraPartida,
            ["CriterioDaConciliacao"] = linha.CriterioDaConciliacao,
            ["CodigoDoExtratoNoSap"] = linha.CodigoDoExtratoNoSap,
            ["Conciliado"] = linha.Conciliado,
            ["TransacaoId"] = linha.TransacaoId,
            ["LinhaId"] = linha.LinhaId,
            ["PreLancamento"] = linha.PreLancamento,
            ["ConciliacaoId"] = linha.ConciliacaoId,
            ["TransacaoIdentificada"] = linha.TransacaoIdentificada,
            ["CnpjFilial"] = linha.CnpjFilial,
            ["Projeto"] = linha.Projeto,
            ["Dimensao1"] = linha.Dimensao1,
            ["Dimensao2"] = linha.Dimensao2,
            ["Dimensao3"] = linha.Dimensao3,
            ["Dimensao4"] = linha.Dimensao4,
            ["Dimensao5"] = linha.Dimensao5,
            ["ErroNaConciliacao"] = linha.ErroNaConciliacao,
            ["LogDoErro"] = linha.LogDoErro,
            ["ComplementoDocumento"] = linha.ComplementoDocumento,
            ["CodigoContaAReceber"] = linha.CodigoContaAReceber,
            ["ItemFormularioPadrao"] = linha.ItemFormularioPadrao,
            ["CodigoContaAPagar"] = linha.CodigoContaAPagar,
            ["SaldoInicial"] = linha.SaldoInicial,
            ["TipoGerarCreditoRegistroNaoIdentificado"] = linha.TipoGerarCreditoRegistroNaoIdentificado,
            ["CodigoIdentificadorExtrato"] = linha.CodigoIdentificadorExtrato,
            ["NaoIdentificadoParceiro"] = linha.NaoIdentificadoParceiro,
            ["TextoInformacaoComplementar"] = linha.TextoInformacaoComplementar
        };
    }
}
