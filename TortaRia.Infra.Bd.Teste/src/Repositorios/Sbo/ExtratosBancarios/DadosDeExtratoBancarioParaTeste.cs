/*
 * Builds the same test bank-statement row in two shapes: a dictionary keyed by table column names,
 * for inserting straight into the database, and an ExtratoBancario entity, for comparing with what
 * a repository reads back. Both builders take the same parameters in the same order, with defaults
 * that describe a credit entry. The debit helpers reuse the builders by overriding every argument
 * except the due date. Keeping the two parameter lists and their defaults in step lets a test
 * insert the columns and assert against an entity built from identical arguments. All values are
 * constants or one static readonly date, so no mutable state is shared.
 */
using MeldeVel.Dominio.Sbo.ExtratosBancarios;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ExtratosBancarios
{
    public static class DadosDeExtratoBancarioParaTeste
    {
        /// <summary>
        /// The sequence numbers tell the credit row from the debit row; they are public, unlike
        /// most debit values, so code outside the class can refer to them.
        /// </summary>
        public const int SequenciaDoExtratoDeCredito = 1;
        public const int SequenciaDoExtratoDeDebito = 2;
        public const string ContaDoBeldeLor = "11301";
        public const string ContaDoBancoItau = "11302";

        /// <summary>
        /// Private constants are reachable only through the builders' defaults or the debit
        /// helpers, so a caller wanting a different value must pass it as an argument.
        /// </summary>
        private const string NomeDaContaDoBeldeLor = "BeldeLor - Conta Movimento";
        private const string NomeDaContaDoBancoItau = "Itau - Conta Movimento";
        public const string ReferenciaDoExtratoDeCredito = "REF-000001";
        private const string ReferenciaDoExtratoDeDebito = "REF-000002";
        public const string HistoricoDoExtratoDeCredito = "Liquidacao de boleto de cobranca";
        private const string HistoricoDoExtratoDeDebito = "Tarifa de manutencao de conta";
        /// <summary>
        /// Each row has exactly one nonzero amount: the credit row has debit 0 and credit 1500.75,
        /// and the debit row mirrors it with debit 89.90 and credit 0.
        /// </summary>
        public const double ValorDeDebitoDoExtratoDeCredito = 0;
        public const double ValorDeCreditoDoExtratoDeCredito = 1500.75;
        private const double ValorDeDebitoDoExtratoDeDebito = 89.90;
        private const double ValorDeCreditoDoExtratoDeDebito = 0;
        private const int CodigoDaConciliacaoDoExtratoDeCredito = 77;
        private const int CodigoDaConciliacaoDoExtratoDeDebito = 78;
        public const string CodigoExternoDoExtratoDeCredito = "EXT-0001";
        private const string CodigoExternoDoExtratoDeDebito = "EXT-0002";
        public const int CodigoDoExtratoDeCredito = 45;
        private const int CodigoDoExtratoDeDebito = 46;
        public const string DocumentoDoExtratoDeCredito = "900123";
        private const string DocumentoDoExtratoDeDebito = "900124";
        private const int TipoDeObjetoDoExtratoDeCredito = 25;
        private const int TipoDeObjetoDoExtratoDeDebito = 24;
        private const string CodigoDoParceiroDoExtratoDeCredito = "C00001";
        private const string CodigoDoParceiroDoExtratoDeDebito = "C00002";
        private const string NomeDoParceiroDoExtratoDeCredito = "Cliente de Teste LTDA";
        private const string NomeDoParceiroDoExtratoDeDebito = "Fornecedor de Teste SA";
        /// <summary>
        /// The transaction type letter ends up in the DocNumType column and in the entity's
        /// TipoTransacao property.
        /// </summary>
        private const string TipoDeTransacaoDeCredito = "C";
        private const string TipoDeTransacaoDeDebito = "D";
        private const int OrdemDeExibicaoDoExtratoDeCredito = 3;
        private const int OrdemDeExibicaoDoExtratoDeDebito = 4;

        /// <summary>
        /// A DateTime cannot be a const or a default parameter value, so the builders take a
        /// nullable date defaulting to null and substitute this field with the null-coalescing
        /// operator.
        /// </summary>
        private static readonly DateTime VencimentoDoExtratoDeCredito = new DateTime(2026, 09, 11);

        /// <summary>
        /// Returns a new 17-entry dictionary per call, with every value boxed as object. Called
        /// with no arguments it yields Sequence 1, AcctCode "11301", DebAmount 0 and CredAmnt
        /// 1500.75.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoExtratoBancario(
            int sequencia = SequenciaDoExtratoDeCredito,
            string contaCodigo = ContaDoBeldeLor,
            string contaNome = NomeDaContaDoBeldeLor,
            string referencia = ReferenciaDoExtratoDeCredito,
            DateTime? vencimento = null,
            string historico = HistoricoDoExtratoDeCredito,
            double valorDebito = ValorDeDebitoDoExtratoDeCredito,
            double valorCredito = ValorDeCreditoDoExtratoDeCredito,
            int conciliacaoCodigo = CodigoDaConciliacaoDoExtratoDeCredito,
            string codigoExterno = CodigoExternoDoExtratoDeCredito,
            int codigoExtrato = CodigoDoExtratoDeCredito,
            string documento = DocumentoDoExtratoDeCredito,
            int tipoObjeto = TipoDeObjetoDoExtratoDeCredito,
            string parceiroCodigo = CodigoDoParceiroDoExtratoDeCredito,
            string parceiroNome = NomeDoParceiroDoExtratoDeCredito,
            string tipoTransacao = TipoDeTransacaoDeCredito,
            int ordem = OrdemDeExibicaoDoExtratoDeCredito)
        {
            // Keys are column names spelled exactly as the table uses them, so a renamed key
            // points the insert at a different column name.
            return new()
            {
                { "Sequence", sequencia},
                { "AcctCode", contaCodigo },
                { "AcctName", contaNome },
                { "Ref", referencia },
                { "DueDate", vencimento ?? VencimentoDoExtratoDeCredito },
                { "Memo", historico },
                { "DebAmount", valorDebito },
                { "CredAmnt", valorCredito },
                { "BankMatch", conciliacaoCodigo },
                { "ExternCode", codigoExterno },
                { "StatemNo", codigoExtrato },
                { "DocNum", documento },
                { "ObjCrtType", tipoObjeto },
                { "CardCode", parceiroCodigo },
                { "CardName", parceiroNome },
                { "DocNumType", tipoTransacao },
                { "VisOrder", ordem }
            };
        }

        /// <summary>
        /// Entity counterpart of ObterColunasDoExtratoBancario. Each property here matches one
        /// dictionary key there, for example Sequencia to Sequence and ValorCredito to CredAmnt.
        /// The two defaults must stay identical for an inserted row to compare equal to the
        /// expected entity.
        /// </summary>
        public static ExtratoBancario ObterExtratoBancario(
            int sequencia = SequenciaDoExtratoDeCredito,
            string contaCodigo = ContaDoBeldeLor,
            string contaNome = NomeDaContaDoBeldeLor,
            string referencia = ReferenciaDoExtratoDeCredito,
            DateTime? vencimento = null,
            string historico = HistoricoDoExtratoDeCredito,
            double valorDebito = ValorDeDebitoDoExtratoDeCredito,
            double valorCredito = ValorDeCreditoDoExtratoDeCredito,
            int conciliacaoCodigo = CodigoDaConciliacaoDoExtratoDeCredito,
            string codigoExterno = CodigoExternoDoExtratoDeCredito,
            int codigoExtrato = CodigoDoExtratoDeCredito,
            string documento = DocumentoDoExtratoDeCredito,
            int tipoObjeto = TipoDeObjetoDoExtratoDeCredito,
            string parceiroCodigo = CodigoDoParceiroDoExtratoDeCredito,
            string parceiroNome = NomeDoParceiroDoExtratoDeCredito,
            string tipoTransacao = TipoDeTransacaoDeCredito,
            int ordem = OrdemDeExibicaoDoExtratoDeCredito)
        {
            // Falls back to the same date field as the column builder, so an omitted vencimento
            // produces matching dates in both shapes.
            return new()
            {
                Sequencia = sequencia,
                ContaCodigo = contaCodigo,
                ContaNome = contaNome,
                Referencia = referencia,
                Vencimento = vencimento ?? VencimentoDoExtratoDeCredito,
                Historico = historico,
                ValorDebito = valorDebito,
                ValorCredito = valorCredito,
                ConciliacaoCodigo = conciliacaoCodigo,
                CodigoExterno = codigoExterno,
                CodigoExtrato = codigoExtrato,
                Documento = documento,
                TipoObjeto = tipoObjeto,
                ParceiroCodigo = parceiroCodigo,
                ParceiroNome = parceiroNome,
                TipoTransacao = tipoTransacao,
                Ordem = ordem
            };
        }

        /// <summary>
        /// Passes every argument except vencimento, so the debit entity keeps the credit row's due
        /// date while every other field takes its debit value.
        /// </summary>
        public static ExtratoBancario ObterExtratoBancarioDeDebito()
        {
            // Named arguments make the call independent of parameter order; any parameter left out
            // silently takes the credit default.
            return ObterExtratoBancario(
                sequencia: SequenciaDoExtratoDeDebito,
                contaCodigo: ContaDoBancoItau,
                contaNome: NomeDaContaDoBancoItau,
                referencia: ReferenciaDoExtratoDeDebito,
                historico: HistoricoDoExtratoDeDebito,
                valorDebito: ValorDeDebitoDoExtratoDeDebito,
                valorCredito: ValorDeCreditoDoExtratoDeDebito,
                conciliacaoCodigo: CodigoDaConciliacaoDoExtratoDeDebito,
                codigoExterno: CodigoExternoDoExtratoDeDebito,
                codigoExtrato: CodigoDoExtratoDeDebito,
                documento: DocumentoDoExtratoDeDebito,
                tipoObjeto: TipoDeObjetoDoExtratoDeDebito,
                parceiroCodigo: CodigoDoParceiroDoExtratoDeDebito,
                parceiroNome: NomeDoParceiroDoExtratoDeDebito,
                tipoTransacao: TipoDeTransacaoDeDebito,
                ordem: OrdemDeExibicaoDoExtratoDeDebito);
        }

        /// <summary>
        /// Must pass the same arguments as ObterExtratoBancarioDeDebito. If the two lists differ,
        /// the inserted debit row and the expected debit entity drift apart without any compile
        /// error.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoExtratoBancarioDeDebito()
        {
            return ObterColunasDoExtratoBancario(
                sequencia: SequenciaDoExtratoDeDebito,
                contaCodigo: ContaDoBancoItau,
                contaNome: NomeDaContaDoBancoItau,
                referencia: ReferenciaDoExtratoDeDebito,
                historico: HistoricoDoExtratoDeDebito,
                valorDebito: ValorDeDebitoDoExtratoDeDebito,
                valorCredito: ValorDeCreditoDoExtratoDeDebito,
                conciliacaoCodigo: CodigoDaConciliacaoDoExtratoDeDebito,
                codigoExterno: CodigoExternoDoExtratoDeDebito,
                codigoExtrato: CodigoDoExtratoDeDebito,
                documento: DocumentoDoExtratoDeDebito,
                tipoObjeto: TipoDeObjetoDoExtratoDeDebito,
                parceiroCodigo: CodigoDoParceiroDoExtratoDeDebito,
                parceiroNome: NomeDoParceiroDoExtratoDeDebito,
                tipoTransacao: TipoDeTransacaoDeDebito,
                ordem: OrdemDeExibicaoDoExtratoDeDebito);
        }
    }
}
