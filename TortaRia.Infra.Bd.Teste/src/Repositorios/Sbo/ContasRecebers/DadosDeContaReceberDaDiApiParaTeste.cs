/*
 * Shared fixtures for tests of reading and writing receivables through the DiApi layer: constants,
 * expected SQL text, raw database rows and expected domain objects. ObterRegistroDaContaNoSap
 * supplies the column/value pairs for a row, and ObterContaEsperadaDoSap builds the ContaReceber
 * those same values should become. The builders that take cards or error messages start from
 * DadosDeContaReceberParaTeste and then override a few fields. The message helpers produce the
 * exact strings that error assertions compare against.
 */
using System;
using System.Collections.Generic;
using bs = MeldeVel.Dominio.Sbo.ContasRecebers;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasRecebers
{
    public static class DadosDeContaReceberDaDiApiParaTeste
    {
        /// <summary>
        /// Appears as the database name inside both expected queries; BancoDeOutraEmpresa is never
        /// embedded in them.
        /// </summary>
        public const string BancoDaEmpresaConectada = "SBO_EMPRESA";
        public const string BancoDeOutraEmpresa = "SBO_OUTRA_EMPRESA";

        public const int NumeroInternoDaContaNoSap = 7801;
        /// <summary>
        /// Same number as NumeroInternoDaContaNoSap, held as text: 7801 becomes "7801".
        /// </summary>
        public const string ChaveGeradaPeloSap = "7801";
        /// <summary>
        /// The raw row carries this string, while the expected entity carries the int 24 from
        /// TipoDeObjetoDoContasAReceberNumerico.
        /// </summary>
        public const string TipoDeObjetoDoContasAReceber = "24";
        public const int TipoDeObjetoDoContasAReceberNumerico = 24;
        public const int TransacaoDaContaNoSap = 4101;
        public const decimal ValorTotalDaContaNoSap = 1500.55M;

        public const string ValorVazio = "";

        public const int IndiceDoXml = 0;

        public const int SemErro = 0;
        public const int CodigoDoErroDeOrcamento = -10;
        public const int CodigoDoErroDeBloqueio = -2038;
        public const int OutroCodigoDoErroDeBloqueio = -2035;
        public const int CodigoDoErroQualquer = -5002;
        public const int CodigoDoErroNoCancelamento = -9;
        public const int NumeroZerado = 0;

        public const int QuantidadeDeTentativas = 3;
        /// <summary>
        /// Held below QuantidadeDeTentativas, 2 against 3, so a run that succeeds on this attempt
        /// stays within the attempt limit.
        /// </summary>
        public const int TentativasAteOSucessoAposBloqueio = 2;

        public const string MensagemDeOrcamentoAnual = "O valor excede o orçamento anual para a conta";
        public const string MensagemDeErroQualquer = "Parceiro invalido";
        /// <summary>
        /// Composite-format template whose {0} and {1} are filled by ObterMensagemDoModelo and
        /// which ObterContaComModeloDeMensagemDeErro stores on the account.
        /// </summary>
        public const string ModeloDeMensagemDeErro = "Erro {0}: {1}";
        public const string MensagemDeObjetoNaoCriado = "Não foi possivel criar o objeto para o contas a Recber";
        public const string ProcessoDeCancelamento = "Processo: Cancelamento de Contas a Receber";

        public const string ContaContabilDoPrimeiroCartaoNoSap = "1.01.05.01";
        public const string ContaContabilDoSegundoCartaoNoSap = "1.01.05.02";

        public const int OutroCodigoDoCartao = 5;

        /// <summary>
        /// Zero-based positions 0, 1 and 2 match the three cards built in ObterContaComCartoes.
        /// </summary>
        public const int PrimeiraLinhaDoCartao = 0;
        public const int SegundaLinhaDoCartao = 1;
        public const int TerceiraLinhaDoCartao = 2;
        /// <summary>
        /// ObterContaComCartoes uses codes 4, 5, 4, so two distinct codes.
        /// </summary>
        public const int QuantidadeDeCartoesDistintos = 2;

        /// <summary>
        /// SQL Server form: database and table joined by '..' plus a with(nolock) hint, filtered by
        /// NumeroInternoDaContaNoSap.
        /// </summary>
        public const string ConsultaEsperadaNoSqlServer = "SELECT \"DocEntry\" as \"NumeroInterno\", \"DocEntry\" as \"DocNumero\", \"ObjType\" as \"TipoDocumento\", \"TransId\" as \"TransacaoId\", \"DocDate\" as \"DataDocumento\", \"DocDueDate\" as \"DataVencimento\", \"TaxDate\" as \"DataLancamento\", \"CardCode\" as \"ParceiroCodigo\", \"CardName\" as \"ParceiroNome\", \"CashSum\" as \"ValorPago\", \"DocTotal\" as \"ValorTotal\", \"BPLId\" as \"FilialCodigo\", \"CashAcct\" as \"ContaContabil\" FROM \"SBO_EMPRESA\"..\"ORCT\"  with(nolock)  Where \"DocEntry\" = 7801 ";
        /// <summary>
        /// HANA form of the same SELECT: schema.table with one dot and no lock hint, and otherwise
        /// the same column aliases and filter.
        /// </summary>
        public const string ConsultaEsperadaNoHana = "SELECT \"DocEntry\" as \"NumeroInterno\", \"DocEntry\" as \"DocNumero\", \"ObjType\" as \"TipoDocumento\", \"TransId\" as \"TransacaoId\", \"DocDate\" as \"DataDocumento\", \"DocDueDate\" as \"DataVencimento\", \"TaxDate\" as \"DataLancamento\", \"CardCode\" as \"ParceiroCodigo\", \"CardName\" as \"ParceiroNome\", \"CashSum\" as \"ValorPago\", \"DocTotal\" as \"ValorTotal\", \"BPLId\" as \"FilialCodigo\", \"CashAcct\" as \"ContaContabil\" FROM \"SBO_EMPRESA\".\"ORCT\"   Where \"DocEntry\" = 7801 ";

        /// <summary>
        /// Each pair is keyed by a ContaReceber property name through nameof, matching the aliases
        /// in the expected queries. Types follow the raw row rather than the entity: the document
        /// type is a string and both amounts are doubles. For example, 1500.55M is sent as 1500.55
        /// and is expected back as the decimal 1500.55M.
        /// </summary>
        public static List<(string, object)> ObterRegistroDaContaNoSap(
            string nomeDoParceiro = "Cliente de Teste",
            int transacao = TransacaoDaContaNoSap )
            =>
            [
                (nameof(bs.ContaReceber.NumeroInterno), NumeroInternoDaContaNoSap),
                (nameof(bs.ContaReceber.DocNumero), NumeroInternoDaContaNoSap),
                (nameof(bs.ContaReceber.TipoDocumento), TipoDeObjetoDoContasAReceber),
                (nameof(bs.ContaReceber.TransacaoId), transacao),
                (nameof(bs.ContaReceber.DataDocumento), DadosDeContaReceberParaTeste.DataDoDocumento),
                (nameof(bs.ContaReceber.DataVencimento), DadosDeContaReceberParaTeste.DataDeVencimento),
                (nameof(bs.ContaReceber.DataLancamento), DadosDeContaReceberParaTeste.DataDeLancamento),
                (nameof(bs.ContaReceber.ParceiroCodigo), "C00001" ),
                (nameof(bs.ContaReceber.ParceiroNome), nomeDoParceiro),
                (nameof(bs.ContaReceber.ValorPago), Convert.ToDouble(150.75M)),
                (nameof(bs.ContaReceber.ValorTotal), Convert.ToDouble(ValorTotalDaContaNoSap)),
                (nameof(bs.ContaReceber.FilialCodigo), 3),
                (nameof(bs.ContaReceber.ContaContabil), "1.01.01.01")
            ];

        /// <summary>
        /// Always uses TransacaoDaContaNoSap, so it matches ObterRegistroDaContaNoSap only when
        /// that method keeps its default transacao.
        /// </summary>
        public static bs.ContaReceber ObterContaEsperadaDoSap( string nomeDoParceiro = "Cliente de Teste" )
            => new()
            {
                NumeroInterno = NumeroInternoDaContaNoSap,
                DocNumero = NumeroInternoDaContaNoSap,
                TipoDocumento = TipoDeObjetoDoContasAReceberNumerico,
                TransacaoId = TransacaoDaContaNoSap,
                DataDocumento = DadosDeContaReceberParaTeste.DataDoDocumento,
                DataVencimento = DadosDeContaReceberParaTeste.DataDeVencimento,
                DataLancamento = DadosDeContaReceberParaTeste.DataDeLancamento,
                ParceiroCodigo = "C00001",
                ParceiroNome = nomeDoParceiro,
                ValorPago = 150.75M,
                ValorTotal = ValorTotalDaContaNoSap,
                FilialCodigo = 3,
                ContaContabil = "1.01.01.01"
            };

        public static bs.ContaReceber ObterContaComCartoes()
        {
            bs.ContaReceberTipoEnum tipo = bs.ContaReceberTipoEnum.Cliente;

            string contaContabil = "1.01.01.01";

            decimal valorPago = 150.75M;

            decimal valorDesconto = 0;

            // Code 4 repeats in the first and third entries, which leaves two distinct codes.
            List<bs.ContaReceberCartao> cartoes =
            [
                ObterCartao( codigoDoCartao: 4 ),
                ObterCartao( codigoDoCartao: 5 ),
                ObterCartao( codigoDoCartao: 4 )
            ];

            // Cards are the only payment collection passed; the money account, transfer, cheques
            // and notes are null.
            bs.ContaReceber conta =
                DadosDeContaReceberParaTeste.ObterContaReceber
                (
                    tipo,
                    contaContabil,
                    valorPago,
                    contaContabilDoDinheiro: null,
                    valorDesconto,
                    transferencia: null,
                    cartoes,
                    cheques: null,
                    notas: null
                );

            return conta;
        }

        public static bs.ContaReceberCartao ObterCartao( int codigoDoCartao )
        {
            // Every card starts from the same shared values; only the code and the credit account
            // differ afterwards.
            bs.ContaReceberCartao cartao =
                DadosDeContaReceberParaTeste.ObterCartao
                (
                    9,
                    bs.TipoRecebimentoCartaoEnum.Regular,
                    gerarComprovantes: true,
                    "COMP001"
                );

            cartao.CartaoId = codigoDoCartao;
            // Cleared after the shared helper builds the card, so cards from this method never
            // keep the credit account the helper set.
            cartao.CreditAcct = null;

            return cartao;
        }

        public static bs.ContaReceber ObterContaComModeloDeMensagemDeErro()
        {
            bs.ContaReceberTipoEnum tipo = bs.ContaReceberTipoEnum.Cliente;

            string contaContabil = "1.01.01.01";

            decimal valorPago = 150.75M;
            decimal valorDesconto = 0;

            bs.ContaReceber conta =
                DadosDeContaReceberParaTeste.ObterContaReceber(
                    tipo,
                    contaContabil,
                    valorPago,
                    contaContabilDoDinheiro: null,
                    valorDesconto,
                    transferencia: null,
                    cartoes: null,
                    cheques: null,
                    notas: null
                );

            // Stores the raw template, with its placeholders still unfilled, as the account's
            // exception message.
            conta.MensagemExcessao = ModeloDeMensagemDeErro;

            return conta;
        }

        /// <summary>
        /// Hyphen with no spaces: (-10, "Parceiro invalido") gives "-10-Parceiro invalido".
        /// </summary>
        public static string ObterMensagemComCodigoDoErro( int codigoDoErro, string mensagem )
            => $"{codigoDoErro}-{mensagem}";

        /// <summary>
        /// For example, (-5002, "Parceiro invalido") gives "Erro -5002: Parceiro invalido".
        /// </summary>
        public static string ObterMensagemDoModelo( int codigoDoErro, string mensagem )
            => string.Format( ModeloDeMensagemDeErro, codigoDoErro, mensagem );

        /// <summary>
        /// The result has spaces around the hyphen and a newline before the process line: "-9 -
        /// Parceiro invalido" followed by "Processo: Cancelamento de Contas a Receber".
        /// </summary>
        public static string ObterMensagemDeErroNoCancelamento()
            => $"{CodigoDoErroNoCancelamento} - {MensagemDeErroQualquer}\n{ProcessoDeCancelamento}";
    }

}
