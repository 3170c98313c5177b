/*
 * Reads receivable slips with linq2db in two shapes and moves them between statuses with the DI
 * API. Both queries require the document-type filter. ObterPor covers slips whose receipt paid
 * invoice instalments, joining by the receipt's number. ObterPorLcm covers type 30, joining the
 * receipt that names the slip to journal-entry lines. Each builds rows with Projetar, which
 * linq2db turns into a SQL projection, and Filtrar then adds every non-null filter expression.
 * Baixar and Cancelar chain the needed status transactions through AdicionarTransacao, inside one
 * transaction from IControleDeTransacao.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.BoletosSap.Filtros;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap
{
    /// <summary>
    /// Receivable slips of the company's database (OBOE), read with the document and instalment that
    /// the incoming payment which generated them paid (ORCT / RCT2), and moved between statuses
    /// through the DI API's slip transactions.
    /// </summary>
    public partial class TodosOsBoletoReceberDoSap
    {
        /// <summary>
        /// The journal-entry type as compared with the InvType of receipt lines. InvType is stored
        /// as text, hence the ToString in ObterPorLcm.
        /// </summary>
        private const int TipoLancamentoContabil = 30;
        /// <summary>
        /// Slip status codes, compared with and written to StatusId.
        /// </summary>
        private const string StatusGerado = "G";
        private const string StatusDepositado = "D";

        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;

        public TodosOsBoletoReceberDoSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _controleDeTransacao = controleDeTransacao;
            _empresaLogada = empresaLogada;
            _empresaDoSapConectada = empresaDoSapConectada;
            _usuarioConectado = usuarioConectado;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Reads the slip table alone, in the logged company's database, without the receipt and
        /// document joins of the filtered queries.
        /// </summary>
        public BoletoDoSap ObterPor(int boletoId) => ObterSimplesPor(_empresaLogada.CompanyDb, b => b.BoletoId == boletoId);

        /// <summary>
        /// Slips of documents (invoices) paid by the receipt that generated them; journal entries (30)
        /// are read by ObterPorLcm.
        /// </summary>
        public List<BoletoDoSap> ObterPor(params IFiltroBoletoDoSap[] filtros)
        {
            // Type 30 is dropped here. With 30 and other types listed, this query takes the others
            // and ObterPorLcm takes 30; with only 30, it returns an empty list without touching
            // the database. The list just chooses the query, and any restriction on DocumentoTipo
            // comes from the filters in Filtrar.
            var tipos = ObterTiposDeDocumento(filtros).Where(t => t != TipoLancamentoContabil).ToList();
            if (!tipos.Any()) return new List<BoletoDoSap>();

            return Executar(_empresaLogada.CompanyDb, db =>
            {
                // Inner joins link the slip to its receipt by ReceberNumero = ORCT.DocNum, the
                // receipt to its RCT2 lines, each line to the INV6 instalment with the same
                // document and instalment, and then to the OINV row for the invoice number. A slip
                // whose receipt lines have no matching invoice instalment yields no row.
                var query =
                    from boleto in ObterTabela(db)
                    join recebimento in ObterTabela<RecebimentoSap>(db) on boleto.ReceberNumero equals recebimento.Numero
                    join linha in ObterTabela<RecebimentoLinhaSap>(db) on recebimento.Id equals linha.RecebimentoId
                    join parcela in ObterTabela<ParcelaDaNotaSap>(db) on new { linha.DocumentoId, Parcela = linha.ParcelaId } equals new { parcela.DocumentoId, Parcela = parcela.ParcelaId }
                    join nota in ObterTabela<NotaSap>(db) on linha.DocumentoId equals nota.DocumentoId
                    select Projetar(boleto, recebimento, Sql.ConvertTo<int>.From(linha.TipoDocumento), linha.DocumentoId, nota.Numero, parcela.ParcelaId, parcela.Valor);

                return Filtrar(query, filtros).ToList();
            });
        }

        /// <summary>
        /// Slips of journal-entry lines (type 30) paid by the receipt that holds the slip.
        /// </summary>
        public List<BoletoDoSap> ObterPorLcm(params IFiltroBoletoDoSap[] filtros)
        {
            // Runs only when 30 is among the filter's types; otherwise an empty list returns
            // without a query.
            if (!ObterTiposDeDocumento(filtros).Contains(TipoLancamentoContabil)) return new List<BoletoDoSap>();

            var tipoLancamento = TipoLancamentoContabil.ToString();
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                // The receipt is found by ORCT.BoeAbs, the slip it holds. Its lines are cut to
                // InvType 30 before the join, and each line meets the journal line with the same
                // transaction and line id. The instalment id becomes the journal line id, and the
                // instalment value becomes that line's debit amount.
                var query =
                    from boleto in ObterTabela(db)
                    join recebimento in ObterTabela<RecebimentoSap>(db) on boleto.BoletoId equals recebimento.BoletoId
                    join linha in ObterTabela<RecebimentoLinhaSap>(db).Where(l => l.TipoDocumento == tipoLancamento) on recebimento.Id equals linha.RecebimentoId
                    join lancamentoLinha in ObterTabela<LancamentoContabilLinha>(db) on new { Transacao = linha.DocumentoId, Linha = linha.LinhaDoDocumento } equals new { Transacao = lancamentoLinha.TransacaoId, Linha = lancamentoLinha.LinhaId }
                    join lancamento in ObterTabela<LancamentoContabil>(db) on lancamentoLinha.TransacaoId equals lancamento.TransacaoId
                    select Projetar(boleto, recebimento, TipoLancamentoContabil, lancamentoLinha.DocumentoId, lancamento.Numero, lancamentoLinha.LinhaId, lancamentoLinha.ValorDebito);

                return Filtrar(query, filtros).ToList();
            });
        }

        /// <summary>
        /// Pays the slip: a generated one is deposited first (in the bank account on the slip), then
        /// paid. Returns the key of the last transaction added.
        /// </summary>
        public virtual int Baixar(BoletoDoSap boletoDoSap)
        {
            // Every DI transaction below runs inside this scope. Complete is reached only when all
            // of them succeeded, since any failure throws first.
            using var transacao = _controleDeTransacao.Crie();
            var company = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            // A generated slip needs two steps: deposit first, with StatusId set to D on the
            // caller's object right away, then payment. If the payment step throws, the object
            // keeps D.
            if (boletoDoSap.StatusId == StatusGerado)
            {
                AdicionarTransacao(company, boletoDoSap, BoBOTFromStatus.btfs_Generated, BoBOTToStatus.btts_Deposit);
                boletoDoSap.StatusId = StatusDepositado;
            }

            // Status G adds generated to deposit, then deposit to paid, and returns the paid key.
            // Status D adds only deposit to paid. Any other status adds generated to deposit and
            // returns that key.
            var chave = boletoDoSap.StatusId == StatusDepositado
                ? AdicionarTransacao(company, boletoDoSap, BoBOTFromStatus.btfs_Deposit, BoBOTToStatus.btts_Paid)
                : AdicionarTransacao(company, boletoDoSap, BoBOTFromStatus.btfs_Generated, BoBOTToStatus.btts_Deposit);

            transacao.Complete();
            return chave;
        }

        /// <summary>
        /// Cancels the slip; a deposited one is first moved back to generated.
        /// </summary>
        public virtual void Cancelar(BoletoDoSap boletoDoSap)
        {
            using var transacao = _controleDeTransacao.Crie();
            var company = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            // A deposited slip first goes back to generated, with StatusId set to G on the
            // caller's object, because the cancel step always starts from generated.
            if (boletoDoSap.StatusId == StatusDepositado)
            {
                AdicionarTransacao(company, boletoDoSap, BoBOTFromStatus.btfs_Deposit, BoBOTToStatus.btts_Generated);
                boletoDoSap.StatusId = StatusGerado;
            }

            AdicionarTransacao(company, boletoDoSap, BoBOTFromStatus.btfs_Generated, BoBOTToStatus.btts_Canceled);
            transacao.Complete();
        }

        private static int AdicionarTransacao(ICompany company, BoletoDoSap boleto, BoBOTFromStatus de, BoBOTToStatus para)
        {
            // One transaction per call, with a single slip line carrying BoletoId.
            var transacao = (BillOfExchangeTransaction)company.GetBusinessObject(BoObjectTypes.oBillOfExchangeTransactions);
            transacao.StatusFrom = de;
            transacao.StatusTo = para;
            transacao.Lines.BillOfExchangeNo = boleto.BoletoId;
            transacao.Lines.Add();

            // Only moves into deposit carry bank data, taken from the slip's Agencia, Banco,
            // ContaCorrente and Pais, and only they mark the slip reconciled.
            if (para == BoBOTToStatus.btts_Deposit)
            {
                transacao.Deposits.BankBranch = boleto.Agencia;
                transacao.Deposits.BankAccount = boleto.Banco;
                transacao.Deposits.BankDepositAccount = boleto.ContaCorrente;
                transacao.Deposits.BankCountry = boleto.Pais;
                transacao.IsBoeReconciled = BoYesNoEnum.tYES;
            }

            // A non-zero Add result throws with the slip number, the partner code and the
            // company's last error.
            if (transacao.Add() != 0)
                throw new Exception("Erro ao movimentar o boleto [{0}] do parceiro [{1}]: {2} - {3}"
                    .Fmt(boleto.Numero, boleto.ParceiroCodigo, company.GetLastErrorCode(), company.GetLastErrorDescription()));

            return company.GetNewObjectKey().To<int>();
        }

        /// <summary>
        /// The document types decide which query runs, so the type filter is required.
        /// </summary>
        private static List<int> ObterTiposDeDocumento(IFiltroBoletoDoSap[] filtros)
        {
            // Only the first type filter counts. A missing filter or an empty type list throws
            // before any connection is opened.
            var filtroPorTipo = filtros.OfType<IFiltroBoletoDoSapPorDocumentoTipo>().FirstOrDefault();
            if (filtroPorTipo?.DocumentoTipos == null || !filtroPorTipo.DocumentoTipos.Any())
                throw new Exception("Tipos de Documentos não informados! Favor usar o filtro Por Tipo de documento");

            return filtroPorTipo.DocumentoTipos;
        }

        private static IQueryable<BoletoDoSap> Filtrar(IQueryable<BoletoDoSap> query, IFiltroBoletoDoSap[] filtros)
        {
            // Each non-null expression adds its own Where, so all filters must hold. For example,
            // a status filter and a due-date filter together keep only slips matching both, while
            // a filter that returned null adds nothing.
            foreach (var expressao in filtros.Select(f => f.ObterExpressaoParaFiltro()).Where(e => e != null))
                query = query.Where(expressao);

            return query;
        }

        /// <summary>
        /// The ExpressionMethod attribute makes linq2db use ProjetarExpressao in its place inside
        /// queries. Calling Projetar in plain C# throws, so it belongs only in query selects.
        /// </summary>
        [ExpressionMethod(nameof(ProjetarExpressao))]
        private static BoletoDoSap Projetar(BoletoDoSap b, RecebimentoSap r, int tipo, int documentoId, int documento, int parcelaId, decimal valorParcela)
            => throw new InvalidOperationException();

        /// <summary>
        /// Slip fields come from OBOE, while ReceberId, FilialId and ContaContabil come from the
        /// receipt. Type, document, instalment and value come from the arguments each query passes.
        /// </summary>
        private static Expression<Func<BoletoDoSap, RecebimentoSap, int, int, int, int, decimal, BoletoDoSap>> ProjetarExpressao()
            => (b, r, tipo, documentoId, documento, parcelaId, valorParcela) => new BoletoDoSap
            {
                BoletoId = b.BoletoId,
                Numero = b.Numero,
                ReceberNumero = b.ReceberNumero,
                ReceberId = r.Id,
                NossoNumeroPrefixo = b.NossoNumeroPrefixo,
                NossoNumeroDigito = b.NossoNumeroDigito,
                Tipo = b.Tipo,
                FilialId = r.FilialId,
                StatusId = b.StatusId,
                DocumentoTipo = tipo,
                DocumentoId = documentoId,
                Documento = documento,
                DataLancamento = b.DataLancamento,
                DataVencimento = b.DataVencimento,
                DataDocumento = b.DataDocumento,
                ValorBoleto = b.ValorBoleto,
                ParcelaId = parcelaId,
                CodigoBarras = b.CodigoBarras,
                LinhaDigitavel = b.LinhaDigitavel,
                ParceiroCodigo = b.ParceiroCodigo,
                ParceiroNome = b.ParceiroNome,
                DataCriacao = b.DataCriacao,
                FormaDePagamento = b.FormaDePagamento,
                FormaDePagamentoNome = b.FormaDePagamentoNome,
                Observacao = b.Observacao,
                ContaContabil = r.ContaCaixa,
                Banco = b.Banco,
                Agencia = b.Agencia,
                ContaCorrente = b.ContaCorrente,
                Pais = b.Pais,
                ValorParcela = valorParcela
            };

        /// <summary>Incoming payment (ORCT): the receipt that generated the slip.</summary>
        [Table("ORCT")]
        private class RecebimentoSap
        {
            [Column("DocEntry")] public int Id { get; set; }
            [Column("DocNum")] public int Numero { get; set; }
            [Column("BPLId")] public int FilialId { get; set; }
            /// <summary>
            /// Null on receipts that hold no slip; ObterPorLcm joins on it.
            /// </summary>
            [Column("BoeAbs")] public int? BoletoId { get; set; }
            [Column("CashAcct")] public string ContaCaixa { get; set; }
        }

        /// <summary>Document paid by a receipt (RCT2).</summary>
        [Table("RCT2")]
        private class RecebimentoLinhaSap
        {
            /// <summary>
            /// Joined to RecebimentoSap.Id, ORCT's DocEntry, not to ORCT's DocNum.
            /// </summary>
            [Column("DocNum")] public int RecebimentoId { get; set; }
            [Column("DocEntry")] public int DocumentoId { get; set; }
            [Column("InvType")] public string TipoDocumento { get; set; }
            [Column("InstId")] public int ParcelaId { get; set; }
            /// <summary>
            /// Together with DocEntry, this is matched against the journal line id in ObterPorLcm.
            /// </summary>
            [Column("DocLine")] public int LinhaDoDocumento { get; set; }
        }

        /// <summary>Instalment of an A/R invoice (INV6).</summary>
        [Table("INV6")]
        private class ParcelaDaNotaSap
        {
            [Column("DocEntry")] public int DocumentoId { get; set; }
            [Column("InstlmntID")] public int ParcelaId { get; set; }
            [Column("InsTotal")] public decimal Valor { get; set; }
        }

        /// <summary>A/R invoice (OINV).</summary>
        [Table("OINV")]
        private class NotaSap
        {
            [Column("DocEntry")] public int DocumentoId { get; set; }
            [Column("DocNum")] public int Numero { get; set; }
        }
    }
}
