/*
 * Stores and reads Pagamento rows in the company database named by IEmpresaLogada.CompanyDb,
 * running each operation through the base Repositorio helpers Executar and
 * ExecutarComBancoETabela. Reads join optional filter lambdas with AND, and the bulk status
 * updates group payments by their shared new values so that each group becomes one UPDATE. A
 * payment included without the boletoDoSap flag goes through two transactions on one connection.
 * The first, at ReadCommitted, checks for and writes a PagamentoBloqueado lock row per instalment.
 * The second, at Serializable, checks each instalment against the open balance, inserts the
 * payment and its instalments, aligns the codes and deletes those locks. Maintenance methods drop
 * the UK_IDX_BoeKey unique index, picking the SQL dialect by connection type.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;
using System.Data;
using System.Linq.Expressions;
using DataConnection = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.DataConnection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes
{
    public class TodosOsPagamento : Repositorio<Pagamento>, ITodosOsPagamento
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        /// <summary>
        /// Fetched once in the constructor, with an empty Parametro when nothing is stored, and
        /// read by the balance checks through EhMultaEJurosHabilitado and
        /// ValidarSePodeGerarPagamento.
        /// </summary>
        private readonly Parametro _parametroPagamento;
        private readonly DetalheDaEmpresa _dadosDaEmpresa;

        public TodosOsPagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache, ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, ITodosOsParametros todosOsParametros, ITodosOsEnumeradores todosOsEnumeradores, IUsuarioConectado usuarioConectado, IInformacoesAmbiente informacoesAmbiente, IDetalhesDaEmpresa detalhesDaEmpresa) : base(controleDeTransacao, mapeamentoCache)
        {
            _controleDeTransacao = controleDeTransacao;
            _empresaLogada = empresaLogada;
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
            _todosOsEnumeradores = todosOsEnumeradores;
            _usuarioConectado = usuarioConectado;
            _informacoesAmbiente = informacoesAmbiente;
            _parametroPagamento = todosOsParametros.Obter() ?? new Parametro();
            _dadosDaEmpresa = detalhesDaEmpresa.Obter();
        }

        /// <summary>
        /// Payments live in the add-on's payment table; the instalments, filled by the services, and
        /// the status text, read from the status, are not stored on this row.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            // Codigo is mapped as an identity primary key, so InsertWithIdentity returns the value
            // the database generated for it.
            fluentMappingBuilder.Entity<Pagamento>()
                .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento"))
                .Ignore(p => p.Parcelas)
                .Ignore(p => p.StatusStr)
                .Property(p => p.Codigo).IsPrimaryKey().IsIdentity();
        }

        /// <summary>
        /// Passes the list to the base Atualizar as an array, against the logged company's
        /// database.
        /// </summary>
        public void Atualizar(List<Pagamento> boletosComplemento)
        {
            Atualizar(_empresaLogada.CompanyDb, boletosComplemento.ToArray());
        }

        /// <summary>
        /// When no filter is given, or every filter returns a null expression, the whole table is
        /// loaded.
        /// </summary>
        public List<Pagamento> ObterPor(params IFiltroPagamento[] filtros)
        {
            Expression<Func<Pagamento, bool>>? todosOsFiltros = ObterExpressaoDeFiltro(filtros);

            return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (db, tabela) =>
            {
                var table = ObterTabela(db);
                var resultado = todosOsFiltros is null ? table.ToList() : table.Where(todosOsFiltros).ToList();

                return resultado;
            });
        }

        /// <summary>
        /// Null expressions are skipped and the rest are chained with AND in array order. For
        /// filters A (expression a), B (null) and C (expression c) the result is a AND c. An empty
        /// array returns null.
        /// </summary>
        private static Expression<Func<Pagamento, Boolean>>? ObterExpressaoDeFiltro(params IFiltroPagamento[] filtros)
        {
            Expression<Func<Pagamento, Boolean>>? todosOsFiltros = null;
            foreach (IFiltroPagamento filtro in filtros)
            {
                Expression<Func<Pagamento, Boolean>>? expressaoDeFiltro = filtro.ObterExpressaoLambdaParaFiltro();
                if (expressaoDeFiltro is not null)
                    todosOsFiltros = todosOsFiltros is null ? expressaoDeFiltro : todosOsFiltros.CombinarComAClausulaAnd(expressaoDeFiltro);
            }

            return todosOsFiltros;
        }

        /// <summary>
        /// With boletoDoSap set, only the payment row is inserted: its instalments are not written
        /// and no lock or balance check runs. The generated Codigo is returned. Otherwise the
        /// lock-and-validate path is taken.
        /// </summary>
        public long Incluir(Pagamento pagamento, bool boletoDoSap)
        {
            if (boletoDoSap)
            {
                return Executar(_empresaLogada.CompanyDb, db =>
                 {
                     object pagamentoCodigo = db.InsertWithIdentity(pagamento);
                     return Convert.ToInt64(pagamentoCodigo);
                 });
            }

            return IncluirOuValidarPagamentoForaDoSap(pagamento);
        }

        /// <summary>
        /// Phase one commits lock rows so other sessions see them. Phase two validates and writes
        /// inside a Serializable transaction, and its final step deletes those locks.
        /// </summary>
        private long IncluirOuValidarPagamentoForaDoSap(Pagamento pagamento)
        {
            using IControleDeTransacao controleDeTransacao = _controleDeTransacao.Crie();

            var db = controleDeTransacao.DataConnection<DataConnection>(_empresaLogada.CompanyDb);
            // Closed before ValidaOuBloqueiaPagamento begins its own transaction on this
            // connection.
            db.Close();

            ValidaOuBloqueiaPagamento(pagamento, db);

            // Closed again after the lock transaction, so the Serializable transaction below
            // starts on the connection the same way.
            db.Close();
            using var transaction = db.BeginTransaction(IsolationLevel.Serializable);
            // Switches the connection to the company database after it is opened, so the
            // statements below run there.
            if (_tiposDeConexaoComBancoDeDados.IsSqlServer())
                db.Connection.ChangeDatabase(_empresaLogada.CompanyDb);
            try
            {
                // Only the distinct documents of this payment are passed on, so the
                // open-instalment query is limited to them.
                List<int> documentosIds = pagamento.Parcelas.Select(x => x.DocumentoId).Distinct().ToList();

                ValidarSePodeGerarPagamento(pagamento, documentosIds, db, transaction);

                // The payment is inserted first because its generated code is the foreign key each
                // instalment needs before its own insert.
                object pagamentoCodigo = db.InsertWithIdentity(pagamento);

                long pagamentoCodigoConvertido = Convert.ToInt64(pagamentoCodigo);
                pagamento.Parcelas.ForEach(p =>
                {
                    p.PagamentoCodigo = pagamentoCodigoConvertido;
                    db.Insert(p);
                });
                // BoletoId is set equal to Codigo and the row is updated. ExistePagamentoEmAberto
                // counts only rows where these two match.
                pagamento.Codigo = pagamentoCodigoConvertido;
                pagamento.BoletoId = pagamentoCodigoConvertido;
                pagamento.ContaPagarId = 0;
                db.Update(pagamento);

                // The locks are deleted inside this transaction, so they disappear only if the
                // commit succeeds. After a rollback they stay until the two-minute window in
                // ValidarParcelaBloqueada passes.
                pagamento.Parcelas.ForEach(parcela =>
                {
                    RemoverPagamentoBloqueado(db, parcela);
                });

                db.CommitTransaction();

                return pagamentoCodigoConvertido;
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
        }

        /// <summary>
        /// For each instalment the order is check, delete any old lock, insert a fresh lock, so an
        /// expired lock is replaced by one stamped now. If any instalment is still locked, the
        /// exception rolls back the locks written earlier in this loop.
        /// </summary>
        private void ValidaOuBloqueiaPagamento(Pagamento pagamento, DataConnection db)
        {
            db.Close();
            using var transaction = db.BeginTransaction(IsolationLevel.ReadCommitted);
            if (_tiposDeConexaoComBancoDeDados.IsSqlServer())
                db.Connection.ChangeDatabase(_empresaLogada.CompanyDb);
            try
            {
                List<PagamentoBloqueado> pagamentosBloqueado = ObterPagamentosBloqueados(pagamento, db);

                pagamento.Parcelas.ForEach(parcela =>
                {
                    ValidarParcelaBloqueada(pagamentosBloqueado, parcela, 2);
                    RemoverPagamentoBloqueado(db, parcela);
                    IncluirPagamentoBloqueado(db, parcela);
                });

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Matches on DocumentoId, ParcelaId and TipoDocumento and ignores the user, so even the
        /// same user is blocked. Example: a lock stamped 10:00 with a wait of 2 blocks until 10:02,
        /// and a call at 10:03 passes. Both stamps come from local DateTime.Now.
        /// </summary>
        private static void ValidarParcelaBloqueada(List<PagamentoBloqueado> pagamentosBloqueado, PagamentoParcela parcela, int tempoEsperaEmMinutos)
        {
            PagamentoBloqueado? pagamentoBloqueado = pagamentosBloqueado.FirstOrDefault(p => p.DocumentoId == parcela.DocumentoId && p.ParcelaId == parcela.ParcelaId && p.TipoDocumento == parcela.TipoDocumento);
            if (pagamentoBloqueado is not null && pagamentoBloqueado.DataBloqueio.AddMinutes(tempoEsperaEmMinutos) > DateTime.Now)
            {
                throw new Exception($"Pagamento bloqueado para o documento [{parcela.DocumentoId}], parcela [{parcela.ParcelaId}] pelo usuário [{pagamentoBloqueado.Usuario}]");
            }
        }

        /// <summary>
        /// The three IN lists are independent. A payment with document 1 instalment 1 and document
        /// 2 instalment 2 also fetches a lock on document 1 instalment 2, and
        /// ValidarParcelaBloqueada then does the exact triple match.
        /// </summary>
        private static List<PagamentoBloqueado> ObterPagamentosBloqueados(Pagamento pagamento, DataConnection db)
        {
            List<int> documentosIds = pagamento.Parcelas.Select(x => x.DocumentoId).Distinct().ToList();
            List<int> pacelasIds = pagamento.Parcelas.Select(x => x.ParcelaId).Distinct().ToList();
            List<int> tiposDocumetnos = pagamento.Parcelas.Select(x => x.TipoDocumento).Distinct().ToList();

            var pagamentosBloqueado = db.GetTable<PagamentoBloqueado>()
                   .Where(x => documentosIds.Contains(x.DocumentoId) && pacelasIds.Contains(x.ParcelaId) && tiposDocumetnos.Contains(x.TipoDocumento)).ToList();

            return pagamentosBloqueado;
        }

        /// <summary>
        /// The connected user's name is stored so a blocked caller's error message can show who
        /// holds the lock.
        /// </summary>
        private void IncluirPagamentoBloqueado(DataConnection db, PagamentoParcela parcela)
        {
            PagamentoBloqueado pagamento = new PagamentoBloqueado
            {
                DocumentoId = parcela.DocumentoId,
                TipoDocumento = parcela.TipoDocumento,
                ParcelaId = parcela.ParcelaId,
                DataBloqueio = DateTime.Now,
                Usuario = _usuarioConectado.UserName,
            };

            db.Insert(pagamento);
        }

        /// <summary>
        /// Deletes by the same document, instalment and type triple that the lock check uses.
        /// </summary>
        private static void RemoverPagamentoBloqueado(DataConnection db, PagamentoParcela parcela)
        {
            db.GetTable<PagamentoBloqueado>()
                .Where(p => p.DocumentoId == parcela.DocumentoId && p.ParcelaId == parcela.ParcelaId && p.TipoDocumento == parcela.TipoDocumento)
                .Delete();
        }

        /// <summary>
        /// Each payment instalment is paired with the open instalment whose NumeroDaParcela,
        /// NumeroInterno and CodigoDoTipoDeDocumento equal its ParcelaId, DocumentoId and
        /// TipoDocumento. The first instalment that fails rolls back and throws with its numbers in
        /// the message.
        /// </summary>
        private void ValidarSePodeGerarPagamento(Pagamento pagamento, List<int> documentosIds, DataConnection db, DataConnectionTransaction transaction)
        {
            var parcelas = TodasAsParcelas.ObtemAbertaPorDocumentos(documentosIds, db, _tiposDeConexaoComBancoDeDados.EhHana, _parametroPagamento,
                                                                     _todosOsEnumeradores, _dadosDaEmpresa, false, false, false);

            foreach (PagamentoParcela parcelaPagamento in pagamento.Parcelas)
            {
                var parcelaDoBanco = parcelas.FirstOrDefault(x => x.NumeroDaParcela == parcelaPagamento.ParcelaId
                                                                && x.NumeroInterno == parcelaPagamento.DocumentoId
                                                                && x.CodigoDoTipoDeDocumento == parcelaPagamento.TipoDocumento);

                if(!ValidarSaldoDaParcela(parcelaDoBanco, parcelaPagamento))
                {
                    transaction.Rollback();
                    throw new Exception($"Valor do pagamento maior que o saldo disponível para a parcela {parcelaPagamento.ParcelaId} do documento {parcelaPagamento.DocumentoId}");
                }
            }
        }

        /// <summary>
        /// All three rules are evaluated, and the instalment is accepted when any one of them
        /// passes.
        /// </summary>
        private bool ValidarSaldoDaParcela(Dominio.Pagamentos.Parcelas.Parcela? parcelaDoBanco, PagamentoParcela parcelaDoPagamento)
        {
            var saldoParcelaValido = ValidarSaldoParcela(parcelaDoBanco, parcelaDoPagamento);
            var parcelaComMoedaEstrangeiraValida = ValidarParcelaComMoedaEstrangeira(parcelaDoBanco, parcelaDoPagamento);
            var considerarJurosMulta = VerificarSeConsideraJurosMulta(parcelaDoBanco, parcelaDoPagamento);

            return saldoParcelaValido || considerarJurosMulta || parcelaComMoedaEstrangeiraValida;
        }

        /// <summary>
        /// The foreign-currency balance is SaldoParcelaMoedaEstrangeira when positive, else
        /// ValorParcelaMoedaEstrangeira minus ValorDoImpostoRetido. Example: 0, 500 and 50 give
        /// 450, so a TotalAPagar of 450 passes and 451 fails. Enabled fine and interest with a
        /// positive fine or interest amount passes whatever the amount.
        /// </summary>
        private bool ValidarParcelaComMoedaEstrangeira(Dominio.Pagamentos.Parcelas.Parcela? parcelaDoBanco, PagamentoParcela parcelaDoPagamento)
        {
            var saldoParcelaMoedaEstrangeira = parcelaDoBanco.SaldoParcelaMoedaEstrangeira > 0
                ? parcelaDoBanco.SaldoParcelaMoedaEstrangeira
                : parcelaDoBanco.ValorParcelaMoedaEstrangeira - parcelaDoBanco.ValorDoImpostoRetido;

            var multaEJurosHabilitado = EhMultaEJurosHabilitado(parcelaDoPagamento)
                && (parcelaDoPagamento.ValorMulta > 0 || parcelaDoPagamento.ValorTotalJurosMora > 0);

            return (parcelaDoBanco is not null && parcelaDoPagamento.TotalAPagar <= saldoParcelaMoedaEstrangeira) || multaEJurosHabilitado;
        }

        /// <summary>
        /// Uses SaldoParcela when positive, else the instalment's TotalAPagar, and compares the
        /// payment's TotalDoPagamento. Example: SaldoParcela 0, TotalAPagar 100 and a payment of
        /// 100 pass.
        /// </summary>
        private bool ValidarSaldoParcela(Dominio.Pagamentos.Parcelas.Parcela? parcelaDoBanco, PagamentoParcela parcelaDoPagamento)
        {
            var saldoParcela = parcelaDoBanco.SaldoParcela > 0 ? parcelaDoBanco.SaldoParcela : parcelaDoBanco.TotalAPagar;

            return parcelaDoBanco is not null && parcelaDoPagamento.TotalDoPagamento <= saldoParcela;
        }

        /// <summary>
        /// Compares TotalAPagar on both sides and passes when the payment does not exceed it and
        /// either the parameter allows fine and interest or the payment carries a positive interest
        /// or fine.
        /// </summary>
        private bool VerificarSeConsideraJurosMulta(Dominio.Pagamentos.Parcelas.Parcela? parcelaDoBanco, PagamentoParcela parcelaDoPagamento)
        {
            var multaEJurosHabilitado = EhMultaEJurosHabilitado(parcelaDoPagamento);

            var estaCalculandoJuroOuMulta = (parcelaDoPagamento is not null &&
                (parcelaDoPagamento.ValorTotalJurosMora > 0 || parcelaDoPagamento?.ValorMulta > 0));

            return parcelaDoBanco is not null && parcelaDoPagamento?.TotalAPagar <= parcelaDoBanco.TotalAPagar && (multaEJurosHabilitado || estaCalculandoJuroOuMulta);
        }

        /// <summary>
        /// Requires both the ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto parameter and
        /// a TipoJuros of 0.
        /// </summary>
        private bool EhMultaEJurosHabilitado(PagamentoParcela parcelaDoPagamento)
        {
            return _parametroPagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto && parcelaDoPagamento?.TipoJuros == 0;
        }

        /// <summary>
        /// Returns the first row with that BoletoId, or null when none exists.
        /// </summary>
        public Pagamento? ObterPor(long boletoId)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var table = ObterTabela(db);

                return table.FirstOrDefault(c => c.BoletoId == boletoId);
            });
        }

        /// <summary>
        /// The list is translated into an IN condition, and an empty list returns an empty result.
        /// </summary>
        public List<Pagamento> ObterPor(List<long> boletosIds)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                var table = ObterTabela(db);

                return table.Where(c => boletosIds.Contains(c.BoletoId)).ToList();
            });
        }

        /// <summary>
        /// Deletes by Codigo, not by BoletoId, and an empty list deletes nothing.
        /// </summary>
        public void Remover(List<Pagamento> boletosComplemento)
        {
            ExecutarComBancoETabela(_empresaLogada.CompanyDb, (sap, table) =>
            {
                return table.Where(p => boletosComplemento.Select(x => x.Codigo).Contains(p.Codigo))
                    .Delete();
            });
        }

        /// <summary>
        /// Example: three payments going to (Liquidado, 2) and two going to (Cancelado, 1) form two
        /// groups and produce two UPDATE statements instead of five.
        /// </summary>
        public void AtualizarSituacao(List<Pagamento> boletosComplemento)
        {
            ExecutarComBancoETabela<object?>(_empresaLogada.CompanyDb, (sap, table) =>
            {
                var boletosPorStatusESituacao = boletosComplemento.GroupBy(x => new { x.BoletoSituacao, x.StatusId });

                foreach (var grupo in boletosPorStatusESituacao)
                {
                    List<long> boletosIds = grupo.Select(x => x.BoletoId).ToList();

                    table.Where(p => boletosIds.Contains(p.BoletoId))
                            .Set(p => p.BoletoSituacao, grupo.Key.BoletoSituacao)
                            .Set(p => p.StatusId, grupo.Key.StatusId)
                            .Update();
                }

                return null;
            });
        }

        /// <summary>
        /// Same grouping as AtualizarSituacao, with QuantidadeAssinaturas added to the key, so
        /// payments differing only in signature count fall into separate groups.
        /// </summary>
        public void AtualizarSituacaoEAssinaturas(List<Pagamento> boletosComplemento)
        {
            ExecutarComBancoETabela<object?>(_empresaLogada.CompanyDb, (sap, table) =>
            {
                var boletosAgrupados = boletosComplemento.GroupBy(x => new { x.BoletoSituacao, x.StatusId, x.QuantidadeAssinaturas });

                foreach (var grupo in boletosAgrupados)
                {
                    List<long> boletosIds = grupo.Select(x => x.BoletoId).ToList();

                    table.Where(p => boletosIds.Contains(p.BoletoId))
                            .Set(p => p.BoletoSituacao, grupo.Key.BoletoSituacao)
                            .Set(p => p.StatusId, grupo.Key.StatusId)
                            .Set(p => p.QuantidadeAssinaturas, grupo.Key.QuantidadeAssinaturas)
                            .Update();
                }

                return null;
            });
        }

        /// <summary>
        /// Cancelled payments are ignored, so a barcode whose only payment was cancelled reports
        /// false.
        /// </summary>
        public bool ExisteParaOCodigoDeBarras(string codigoBarras)
        {
            return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (sap, table) =>
            {
                return table.Count(x => x.CodigoBarras == codigoBarras && x.BoletoSituacao != BoletoSituacao.Cancelado) > 0;
            });
        }

        /// <summary>
        /// One UPDATE per payment, keyed by BoletoId. NossoNumeroBanco is trimmed and cut to its
        /// first 20 characters, and null stays null. Observacao is written only when non-empty, so
        /// an empty value keeps the stored note.
        /// </summary>
        public void AtualizacaoSituacaoEAutorizacaoPagamento(List<Pagamento> boletosComplemento)
        {
            ExecutarComBancoETabela<object?>(_empresaLogada.CompanyDb, (sap, table) =>
            {
                foreach (var boletoComplemento in boletosComplemento)
                {
                    var nossoNumeroCorrigido = boletoComplemento.NossoNumeroBanco?.Trim();
                    if (nossoNumeroCorrigido?.Length > 20)
                    {
                        nossoNumeroCorrigido = nossoNumeroCorrigido.Substring(0, 20);
                    }

                    if (!string.IsNullOrEmpty(boletoComplemento.Observacao))
                        table.Where(p => p.BoletoId == boletoComplemento.BoletoId)
                                .Set(p => p.BoletoSituacao, boletoComplemento.BoletoSituacao)
                                .Set(p => p.StatusId, boletoComplemento.StatusId)
                                .Set(p => p.AutenticacaoPagamento, boletoComplemento.AutenticacaoPagamento)
                                .Set(p => p.NossoNumeroBanco, nossoNumeroCorrigido)
                                .Set(p => p.ContaPagarId, boletoComplemento.ContaPagarId)
                                .Set(p => p.Observacao, boletoComplemento.Observacao)
                                .Set(p => p.DataPagamento, boletoComplemento.DataPagamento)
                                .Set(p => p.LancamentoAgrupadoId, boletoComplemento.LancamentoAgrupadoId)
                                .Update();
                    else
                        table.Where(p => p.BoletoId == boletoComplemento.BoletoId)
                                .Set(p => p.BoletoSituacao, boletoComplemento.BoletoSituacao)
                                .Set(p => p.StatusId, boletoComplemento.StatusId)
                                .Set(p => p.AutenticacaoPagamento, boletoComplemento.AutenticacaoPagamento)
                                .Set(p => p.NossoNumeroBanco, nossoNumeroCorrigido)
                                .Set(p => p.ContaPagarId, boletoComplemento.ContaPagarId)
                                .Set(p => p.DataPagamento, boletoComplemento.DataPagamento)
                                .Set(p => p.LancamentoAgrupadoId, boletoComplemento.LancamentoAgrupadoId)
                                .Update();
                }

                return null;
            });
        }

        /// <summary>
        /// Only the first 1000 characters of the stored QrCodePix are compared with the argument,
        /// and cancelled payments are ignored.
        /// </summary>
        public bool ExisteParaOQrCodePix(string qrCodePix)
        {
            return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (sap, table) =>
            {
                return table.Count(x => x.QrCodePix.Substring(0, 1000) == qrCodePix && x.BoletoSituacao != BoletoSituacao.Cancelado) > 0;
            });
        }

        /// <summary>
        /// An empty or null txId matches any TxIdPix, so the link alone decides.
        /// </summary>
        public bool ExisteParaOQrCodePix(string linkUrlPix, string txId)
        {
            return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (sap, table) =>
            {
                return table.Count(x => (x.LinkUrlPix == linkUrlPix && (string.IsNullOrEmpty(txId) || x.TxIdPix == txId)) && x.BoletoSituacao != BoletoSituacao.Cancelado) > 0;
            });
        }

        /// <summary>
        /// Counts only rows whose BoletoId equals Codigo, with StatusId 1, or StatusId 2 in a
        /// situation other than cancelled or liquidated.
        /// </summary>
        public bool ExistePagamentoEmAberto()
        {
            var situacaoNaoPermitida = new List<BoletoSituacao>
            {
                BoletoSituacao.Cancelado,
                BoletoSituacao.Liquidado
            };

            return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (sap, table) =>
            {
                return table.Count(x => x.BoletoId == x.Codigo && (x.StatusId == 1 || (x.StatusId == 2 && !situacaoNaoPermitida.Contains(x.BoletoSituacao)))) > 0;
            });
        }

        /// <summary>
        /// The integer is cast to BoletoSituacao without a range check and written to every row
        /// with that BoletoId.
        /// </summary>
        public void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao)
        {
            ExecutarComBancoETabela<object?>(_empresaLogada.CompanyDb, (sap, table) =>
            {
                BoletoSituacao novoId = (BoletoSituacao)idDaSituacao;
                table.Where(p => p.BoletoId == id).Set(p => p.BoletoSituacao, novoId).Update();

                return null;
            });
        }

        /// <summary>
        /// Both helpers are called. Each returns early for the other connection type, so exactly
        /// one runs its DROP.
        /// </summary>
        public void RemoverIndicesBoletoId()
        {
            ExecutarComBancoETabela<object?>(_empresaLogada.CompanyDb, (sap, table) =>
            {
                DeletarIndexDoHanaSeNecessario(sap);
                DeletarIndexDoSqlSeNecessario(sap);

                return null;
            });
        }

        /// <summary>
        /// Counts the index in sys.indexes first and throws when it is absent, so a second call
        /// fails instead of silently doing nothing.
        /// </summary>
        private void DeletarIndexDoSqlSeNecessario(DataConnection sap)
        {
            if (_tiposDeConexaoComBancoDeDados.EhHana)
                return;

            var sqlIndexCount = @"SELECT COUNT(*) 
                                                FROM sys.indexes 
                                                WHERE name = 'UK_IDX_BoeKey' 
                                                AND object_id = OBJECT_ID('IV_IB_Pagamento')";

            var indexCount = sap.Execute<int>(sqlIndexCount);
            if (indexCount <= 0)
                throw new Exception("O indice [UK_IDX_BoeKey] não existe na tabela [IV_IB_Pagamento] ou já foi deletado");

            var sqlDeleteIndex = "DROP INDEX \"UK_IDX_BoeKey\" ON \"IV_IB_Pagamento\"";
            sap.Execute(sqlDeleteIndex);
        }

        /// <summary>
        /// Looks the index up in the INDEXES catalog and drops it as a table constraint. Like the
        /// other branch, it throws when the index is already gone.
        /// </summary>
        private void DeletarIndexDoHanaSeNecessario(DataConnection sap)
        {
            if (!_tiposDeConexaoComBancoDeDados.EhHana)
                return;

            var sqlIndexCount = @"SELECT COUNT(*) 
                                                FROM INDEXES 
                                                WHERE INDEX_NAME = 'UK_IDX_BoeKey' 
                                                AND TABLE_NAME = 'IV_IB_Pagamento'";

            var indexCount = sap.Execute<int>(sqlIndexCount);
            if (indexCount <= 0)
                throw new Exception("O indice [UK_IDX_BoeKey] não existe na tabela [IV_IB_Pagamento] ou já foi deletado");

            var sqlDeleteIndex = "ALTER TABLE \"IV_IB_Pagamento\" DROP CONSTRAINT \"UK_IDX_BoeKey\"";
            sap.Execute(sqlDeleteIndex);
        }
    }
}
