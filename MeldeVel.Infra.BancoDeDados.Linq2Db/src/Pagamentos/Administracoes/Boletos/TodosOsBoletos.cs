/*
 * Reads SAP boleto slips (OBOE) from the logged-in company's database, enriched with the add-on's
 * Pagamento row and the SAP outgoing payment. The list and single-slip reads share the left-joined
 * query from ObterQueryBoleto, whose Boleto projection CriarProjecaoDoBoleto builds at runtime by
 * reflection. Each of those reads materializes its slips and then passes them to
 * PreencherDataDePagamento, which sets the payment date of paid slips from the boleto transaction
 * tables. Long key lists are split into batches, of 3000 there and of 2000 in ObterPor. The
 * key/number lookups and the open-slip check query OBOE directly with inner joins.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;
using System.Linq.Expressions;
using System.Reflection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos
{
    public class TodosOsBoletos : Repositorio<Boleto>, ITodosOsBoletos
    {
        /// <summary>
        /// Its CompanyDb selects the database that every query in this class runs against.
        /// </summary>
        private readonly IEmpresaLogada _empresaLogada;

        public TodosOsBoletos(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        /// <summary>
        /// Registers nothing; the projection below tells OBOE columns apart by the ColumnAttribute
        /// on Boleto's properties.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<Boleto> ObterBoletosPor(params IFiltroBoleto[] filtros)
        {
            // Null when no filter yields an expression, in which case every slip is read without a
            // Where.
            var todosOsFiltros = ObterExpressaoDeFiltro(filtros);

            return ExecutarComBancoETabela(_empresaLogada.CompanyDb,
                            (db, tabela) =>
                            {
                                var query = ObterQueryBoleto(db);

                                var boletos = todosOsFiltros == null ? query.ToList() : query.Where(todosOsFiltros).ToList();

                                // Must follow ToList: it works on the materialized list and sets
                                // DataPagamento on those objects with its own queries on the same
                                // connection.
                                PreencherDataDePagamento(db, boletos);

                                return boletos;
                            });
        }

        /// <summary>
        /// The SAP slips (OBOE), each with the add-on's payment row of that slip (Pagamento.BoletoId
        /// = BoeKey) and the SAP outgoing payment (OVPM.DocEntry = PmntNum) when there are: the slip's
        /// own columns come from OBOE, the branch, project and currency from the outgoing payment,
        /// the payment data (bar code, beneficiary, situation, due date, ...) from the payment row.
        /// </summary>
        private IQueryable<Boleto> ObterQueryBoleto(DataConnection db)
        {
            var pagamentos = ObterTabela<Pagamento>(db).TableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento"));
            var contasAPagar = ObterTabela<SboContasAPagar>(db);

            // Both joins are left joins (DefaultIfEmpty), so a slip with no payment row or no
            // outgoing payment still yields a row.
            var linhas = from boe in ObterTabela<Boleto>(db)
                         from pagamento in pagamentos.Where(p => p.BoletoId == boe.BoeKey).DefaultIfEmpty()
                         from contaAPagar in contasAPagar.Where(c => c.DocEntry == boe.PmntNum).DefaultIfEmpty()
                         select new { boe, pagamento, contaAPagar };

            return Projetar(linhas);
        }

        /// <summary>
        /// Builds linha =&gt; new Boleto { ... } as an expression tree that LINQ to DB can
        /// translate to SQL. The strings boe, pagamento and contaAPagar must match the member names
        /// of the anonymous type selected in ObterQueryBoleto, or Expression.Property throws at
        /// runtime.
        /// </summary>
        private static IQueryable<Boleto> Projetar<TLinha>(IQueryable<TLinha> linhas)
        {
            var linha = Expression.Parameter(typeof(TLinha), "linha");
            var projecao = CriarProjecaoDoBoleto(Expression.Property(linha, "boe"), Expression.Property(linha, "pagamento"), Expression.Property(linha, "contaAPagar"));

            return linhas.Select(Expression.Lambda<Func<TLinha, Boleto>>(projecao, linha));
        }

        /// <summary>
        /// new Boleto { the OBOE columns of boe (Usuario its Signature, ContaPagarId its PmntNum);
        /// CodigoDaFilial, Projeto and Moeda from the outgoing payment's BPLId, PrjCode and DocCurr;
        /// the fields that the payment row stores under another name (as ServicoDePagamento writes
        /// them); every other property that the payment holds under the same name and type, from
        /// the payment }.
        /// </summary>
        private static Expression CriarProjecaoDoBoleto(Expression boe, Expression pagamento, Expression contaAPagar)
        {
            Expression DoPagamento(string nome) => Expression.Property(pagamento, nome);
            Expression Inteiro(Expression valor) => Expression.Convert(valor, typeof(int));
            // Boleto properties filled from a differently named source, keyed by Boleto property
            // name. Moeda reads the DocCurr column by name through Sql.Property<string>, and the
            // object cast matches that method's parameter type. TipoBoleto is the payment's value
            // turned into a string, and SituacaoDoBoleto is the payment's situation cast to int.
            var doPagamento = new Dictionary<string, Expression>
            {
                [nameof(Boleto.SituacaoDoBoleto)] = Inteiro(DoPagamento(nameof(Pagamento.BoletoSituacao))),
                [nameof(Boleto.CodigoDaFilial)] = Expression.Property(contaAPagar, nameof(SboContasAPagar.BPLId)),
                [nameof(Boleto.Projeto)] = Expression.Property(contaAPagar, nameof(SboContasAPagar.PrjCode)),
                [nameof(Boleto.Moeda)] = Expression.Call(typeof(Sql), nameof(Sql.Property), new[] { typeof(string) }, Expression.Convert(contaAPagar, typeof(object)), Expression.Constant("DocCurr")),
                [nameof(Boleto.Usuario)] = Expression.Property(boe, nameof(Boleto.Signature)),
                [nameof(Boleto.ContaPagarId)] = Expression.Property(boe, nameof(Boleto.PmntNum)),
                [nameof(Boleto.DataVencimento)] = DoPagamento(nameof(Pagamento.DataDaTransf)),
                [nameof(Boleto.TipoBoleto)] = Expression.Call(DoPagamento(nameof(Pagamento.TipoBoleto)), nameof(ToString), Type.EmptyTypes),
                [nameof(Boleto.FavorecidoBanco)] = DoPagamento(nameof(Pagamento.CodigoBanco)),
                [nameof(Boleto.FavorecidoAgencia)] = DoPagamento(nameof(Pagamento.NumeroDaAgencia)),
                [nameof(Boleto.FavorecidoConta)] = DoPagamento(nameof(Pagamento.NumeroDaConta)),
                [nameof(Boleto.FormaDePagamentoBanco)] = DoPagamento(nameof(Pagamento.FormaPagtoBanco)),
                [nameof(Boleto.TipoDePagamentoBanco)] = DoPagamento(nameof(Pagamento.TipoDePagamento)),
                [nameof(Boleto.ValorPrincipal)] = DoPagamento(nameof(Pagamento.VlrPrincipDarf)),
                [nameof(Boleto.ValorDeMulta)] = DoPagamento(nameof(Pagamento.VlrMultaDarf)),
                [nameof(Boleto.ValorDeJuros)] = DoPagamento(nameof(Pagamento.VlrJuroDarf)),
                [nameof(Boleto.DataReferencia)] = DoPagamento(nameof(Pagamento.DtReferenciaDarf)),
                [nameof(Boleto.BeneficiarioDePagamento)] = DoPagamento(nameof(Pagamento.BeneficPag)),
                [nameof(Boleto.PermitirPagaBoletoMultaJuros)] = DoPagamento(nameof(Pagamento.BoletoMultaJuros)),
            };

            // Only properties with a public setter are bound, since MemberInit needs a settable
            // member.
            var atribuicoes = new List<MemberBinding>();
            foreach (var propriedade in typeof(Boleto).GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null))
            {
                // NotColumn is a ColumnAttribute too: only the mapped OBOE columns come from boe.
                if (propriedade.GetCustomAttribute<ColumnAttribute>()?.IsColumn == true)
                    atribuicoes.Add(Expression.Bind(propriedade, Expression.Property(boe, propriedade)));
                else if (doPagamento.TryGetValue(propriedade.Name, out var valor))
                    atribuicoes.Add(Expression.Bind(propriedade, valor));
                else if (typeof(Pagamento).GetProperty(propriedade.Name) is { } daPagamento
                         && daPagamento.PropertyType == propriedade.PropertyType
                         && (propriedade.PropertyType == typeof(string)
                             || !typeof(System.Collections.IEnumerable).IsAssignableFrom(propriedade.PropertyType)))
                    atribuicoes.Add(Expression.Bind(propriedade, DoPagamento(propriedade.Name)));
            }

            return Expression.MemberInit(Expression.New(typeof(Boleto)), atribuicoes);
        }

        private void PreencherDataDePagamento(DataConnection db, List<Boleto> boletos)
        {
            // With no paid slips, including an empty list, the method returns without querying the
            // transaction tables.
            if (!boletos.Where(x => x.BoeStatusEnum == BoletoStatus.Pago).ToList().Any()) return; 

            var boletoKeys = boletos.Where(b => b.BoeStatusEnum == BoletoStatus.Pago).Select(x => x.BoeKey).ToList();

            var boletoLinhas = ObterTabela<SboTransacaoBoletoLinha>(db).TableName("BOT1");

            var transacoes = ObterTabela<SboTransacaoBoleto>(db).TableName("OBOT");

            // Each BOT1 line is joined to its OBOT transaction, and the result carries the
            // transaction's data plus the line's BoletoId. A transaction covering several slips
            // therefore gives one row per slip.
            var query = boletoLinhas
                .InnerJoin(transacoes, (transacaoBoletoLinha, transacao) => transacaoBoletoLinha.TransacaoId == transacao.TransacaoId, (transacaoBoletoLinha, transacao) => new
                {
                    transacaoBoletoLinha,
                    transacao,
                })
                .Select(transacao => new SboTransacaoBoleto
                {
                    DataLancamento = transacao.transacao.DataLancamento,
                    DataTransacao = transacao.transacao.DataTransacao,
                    Status = transacao.transacao.Status,
                    TransacaoId = transacao.transacao.TransacaoId,
                    TransacaoLcmId = transacao.transacao.TransacaoLcmId,
                    BoletoId = transacao.transacaoBoletoLinha.BoletoId
                });

            // Keys are sent as an IN list in batches of 3000; for example, 7000 paid slips give
            // queries of 3000, 3000 and 1000 keys. While i < Count, paginar is never empty, so the
            // loop always advances.
            var lotes = 3000;

            var i = 0;

            List<SboTransacaoBoleto> transacaoLista = new List<SboTransacaoBoleto>();

            while (i < boletoKeys.Count)
            {
                var paginar = boletoKeys.Skip(i).Take(lotes).ToList();

                var registros = query.Where(t => paginar.Contains(t.BoletoId)).ToList();

                transacaoLista.AddRange(registros);

                i += paginar.Count;
            }

            boletos.Where(b => b.BoeStatusEnum == BoletoStatus.Pago).ToList().ForEach(b =>
            {
                // Only the highest TransacaoId among a slip's transactions counts, and only if its
                // Status is P. For example, transactions 10 (P) and 12 (C) give no date, while 10
                // (C) and 12 (P) give the date of 12. Because of the && order, Max runs only once
                // a row for this slip exists, so DefaultIfEmpty never hands it a null element. The
                // Max is recomputed for each candidate row.
                var transacao = transacaoLista
                .FirstOrDefault(x =>
                x.BoletoId == b.BoeKey &&
                x.TransacaoId == transacaoLista.Where(t => t.BoletoId == b.BoeKey).DefaultIfEmpty().Max(t => t.TransacaoId) &&
                x.Status == "P");

                // The payment date is the transaction's posting date (DataLancamento), not
                // DataTransacao.
                if (transacao != null) b.DataPagamento = transacao.DataLancamento;
            });
        }

        private static Expression<Func<Boleto, bool>>? ObterExpressaoDeFiltro(params IFiltroBoleto[] filtros)
        {
            // Filters whose lambda is null are skipped, and the rest are ANDed in array order. An
            // empty array, or one where every lambda is null, gives null.
            Expression<Func<Boleto, bool>>? expressao = null;

            foreach (var filtro in filtros)
            {
                var expressaoLambda = filtro.ObterExpressaoLambdaParaFiltro();

                if (expressaoLambda != null)
                    expressao = expressao != null ? expressao.CombinarComAClausulaAnd(expressaoLambda) : expressaoLambda;
            }

            return expressao;
        }

        public Boleto ObterPor(int boeKey)
        {   
            return ExecutarComBancoETabela(_empresaLogada.CompanyDb,
                (db, tabela) =>
                {
                    var query = ObterQueryBoleto(db);

                    var boleto = query.FirstOrDefault(b => b.BoeKey == boeKey);

                    // A missing slip is replaced by an empty Boleto so that the list holds no null
                    // for the status checks to dereference; the method still returns null.
                    PreencherDataDePagamento(db, new List<Boleto> { boleto ?? new Boleto() });

                    return boleto;
                });
        }

        public List<Boleto> ObterPor(List<int> boletoIds)
        {
            // Below 2000 ids the method runs one query; otherwise it runs batches of 2000, each in
            // its own ExecutarComBancoETabela call, so 4500 ids give 2000, 2000 and 500. Results
            // keep batch order. An id repeated across two batches comes back twice, while repeats
            // inside one batch come back once.
            if(boletoIds.Count < 2000)
            {
                return ExecutarComBancoETabela(_empresaLogada.CompanyDb,
                (db, tabela) =>
                {
                    var query = ObterQueryBoleto(db);

                    var boletos = query.Where(b => boletoIds.Contains(b.BoeKey)).ToList();

                    PreencherDataDePagamento(db, boletos);

                    return boletos;
                });
            }
            else
            {
                var boletos = new List<Boleto>();

                int i = 0;

                while(i < boletoIds.Count)
                {
                    List<int> boletosComPaginacao = boletoIds.Skip(i).Take(2000).ToList();

                    boletos.AddRange(
                        ExecutarComBancoETabela(_empresaLogada.CompanyDb, (DataConnection db, ITable<Boleto> tabela) =>
                        {
                            IQueryable<Boleto> query = ObterQueryBoleto(db);

                            var cBoletos = query.Where(b => boletosComPaginacao.Contains(b.BoeKey)).ToList();

                            PreencherDataDePagamento(db, cBoletos);

                            return cBoletos;
                        })
                    );

                    i += boletosComPaginacao.Count;
                }

                return boletos;
            }
        }

        public int ObterChaveBoleto(int numeroBoleto)
        {
            // Matches the argument against the slip's PmntNum, the outgoing payment's DocEntry,
            // not against BoeNum. The inner join drops slips that have no outgoing payment. The
            // result is 0 when nothing matches; with several matches it is the first row returned,
            // in no set order.
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var boletos = ObterTabela<Boleto>(db);
                var sboAPagar = ObterTabela<SboContasAPagar>(db);

                var query = from bol in boletos
                    .InnerJoin(
                    sboAPagar,
                    (bol, sboAPagar) => bol.PmntNum == sboAPagar.DocEntry,
                    (boleto, sboAPagar) => new
                    {
                        boleto,
                        sboAPagar
                    }
                    )
                    where
                    bol.boleto.PmntNum == numeroBoleto
                    select new Boleto
                    {
                        BoeKey = bol.boleto.BoeKey
                    };

                return query.FirstOrDefault()?.BoeKey ?? 0;
            });
        }
        
        public int ObterNumeroBoleto(int chaveBoleto)
        {
            // Looks up by BoeKey and returns BoeNum, or 0 when the key is missing or its slip has
            // no outgoing payment row.
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var boletos = ObterTabela<Boleto>(db);
                var sboAPagar = ObterTabela<SboContasAPagar>(db);

                var query = from bol in boletos
                    .InnerJoin(
                    sboAPagar,
                    (bol, sboAPagar) => bol.PmntNum == sboAPagar.DocEntry,
                    (boleto, sboAPagar) => new
                    {
                        boleto,
                        sboAPagar
                    }
                    )
                    where
                    bol.boleto.BoeKey == chaveBoleto
                    select new Boleto
                    {
                        BoeKey = bol.boleto.BoeKey,
                        BoeNum = bol.boleto.BoeNum
                    };

                return query.FirstOrDefault()?.BoeNum ?? 0;
            });
        }

        /// <summary>
        /// True when at least one slip with BoeStatus "P" is joined to a payment whose situation is
        /// neither settled (Liquidado) nor apportioned (Rateio). Slips without a matching Pagamento row are never counted.
        /// </summary>
        public bool ExisteBoletosEmAberto()
        {   
            // An in-memory list, which LINQ to DB translates into a NOT IN over these two values
            // inside the query.
            var situacaoNaoPermitida = new List<BoletoSituacao> { BoletoSituacao.Liquidado, BoletoSituacao.Rateio };

            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var boletos = ObterTabela<Boleto>(db);
                var pagamentos = ObterTabela<Pagamento>(db);

                var query = from bol in boletos
                    .InnerJoin(
                    pagamentos,
                    (boleto, pagamento) => pagamento.BoletoId == boleto.BoeKey,
                    (boleto, pagamento) => new
                    {
                        boleto,
                        pagamento
                    }
                    )
                    select new Boleto
                    {
                        BoeKey = bol.boleto.BoeKey,
                        BoeStatus = bol.boleto.BoeStatus,
                        BoletoSituacaoEnum = bol.pagamento.BoletoSituacao
                    };

                // The count runs in the database over joined rows. A slip with several qualifying
                // payment rows is counted more than once, which does not change the > 0 result.
                return query.Count(x => x.BoeStatus == "P" && !situacaoNaoPermitida.Contains(x.BoletoSituacaoEnum)) > 0;
            });
        }
    }
}
