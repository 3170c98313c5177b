using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca
{
    public partial class TodosOsBoletosDeCobranca : Repositorio<BoletoDeCobranca>, ITodosOsBoletosDeCobranca
    {
        /// <summary>
        /// Gives access to the addon database name, which every query and update here uses.
        /// </summary>
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        /// <summary>
        /// Loads a grouped slip's parcels when its Parcelas collection is empty, both for the
        /// grouped serial list and for the parcel message.
        /// </summary>
        private readonly ITodosOsBoletoDeCobrancaParcela _todosOsBoletoDeCobrancaParcela;
        /// <summary>
        /// Supplies CompanyDb, which ObterPor(filtros) uses to keep only slips whose company
        /// belongs to the current company database.
        /// </summary>
        private readonly IEmpresaLogada _empresaLogada;
        /// <summary>
        /// Means both "no limit / skip nothing" in the paging logic and the threshold for "at least
        /// one row" in the Existe* checks.
        /// </summary>
        private const int NumeroZero = 0;

        /// <summary>
        /// The transaction control and mapping cache go to the base repository; the other
        /// dependencies are kept for the methods below.
        /// </summary>
        public TodosOsBoletosDeCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            ITodosOsBoletoDeCobrancaParcela todosOsBoletoDeCobrancaParcela,
            MapeamentoCache mapeamentoCache, IEmpresaLogada empresaLogada) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _todosOsBoletoDeCobrancaParcela = todosOsBoletoDeCobrancaParcela;
            _empresaLogada = empresaLogada;
        }

        /// <summary>
        /// Registers no fluent mapping of its own for this repository.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Contains becomes a set-membership test on Codigo, so an empty list matches no row.
        /// </summary>
        public List<BoletoDeCobranca> ObterPor(List<int> boletoIds)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, b => boletoIds.Contains(b.Codigo));
        }

        /// <summary>
        /// Both sides are compared by absolute value, so a negative or positive type code finds the
        /// same slip, e.g. documentoTipo -13 matches a stored 13 or -13.
        /// </summary>
        public BoletoDeCobranca ObterPor(int documentoId, int documentoTipo, int parcelaId)
        {
            var tipoDoObjetoDoSap = Math.Abs(documentoTipo);

            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados,
                b => Math.Abs(b.TipoDeDocumento) == tipoDoObjetoDoSap && b.DocumentoId == documentoId &&
                     b.ParcelaId == parcelaId);
        }

        /// <summary>
        /// Filters are recognised by their exact runtime type, and only the first one of each kind
        /// counts. With LimiteRegistro 20 and RegistrosPaginados 40 the query skips 40 rows and
        /// takes 20, giving rows 41–60. A limit of 0 (or no limit filter) means no Take at all.
        /// Only the ordering filter's value Crescente sorts ascending by DataVencimento; any other
        /// value sorts descending, and with no ordering filter no OrderBy is applied.
        /// </summary>
        public List<BoletoDeCobranca> ObterPor(IFiltraBoletoCobranca[] filtros)
        {
            var expressao = MontaExpressaoDeFiltro(filtros);
            // The cast is safe because only an object of exactly that concrete type can be
            // selected.
            var filtroPorLimitarLinhas =
                (IFiltraBoletoCobrancaPorLimitarLinha)filtros.FirstOrDefault(f =>
                    f.GetType() == typeof(FiltraBoletoCobrancaPorLimitarLinha));
            var limiteDeLinhas = filtroPorLimitarLinhas != null ? filtroPorLimitarLinhas.LimiteRegistro : NumeroZero;
            var filtroPorTotalPaginados =
                (IFiltraBoletoCobrancaPorTotalPaginados)filtros.FirstOrDefault(f =>
                    f.GetType() == typeof(FiltraBoletoCobrancaPorTotalPaginados));
            var linhasPaginadas = filtroPorTotalPaginados != null ? filtroPorTotalPaginados.RegistrosPaginados : NumeroZero;
            var filtroPorOrdenacao =
                (IFiltraBoletoCobrancaPorOrder)filtros.FirstOrDefault(f =>
                    f.GetType() == typeof(FiltraBoletoCobrancaPorOrder));

            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                // The join matches on EmpresaId and on the logged company's CompanyDb against
                // EmpresaLocal.BancoDeDados, so slips of companies stored under another database
                // are dropped.
                var query =
                    from boe in ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon.BancoDeDados)
                    join empresa in ObterTabela<EmpresaLocal>(db, _bancoDeDadosAddon.BancoDeDados) on
                        new { Codigo = boe.EmpresaId, BancoDeDados = _empresaLogada.CompanyDb } equals
                        new
                        {
                            Codigo = empresa.Codigo,
                            BancoDeDados = empresa.BancoDeDados
                        }
                    select boe;

                // A null expression means no filter produced a predicate, so the query is left
                // unfiltered in the branches below.
                if (expressao != null)
                {
                    if (filtroPorOrdenacao == null)
                        return limiteDeLinhas > 0
                            ? query.Where(expressao).Skip(linhasPaginadas).Take(limiteDeLinhas).ToList()
                            : query.Where(expressao).Skip(linhasPaginadas).ToList();

                    if (filtroPorOrdenacao.TipoOrdenacao == TipoOrdenacaoEnum.Crescente)
                        return limiteDeLinhas > 0
                            ? query.Where(expressao).OrderBy(x => x.DataVencimento).Skip(linhasPaginadas)
                                .Take(limiteDeLinhas).ToList()
                            : query.Where(expressao).OrderBy(x => x.DataVencimento).Skip(linhasPaginadas).ToList();

                    return limiteDeLinhas > 0
                        ? query.Where(expressao).OrderByDescending(x => x.DataVencimento).Skip(linhasPaginadas)
                            .Take(limiteDeLinhas).ToList()
                        : query.Where(expressao).OrderByDescending(x => x.DataVencimento).Skip(linhasPaginadas)
                            .ToList();
                }

                if (filtroPorOrdenacao == null)
                    return limiteDeLinhas > 0
                        ? query.Skip(linhasPaginadas).Take(limiteDeLinhas).ToList()
                        : query.Skip(linhasPaginadas).ToList();

                if (filtroPorOrdenacao.TipoOrdenacao == TipoOrdenacaoEnum.Crescente)
                    return limiteDeLinhas > 0
                        ? query.OrderBy(x => x.DataVencimento).Skip(linhasPaginadas).Take(limiteDeLinhas).ToList()
                        : query.OrderBy(x => x.DataVencimento).Skip(linhasPaginadas).ToList();

                return limiteDeLinhas > 0
                    ? query.OrderByDescending(x => x.DataVencimento).Skip(linhasPaginadas).Take(limiteDeLinhas).ToList()
                    : query.OrderByDescending(x => x.DataVencimento).Skip(linhasPaginadas).ToList();
            });
        }

        /// <summary>
        /// Counts only through the combined filter expression. Unlike ObterPor, it has no
        /// EmpresaLocal join and no Skip, Take or ordering, so the count can differ from the rows a
        /// paged ObterPor returns.
        /// </summary>
        public int ContarPor(IFiltraBoletoCobranca[] filtros)
        {
            var expressao = MontaExpressaoDeFiltro(filtros);

            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var query = from boe in ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon.BancoDeDados)
                            select boe;

                return expressao != null ? query.Where(expressao).Count() : query.Count();
            });
        }

        /// <summary>
        /// Returns null for an empty array or when every filter yields null. Otherwise it ANDs the
        /// non-null expressions in array order, e.g. filters A, B (null), C give A AND C.
        /// </summary>
        private Expression<Func<BoletoDeCobranca, bool>> MontaExpressaoDeFiltro(IFiltraBoletoCobranca[] filtros)
        {
            Expression<Func<BoletoDeCobranca, bool>> expressao = null;
            foreach (var filtro in filtros)
            {
                var filtroBoletoCobrancaParaSuaExpressaoEspecifica = filtro.ObterExpressaoParaFiltro();
                if (filtroBoletoCobrancaParaSuaExpressaoEspecifica != null)
                    expressao = expressao != null
                        ? expressao.CombinarComAClausulaAnd(filtroBoletoCobrancaParaSuaExpressaoEspecifica)
                        : filtroBoletoCobrancaParaSuaExpressaoEspecifica;
            }

            return expressao;
        }

        /// <summary>
        /// Loads every slip of the contract and returns true when at least one row comes back.
        /// </summary>
        public bool ExisteBoletoComContrato(int contratoId)
        {
            var boletos = ObterPor(_bancoDeDadosAddon.BancoDeDados, b => b.ContratoId == contratoId);
            return boletos.Count > NumeroZero;
        }

        /// <summary>
        /// Loads every slip of the company and returns true when at least one row comes back.
        /// </summary>
        public bool ExisteBoletoComAEmpresa(int empresaId)
        {
            var boletos = ObterPor(_bancoDeDadosAddon.BancoDeDados, b => b.EmpresaId == empresaId);
            return boletos.Count > NumeroZero;
        }

        /// <summary>
        /// Runs two statements. The insert returns the identity value, and then
        /// AtualizaNumeroDeControle writes that value as text, e.g. id 1050 gives NumeroDeControle
        /// "1050".
        /// </summary>
        public int Incluir(BoletoDeCobranca boleto)
        {
            var id = Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, boleto));

            AtualizaNumeroDeControle(id);

            return Convert.ToInt32(id);
        }

        /// <summary>
        /// Same insert as Incluir but leaves NumeroDeControle as the slip carried it.
        /// </summary>
        public int IncluirSemAtualizarControle(BoletoDeCobranca boleto)
        {
            var id = Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, boleto));
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// Batch insert through IncluirBook; no identity values are read back and NumeroDeControle
        /// is not set from them.
        /// </summary>
        public void Incluir(List<BoletoDeCobranca> boletosDeCobrancas)
        {
            IncluirBook(_bancoDeDadosAddon.BancoDeDados, boletosDeCobrancas.ToArray());
        }

        /// <summary>
        /// Only NumeroDeControle is named in the update object, so the UPDATE touches only that
        /// column. The lambda returns default because Executar needs a result and none is used.
        /// </summary>
        private void AtualizaNumeroDeControle(int boletoId)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => t.Codigo == boletoId).Update(t => new BoletoDeCobranca
                {
                    NumeroDeControle = boletoId.ToString()
                });
                return default;
            });
        }

        /// <summary>
        /// Passes the whole list as an array to the base Atualizar against the addon database.
        /// </summary>
        public void Atualizar(List<BoletoDeCobranca> boletos)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, boletos.ToArray());
        }

        /// <summary>
        /// Passes the whole list as an array to the base Remover against the addon database.
        /// </summary>
        public void Remover(List<BoletoDeCobranca> boletos)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, boletos.ToArray());
        }

        /// <summary>
        /// Builds an in-memory sample slip and persists nothing. Codigo comes from the company's
        /// Codigo. DataDocumento and DataGeracaoBoleto are today at midnight, while DataVencimento
        /// is one month from now with the current time kept. Each enum property and its int twin
        /// (TipoDeDocumento, BoletoGeradoPor) are set to the same value.
        /// </summary>
        public BoletoDeCobranca ObterBoletoParaTeste(IEmpresaLocal empresaLocal)
        {
            var dataAtual = DateTime.Now;
            return new BoletoDeCobranca
            {
                Codigo = empresaLocal.Codigo, //apenas teste
                NossoNumero = "00000000012345678",
                Status = 0,
                Situacao = 1,
                DocumentoId = 989898,
                ParceiroCodigo = "C0001",
                ContratoId = 1,
                EmpresaId = 1,
                DataDocumento = new DateTime(dataAtual.Year, dataAtual.Month, dataAtual.Day, 00, 00, 00),
                DataVencimento = dataAtual.AddMonths(1),
                ParcelaId = 1,
                ValorDaParcela = 0M,
                ValorDeCorrecao = 0M,
                JurosContratual = 2M,
                JurosDeMoraDoContrato = 1M,
                MultaContratual = 20M,
                ValorDeAbatimento = 0M,
                Desconto = 100M,
                MultaPorAtraso = 2M,
                JurosPorAtraso = 1M,
                OutrasTaxas = 1M,
                ValorDocumento = 10000M,
                LinhaDigitavel = "03399918129910000000100115501017974850000050000",
                SerialDaNf = "777777",
                NumeroDeControle = "1000009",
                TipoDeDocumentoEnum = TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
                ModalidadeEnum = ModalidadeDeBoletoEnum.Servico,
                Observacoes = "Observações",
                CodigoDoContasReceber = 32,
                SituacaoManual = true,
                ParcelasAgrupadas = false,
                NrImpressao = 1,
                NrEmailEnviado = 1,
                MoedaDoBoleto = "Moeda do boleto",
                MoedaEstrangeira = false,
                ParceiroNomeFantasia = "Parceiro fantasia",
                ParceiroNome = "Parceiro Nome",
                TipoDeDocumento = (int)TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
                BoletoGeradoPor = (int)BoletoGeradoPorEnum.Servico,
                BoletoSalvoPeloServico = false,
                DataGeracaoBoleto = new DateTime(dataAtual.Year, dataAtual.Month, dataAtual.Day, 00, 00, 00),
                GeradoPorEnum = BoletoGeradoPorEnum.Servico,
                ImpostoRetinoNoPagamento = 10.00M,
                LinhaDigitavelRecalculada = false,
                MeioDePagamento = "C_ITAU",
                Uf = "EX",
                Projeto = "",
                StatusEnum = StatusDeBoletoEnum.Gerado,
                ModalidadeId = 1,
                NrBoletoEnviado = 0,
                NrDanfeEnviado = 0,
                NrXmlEnviado = 0,
                NumeroNfse = "9999",
                DocumentoSap = new DocumentoDoSap
                {
                    NumeroRefCliente = "IMPORTAÇÂO DE NFE - 22222",
                },
                ErroAoEnviarEmail = false,
                TipoCobrancaEnum = TipoCobrancaEnum.Agregado,
                InformacoesParcelas = "Parcela 1 Valor R$ 10000,00",
                TxIdPix = "9999",
                LinkUrlPix = "www.linkpagamento.com.br",
                InscricaoParceiro = "00.000.000/0000-00",
                InformacaoCobranca = "Informação da Cobrança",
                ObservacaoAbertura = "Observação Abertura",
                ObservacaoEncerramento = "Observação Encerramento"
            };
        }

        /// <summary>
        /// Builds an in-memory sample document and saves nothing. BancoDeDados and FilialId come
        /// from the given company; the dates follow the same today-at-midnight / one-month-ahead
        /// pattern as the sample slip.
        /// </summary>
        public DocumentoOuParcela ObterDocumentoOuParcelaParaTeste(IEmpresaLocal empresaLocal)
        {
            var dataAtual = DateTime.Now;

            return new DocumentoOuParcela
            {
                BancoDeDados = empresaLocal.BancoDeDados,
                DocumentoId = 989898,
                ParceiroCodigo = "C0001",
                ParceiroNome = "Parceiro Nome",
                EmpresaId = 1,
                DataDocumento = new DateTime(dataAtual.Year, dataAtual.Month, dataAtual.Day, 00, 00, 00),
                DataLancamento = new DateTime(dataAtual.Year, dataAtual.Month, dataAtual.Day, 00, 00, 00),
                VencimentoDaParcela = dataAtual.AddMonths(1),
                ParcelaId = 1,
                ValorTotal = 1000M,
                ValorTotalFc = 10M,
                EstadoUf = "GO",
                SerialDaNota = "777777",
                TipoDeDocumentoEnum = TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
                ModeloDaNota = "NFS-e",
                Observacao = "Observações",
                FilialId = empresaLocal.CodigoDaFilial,
                MoedaCodigo = "Moeda da nota",
                BoletoSalvoPeloServico = false,
                FormaDePagamento = "C_ITAU",
                Projeto = "Projeto",
                NumeroNfse = "9999",
                SerieStr = "Serie da nota",
                QueryNfse = "Query Nfse",
                InscricaoParceiro = "00.000.000/0000-00",
                ObservacaoAbertura = "Observação Abertura",
                ObservacaoEncerramento = "Observação Encerramento"
            };
        }

        /// <summary>
        /// A null slip is replaced by a new one only to read its type's properties. Each pair holds
        /// the property name as both key and value, with Parcelas, Historicos and DocumentoSap left
        /// out. Unless somenteBoleto is set, NomeDaEmpresa and BancoDeDados are appended so the
        /// caller can later fill them from EmpresaLocal.
        /// </summary>
        public List<KeyValuePair<string, string>> ObterCampos(BoletoDeCobranca? boleto = null,
            bool somenteBoleto = false)
        {
            boleto ??= new BoletoDeCobranca();
            var camposParaIgnorar = new List<string> { "Parcelas", "Historicos", "DocumentoSap" };
            var propriedades = boleto.GetType().GetProperties().Where(p => !camposParaIgnorar.Contains(p.Name));

            var listaCamposDoBoleto =
                propriedades.ToDictionary(c => c.Name, c => c.Name).ToList();

            if (somenteBoleto)
                return listaCamposDoBoleto;

            var camposDaEmpresa = new KeyValuePair<string, string>("NomeDaEmpresa", "NomeDaEmpresa");
            var camposEmpresaBancoDeDados = new KeyValuePair<string, string>("BancoDeDados", "BancoDeDados");

            listaCamposDoBoleto.Add(camposDaEmpresa);
            listaCamposDoBoleto.Add(camposEmpresaBancoDeDados);

            return listaCamposDoBoleto;
        }

        /// <summary>
        /// Returns the Codigo of the first slip with that contract and NossoNumero, or 0 when none
        /// exists; callers treat 0 as "not found".
        /// </summary>
        public int ExisteBoletoComContratoENossoNumero(int contratoId, string nossoNumero)
        {
            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var boleto = db.GetTable<BoletoDeCobranca>().FirstOrDefault(f =>
                    f.ContratoId == contratoId && f.NossoNumero == nossoNumero);

                return boleto?.Codigo ?? 0;
            });
        }

        /// <summary>
        /// Picks the slip with the highest Codigo for the contract, not the highest NossoNumero,
        /// and returns that slip's NossoNumero. With no slips Max yields null, nothing matches, and
        /// the result is an empty string.
        /// </summary>
        public string ObterMaiorNossoNumeroDoContrato(int contratoId, bool semDigito = true)
        {
            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var boletoIdMax = ObterTabela<BoletoDeCobranca>(db)
                    .Where(m => m.ContratoId == contratoId).Max(m => (int?)m.Codigo);

                var queryMaxNossoNumero = ObterTabela<BoletoDeCobranca>(db)
                    .Where(m => m.Codigo == boletoIdMax).Select(x => x.NossoNumero);

                var nossoNumero = queryMaxNossoNumero.FirstOrDefault();
                if (string.IsNullOrEmpty(nossoNumero))
                    return string.Empty;

                // With semDigito the last character is dropped, e.g. "00000000012345678" becomes
                // "0000000001234567".
                return semDigito ? string.Join("", nossoNumero.Reverse().Skip(1).Reverse()) : nossoNumero;
            });
        }

        /// <summary>
        /// The increment is computed in the UPDATE from the row's current value, so each call adds
        /// exactly one per listed slip; ids with no row are simply not updated.
        /// </summary>
        public void AtualizarBoletoComoImpresso(List<int> boletoIds)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletoIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        NrImpressao = t.NrImpressao + 1,
                    });

                return default;
            });
        }

        /// <summary>
        /// Sets BoletoSalvoPeloServico on every listed slip in a single UPDATE.
        /// </summary>
        public void AtualizarBoletoComoSalvoNoDisco(List<int> boletoIds)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletoIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        BoletoSalvoPeloServico = true,
                    });
                return default;
            });
        }

        /// <summary>
        /// Combines the saved-to-disk flag and the print counter increment in one UPDATE, so both
        /// change together for each listed slip.
        /// </summary>
        public void AtualizarBoletoComoExportadoEmLote(List<int> boletoIds)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletoIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        BoletoSalvoPeloServico = true,
                        NrImpressao = t.NrImpressao + 1,
                    });
                return default;
            });
        }

        /// <summary>
        /// Increments both the e-mail and the slip-sent counters and stamps DataDeEnvio for every
        /// listed slip in one statement.
        /// </summary>
        public void AtualizarBoletoComoEnviadoPorEmail(List<int> boletoIds)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletoIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        NrEmailEnviado = t.NrEmailEnviado + 1,
                        NrBoletoEnviado = t.NrBoletoEnviado + 1,
                        DataDeEnvio = DateTime.Now,
                    });
                return default;
            });
        }

        /// <summary>
        /// The message goes through MaxLength4000 before it is stored in
        /// UltimaOcorrenciaErroEnvioEmail.
        /// </summary>
        public void AtualizarBoletoComoErroNoEnvioDoEmail(List<int> boletoIds, string mensagemErro = null)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletoIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        ErroAoEnviarEmail = true,
                        UltimaOcorrenciaErroEnvioEmail = mensagemErro.MaxLength4000(),
                    });
                return default;
            });
        }

        /// <summary>
        /// Sets the status to Cancelado. An empty note becomes "Cancelado"; otherwise the note
        /// keeps its first 235 characters plus " - Cancelado", e.g. a 300-character note ends as
        /// 247 characters.
        /// </summary>
        public void Cancelar(List<int> boletosIds, string motivoCancelamento)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletosIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        Status = (int)StatusDeBoletoEnum.Cancelado,
                        Observacoes = string.IsNullOrEmpty(t.Observacoes)
                            ? "Cancelado"
                            : (t.Observacoes ?? "").Substring(0, 235) + " - Cancelado"
                    });
                return default;
            });
        }

        /// <summary>
        /// Looks for the document and parcel across every company that shares the given company's
        /// BancoDeDados. A slip counts when it references them either directly or through one of
        /// its parcel rows. Status 12 and Cancelado are both excluded, and the stored type is
        /// compared by absolute value against idDoDocumento.TipoDoDocumento as given.
        /// </summary>
        public bool ExisteBoletoNaoCanceladoParaNota(EmpresaLocal empresaLocal, IdDoDocumento idDoDocumento,
            int parcelaId)
        {
            var listaStatusCancelado = new List<int>
            {
                12, (int)StatusDeBoletoEnum.Cancelado,
            };

            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var empresasIds = (from e in ObterTabela<EmpresaLocal>(db)
                                   where e.BancoDeDados == empresaLocal.BancoDeDados
                                   select e.Codigo).ToList();

                // Projects each slip's own document, type and parcel into the same shape as the
                // parcel rows so the two sets can be combined.
                var query =
                    from boe in ObterTabela<BoletoDeCobranca>(db)
                    select new BoletoDeCobrancaParcela
                    {
                        EmpresaId = boe.EmpresaId,
                        DocumentoId = boe.DocumentoId,
                        TipoDocumento = boe.TipoDeDocumento,
                        Parcela = boe.ParcelaId,
                        Status = boe.Status
                    };

                // The left join keeps slips that have no parcel rows. When a parcel row's
                // EmpresaId is 0, the slip's EmpresaId is used instead.
                var queryParcelas = from boe in ObterTabela<BoletoDeCobranca>(db)
                                    join bolP in ObterTabela<BoletoDeCobrancaParcela>(db) on boe.Codigo equals bolP.BoletoId
                                    into parc
                                    from parcela in parc.DefaultIfEmpty()
                                    select new BoletoDeCobrancaParcela
                                    {
                                        EmpresaId = parcela.EmpresaId != 0 ? parcela.EmpresaId : boe.EmpresaId,
                                        DocumentoId = parcela.DocumentoId,
                                        TipoDocumento = parcela.TipoDocumento,
                                        Parcela = parcela.Parcela,
                                        Status = boe.Status
                                    };

                // Union merges the two projections, and the filter runs on the merged set before
                // the count.
                return query.Union(queryParcelas).Count(t => empresasIds.Contains(t.EmpresaId) &&
                                                             t.DocumentoId == idDoDocumento.DocumentoId &&
                                                             Math.Abs(t.TipoDocumento) == idDoDocumento.TipoDoDocumento &&
                                                             !listaStatusCancelado.Contains(t.Status) &&
                                                             t.Parcela == parcelaId) > 0;
            });
        }

        /// <summary>
        /// Returns the direct and parcel-level references of any slip, in any company sharing the
        /// database, that points at one of the given documents.
        /// </summary>
        public List<BoletoDeCobrancaParcela> ObterPorIdsDosDocumentos(EmpresaLocal empresaLocal,
           List<IdDoDocumento> idsDosDocumentos)
        {
            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var empresasIds = (from e in ObterTabela<EmpresaLocal>(db)
                                   where e.BancoDeDados == empresaLocal.BancoDeDados
                                   select e.Codigo).ToList();

                // These two sequences let the database filter by ids and types separately. That
                // alone can also accept cross pairs, which the in-memory step below removes.
                var documentosIds = idsDosDocumentos.Select(x => x.DocumentoId);
                var tiposDosDocumentos = idsDosDocumentos.Select(x => x.TipoDoDocumento);

                var query =
                    from boe in ObterTabela<BoletoDeCobranca>(db)
                    select new BoletoDeCobrancaParcela
                    {
                        EmpresaId = boe.EmpresaId,
                        DocumentoId = boe.DocumentoId,
                        TipoDocumento = boe.TipoDeDocumento,
                        Parcela = boe.ParcelaId,
                        Status = boe.Status
                    };

                var queryParcelas = from boe in ObterTabela<BoletoDeCobranca>(db)
                                    join bolP in ObterTabela<BoletoDeCobrancaParcela>(db) on boe.Codigo equals bolP.BoletoId
                                    into parc
                                    from parcela in parc.DefaultIfEmpty()
                                    select new BoletoDeCobrancaParcela
                                    {
                                        EmpresaId = parcela.EmpresaId != 0 ? parcela.EmpresaId : boe.EmpresaId,
                                        DocumentoId = parcela.DocumentoId,
                                        TipoDocumento = parcela.TipoDocumento,
                                        Parcela = parcela.Parcela,
                                        Status = boe.Status
                                    };

                // After the database filter, AsEnumerable moves to memory to keep exact pairs
                // only. For inputs (10,13) and (20,14), a row (10,14) passes the server filter but
                // is dropped here.
                return query.Union(queryParcelas).Where(t => empresasIds.Contains(t.EmpresaId) &&
                                                             documentosIds.Contains(t.DocumentoId) &&
                                                             tiposDosDocumentos.Contains(Math.Abs(t.TipoDocumento)))
                                                                .AsEnumerable()
                                                                .Where(t => idsDosDocumentos.Any(i =>
                                                                    i.DocumentoId == t.DocumentoId &&
                                                                    i.TipoDoDocumento == Math.Abs(t.TipoDocumento)))
                                                                .ToList();
            });
        }

        /// <summary>
        /// Builds a name-to-value map from the slip's properties, then replaces SerialDaNf and
        /// InformacoesParcelas with computed text. Company values are added last and only for names
        /// not already present, so a slip value wins on any name clash. Only names returned by
        /// ObterCampos are looked up.
        /// </summary>
        public Dictionary<string, object> ObterCamposDoBoletoEValor(BoletoDeCobranca? boletoTeste,
            EmpresaLocal empresaLocal, bool somenteBoleto = false)
        {
            var lista = ObterCampos(boletoTeste, somenteBoleto);
            var listaDeCampos = new Dictionary<string, object>();

            foreach (var item in lista)
            {
                // A null slip, which ObterCampos accepts, adds no slip values here.
                var propriedade = boletoTeste?.GetType().GetProperty(item.Key);
                if (propriedade != null)
                    if (!listaDeCampos.ContainsKey(propriedade.Name))
                        listaDeCampos.Add(item.Key, propriedade.GetValue(boletoTeste));
            }

            // Runs before the message step; for a grouped slip either step can load the parcels,
            // and whichever runs first stores them on the slip.
            PreencherSerialAgrupadoSeNescessario(boletoTeste, listaDeCampos);

            // The raw InformacoesParcelas value is swapped for the built message.
            if (listaDeCampos.ContainsKey("InformacoesParcelas"))
                listaDeCampos["InformacoesParcelas"] = ObterMensagemInformacoesParcelas(boletoTeste);

            if (somenteBoleto)
                return listaDeCampos;

            // Besides NomeDaEmpresa and BancoDeDados, the company can only fill slip-named keys
            // that are still missing.
            foreach (var item in lista)
            {
                var propriedade = empresaLocal?.GetType().GetProperty(item.Key);
                if (propriedade != null)
                    if (!listaDeCampos.ContainsKey(propriedade.Name))
                        listaDeCampos.Add(item.Key, propriedade.GetValue(empresaLocal));
            }

            return listaDeCampos;
        }

        /// <summary>
        /// Acts only when SerialDaNf is in the map and the slip groups parcels. It loads missing
        /// parcels into boletoTeste.Parcelas and joins their serials, e.g. "101" and "102" become
        /// "101, 102".
        /// </summary>
        private void PreencherSerialAgrupadoSeNescessario(BoletoDeCobranca? boletoTeste,
            Dictionary<string, object> listaDeCampos)
        {
            if (!listaDeCampos.ContainsKey("SerialDaNf"))
                return;

            if (!boletoTeste.ParcelasAgrupadas)
                return;

            if (!boletoTeste.Parcelas.Any())
                boletoTeste.Parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoTeste.Codigo);

            var serialAgrupado = string.Join(", ", boletoTeste.Parcelas.Select(x => x.SerialNota));
            listaDeCampos["SerialDaNf"] = serialAgrupado;
        }

        /// <summary>
        /// Non-blank InformacoesParcelas text is returned as stored. A non-grouped slip gets a
        /// single "NF … Parcela … Valor: …&lt;br&gt;" line. A grouped slip gets one line per parcel
        /// ordered by DocumentoId, each using the parcel Id and a pt-BR two-decimal currency value,
        /// e.g. 1500.5 as R$ 1.500,50.
        /// </summary>
        private string? ObterMensagemInformacoesParcelas(BoletoDeCobranca? boletoTeste)
        {
            string? informacoesParcelas;
            if (!string.IsNullOrEmpty(boletoTeste.InformacoesParcelas?.Trim()))
            {
                informacoesParcelas = boletoTeste.InformacoesParcelas;
            }
            else if (!boletoTeste.ParcelasAgrupadas)
            {
                // ValorDaParcela is interpolated with default formatting, unlike the pt-BR
                // currency format used for grouped parcels.
                informacoesParcelas =
                    $"NF {boletoTeste.SerialDaNf} Parcela {boletoTeste.ParcelaId}, Valor: {boletoTeste.ValorDaParcela}<br>";
            }
            else
            {
                informacoesParcelas = string.Empty;
                if (!boletoTeste.Parcelas.Any())
                    boletoTeste.Parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoTeste.Codigo);

                foreach (var item in boletoTeste.Parcelas.OrderBy(c => c.DocumentoId))
                {
                    var valorParcela =
                        item.ValorDaParcela.ToString("C2", CultureInfo.CreateSpecificCulture("pt-BR"));
                    informacoesParcelas +=
                        $"NF {item.SerialNota} Parcela {item.Id} Valor:{valorParcela}<br>";
                }

                // Side effect on the slip: a zero ValorBrutoParcelas is set to ValorDaParcela plus
                // ImpostoRetinoNoPagamento.
                if (boletoTeste.ValorBrutoParcelas == 0)
                    boletoTeste.ValorBrutoParcelas = boletoTeste.ValorDaParcela + boletoTeste.ImpostoRetinoNoPagamento;
            }

            return informacoesParcelas;
        }

        #region BOLETOS EMAIL RECORRENTES

        /// <summary>
        /// Same map building as the slip version, with the same precedence of document values over
        /// company values, but without any serial or parcel post-processing.
        /// </summary>
        public Dictionary<string, object> ObterCamposDoDocumentoOuParcelaEValor(
            DocumentoOuParcela? documentoOuParcela, EmpresaLocal empresaLocal, bool somenteDocumentoOuParcela = false)
        {
            var lista = ObterCampos(documentoOuParcela, somenteDocumentoOuParcela);
            var listaDeCampos = new Dictionary<string, object>();

            foreach (var item in lista)
            {
                var propriedade = documentoOuParcela?.GetType().GetProperty(item.Key);
                if (propriedade != null)
                    if (!listaDeCampos.ContainsKey(propriedade.Name))
                        listaDeCampos.Add(item.Key, propriedade.GetValue(documentoOuParcela));
            }

            if (somenteDocumentoOuParcela)
                return listaDeCampos;

            foreach (var item in lista)
            {
                var propriedade = empresaLocal?.GetType().GetProperty(item.Key);
                if (propriedade != null)
                    if (!listaDeCampos.ContainsKey(propriedade.Name))
                        listaDeCampos.Add(item.Key, propriedade.GetValue(empresaLocal));
            }

            return listaDeCampos;
        }

        /// <summary>
        /// A null argument is replaced by a new instance only to read property names. The listed
        /// names are excluded, and NomeDaEmpresa and BancoDeDados are appended unless
        /// somenteDocumentoOuParcela is set.
        /// </summary>
        public List<KeyValuePair<string, string>> ObterCampos(DocumentoOuParcela? documentoOuParcela = null,
            bool somenteDocumentoOuParcela = false)
        {
            documentoOuParcela ??= new DocumentoOuParcela();

            var camposParaIgnorar = new List<string>
            {
                "ContratoBancario", "TipoDeItemServicoId",
                "TipoDeItemServicoEnum", "StatusBoletoEnum", "StatusDanfeEnum", "StatusXmlEnum"
            };

            var propriedades = documentoOuParcela.GetType().GetProperties();

            var listaCamposDoBoleto =
                propriedades.Where(c => !camposParaIgnorar.Contains(c.Name)).ToDictionary(c => c.Name, c => c.Name)
                    .ToList();


            if (somenteDocumentoOuParcela)
                return listaCamposDoBoleto;


            var camposDaEmpresa = new KeyValuePair<string, string>("NomeDaEmpresa", "NomeDaEmpresa");
            var camposEmpresaBancoDeDados = new KeyValuePair<string, string>("BancoDeDados", "BancoDeDados");


            listaCamposDoBoleto.Add(camposDaEmpresa);
            listaCamposDoBoleto.Add(camposEmpresaBancoDeDados);

            return listaCamposDoBoleto;
        }
        #endregion
        /// <summary>
        /// Returns slips that have not yet been handled for the template. When chamadoPeloServico
        /// is true, any history row for the template excludes a slip. Otherwise only history rows
        /// without an e-mail error exclude it, so slips whose only history for the template
        /// recorded an error come back. Only the row-limit filter is honoured; there is no paging,
        /// ordering or company join.
        /// </summary>
        public List<BoletoDeCobranca> ObterPorTemplate(IFiltraBoletoCobranca[] filtros, int templateId, bool chamadoPeloServico = false)
        {
            Expression<Func<BoletoDeCobranca, bool>> expressao = MontaExpressaoDeFiltro(filtros);
            var filtroPorLimitarLinhas =
                (IFiltraBoletoCobrancaPorLimitarLinha)filtros.FirstOrDefault(f =>
                    f.GetType() == typeof(FiltraBoletoCobrancaPorLimitarLinha));
            var limiteDeLinhas = filtroPorLimitarLinhas != null ? filtroPorLimitarLinhas.LimiteRegistro : NumeroZero;


            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var query =
                    from boe in ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon.BancoDeDados)
                    select boe;

                var queryBolHist = from hist in ObterTabela<BoletoDeCobrancaHistorico>(db, _bancoDeDadosAddon.BancoDeDados)
                                   where hist.TemplateId == templateId
                                   select new
                                   {
                                       hist.BoletoId,
                                       hist.ErroEnvioEmailTemplate
                                   };

                if (!chamadoPeloServico)
                    queryBolHist = queryBolHist.Where(c => c.ErroEnvioEmailTemplate == chamadoPeloServico);


                // The history query is used as a correlated NOT EXISTS condition on each slip's
                // Codigo.
                query = query.Where(c => !queryBolHist.Any(x => x.BoletoId == c.Codigo));

                if (expressao != null)
                    return limiteDeLinhas > 0
                        ? query.Where(expressao).Take(limiteDeLinhas).ToList()
                        : query.Where(expressao).ToList();

                return limiteDeLinhas > 0
                    ? query.Take(limiteDeLinhas).ToList()
                    : query.ToList();
            });
        }

        /// <summary>
        /// Loads every slip whose ContratoId is in the list; an empty list matches nothing.
        /// </summary>
        public List<BoletoDeCobranca> ObterPorContratos(List<int> contratoIds)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, b => contratoIds.Contains(b.ContratoId));
        }

        /// <summary>
        /// Stamps DataEnvioRecorrente on every listed slip in one UPDATE, leaving the other send
        /// counters untouched.
        /// </summary>
        public void AtualizarBoletoComoEnviadoPorEmailRecorrente(List<int> boletoIds)
        {
            Executar<BoletoDeCobranca>(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                db.GetTable<BoletoDeCobranca>().Where(t => boletoIds.Contains(t.Codigo)).Update(t =>
                    new BoletoDeCobranca
                    {
                        DataEnvioRecorrente = DateTime.Now
                    });
                return default;
            });
        }

        /// <summary>
        /// Applies the combined filter expression to the query returned by
        /// ObterQueryBoletoComAgrupado, and returns that query unfiltered when no filter yields an
        /// expression.
        /// </summary>
        public List<BoletoDeCobranca> ObterPorComAgrupado(IFiltraBoletoCobranca[] filtros)
        {
            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var expressao = MontaExpressaoDeFiltro(filtros);

                var queryJoin = ObterQueryBoletoComAgrupado(db);

                return expressao != null ? queryJoin.Where(expressao).ToList() : queryJoin.ToList();
            });
        }
    }
}
