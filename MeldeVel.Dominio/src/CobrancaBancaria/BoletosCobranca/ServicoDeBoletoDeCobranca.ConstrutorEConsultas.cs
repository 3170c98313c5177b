/*
 * Builds the boleto collection service from its injected repositories, filter objects and
 * services, and provides its read paths for loading boletos by one id, by a list of ids or by a
 * filter object. The constructor stores each dependency in a field shared by the whole partial
 * class. It also reads the general configuration and general parameters at construction rather
 * than on each call. Lookups by a list of ids split long lists into chunks of
 * TamanhoPaginacaoBuscaId and join the repository results. Filtered lookups turn the filter into a
 * list of filter objects and count the matching rows. They then either run one query or page
 * through results by moving the offset on the injected total-paginated filter, and hand the
 * boletos to PreencherCombo with the filter's PreencherCobos flag before returning.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DadosFiscais;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Infra.Arquivos.WebHook;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Starts out true on every new instance; the constructor does not take it, so a caller
        /// that wants it false must set it after construction.
        /// </summary>
        public bool ExcessaoPorFormaDePagamento { get; set; } = true;

        /// <summary>
        /// Receives every repository, filter and service as a parameter and keeps each one in a
        /// private field. The filter objects stored here are single instances reused by the query
        /// methods. Any state set on one, such as the paging offset written in
        /// ObterPor(FiltroBoletoCobranca), stays on that instance after the call returns.
        /// </summary>
        public ServicoDeBoletoDeCobranca(ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca, ITodosOsDocumentosDoSap todosOsDocumentosDoSap, IServicoDeEmpresaLocal servicoDeEmpresaLocal, IServicoDeParametroDeCobranca servicoDeParametroDeCobranca, IUsuarioConectado usuarioConectado, IServicoDeContratoBancario servicoDeContratoBancario, ITodasAsParcelasDosDocumentosDoSap todasAsParcelasDosDocumentosDoSap, IControleDeTransacao controleDeTransacao, IServicoDeDocumentoImpressao servicoDeDocumentoImpressao, ITodosOsBoletoDeCobrancaParcela todosOsBoletoDeCobrancaParcela, ITodasAsFormasDePagamento todasAsFormasDePagamento, ITodosOsParceiros todosOsParceiros, ITodosOsParceiroTemCredito todosOsParceiroTemCredito, IDetalhesDaEmpresa detalhesDaEmpresa, IDataDoServidor dataDoServidor, ITodasAsSboCondicaoDePagamento todasAsSboCondicaoDePagamento, IServicoDeContaCorrente servicoDeContaCorrente, ITodosOsDadosFiscaisDoParceiro todosOsDadosFiscaisDoParceiro, ITodosOsEnderecosDoParceiro todosOsEnderecosDoParceiro, ITodosOsMunicipios todosOsMunicipios, ITodosOsNumeroDeDocumentoCustomizado todosOsNumeroDeDocumentoCustomizado, IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais, ITodosOsContratoBancarioIdentificacaoClienteNoBanco todosOsContratoBancarioIdentificacaoClienteNoBanco, ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro, ITodasAsInstrucaoDeProtestoDoParceiro todasAsInstrucaoDeProtestoDoParceiro, ITodasAsInstrucaoDeProtesto todasAsInstrucaoDeProtesto, ITodasAsTemplateDeString todasAsTemplateDeString, ITodasAsExecucaoDeQuery todasAsExecucaoDeQuery, ITodosOsDocumentoDoSapEnderecoDestinatario todosOsDocumentoDoSapEnderecoDestinatario, ITodosOsDocumentoDoSapEnderecoPagamento todosOsDocumentoDoSapEnderecoPagamento, ITodosOsEnumeradores todosOsEnumeradores, ITodasAsExportacaoDeBoletoDeCobrancaStream todasAsExportacaoDeBoletoDeCobrancaStream, IServicoDeDanfeXml servicoDeDanfeXml, IServicoDeDadosFiscais servicoDeDadosFiscais, ITodasAsImpressaoBoletoOuDanfe todasAsImpressaoBoletoOuDanfe, ITodosOsBoletoDeCobrancaHistorico todosOsBoletoDeCobrancaHistorico, IServicoDeEnvioDeEmail servicoDeEnvioDeEmail, IFiltraBoletoCobrancaPorIdDocumento filtraBoletoCobrancaPorIdDocumento, IFiltraBoletoCobrancaPorParcela filtraBoletoCobrancaPorParcela, IFiltraBoletoCobrancaPorEmpressaId filtraBoletoCobrancaPorEmpressaId, IFiltraBoletoCobrancaPorStatus filtraBoletoCobrancaPorStatus, IFiltraBoletoCobrancaPorSituacaoIds filtraBoletoCobrancaPorSituacaoIds, IFiltraBoletoCobrancaPorProcesso filtraBoletoCobrancaPorProcesso, IFiltraBoletoCobrancaPorLimitarLinha filtraBoletoCobrancaPorLimitarLinha, IFiltraBoletoCobrancaPorEmissao filtraBoletoCobrancaPorEmissao, IFiltraBoletoCobrancaPorVencimento filtraBoletoCobrancaPorVencimento, IFiltraBoletoCobrancaPorContrato filtraBoletoCobrancaPorContrato, IFiltraBoletoCobrancaPorContratos filtraBoletoCobrancaPorContratos, IFiltraBoletoCobrancaPorNossoNumero filtraBoletoCobrancaPorNossoNumero, IFiltraBoletoCobrancaPorParceiro filtraBoletoCobrancaPorParceiro, IFiltraBoletoCobrancaPorProjeto filtraBoletoCobrancaPorProjeto, IFiltraBoletoCobrancaPorSerialNota filtraBoletoCobrancaPorSerialNota, IFiltraBoletoCobrancaPorDataDoPagamento filtraBoletoCobrancaPorDataDoPagamento, IFiltraBoletoCobrancaPorNumerosSerial filtraBoletoCobrancaPorNumerosSerial, IFiltraBoletoCobrancaPorMeioDePagamento filtraBoletoCobrancaPorMeioDePagamento, IFiltraBoletoCobrancaPorTxIdsPix filtraBoletoCobrancaPorTxIdsPix, ITodosOsTaxOneDocumento todosOsTaxOneDocumento, IFiltraBoletoCobrancaPorNumeroDeControle filtraBoletoCobrancaPorNumeroDeControle, ITodosOsRelatorioModeloDeFaturamento todosOsRelatorioModeloDeFaturamento, IServicoApiDeRegistroDeBoletoOnline servicoApiDeRegistroDeBoletoOnline, IRegistroOnlineCobranca registroOnlineBoleto, IValidadorDeLicenca validadorDeLicenca, ITodosOsLancamentoContabilLinhaDoSap todosOsLancamentoContabilLinhaDoSap, IServicoDeInfraArquivo servicoDeInfraArquivo, ITodosOsParametroCobranca todosOsParametrosDeCobranca, IServicoDeTemplateEmail servicoDeTemplateEmail, IFiltraBoletoCobrancaPorTotalPaginados filtraBoletoCobrancaPorTotalPaginados, IFiltraBoletoCobrancaPorTipoCobranca filtraBoletoCobrancaPorTipoCobranca, IFiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao filtraBoletoCobrancaPorNaoImprimirBoletoRenegociacao, ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, IFiltraBoletoCobrancaPorCodigoMunicipioCobranca filtraBoletoCobrancaPorCodigoMunicipioCobranca, IFiltraBoletoCobrancaPorUfCobranca filtraBoletoCobrancaPorUfCobranca, IFiltraBoletoCobrancaPorNumerosNfse filtraBoletoCobrancaPorNumerosNfse, IIntegracaoWebHook integracaoWebHook, ITodosOsSboProjeto todosOsSboProjeto, ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao, ITodosOsSboEstado todosOsSboEstado, IInformacoesAmbiente informacoesAmbiente, IServicoVencimentoDiaUtil servicoVencimentoDiaUtil, IServicoWhatsAppMensagem servicoWhatsAppMensagem, ITodosOsCredenciamentoExterno todosOsCredenciamentoExterno, IFiltraBoletoCobrancaPorOrder filtraBoletoCobrancaPorOrder, ITodosOsContratoBancarioEmpresa todosOsContratoBancarioEmpresa, IServicoCertificado servicoCertificado, IFiltraBoletoCobrancaPorLancamento filtraBoletoCobrancaPorLancamento, IServicoDeParametrosGerais servicoDeParametrosGerais, IFiltraBoletoCobrancaPorDocumentosIds filtraBoletoCobrancaPorDocumentosIds, ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, IEmpresaLogada empresaLogada, IFiltraBoletoCobrancaPorInscricaoParceiro filtraBoletoCobrancaPorInscricaoParceiro, ITodosOsDetalhesDoFeriado todosOsDetalhesDoFeriado)
        {
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _servicoDeParametroDeCobranca = servicoDeParametroDeCobranca;
            _usuarioConectado = usuarioConectado;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _todasAsParcelasDosDocumentosDoSap = todasAsParcelasDosDocumentosDoSap;
            _controleDeTransacao = controleDeTransacao;
            _servicoDeDocumentoImpressao = servicoDeDocumentoImpressao;
            _filtraBoletoCobrancaPorIdDocumento = filtraBoletoCobrancaPorIdDocumento;
            _filtraBoletoCobrancaPorParcela = filtraBoletoCobrancaPorParcela;
            _filtraBoletoCobrancaPorEmpressaId = filtraBoletoCobrancaPorEmpressaId;
            _todosOsBoletoDeCobrancaParcela = todosOsBoletoDeCobrancaParcela;
            _todasAsFormasDePagamento = todasAsFormasDePagamento;
            _todosOsParceiros = todosOsParceiros;
            _todosOsParceiroTemCredito = todosOsParceiroTemCredito;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _dataDoServidor = dataDoServidor;
            _todasAsSboCondicaoDePagamento = todasAsSboCondicaoDePagamento;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _todosOsDadosFiscaisDoParceiro = todosOsDadosFiscaisDoParceiro;
            _todosOsEnderecosDoParceiro = todosOsEnderecosDoParceiro;
            _todosOsMunicipios = todosOsMunicipios;
            _todosOsNumeroDeDocumentoCustomizado = todosOsNumeroDeDocumentoCustomizado;
            _servicoDeConfiguracoesGerais = servicoDeConfiguracoesGerais;
            _todosOsContratoBancarioIdentificacaoClienteNoBanco = todosOsContratoBancarioIdentificacaoClienteNoBanco;
            _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
            _todasAsInstrucaoDeProtestoDoParceiro = todasAsInstrucaoDeProtestoDoParceiro;
            _todasAsInstrucaoDeProtesto = todasAsInstrucaoDeProtesto;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todasAsExecucaoDeQuery = todasAsExecucaoDeQuery;
            _todosOsDocumentoDoSapEnderecoDestinatario = todosOsDocumentoDoSapEnderecoDestinatario;
            _todosOsDocumentoDoSapEnderecoPagamento = todosOsDocumentoDoSapEnderecoPagamento;
            _todosOsEnumeradores = todosOsEnumeradores;
            _filtraBoletoCobrancaPorStatus = filtraBoletoCobrancaPorStatus;
            _filtraBoletoCobrancaPorSituacaoIds = filtraBoletoCobrancaPorSituacaoIds;
            _todasAsExportacaoDeBoletoDeCobrancaStream = todasAsExportacaoDeBoletoDeCobrancaStream;
            _servicoDeDanfeXml = servicoDeDanfeXml;
            _servicoDeDadosFiscais = servicoDeDadosFiscais;
            _todasAsImpressaoBoletoOuDanfe = todasAsImpressaoBoletoOuDanfe;
            _todosOsBoletoDeCobrancaHistorico = todosOsBoletoDeCobrancaHistorico;
            _servicoDeEnvioDeEmail = servicoDeEnvioDeEmail;
            _filtraBoletoCobrancaPorProcesso = filtraBoletoCobrancaPorProcesso;
            _filtraBoletoCobrancaPorLimitarLinha = filtraBoletoCobrancaPorLimitarLinha;
            _filtraBoletoCobrancaPorEmissao = filtraBoletoCobrancaPorEmissao;
            _filtraBoletoCobrancaPorVencimento = filtraBoletoCobrancaPorVencimento;
            _filtraBoletoCobrancaPorContrato = filtraBoletoCobrancaPorContrato;
            _filtraBoletoCobrancaPorContratos = filtraBoletoCobrancaPorContratos;
            _filtraBoletoCobrancaPorNossoNumero = filtraBoletoCobrancaPorNossoNumero;
            _filtraBoletoCobrancaPorParceiro = filtraBoletoCobrancaPorParceiro;
            _filtraBoletoCobrancaPorProjeto = filtraBoletoCobrancaPorProjeto;
            _filtraBoletoCobrancaPorSerialNota = filtraBoletoCobrancaPorSerialNota;
            _filtraBoletoCobrancaPorDataDoPagamento = filtraBoletoCobrancaPorDataDoPagamento;
            _filtraBoletoCobrancaPorNumerosSerial = filtraBoletoCobrancaPorNumerosSerial;
            _filtraBoletoCobrancaPorMeioDePagamento = filtraBoletoCobrancaPorMeioDePagamento;
            _filtraBoletoCobrancaPorTxIdsPix = filtraBoletoCobrancaPorTxIdsPix;
            _todosOsTaxOneDocumento = todosOsTaxOneDocumento;
            _filtraBoletoCobrancaPorNumeroDeControle = filtraBoletoCobrancaPorNumeroDeControle;
            _todosOsRelatorioModeloDeFaturamento = todosOsRelatorioModeloDeFaturamento;
            _servicoApiDeRegistroDeBoletoOnline = servicoApiDeRegistroDeBoletoOnline;
            _registroOnlineCobranca = registroOnlineBoleto;
            // Reads the configuration through the field assigned earlier in this constructor, not
            // through the parameter, so this line has to stay after that assignment. A null result
            // is replaced by a new ConfiguracaoGeral, so the field holds an object from here on.
            _configuracaoGeral = _servicoDeConfiguracoesGerais.Obter() ?? new Dominio.CobrancaBancaria.ConfiguracoesGeral.ConfiguracaoGeral();
            _validadorDeLicenca = validadorDeLicenca;
            _todosOsLancamentoContabilLinhaDoSap = todosOsLancamentoContabilLinhaDoSap;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _todosOsParametrosDeCobranca = todosOsParametrosDeCobranca;
            _servicoDeTemplateEmail = servicoDeTemplateEmail;
            _filtraBoletoCobrancaPorTotalPaginados = filtraBoletoCobrancaPorTotalPaginados;
            _filtraBoletoCobrancaPorTipoCobranca = filtraBoletoCobrancaPorTipoCobranca;
            _filtraBoletoCobrancaPorNaoImprimirBoletoRenegociacao = filtraBoletoCobrancaPorNaoImprimirBoletoRenegociacao;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _filtraBoletoCobrancaPorUfCobranca = filtraBoletoCobrancaPorUfCobranca;
            _filtraBoletoCobrancaPorNumerosNfse = filtraBoletoCobrancaPorNumerosNfse;
            _filtraBoletoCobrancaPorCodigoMunicipioCobranca = filtraBoletoCobrancaPorCodigoMunicipioCobranca;
            _integracaoWebHook = integracaoWebHook;
            _todosOsSboProjeto = todosOsSboProjeto;
            _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
            _todosOsSboEstado = todosOsSboEstado;
            _informacoesAmbiente = informacoesAmbiente;
            _servicoVencimentoDiaUtil = servicoVencimentoDiaUtil;
            _servicoWhatsAppMensagem = servicoWhatsAppMensagem;
            _todosOsCredenciamentoExterno = todosOsCredenciamentoExterno;
            _filtraBoletoCobrancaPorOrder = filtraBoletoCobrancaPorOrder;
            _todosOsContratoBancarioEmpresa = todosOsContratoBancarioEmpresa;
            _filtraBoletoCobrancaPorLancamento = filtraBoletoCobrancaPorLancamento;
            _servicoDeParametrosGerais = servicoDeParametrosGerais;
            _servicoCertificado = servicoCertificado;
            _filtraBoletoCobrancaPorDocumentosIds = filtraBoletoCobrancaPorDocumentosIds;
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
            _empresaLogada = empresaLogada;
            _filtraBoletoCobrancaPorInscricaoParceiro = filtraBoletoCobrancaPorInscricaoParceiro;
            _todosOsDetalhesDoFeriado = todosOsDetalhesDoFeriado;
            // Keeps the configuration already loaded when the field is set; Obter is called again
            // only if the field is still null at this point.
            _configuracaoGeral = _configuracaoGeral ?? servicoDeConfiguracoesGerais.Obter();
            // General parameters are loaded once here with no default put in their place, so the
            // field holds exactly what Obter returned.
            _parametrosGerais = servicoDeParametrosGerais.Obter();
        }

        /// <summary>
        /// Loads boletos for the given ids so that no single repository call gets more than
        /// TamanhoPaginacaoBuscaId ids. The results are joined in chunk order. A null list throws
        /// NullReferenceException at the Count check.
        /// </summary>
        public List<BoletoDeCobranca> ObterPor(List<int> boletoIds)
        {
            // The comparison is inclusive, so a list exactly TamanhoPaginacaoBuscaId long still
            // goes to the repository in one call without being split.
            if (boletoIds.Count <= TamanhoPaginacaoBuscaId)
                return _todosOsBoletosDeCobranca.ObterPor(boletoIds);

            int i = 0;
            var listaComptetaNaoPaginada = new List<BoletoDeCobranca>();
            while (i < boletoIds.Count)
            {
                // If the chunk size were 1000, a list of 2500 ids would be read in three passes:
                // ids 0–999, 1000–1999 and 2000–2499, giving three repository calls.
                List<int> listaPaginada = boletoIds.Skip(i).Take(TamanhoPaginacaoBuscaId).ToList();
                listaComptetaNaoPaginada.AddRange(_todosOsBoletosDeCobranca.ObterPor(listaPaginada));
                // Advancing by the number of ids actually taken means the last, shorter chunk
                // brings i exactly to boletoIds.Count and ends the loop.
                i += listaPaginada.Count;
            }

            return listaComptetaNaoPaginada;
        }

        /// <summary>
        /// Goes straight to the repository with a one-element list, skipping the chunking overload,
        /// and returns FirstOrDefault's default when no boleto has that id.
        /// </summary>
        public BoletoDeCobranca ObterPor(int boletoId)
        {
            return _todosOsBoletosDeCobranca.ObterPor(new List<int> { boletoId }).FirstOrDefault();
        }

        /// <summary>
        /// Runs a filtered search with an optional row limit and offset. A non-positive
        /// LimitarLinha fetches every match. A remaining count that fits within the limit is read
        /// in one query. Larger sets are read page by page from the PularLinhas offset until at
        /// least LimitarLinha boletos are collected or the offsets run out.
        /// </summary>
        public List<BoletoDeCobranca> ObterPor(FiltroBoletoCobranca filtro)
        {
            // ObterListaDeFiltros turns the filter object into the list of filter instances sent
            // to the repository. It is kept as a list so the paging filter can be appended further
            // down.
            var filtroAoFiltraBoletoCobranca = ObterListaDeFiltros(filtro);

            var boletos = new List<BoletoDeCobranca>();
            // A zero or negative limit means no row cap: one query runs with the filters as built,
            // and no count is taken.
            if (filtro.LimitarLinha <= decimal.Zero)
            {
                boletos = _todosOsBoletosDeCobranca.ObterPor(filtroAoFiltraBoletoCobranca.ToArray());
                PreencherCombo(boletos, filtro.PreencherCobos);
                return boletos;
            }

            // Counts the matching rows and subtracts the rows to skip, giving the rows left after
            // the offset; for example, 250 matches with PularLinhas 50 gives 200.
            var totalRegistro = _todosOsBoletosDeCobranca.ContarPor(filtroAoFiltraBoletoCobranca.ToArray()) - filtro.PularLinhas;
            // When the rows left fit within the limit, a single query runs without the paging
            // filter being appended.
            if (totalRegistro <= filtro.LimitarLinha)
            {
                boletos = _todosOsBoletosDeCobranca.ObterPor(filtroAoFiltraBoletoCobranca.ToArray());
                PreencherCombo(boletos, filtro.PreencherCobos);
                return boletos;
            }

            var pularLinha = filtro.PularLinhas;
            // The total-paginated filter is appended to the list only when PularLinhas is zero or
            // less.
            if (pularLinha <= decimal.Zero)
            {
                filtroAoFiltraBoletoCobranca.Add(_filtraBoletoCobrancaPorTotalPaginados);
            }

            // With LimitarLinha 100, PularLinhas 0 and 250 matches, the first pass reads offset 0,
            // moves pularLinha to 100 and returns if that page held 100 boletos. If it held fewer,
            // the next pass reads from offset 100. The loop stops once pularLinha reaches 250.
            while (pularLinha < totalRegistro)
            {
                // The offset is written onto the shared filter instance before each query, so the
                // same filter array gives a different page on each pass. The last offset stays on
                // the instance after the method returns.
                _filtraBoletoCobrancaPorTotalPaginados.RegistrosPaginados = pularLinha;
                // Pages build up in boletos, so the check below compares the running total, not
                // the size of this page.
                boletos.AddRange(_todosOsBoletosDeCobranca.ObterPor(filtroAoFiltraBoletoCobranca.ToArray()));
                pularLinha += filtro.LimitarLinha;

                // Em situações onde o banco não tem a clausula OFFSET ele consulta (select top 100), esse teste previne um hang onde ele teria que percorrer a base inteira pra achar mais 2 registros paginados
                if (boletos.Count >= filtro.LimitarLinha)
                {
                    // The result can hold more than LimitarLinha boletos, because a whole page is
                    // added before the check; for example, pages of 60 and then 100 return 160.
                    PreencherCombo(boletos, filtro.PreencherCobos);
                    return boletos;
                }

            }

            // This is reached only when every offset up to totalRegistro was read without
            // gathering LimitarLinha boletos. Unlike the other exits, PreencherCombo is not called
            // here when the flag is false.
            if (filtro.PreencherCobos)
            {
                PreencherCombo(boletos, filtro.PreencherCobos);
            }

            // The list is empty if every page read in the loop came back with no rows.
            return boletos;
        }
    }
}
