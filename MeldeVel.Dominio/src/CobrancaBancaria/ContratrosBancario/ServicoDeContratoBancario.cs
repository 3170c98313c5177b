/*
 * Loads, saves, duplicates and deletes bank collection contracts (ContratoBancario). It combines a
 * header repository with many child repositories and with lookups that fill in display names.
 * Saving reloads the stored copy first, then either inserts the header and stamps its new code on
 * every child, or diffs each child collection by key into removals, inserts and updates. Those
 * writes run inside nested transactions, and the audit rows they collect are written once at the
 * end. API keys are encrypted before writes and decrypted only on some load paths. The injected
 * filter objects and the online registration object are shared state that is reconfigured on every
 * query or API call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Tipos.LogsCadastro;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    /// <summary>
    /// Every member works through constructor-injected collaborators. Apart from those references,
    /// the class holds only four string constants used by the layout checks.
    /// </summary>
    public class ServicoDeContratoBancario : IServicoDeContratoBancario
    {
        /// <summary>
        /// Header repository: single and filtered reads, insert returning the generated code,
        /// update, delete, and targeted updates for the next nosso número, the API data and the
        /// remittance sequence.
        /// </summary>
        private readonly ITodosOsContratoBancario _todosOsContratoBancario;
        /// <summary>
        /// Licence rows, read per contract or per list of contract codes. A licence may point
        /// through ArquivoId to a billing file held in _todosOsDeArquivosCobranca.
        /// </summary>
        private readonly ITodosOsContratoBancarioLicenca _todosOsContratoBancarioLicenca;
        private readonly ITodosOsContratoBancarioAcoesDaRemessa _todosOsContratoBancarioAcoesDaRemessa;
        private readonly ITodosOsContratoBancarioCampoCustomizado _todosOsContratoBancarioCampoCustomizado;
        /// <summary>
        /// Validator with separate entry points for insert, update and removal. The insert rules
        /// are also reused on an existing contract whenever remittance actions are added or
        /// changed.
        /// </summary>
        private readonly IValidator<ContratoBancario> _validadorDeContratoBancario;
        private readonly ITodosOsContratoBancarioEmpresa _todosOsContratoBancarioEmpresa;
        /// <summary>
        /// Creates the transaction scopes. Salvar opens one scope, and SalvarIncluir or
        /// SalvarAtualizar open another inside it. Each scope is completed only after its own last
        /// write.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodosOsContratoBancarioIdentificacaoClienteNoBanco _todosOsContratoBancarioIdentificacaoClienteNoBanco;
        /// <summary>
        /// Resolves local companies by database name, by filter or in full. It supplies both the
        /// company ids used as contract criteria and the company names shown on a contract.
        /// </summary>
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly ITodosOsSboProjeto _todosOsSboProjeto;
        private readonly ITodasAsContaContabilDoSap _todosOsSboContaContabil;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodosOsContratoBancarioCriacaoDeCampoDeUsuario _todosOsContratoBancarioCriacaoDeCampoDeUsuario;
        /// <summary>
        /// Billing file store, used for licence files and for the custom bank image. Files are read
        /// from disk by name, inserted to obtain a new id, updated, or removed by id.
        /// </summary>
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        /// <summary>
        /// Each filter field below stands for one criterion type. ObterListaDeFiltros sets the
        /// matching property and hands the same object to the repository.
        /// </summary>
        private readonly IFiltroContratoBancarioPorCodigos _filtroContratoBancarioPorCodigos;
        private readonly IFiltroContratoBancarioPorEmpresaIds _filtroContratoBancarioPorEmpresaIds;
        private readonly IFiltroContratoBancarioPorFormaDePagamento _filtroContratoBancarioPorFormaDePagamento;
        private readonly IFiltroContratoBancarioPorRemessaAutomatica _filtroContratoBancarioPorRemessaAutomatica;
        private readonly IFiltroContratoBancarioPorRetornoAutomatico _filtroContratoBancarioPorRetornoAutomatico;
        private readonly IFiltroContratoBancarioPorBancosIds _filtroContratoBancarioPorBancosIds;
        private readonly IFiltroContratoBancarioPorDescricao _filtroContratoBancarioPorDescricao;
        /// <summary>
        /// Online registration client shared by TestarComunicacaoBoletoOnlineApi and
        /// CredenciarOnlineApi. Each call copies the token, keys, URLs and parameters onto it
        /// before talking to the bank, then reads the resulting token back.
        /// </summary>
        private readonly Infra.Arquivos.CobrancaBancaria.RegistroOnline.IRegistroOnlineCobranca _registroOnlineCobranca;
        private readonly IFiltroContratoBancarioPorRegistraBoletoPelaApi _filtroContratoBancarioPorRegistraBoletoPelaApi;
        private readonly ITodosOsContratoBancarioQuery _todosOsContratoBancarioQuery;
        private readonly ITodosOsContratoBancarioLayoutBoleto _todosOsContratoBancarioLayoutBoleto;
        private readonly IFiltroContratoBancarioPorStatus _filtroContratoBancarioPorStatus;
        /// <summary>
        /// Audit log writer. SalvarLogSeNecessario sends all collected LogCadastro rows in a single
        /// call.
        /// </summary>
        private readonly IServicoLogCadastro _servicoLogCadastro;
        /// <summary>
        /// Source of the database name that SalvarLogSeNecessario stamps on every audit row as its
        /// Ambiente.
        /// </summary>
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        private readonly ITodosOsContratoBancarioParametrosApi _todosOsContratoBancarioParametrosApi;
        private readonly ITodosOsContratoBancarioParametroCustodiaDeCheque _todosOsContratoBancarioCustodiaDeCheque;
        private readonly ITodosOsContratoBancarioBandeiraCartao _todosOsContratoBancarioBandeiraCartao;
        private readonly ITodosOsSboItem _todosOsSboItem;
        private readonly ITodosOsContratoBancarioLayout _todosOsContratoBancarioLayout;
        /// <summary>
        /// Finds a stored certificate by code and loads it as an X509 certificate for the API
        /// calls.
        /// </summary>
        private readonly IServicoCertificado _servicoCertificado;

        /// <summary>
        /// Markers that EhLayout240 searches for inside a return layout name, after trim and
        /// upper-casing. Any one of the three is enough.
        /// </summary>
        private const string LayoutFebraban240 = "FEBRABAN240";
        private const string LayoutCnab240 = "CNAB240";
        private const string LayoutCob240 = "COB240";

        /// <summary>
        /// A return layout whose upper-cased name contains this marker never takes the prefix-341
        /// branch in ChecarSomaDeTaxaAoValorDoCredito.
        /// </summary>
        private const string SufixoLayoutDebito = "DEBITO";

        /// <summary>
        /// Only stores the injected collaborators. Nothing is queried or validated at construction.
        /// </summary>
        public ServicoDeContratoBancario(
            ITodosOsContratoBancario todosOsContratoBancario,
            ITodosOsContratoBancarioLicenca todosOsContratoBancarioLicenca,
            ITodosOsContratoBancarioAcoesDaRemessa todosOsContratoBancarioAcoesDaRemessa,
            ITodosOsContratoBancarioCampoCustomizado todosOsContratoBancarioCampoCustomizado,
            IValidator<ContratoBancario> validadorDeContratoBancario,
            ITodosOsContratoBancarioEmpresa todosOsContratoBancarioEmpresa,
            IControleDeTransacao controleDeTransacao,
            ITodosOsContratoBancarioIdentificacaoClienteNoBanco todosOsContratoBancarioIdentificacaoClienteNoBanco,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodosOsSboProjeto todosOsSboProjeto,
            ITodasAsContaContabilDoSap todosOsSboContaContabil,
            ITodosOsBancos todosOsBancos,
            ITodosOsContratoBancarioCriacaoDeCampoDeUsuario todosOsContratoBancarioCriacaoDeCampoDeUsuario,
            ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            IFiltroContratoBancarioPorCodigos filtroContratoBancarioPorCodigos,
            IFiltroContratoBancarioPorEmpresaIds filtroContratoBancarioPorEmpresaIds,
            IFiltroContratoBancarioPorFormaDePagamento filtroContratoBancarioPorFormaDePagamento,
            IFiltroContratoBancarioPorRemessaAutomatica filtroContratoBancarioPorRemessaAutomatica,
            IFiltroContratoBancarioPorRetornoAutomatico filtroContratoBancarioPorRetornoAutomatico,
            IFiltroContratoBancarioPorBancosIds filtroContratoBancarioPorBancosIds,
            IRegistroOnlineCobranca registroOnlineCobranca,
            IFiltroContratoBancarioPorRegistraBoletoPelaApi filtroContratoBancarioPorRegistraBoletoPelaApi,
            ITodosOsContratoBancarioQuery todosOsContratoBancarioQuery,
            ITodosOsContratoBancarioLayoutBoleto todosOsContratoBancarioLayoutBoleto,
            IFiltroContratoBancarioPorStatus filtroContratoBancarioPorStatus,
            IServicoLogCadastro servicoLogCadastro,
            IBancoDeDadosAddon bancoDeDadosAddon,
            ITodosOsCertificado todosOsCertificado,
            IServicoDeFilial servicoDeFilial,
            Infra.Arquivos.CobrancaBancaria.IContaCorrenteCobranca contaCorrenteCobranca,
            IFiltroContratoBancarioPorDescricao filtroContratoBancarioPorDescricao,
            ITodosOsContratoBancarioParametrosApi todosOsContratoBancarioParametrosApi,
            ITodosOsContratoBancarioParametroCustodiaDeCheque todosOsContratoBancarioCustodiaDeCheque,
            ITodosOsContratoBancarioBandeiraCartao todosOsContratoBancarioBandeiraCartao,
            ITodosOsSboItem todosOsSboItem,
            ITodosOsContratoBancarioLayout todosOsContratoBancarioLayout,
            IServicoCertificado servicoCertificado)
        {
            _todosOsContratoBancario = todosOsContratoBancario;
            _todosOsContratoBancarioLicenca = todosOsContratoBancarioLicenca;
            _todosOsContratoBancarioAcoesDaRemessa = todosOsContratoBancarioAcoesDaRemessa;
            _todosOsContratoBancarioCampoCustomizado = todosOsContratoBancarioCampoCustomizado;
            _validadorDeContratoBancario = validadorDeContratoBancario;
            _todosOsContratoBancarioEmpresa = todosOsContratoBancarioEmpresa;
            _controleDeTransacao = controleDeTransacao;
            _todosOsContratoBancarioIdentificacaoClienteNoBanco = todosOsContratoBancarioIdentificacaoClienteNoBanco;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todosOsSboProjeto = todosOsSboProjeto;
            _todosOsSboContaContabil = todosOsSboContaContabil;
            _todosOsBancos = todosOsBancos;
            _todosOsContratoBancarioCriacaoDeCampoDeUsuario = todosOsContratoBancarioCriacaoDeCampoDeUsuario;
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
            _todasAsFormasDePagamento = todasAsFormasDePagamento;
            _filtroContratoBancarioPorCodigos = filtroContratoBancarioPorCodigos;
            _filtroContratoBancarioPorEmpresaIds = filtroContratoBancarioPorEmpresaIds;
            _filtroContratoBancarioPorFormaDePagamento = filtroContratoBancarioPorFormaDePagamento;
            _filtroContratoBancarioPorRemessaAutomatica = filtroContratoBancarioPorRemessaAutomatica;
            _filtroContratoBancarioPorRetornoAutomatico = filtroContratoBancarioPorRetornoAutomatico;
            _filtroContratoBancarioPorBancosIds = filtroContratoBancarioPorBancosIds;
            _registroOnlineCobranca = registroOnlineCobranca;
            _filtroContratoBancarioPorRegistraBoletoPelaApi = filtroContratoBancarioPorRegistraBoletoPelaApi;
            _todosOsContratoBancarioQuery = todosOsContratoBancarioQuery;
            _todosOsContratoBancarioLayoutBoleto = todosOsContratoBancarioLayoutBoleto;
            _filtroContratoBancarioPorStatus = filtroContratoBancarioPorStatus;
            _servicoLogCadastro = servicoLogCadastro;
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _todosOsContratoBancarioLayout = todosOsContratoBancarioLayout;
            _servicoCertificado = servicoCertificado;
            _todosOsContratoBancarioCustodiaDeCheque = todosOsContratoBancarioCustodiaDeCheque;
            _todosOsContratoBancarioBandeiraCartao = todosOsContratoBancarioBandeiraCartao;
            _filtroContratoBancarioPorDescricao = filtroContratoBancarioPorDescricao;
            _todosOsContratoBancarioParametrosApi = todosOsContratoBancarioParametrosApi;
            _todosOsSboItem = todosOsSboItem;
        }

        /// <summary>
        /// Full read of one contract. The steps run in a fixed order: header, key decryption,
        /// optional combo texts, then every child collection unless comLinhas is false. With
        /// comLinhas false the child collections stay exactly as the header repository returned
        /// them.
        /// </summary>
        public ContratoBancario ObterPor(int codigo, bool comLinhas = true, bool preencherCombos = false)
        {
            var contratoBancario = _todosOsContratoBancario.ObterPor(codigo);
            // Decryption runs before the null check because the helper returns early on null
            // itself. Keys come back as plaintext for editing and are encrypted again on save.
            DescriptografaChavesESenhaCasoNecessario(contratoBancario);
            if (contratoBancario == null) return null;
            // Combos are filled before the lines. They therefore read EmpresaId and BancoId
            // straight from the header, not from anything PreencherLinhas resolves later.
            PreencherCombos(preencherCombos, new List<ContratoBancario>{contratoBancario});
            if(!comLinhas) return contratoBancario;

            PreencherLinhas(contratoBancario);

            return contratoBancario;
        }

        /// <summary>
        /// Lighter read for callers that need the bank. Licences come first, because PreencherBanco
        /// falls back to the first licence with a bank code. The API keys are not decrypted on this
        /// path, so they stay as stored.
        /// </summary>
        public ContratoBancario ObterPorComBanco(int codigo)
        {
            var contratoBancario = _todosOsContratoBancario.ObterPor(codigo);
            if (contratoBancario == null) return null;
            PreencherLicencas(contratoBancario);
            // PreencherBanco runs before PreencherEmpresasDoContrato here. The database name it
            // passes therefore comes from whatever EmpresaLocal the header repository set, which
            // may be null.
            PreencherBanco(contratoBancario);
            PreencherEmpresasDoContrato(contratoBancario);
            PreencherCampos(contratoBancario);
            
            return contratoBancario;
        }

        /// <summary>
        /// Loads every child collection and resolves the display names. The order carries
        /// dependencies: licences come before the bank fallback, companies before anything that
        /// reads EmpresaLocal or Empresas, and the cheque custody parameters before the accounting
        /// accounts, whose lookup includes the two custody accounts.
        /// </summary>
        private void PreencherLinhas(ContratoBancario contrato)
        {
            PreencherLicencas(contrato);
            PreencherAcoesDaRemessa(contrato);
            PreencherCampos(contrato);
            PreencherEmpresasDoContrato(contrato);
            PreencherIdentificacaoDeClienteNoBanco(contrato);
            // Reads EmpresaLocal, which PreencherEmpresasDoContrato has just set.
            PreencherProjeto(contrato);
            PreencheConfiguracoesCheques(contrato);
            // Needs Empresas and ParametroCustodiaDeCheque from the earlier steps, since both
            // contribute account codes to the single lookup.
            PreencherContasContabeis(contrato);
            PreencherFormasDePagamento(contrato);
            // Uses Licencas from the first step for its fallback, and EmpresaLocal for the
            // database name.
            PreencherBanco(contrato);
            PreencherQuerys(contrato);
            PreencherLayoutsBoleto(contrato);
            PreencherParametrosApi(contrato);
            PreencherBandeirasCartao(contrato);
        }

        private void PreencherBandeirasCartao(ContratoBancario contrato)
        {
            // Assigns whatever the repository returns for the contract code. On save, a null
            // BandeirasCartao leaves the stored brands alone, while any list replaces them fully.
            contrato.BandeirasCartao = _todosOsContratoBancarioBandeiraCartao.ObterPor(contrato.Codigo);
        }

        private void PreencheConfiguracoesCheques(ContratoBancario contrato)
        {
            // ParametroCustodiaDeCheque may come back null. PreencherContasContabeis and the save
            // paths check for that before using it.
            contrato.ParametroCustodiaDeCheque = _todosOsContratoBancarioCustodiaDeCheque.ObterPor(contrato.Codigo);
        }

        private void PreencherLayoutsBoleto(ContratoBancario contrato)
        {
            var layoutsBoleto = _todosOsContratoBancarioLayoutBoleto.ObterPorContrato(contrato.Codigo);
            contrato.LayoutsBoleto = layoutsBoleto;
        }

        private void PreencherQuerys(ContratoBancario contrato)
        {
            var querys = _todosOsContratoBancarioQuery.ObterPorContrato(contrato.Codigo);
            contrato.Querys = querys;
        }

        private void PreencherProjeto(ContratoBancario contrato)
        {
            // Looks up the project in the database of the contract's main company. The two ?.
            // operators leave ProjetoNome null when there is no company or no matching project.
            contrato.ProjetoNome = _todosOsSboProjeto.ObterPor(contrato.EmpresaLocal?.BancoDeDados, contrato.Projeto)?.PrjName;
        }

        private void PreencherIdentificacaoDeClienteNoBanco(ContratoBancario contrato)
        {
            contrato.IdentificacoesClienteNoBanco = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterTodosPor(contrato.Codigo);
        }

        private void PreencherAcoesDaRemessa(ContratoBancario contrato)
        {
            contrato.AcoesDaRemessa = _todosOsContratoBancarioAcoesDaRemessa.ObterPorContratoCodigo(contrato.Codigo);
        }

        private void PreencherCampos(ContratoBancario contrato)
        {
            contrato.CampoCustomizados = _todosOsContratoBancarioCampoCustomizado.ObterTodosPor(contrato.Codigo);
        }

        private void PreencherParametrosApi(ContratoBancario contrato)
        {
            contrato.ParametrosApi = _todosOsContratoBancarioParametrosApi.ObterTodosPor(contrato.Codigo);
        }

        private void PreencherLicencas(ContratoBancario contrato)
        {
            // Licencas is expected back as a list, because the Select and ForEach below use it
            // without a null check.
            contrato.Licencas = _todosOsContratoBancarioLicenca.ObterPor(contrato.Codigo);
            // The file lookup is skipped when there are no licences. Each licence takes its file
            // by ArquivoId and gets null when there is no match.
            var arquivosDasLicencasId = contrato.Licencas.Select(l => l.ArquivoId).ToList();
            if (!arquivosDasLicencasId.Any()) return;
            var arquivos = _todosOsDeArquivosCobranca.ObterTodosPor(arquivosDasLicencasId);
            contrato.Licencas.ForEach(l =>
            {
                // Matches against the fetched files in memory, one FirstOrDefault per licence. Two
                // licences with the same ArquivoId, say 10, both receive the same ArquivoCobranca
                // object.
                var arquivoCobranca = arquivos.FirstOrDefault(x => x.Codigo == l.ArquivoId);
                l.ArquivoCobranca = arquivoCobranca;
                l.NomeDoArquivo = arquivoCobranca?.Nome;
            });
        }

        /// <summary>
        /// Reads contracts by a list of codes. It can also resolve the bank for each contract and
        /// then load all lines. An empty list sends no code criterion to the repository.
        /// </summary>
        public List<ContratoBancario> ObterPor(List<int> codigos,  bool comBanco = false, bool comLinhas = false)
        {
            var filtro = new FiltroContratoBancario {Codigos = codigos};
            var contratoBancarios = ObterPor(filtro);

            if (comBanco)
            {
                // Each contract is resolved on its own through PreencherBanco, which reads that
                // contract's Licencas for its fallback.
                contratoBancarios.ForEach(c => PreencherBanco(c));
            }

            if(!comLinhas) return contratoBancarios;
            
            // Lines are filled before decrypting, one contract at a time. Keys are decrypted only
            // when comLinhas is true. Otherwise the caller receives the stored ciphertext.
            contratoBancarios.ForEach(contrato =>
            {
                // Decrypting after the lines leaves the lines unaffected, because none of the line
                // steps reads the API keys.
                PreencherLinhas(contrato);
                DescriptografaChavesESenhaCasoNecessario(contrato);
            });
            
            return contratoBancarios;
        }

        /// <summary>
        /// Main filtered read on which the other list reads build. It turns the filter into
        /// repository criteria, then optionally loads companies, lines and combo texts. For
        /// ComLicencas it also loads decrypted keys together with the licences.
        /// </summary>
        public List<ContratoBancario> ObterPor(FiltroContratoBancario filtro)
        {
            List<IFiltroContratoBancario> filtros = ObterListaDeFiltros(filtro);

            // All criteria reach the repository in one call, as an array.
            var contratos = _todosOsContratoBancario.ObterPor(filtros.ToArray());
            
            if (filtro.ComEmpresas)
            {
                // Passed as a method group. Each contract receives its company links, their names
                // and the resolved main company.
                contratos.ForEach(PreencherEmpresasDoContrato);
            }
            
            if (filtro.ComLinhas)
            {
                PreencherLinhas(contratos);
            }

            PreencherCombos(filtro.PreencherCombo, contratos);

            // When lines are loaded, licences are already filled by PreencherLinhas. The extra
            // decrypt-and-licence pass then runs only for ComLicencas without ComLinhas. With
            // ComLinhas on, keys come back still encrypted on this path.
            if(!filtro.ComLicencas || filtro.ComLinhas) return contratos;
            
            foreach (var contrato in contratos)
            {
                DescriptografaChavesESenhaCasoNecessario(contrato);
                // One licence query, and possibly one file query, runs per contract in this loop.
                PreencherLicencas(contrato);
            } 
            
            return contratos;
        }

        /// <summary>
        /// Reverses CriptografaChavesESenhasCasoNecessario. DecryptStringAndNotError is used so
        /// that a key that is not encrypted, or cannot be decrypted, does not stop the load.
        /// </summary>
        private void DescriptografaChavesESenhaCasoNecessario(ContratoBancario contratoBancario)
        {
	        if (contratoBancario == null) return;
	        contratoBancario.ChaveAutenticacao1Api = contratoBancario.ChaveAutenticacao1Api?.DecryptStringAndNotError();
	        contratoBancario.ChaveAutenticacao2Api = contratoBancario.ChaveAutenticacao2Api?.DecryptStringAndNotError();
	        contratoBancario.ChaveAutenticacao3Api = contratoBancario.ChaveAutenticacao3Api?.DecryptStringAndNotError();
        }

        /// <summary>
        /// Reads every contract tied to any company stored in the given database. When no companies
        /// are found, the id list is empty and no company criterion is sent.
        /// </summary>
        public List<ContratoBancario> ObterPor(string bancoDeDados, bool comLinhas = false)
        {
            var todasAsEmpresaDoBancoDeDados = _servicoDeEmpresaLocal.ObterPor(bancoDeDados);
            
            var ids = todasAsEmpresaDoBancoDeDados.Select(x => x.Codigo).ToList();

            var filtro = new FiltroContratoBancario{ EmpresasIds = ids, ComLinhas = comLinhas };
            
            return ObterPor(filtro);
        }

        /// <summary>
        /// Passes the ids of all companies in the database to the repository's own query for
        /// API-integrated contracts. No lines, banks or keys are processed here.
        /// </summary>
        public List<ContratoBancario> ObterIntegradosAVanApi(string bancoDeDados)
        {
            var todasAsEmpresaDoBancoDeDados = _servicoDeEmpresaLocal.ObterPor(bancoDeDados);

            var empresasId = todasAsEmpresaDoBancoDeDados.Select(x => x.Codigo).ToList();

            return _todosOsContratoBancario.ObterIntegradosAVanApi(empresasId);
        }
        /// <summary>
        /// Same list as ObterIntegradosAVanApi, with the bank fields taken from the licences rather
        /// than from the header's bank number.
        /// </summary>
        public List<ContratoBancario> ObterIntegradosAVanApiComBanco(string bancoDeDados)
        {
            var contratosBancario = ObterIntegradosAVanApi(bancoDeDados);

            // An empty list skips the licence query entirely.
            if (!contratosBancario.Any()) return contratosBancario;
            PreencherBancoPelasLicencas(contratosBancario);

            return contratosBancario;
        }

        /// <summary>
        /// Uses the first licence with a bank code for each contract. Contracts with no such
        /// licence keep their bank fields unchanged.
        /// </summary>
        private void PreencherBancoPelasLicencas(List<ContratoBancario> contratos)
        {
            var contratosId = contratos.Select(x => x.Codigo).ToList();

            // A single licence query covers all the contracts.
            var licencas = _todosOsContratoBancarioLicenca.ObterPor(contratosId);

            // Example: licences (contract 5, "341"), (5, "001") and (7, "") become {5: "341"}.
            // Contract 7 is dropped because its code is empty.
            var codigoDoBancoPorContrato = licencas.Where(x => !string.IsNullOrEmpty(x.BancoCodigo))
                .GroupBy(x => x.ContratoId)
                .ToDictionary(x => x.Key, x => x.First().BancoCodigo);

            if (!codigoDoBancoPorContrato.Any()) return;
            // Distinct avoids asking for the same bank twice. For example, {5: "341", 9: "341"}
            // sends the single code "341".
            var bancos = _todosOsBancos.ObterPor(codigoDoBancoPorContrato.Values.Distinct().ToList()).ToList();

            contratos.ForEach(contrato => PreencherBancoPeloCodigoDaLicenca(contrato, codigoDoBancoPorContrato, bancos));
        }

        private static void PreencherBancoPeloCodigoDaLicenca(ContratoBancario contrato,
            Dictionary<int, string> codigoDoBancoPorContrato, List<Banco> bancos)
        {
            if (!codigoDoBancoPorContrato.TryGetValue(contrato.Codigo, out var codigoDoBanco)) return;
            // A code with no matching bank also leaves the contract untouched.
            var banco = bancos.FirstOrDefault(x => x.Codigo == codigoDoBanco);
            if (banco == null) return;
            contrato.BancoId = banco.Id;
            contrato.BancoNumero = banco.Codigo;
            // The display text is the code, a dash, then the name. For example, code "341" with
            // name "Banco" gives "341 - Banco", the same format PreencherBanco uses.
            contrato.BancoNome = $"{banco.Codigo} - {banco.Nome}";
        }

        /// <summary>
        /// Fills the lines one contract at a time, so every child repository is queried once per
        /// contract.
        /// </summary>
        private void PreencherLinhas(List<ContratoBancario> contratos)
        {
            foreach (ContratoBancario contrato in contratos)
            {
                PreencherLinhas(contrato);
            }
        }

        /// <summary>
        /// The filter instances are injected fields that this method mutates. Concurrent calls on
        /// the same service instance would overwrite each other's criteria. Only the criteria that
        /// are set get added. An empty filter returns no criteria.
        /// </summary>
        private List<IFiltroContratoBancario> ObterListaDeFiltros(FiltroContratoBancario filtro)
        {
            var filtros = new List<IFiltroContratoBancario>();

            // Each criterion is added only when it carries a value. An empty list therefore means
            // no restriction, not a restriction to nothing.
            if (filtro.Codigos.Any())
            {
                _filtroContratoBancarioPorCodigos.Codigos = filtro.Codigos;
                filtros.Add(_filtroContratoBancarioPorCodigos);
            }

            if (filtro.EmpresasIds.Any())
            {
                _filtroContratoBancarioPorEmpresaIds.EmpresaIds = filtro.EmpresasIds;
                filtros.Add(_filtroContratoBancarioPorEmpresaIds);
            }

            // This boolean, like RetornoAutomatico and RegistraBoletoPelaApi below, is sent only
            // when true. A filter therefore cannot select contracts where these flags are off.
            if (filtro.RemessaAutomatica)
            {
                _filtroContratoBancarioPorRemessaAutomatica.RemessaAutomatica = filtro.RemessaAutomatica;
                filtros.Add(_filtroContratoBancarioPorRemessaAutomatica);
            }

            if (filtro.RetornoAutomatico)
            {
                _filtroContratoBancarioPorRetornoAutomatico.RetornoAutomatico = filtro.RetornoAutomatico;
                filtros.Add(_filtroContratoBancarioPorRetornoAutomatico);
            }
            

            if (filtro.RegistraBoletoPelaApi)
            {
                _filtroContratoBancarioPorRegistraBoletoPelaApi.RegistraBoletoPelaApi = filtro.RegistraBoletoPelaApi;
                filtros.Add(_filtroContratoBancarioPorRegistraBoletoPelaApi);
            }

            // A single status filter takes both flags, so asking for active and inactive together
            // passes both through.
            if (filtro.Ativo || filtro.Inativo)
            {
                _filtroContratoBancarioPorStatus.Ativo = filtro.Ativo;
                _filtroContratoBancarioPorStatus.Inativo = filtro.Inativo;
                filtros.Add(_filtroContratoBancarioPorStatus);
            }
            
            if (filtro.BancosIds.Any())
            {
                _filtroContratoBancarioPorBancosIds.BancosIds = filtro.BancosIds;
                filtros.Add(_filtroContratoBancarioPorBancosIds);
            }

            // Descricao is sent only when it is non-empty. How it is matched is decided by the
            // filter object.
            if (!string.IsNullOrEmpty(filtro.Descricao))
            {
                _filtroContratoBancarioPorDescricao.Descricao = filtro.Descricao;
                filtros.Add(_filtroContratoBancarioPorDescricao);
            }
            
            // ObterPorFormaDePagamentoOuExcessao relies on this criterion together with the
            // company and Ativo criteria.
            if (!filtro.FormasDePagamento.Any()) return filtros;
            
            _filtroContratoBancarioPorFormaDePagamento.FormasDePagamento = filtro.FormasDePagamento;
            filtros.Add(_filtroContratoBancarioPorFormaDePagamento);

            return filtros;
        }

        public void PreencherBanco(ContratoBancario contrato)
        {
            // The lookup goes by bank number first. If nothing is found, it falls back to the
            // first licence that carries a bank code. Licencas must already be loaded, because a
            // null list throws here.
            var banco = _todosOsBancos.ObterPor(contrato.BancoNumero, contrato.EmpresaLocal?.BancoDeDados);
            // Example: header number "" and licences with codes "" and "237". The lookup tries ""
            // first, then "237" from the first licence with a code.
            if (banco == null && contrato.Licencas.Any())
            {
                var licenca = contrato.Licencas.FirstOrDefault(x => !string.IsNullOrEmpty(x.BancoCodigo));
                if (licenca != null)
                {
                    banco = _todosOsBancos.ObterPor(licenca.BancoCodigo, contrato.EmpresaLocal?.BancoDeDados);
                }
            }
            if (banco == null) return;
            // On success BancoNumero is overwritten with the found bank's code. Later prefix
            // checks such as EhBancoItau then see the code as stored for that bank.
            contrato.BancoId = banco.Id;
            contrato.BancoNumero = banco.Codigo;
            contrato.BancoNome = $"{banco.Codigo} - {banco.Nome}";
        }

        public bool HabilitaUsoRateioDeCredito(ContratoBancario contratoBancario)
        {
            // The bank is resolved only when the number is blank, so a number that is already set
            // is trusted as it stands.
            if (string.IsNullOrEmpty(contratoBancario.BancoNumero?.Trim())) {PreencherBanco(contratoBancario);}

            // EhBancoItau is a prefix test, so both "341" and "3410" turn on the credit
            // apportionment.
            return EhBancoItau(contratoBancario.BancoNumero);
        }

        public bool HabilitaParametrosContasAReceberEContabilizacaoRetorno(ContratoBancario contrato)
        {
            // Plain negation of NaoConsiderarConfiguracaoMoedas. Salvar uses the same flag when it
            // forces NaoContabilizarRetorno.
            return !contrato.NaoConsiderarConfiguracaoMoedas;
        }

        private void PreencherEmpresasDoContrato(ContratoBancario contrato)
        {
            // The main company is fetched together with the linked companies in one query. Missing
            // names become an empty string.
            contrato.Empresas = _todosOsContratoBancarioEmpresa.ObterTodosPor(contrato.Codigo);

            var empresasIds = new List<int>();
            if(contrato.Empresas.Any()) empresasIds.AddRange(contrato.Empresas.Select(x => x.EmpresaCodigo));
            
            // The main company is always appended, even when it is also a linked company. For
            // example, links 3 and 5 with main company 3 give the id list [3, 5, 3].
            empresasIds.Add(contrato.EmpresaId);

            var filtro = new FiltroEmpresaLocal { Codigos = empresasIds };
            var empresas = _servicoDeEmpresaLocal.ObterPor(filtro);

            // EmpresaLocal becomes null when the main company is not found. Later steps read it
            // through ?. operators.
            var empresa = empresas.FirstOrDefault(e => e.Codigo == contrato.EmpresaId);
            contrato.EmpresaLocal = empresa;
            contrato.EmpresaNome = empresa?.NomeDaEmpresa ?? "";
            
            contrato.Empresas.ForEach(em =>
            {
                var empresaDb = empresas.FirstOrDefault(e => e.Codigo == em.EmpresaCodigo);
                em.EmpresaNome = empresaDb?.NomeDaEmpresa ?? "";
            });
        }

        private void PreencherFormasDePagamento(ContratoBancario contrato)
        {
            // Collects the payment method codes of every company link plus the main one, so one
            // query serves every name on the contract.
            var formaDePagamentoCodigos = new List<string>();

            if (contrato.Empresas.Any())
                formaDePagamentoCodigos.AddRange(contrato.Empresas.Select(x => x.FormaDePagamentoCodigo));
            if (!string.IsNullOrEmpty(contrato.FormaDePagamento))
                formaDePagamentoCodigos.Add(contrato.FormaDePagamento);
            var formasDePagamento = _todasAsFormasDePagamento.ObterPor(formaDePagamentoCodigos);

            // The ternary only turns a null main code into "" before comparing. When nothing
            // matches, the main name falls back to empty.
            var formaDePagamento = formasDePagamento.FirstOrDefault(f =>
                f.Codigo == (string.IsNullOrEmpty(contrato.FormaDePagamento) ? "" : contrato.FormaDePagamento));

            contrato.FormaDePagamentoNome = formaDePagamento?.Descricao ?? "";
            
            contrato.Empresas.ForEach(f =>
            {            
                // Link names come from the same result set. A link whose code is null or unknown
                // gets an empty name.
                var formaDePagamentoEmpresa = formasDePagamento.FirstOrDefault(f1 => f1.Codigo == f.FormaDePagamentoCodigo);
                f.FormaDePagamentoNome = formaDePagamentoEmpresa?.Descricao ?? "";
            });
        }

        private void PreencherContasContabeis(ContratoBancario contrato)
        {
            // Blank entries are placeholders that are filtered out before the lookup. Only real
            // codes reach the SAP account query.
            var listaDeContas = new List<string>{
                contrato.ContaContabil ?? " ", 
                contrato.ContaContabilBaixa ?? " ", 
                contrato.ContaContabilBaixaCartorio ?? " ", 
                contrato.ContaContabilDesconto ?? " ", 
                contrato.ContaContabilDespesa ?? " ",
                contrato.ContaContabilIof ?? " ", 
                contrato.ContaContabilJuros ?? " ", 
                contrato.ContaContabilMultaJuros ?? " ", 
                contrato.ContaContabilDescontoPadrao ?? " ",
                contrato.ParametroCustodiaDeCheque?.ContaContabilCustodia ?? "" ,
                contrato.ParametroCustodiaDeCheque?.ContaContabilDespesaBancaria ?? ""
            };

            // Each company link adds its write-off, discount and bank accounts to the same list.
            contrato.Empresas.ForEach(e =>
            {
                listaDeContas.Add(e.ContaContabilParaBaixa ?? " ");
                listaDeContas.Add(e.ContaContabilParaDesconto ?? "");
                listaDeContas.Add(e.ContaContabilBanco ?? "");
            });
            
            // Drops the " " and "" placeholders. For example, [" ", "1.1", "", "2.3"] becomes
            // ["1.1", "2.3"].
            listaDeContas = listaDeContas.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            // One query for all the contract's accounts, run in the main company's database. A
            // null EmpresaLocal passes a null database name.
            var contasContabilContrato = _todosOsSboContaContabil.ObterPor(listaDeContas, contrato.EmpresaLocal?.BancoDeDados);

            // When no account matches, link names fall back to a single space. The header names
            // below become null instead.
            contrato.Empresas.ForEach(e =>
            {
                var contaParaBaixa = contasContabilContrato.FirstOrDefault(x => x.Codigo == e.ContaContabilParaBaixa);
                e.ContaContabilParaBaixaNome = contaParaBaixa?.Nome ?? " ";
                var contaParaDesconto = contasContabilContrato.FirstOrDefault(x => x.Codigo == e.ContaContabilParaDesconto);
                e.ContaContabilParaDescontoNome =  contaParaDesconto?.Nome ?? " ";
                var contaBanco = contasContabilContrato.FirstOrDefault(x => x.Codigo == e.ContaContabilBanco);
                e.ContaContabilBancoNome =  contaBanco?.Nome ?? " ";
                
                // This addition comes after the lookup, so it has no effect on the names already
                // resolved.
                listaDeContas.Add(e.ContaContabilParaDesconto ?? "");
            });

            // The header names all follow one pattern. An empty code leaves the name as it was, a
            // code with no matching account sets the name to null, and a match copies the
            // account's Nome.
            if (!string.IsNullOrEmpty(contrato.ContaContabil))
                contrato.ContaContabilNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabil)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilBaixa))
                contrato.ContaContabilBaixaNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilBaixa)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilBaixaCartorio))
                contrato.ContaContabilBaixaCartorioNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilBaixaCartorio)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilDesconto))
                contrato.ContaContabilDescontoNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilDesconto)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilDespesa))
                contrato.ContaContabilDespesaNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilDespesa)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilJuros))
                contrato.ContaContabilJurosNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilJuros)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilIof))
                contrato.ContaContabilIofNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilIof)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilMultaJuros))
                contrato.ContaContabilMultaJurosNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilMultaJuros)?.Nome;
            
            if (!string.IsNullOrEmpty(contrato.ContaContabilDescontoPadrao))
                contrato.ContaContabilDescontoPadraoNome =
                    contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ContaContabilDescontoPadrao)?.Nome;

            // The custody names follow the same pattern, and only when custody parameters were
            // loaded.
            if (contrato.ParametroCustodiaDeCheque != null)
            {
                if (!string.IsNullOrEmpty(contrato.ParametroCustodiaDeCheque.ContaContabilCustodia))
                    contrato.ParametroCustodiaDeCheque.ContaContabilCustodiaNome =
                        contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ParametroCustodiaDeCheque.ContaContabilCustodia)?.Nome;
                
                if (!string.IsNullOrEmpty(contrato.ParametroCustodiaDeCheque.ContaContabilDespesaBancaria))
                    contrato.ParametroCustodiaDeCheque.ContaContabilDespesaBancariaNome =
                        contasContabilContrato?.FirstOrDefault(x => x.Codigo == contrato.ParametroCustodiaDeCheque.ContaContabilDespesaBancaria)?.Nome;
            }
        }

        public List<ContratoBancario> ObterTodosComLicenca(EmpresaLocal empresaLocal = null)
        {
            // ComLicencas without ComLinhas takes the branch of ObterPor that decrypts the keys
            // and fills the licences for every contract.
            var filtro = new FiltroContratoBancario { ComLicencas = true };

            List<ContratoBancario> contratoBancarios;
            // With a company given, the filter covers every company in that company's database,
            // not just that one. Without a company, no company criterion is sent.
            if (empresaLocal != null)
            {
                var empresas = _servicoDeEmpresaLocal.ObterPor(empresaLocal.BancoDeDados);
                var empresasIds = empresas.Select(x => x.Codigo).ToList();
                filtro.EmpresasIds = empresasIds;
            }
            
            contratoBancarios = ObterPor(filtro);

            return contratoBancarios;
        }

        public List<ContratoBancario> ObterTodos(bool preencherCombo = false)
        {
            // Headers only: no lines, no licences and no key decryption.
            var todosOsContratoBancario = _todosOsContratoBancario.ObterTodos();
            PreencherCombos(preencherCombo,todosOsContratoBancario);
            return todosOsContratoBancario;
        }

        /// <summary>
        /// Loads all companies, banks and items once and matches them in memory. Missing matches
        /// still produce text such as " - ". The bank is matched by Id here, not by number.
        /// </summary>
        private void PreencherCombos(bool preencherCombos, List<ContratoBancario> contratoBancarios)
        {
            if(!preencherCombos) return;
            // Null or empty lists return before the three full-table loads below.
            if (contratoBancarios == null || !contratoBancarios.Any()) return;
            
            // Companies, banks and items are each read once in full, however many contracts are
            // passed in.
            var empresas = _servicoDeEmpresaLocal.ObterTodas();
            var bancos = _todosOsBancos.ObterTodos();
            var itensAdiantamentoCliente = _todosOsSboItem.ObterTodosPor();

            contratoBancarios.ForEach(contrato =>
            {
                var empresa = empresas.FirstOrDefault(x => x.Codigo == contrato.EmpresaId);
                var banco = bancos.FirstOrDefault(x => x.Id == contrato.BancoId);
                var itemAdiantamentoCliente = itensAdiantamentoCliente.FirstOrDefault(x => x.Codigo == contrato.CodigoItemAdiantamentoParaCliente);
                // For company 7 named X, the text is "7 - X".
                contrato.EmpresaDescricao = $"{empresa?.Codigo} - {empresa?.NomeDaEmpresa}";
                // The modality text comes from the enum's description through GetDescription.
                contrato.ModalidadeDescricao = contrato.ModalidadeEnum.GetDescription();
                contrato.BancoDescricao = $"{banco?.Id} - {banco?.Nome}";
                // Items are matched by Codigo against CodigoItemAdiantamentoParaCliente.
                contrato.ItemAdiantamentoParaClienteDescricao = $"{itemAdiantamentoCliente?.Codigo} - {itemAdiantamentoCliente?.Nome}";
            });
        }
        
        /// <summary>
        /// Saves either a new or an existing contract. It loads the stored copy first.
        /// SalvarIncluir acts only when no stored copy exists, and SalvarAtualizar only when one
        /// does, so exactly one of them does the work. Both run inside one outer transaction,
        /// together with the user-field creation steps.
        /// </summary>
        public void Salvar(ContratoBancario contratoBancario)
        {
            // Loads with lines but without combos. The child collections of the stored copy are
            // the baseline that the remove, insert and update diffs compare against.
            var contratoBancarioDoBanco = ObterPor(contratoBancario.Codigo, true, false);

            // This outer scope covers the row writes and the user-field creation. SalvarIncluir
            // and SalvarAtualizar open their own scopes inside it.
            using (var transacao = _controleDeTransacao.Crie())
            {
                // Only an explicit false clears the two message flags. A null BancoEmiteBoleto
                // leaves them untouched.
                if (contratoBancario.BancoEmiteBoleto == false)
                {
                    // The chained assignment sets both flags to false in one statement.
                    contratoBancario.GerarMensagem7FrenteBoleto = contratoBancario.GerarRemessaMensagemCustomizadaItauNfse = false;
                }
                
                if (contratoBancario.TipoProtestoNegativacaoEnum == TipoProtestoNegativacaoEnum.NaoProtestar)
                {
                    // decimal.Zero.To<int>() yields 0, so a contract that does not protest always
                    // stores zero protest days.
                    contratoBancario.ProtestarEmDias = decimal.Zero.To<int>();
                }

                // DateTime.MinValue means no token validity was set. Storing yesterday's date
                // marks the token as already expired, so the next API call requests a new token.
                if (contratoBancario.ValidadeTokenApi == DateTime.MinValue)
                    contratoBancario.ValidadeTokenApi = DateTime.Now.AddDays(-1);

                // NaoContabilizarRetorno can stay true only when NaoConsiderarConfiguracaoMoedas
                // is false. Otherwise it is forced to false.
                contratoBancario.NaoContabilizarRetorno = !contratoBancario.NaoConsiderarConfiguracaoMoedas &&
                                                          contratoBancario.NaoContabilizarRetorno;

                // Writing off receivables on the return account turns off posting of the return
                // and posting through the return's bank account. This overrides the previous rule.
                if (contratoBancario.BaixarCrNaContaDoRetorno)
                {
                    // Worked case: NaoConsiderarConfiguracaoMoedas true and NaoContabilizarRetorno
                    // true give false from the rule above. BaixarCrNaContaDoRetorno true then
                    // turns it back to true here.
                    contratoBancario.NaoContabilizarRetorno = true;
                    contratoBancario.ContabilizarPelaContaBancariaDoRetorno = false;
                }

                // Runs last among the flag rules. For BeldeLor vendor layouts it clears all
                // three posting flags, including any set by BaixarCrNaContaDoRetorno above.
                AplicarRestricoesDeContabilizacaoDoVendorSeNecessario(contratoBancario);

                // Both calls are safe to make in sequence. Each returns at once unless its own
                // condition on the stored copy holds.
                SalvarIncluir(contratoBancario, contratoBancarioDoBanco);
                // For a new contract, SalvarIncluir has already set the generated code by now.
                // SalvarAtualizar still returns at once, because the stored copy it receives is
                // the null that was loaded before the insert.
                SalvarAtualizar(contratoBancario, contratoBancarioDoBanco);

                // User fields are created after the contract rows, still inside the same
                // transaction. Each one depends on its own option being on.
                if (contratoBancario.GerarMensagem7FrenteBoleto)
                    _todosOsContratoBancarioCriacaoDeCampoDeUsuario.CriarCamposDeUsuario(contratoBancario.EmpresaLocal);
                if (contratoBancario.GravarQueryNfseNoBoleto)
                    _todosOsContratoBancarioCriacaoDeCampoDeUsuario.CriarCamposDeUsuarioQueryNfse(contratoBancario.EmpresaLocal);
                if (contratoBancario.BuscarIdentificacaoClienteNoBancoNoDocumento) 
                    _todosOsContratoBancarioCriacaoDeCampoDeUsuario.CriarCamposDeUsuarioIdentificaaoClienteNoDocumento(contratoBancario.EmpresaLocal);
                if (contratoBancario.ConsiderarMultaJurosDoDocumento)
                    _todosOsContratoBancarioCriacaoDeCampoDeUsuario.CriarCamposDeUsuarioMultaJurosNoDocumento(contratoBancario.EmpresaLocal);

                // Reached only when no step above threw. Any exception leaves the outer scope
                // uncompleted.
                transacao.Complete();
            }
        }

        public void AtualizarSemLinhas(ContratoBancario contratoBancario)
        {
            // Applies the same token rule as Salvar. Otherwise the header is written as given,
            // with no validation, key encryption, child rows or audit log.
            if (contratoBancario.ValidadeTokenApi == DateTime.MinValue)
                contratoBancario.ValidadeTokenApi = DateTime.Now.AddDays(-1);
            _todosOsContratoBancario.Atualizar(contratoBancario);
        }

        /// <summary>
        /// Updates an existing contract and then diffs every child collection by key. Removals run
        /// first, then inserts, then updates. Every logged change is collected into one list and
        /// written at the end.
        /// </summary>
        private void SalvarAtualizar(ContratoBancario contratoBancario, ContratoBancario contratoBancarioDoBanco)
        {
            if(contratoBancarioDoBanco == null || contratoBancario == null) return;

            // Credit apportionment between branches is allowed only for Itaú. Any other bank
            // forces the option off before saving.
            if (!HabilitaUsoRateioDeCredito(contratoBancario))
            {
                // HabilitaUsoRateioDeCredito may call PreencherBanco when BancoNumero is blank.
                // That can change the bank fields before the comparison below.
                contratoBancario.UtilizarRateioCreditoEntreFilial = false;
            }

            // Audit rows from the header and from every child diff accumulate here until
            // SalvarLogSeNecessario.
            var listaParaLog = new List<LogCadastro>();

            using (var transacao = _controleDeTransacao.Crie())
            {
                // The image is replaced before the comparison. A new image gives the header a new
                // ArquivoImagemCustomizadaBanco, which counts as a change.
                IncluirOuAtualizarArquivoImagemCustomizadaBancoSeNecessario(contratoBancario);
                
                // This comparison must run before the keys are encrypted. Once the keys are
                // encrypted, the two copies no longer compare equal on plaintext, and every save
                // would count as a change.
                var precisaAtualizarContratoBancario =
                    !contratoBancario.PublicInstancePropertiesEqual(contratoBancarioDoBanco);

                // The stored copy is encrypted as well. PropriedadePublicaDiferente then compares
                // ciphertext with ciphertext, so the audit log never receives plaintext keys.
                CriptografaChavesESenhasCasoNecessario(contratoBancarioDoBanco);
                CriptografaChavesESenhasCasoNecessario(contratoBancario);

                if (precisaAtualizarContratoBancario)
                {
                    // An active contract always has an empty inactivation date. An inactive
                    // contract without one receives the current time in general ("G") format.
                    if (!contratoBancario.Inativo)
                    {
                        // Example: reactivating a contract clears its stored inactivation date.
                        // Inactivating one that has no date stamps the current time, formatted
                        // with the current culture's general pattern.
                        contratoBancario.DataInativacao = string.Empty;
                    }
                    
                    if (contratoBancario.Inativo && string.IsNullOrEmpty(contratoBancario.DataInativacao))
                    {
                        contratoBancario.DataInativacao = DateTime.Now.ToString("G");
                    }
                    
                    // Validation runs only when the header changed. If it throws, the enclosing
                    // transaction is never completed.
                    _validadorDeContratoBancario.ValideParaAtualizar(contratoBancario);
                    // Only the header row is written here. The child rows follow in the diff
                    // steps.
                    _todosOsContratoBancario.Atualizar(contratoBancario);
                    // Log rows are tagged with the contract code. Field names are prefixed with
                    // the class name, for example "ContratoBancario => Descricao".
                    var logAlterado = contratoBancario.PropriedadePublicaDiferente(contratoBancarioDoBanco);
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+ f.Campo;
                    });
                    listaParaLog.AddRange(logAlterado);
                }

                if (contratoBancario.ContratoLayout != null)
                {
                    // A layout record is written only when the front or back layout holds data.
                    // The record's Id is always the contract code, which makes it one-to-one with
                    // the contract.
                    if ((contratoBancario.ContratoLayout.Layout?.Length ?? 0) > 0 ||
                        (contratoBancario.ContratoLayout.LayoutVerso?.Length ?? 0) > 0)
                    {
                        // An Id above 0 chooses update, otherwise insert. Both branches set Id to
                        // the contract code before writing.
                        if (contratoBancario.ContratoLayout.Id > 0)
                        {
                            contratoBancario.ContratoLayout.Id = contratoBancario.Codigo;
                            _todosOsContratoBancarioLayout.Atualizar(contratoBancario.ContratoLayout);
                        }
                        else
                        {
                            contratoBancario.ContratoLayout.Id = contratoBancario.Codigo;
                            _todosOsContratoBancarioLayout.Incluir(contratoBancario.ContratoLayout);
                        }
                    }
                }
                
                if (contratoBancario.ParametroCustodiaDeCheque != null)
                {
                    // A Codigo above 0 chooses update, otherwise insert. Both branches set
                    // ContratoId to the contract code.
                    if (contratoBancario.ParametroCustodiaDeCheque.Codigo > 0)
                    {
                        contratoBancario.ParametroCustodiaDeCheque.ContratoId = contratoBancario.Codigo;
                        _todosOsContratoBancarioCustodiaDeCheque.Atualizar(contratoBancario.ParametroCustodiaDeCheque);
                    }
                    else
                    {
                        contratoBancario.ParametroCustodiaDeCheque.ContratoId = contratoBancario.Codigo;
                        _todosOsContratoBancarioCustodiaDeCheque.Incluir(contratoBancario.ParametroCustodiaDeCheque);
                    }
                }

                // Card brands are replaced, not diffed. All rows are deleted, and then every brand
                // is re-inserted with Codigo reset to 0. A null list leaves the stored brands
                // alone, while an empty list deletes them all.
                if (contratoBancario.BandeirasCartao != null)
                {
                    _todosOsContratoBancarioBandeiraCartao.RemoverPor(contratoBancario.Codigo);
                    contratoBancario.BandeirasCartao.ForEach(bandeiraCartao =>
                    {
                        bandeiraCartao.Codigo = 0;
                        bandeiraCartao.ContratoId = contratoBancario.Codigo;
                    });
                    _todosOsContratoBancarioBandeiraCartao.Incluir(contratoBancario.BandeirasCartao);
                }

                // Order matters here. Removal prunes the incoming lists as well, so the insert and
                // update diffs do not see deleted keys.
                SalvarRemoverItens(contratoBancario, contratoBancarioDoBanco, listaParaLog);
                SalvarIncluirItens(contratoBancario, contratoBancarioDoBanco, listaParaLog);
                SalvarAtualizarItens(contratoBancario, contratoBancarioDoBanco, listaParaLog);
                // The log is written last inside this scope, so an exception in any earlier step
                // prevents the log write.
                SalvarLogSeNecessario(listaParaLog);
                
                transacao.Complete();
            }
        }

        private void SalvarLogSeNecessario(List<LogCadastro> listaParaLog)
        {
            if(!listaParaLog.Any()) return;
            // Each row gets the addon database name as its Ambiente, then all rows are inserted in
            // one call.
            listaParaLog.ForEach(f => f.Ambiente = _bancoDeDadosAddon.BancoDeDados);
            _servicoLogCadastro.Incluir(listaParaLog);
        }

        /// <summary>
        /// Only runs when a new image file name is given and a custom image is turned on. The
        /// previous image file is deleted and replaced, and the new file id is stored on the
        /// contract.
        /// </summary>
        private void IncluirOuAtualizarArquivoImagemCustomizadaBancoSeNecessario(ContratoBancario contratoBancario)
        {
            if (string.IsNullOrEmpty(contratoBancario.NomeDoArquivoParaNovaImagemCustomizada)
                || !contratoBancario.UsarImagemBancoCustomizada) return;

            _todosOsDeArquivosCobranca.Remover(new List<int>{ contratoBancario.ArquivoImagemCustomizadaBanco });
            // LerArquivo reads the file named in NomeDoArquivoParaNovaImagemCustomizada. Incluir
            // returns the id that is then stored on the contract.
            var arquivoCobranca = _todosOsDeArquivosCobranca.LerArquivo(contratoBancario.NomeDoArquivoParaNovaImagemCustomizada);
            var arquivoCobrancaId = _todosOsDeArquivosCobranca.Incluir(arquivoCobranca);

            contratoBancario.ArquivoImagemCustomizadaBanco = arquivoCobrancaId;
        }

        /// <summary>
        /// Anything present in the stored copy but missing from the incoming contract is deleted.
        /// Companies match by EmpresaCodigo. Identifications match by Id. Every other collection
        /// matches by Codigo.
        /// </summary>
        private void SalvarRemoverItens(ContratoBancario contratoBancario, ContratoBancario contratoBancarioDoBanco, List<LogCadastro> listaParaLog)
        {
            // Companies are keyed by EmpresaCodigo. A company that the incoming list still holds
            // always matches its stored link and is handled as a possible update, never as a
            // deletion.
            var empresasIds = contratoBancario.Empresas.Select(x => x.EmpresaCodigo).ToList();
            var empresasDoContratoRemover =
                contratoBancarioDoBanco.Empresas.Where(a => !empresasIds.Contains(a.EmpresaCodigo)).ToList();
            if (empresasDoContratoRemover.Any())
            {
                // The rows are deleted first, and their log entries are then built from the stored
                // objects.
                _todosOsContratoBancarioEmpresa.Remover(empresasDoContratoRemover);
                empresasDoContratoRemover.ForEach(x =>
                {
                    // A deletion is logged as a diff against an empty object. The values are then
                    // swapped, so the old value holds the deleted data and the new value is empty.
                    var logAlterado = x.PropriedadePublicaDiferente(new ContratoBancarioEmpresa());
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        // Classe is overwritten with "ContratoBancario" after Campo has used it,
                        // so every row is grouped under the contract.
                        f.Classe = "ContratoBancario";
                        f.ValorAntigo = f.ValorNovo;
                        f.ValorNovo = "";
                    });
                    listaParaLog.AddRange(logAlterado);
                });
            }
            
            var acoesRemessasIds = contratoBancario.AcoesDaRemessa.Select(x => x.Codigo).ToList();
            // Example: stored actions {4, 6, 9} and incoming actions {4, 0} mark 6 and 9 for
            // deletion.
            var acoesRemessaRemover = contratoBancarioDoBanco.AcoesDaRemessa.Where(a => !acoesRemessasIds.Contains(a.Codigo)).ToList();
            if (acoesRemessaRemover.Any())
            {
                contratoBancario.AcoesDaRemessa.RemoveAll(acaoRemessa => acoesRemessaRemover.Select(r => r.Codigo).Contains(acaoRemessa.Codigo));
                _todosOsContratoBancarioAcoesDaRemessa.Remover(acoesRemessaRemover);
                acoesRemessaRemover.ForEach(x =>
                {
                    var logAlterado =x.PropriedadePublicaDiferente(new ContratoBancarioAcoesDaRemessa());
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                        f.ValorAntigo = f.ValorNovo;
                        f.ValorNovo = "";
                    });
                    listaParaLog.AddRange(logAlterado);
                });
            }

            var licencasIds = contratoBancario.Licencas.Select(x => x.Codigo).ToList();
            var licencasRemover = contratoBancarioDoBanco.Licencas.Where(s => !licencasIds.Contains(s.Codigo)).ToList();
            if (licencasRemover.Any())
            {
                contratoBancario.Licencas.RemoveAll(x => licencasRemover.Select(r => r.Codigo).Contains(x.Codigo));
                // Removing a licence also removes its stored billing file.
                var arquivosCobrancaParaRemoverIds = licencasRemover.Select(l=> l.ArquivoId).ToList();
                _todosOsDeArquivosCobranca.Remover(arquivosCobrancaParaRemoverIds);
                _todosOsContratoBancarioLicenca.Remover(licencasRemover);
                licencasRemover.ForEach(x =>
                {
                    var logAlterado =x.PropriedadePublicaDiferente(new ContratoBancarioLicenca());
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                        f.ValorAntigo = f.ValorNovo;
                        f.ValorNovo = "";
                    });
                    listaParaLog.AddRange(logAlterado);
                });
            }

            // From here on, deletions write no audit rows, unlike the companies, actions and
            // licences above.
            var camposCustomizadosIds = contratoBancario.CampoCustomizados.Select(c => c.Codigo).ToList();
            var camposCustomizadosRemover = contratoBancarioDoBanco.CampoCustomizados.Where(c => !camposCustomizadosIds.Contains(c.Codigo)).ToList();
            if (camposCustomizadosRemover.Any())
            {
                contratoBancario.CampoCustomizados.RemoveAll(x => camposCustomizadosRemover.Select(r => r.Codigo).Contains(x.Codigo));
                _todosOsContratoBancarioCampoCustomizado.Remover(camposCustomizadosRemover);
            }

            var parametrosApiIds = contratoBancario.ParametrosApi.Select(x => x.Codigo).ToList();
            var parametrosApiRemover = contratoBancarioDoBanco.ParametrosApi.Where(p => !parametrosApiIds.Contains(p.Codigo)).ToList();
            if (parametrosApiRemover.Any())
            {
                contratoBancario.ParametrosApi.RemoveAll(x => parametrosApiRemover.Select(r => r.Codigo).Contains(x.Codigo));
                _todosOsContratoBancarioParametrosApi.Remover(parametrosApiRemover.ToList());
            }

            // An identification whose Id was changed on the incoming side counts as one deletion
            // of the stored row plus one insert of the new row.
            var identificadorClienteNoBancoIds =contratoBancario.IdentificacoesClienteNoBanco.Select(i => i.Id).ToList();
            var identificadorClienteNoBancoRemover = contratoBancarioDoBanco.IdentificacoesClienteNoBanco.Where(x => !identificadorClienteNoBancoIds.Contains(x.Id)).ToList();
            if (identificadorClienteNoBancoRemover.Any())
            {
                contratoBancario.IdentificacoesClienteNoBanco.RemoveAll(x => identificadorClienteNoBancoRemover.Select(r => r.Id).Contains(x.Id));
                _todosOsContratoBancarioIdentificacaoClienteNoBanco.Remover(identificadorClienteNoBancoRemover.ToArray());
            }
            
            var layoutBoletoIds = contratoBancario.LayoutsBoleto.Select(x => x.Codigo).ToList();
            var layoutsDeBoletosParaRemover = contratoBancarioDoBanco.LayoutsBoleto.Where(x => !layoutBoletoIds.Contains(x.Codigo)).ToList();
            if (layoutsDeBoletosParaRemover.Any())
            {
                _todosOsContratoBancarioLayoutBoleto.Remover(layoutsDeBoletosParaRemover);
                contratoBancario.LayoutsBoleto.RemoveAll(x => layoutsDeBoletosParaRemover.Select(r => r.Codigo).Contains(x.Codigo));
            }
            
            var querysIds = contratoBancario.Querys.Select(x => x.Codigo).ToList();
            var querysParaRemover = contratoBancarioDoBanco.Querys.Where(x => !querysIds.Contains(x.Codigo)).ToList();
            // Early return on purpose: queries are the last collection handled here.
            if (!querysParaRemover.Any()) return;
            _todosOsContratoBancarioQuery.Remover(querysParaRemover);
            contratoBancario.Querys.RemoveAll(x => querysParaRemover.Select(r => r.Codigo).Contains(x.Codigo));
        }

        /// <summary>
        /// Updates the children present in both copies. For each collection it takes the incoming
        /// items whose key also exists in the stored copy, narrows them with ObterDiferentesPor to
        /// those that differ, writes them and logs the differences. API parameters are written
        /// without narrowing, and boleto layouts and queries are written without narrowing or logs.
        /// </summary>
        private void SalvarAtualizarItens(ContratoBancario contratoBancario, ContratoBancario contratoBancarioDoBanco, List<LogCadastro> listaParaLog)
        {
            // When both custody codes match, including both null, the differences are logged (two
            // null parameters differ in nothing).
            if (contratoBancario.ParametroCustodiaDeCheque?.Codigo == contratoBancarioDoBanco.ParametroCustodiaDeCheque?.Codigo)
            {
                var logAlterado = contratoBancario.ParametroCustodiaDeCheque.PropriedadePublicaDiferente(contratoBancarioDoBanco.ParametroCustodiaDeCheque);
                logAlterado.ForEach(f =>
                {
                    f.Objeto = contratoBancario.Codigo.ToString();
                    f.Campo = f.Classe +" => "+f.Campo;
                    f.Classe = "ContratoBancario";
                });
                listaParaLog.AddRange(logAlterado);
            }
            
                // Example: stored companies {3, 5} and incoming {3, 7} leave only 3 as a
                // candidate. Company 7 is an insert, and 5 was removed earlier.
                var empresasIds = contratoBancarioDoBanco.Empresas.Select(x => x.EmpresaCodigo).ToList();
                var empresasDoContrato = contratoBancario.Empresas.Where(a => empresasIds.Contains(a.EmpresaCodigo)).ToList();
                // ObterDiferentesPor keeps only the companies whose stored counterpart differs, so
                // unchanged rows are never rewritten.
                var empresasDoContratoAtualizar =
                    empresasDoContrato.ObterDiferentesPor(contratoBancarioDoBanco.Empresas,
                        (x, c) => x.EmpresaCodigo == c.EmpresaCodigo);
                if (empresasDoContratoAtualizar.Any())
                {
                    // Changed links are checked with the same rules as new ones before they are
                    // written.
                    ValidaEmpresasDoContrato(contratoBancario, empresasDoContratoAtualizar);
                    _todosOsContratoBancarioEmpresa.Atualizar(empresasDoContratoAtualizar);
                    var logAlterado = empresasDoContratoAtualizar.ObterDiferentesParaLog(contratoBancarioDoBanco.Empresas,
                        (x, c) => x.EmpresaCodigo == c.EmpresaCodigo);
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                    });
                    listaParaLog.AddRange(logAlterado);
                }

                // "OcorrrenciaNome" is passed to ObterDiferentesPor for the narrowing, and the
                // same name is passed to PropriedadePublicaDiferente for the log below.
                var acoesRemessasIds = contratoBancarioDoBanco.AcoesDaRemessa.Select(x => x.Codigo).ToList();
                var acoesRemessas = contratoBancario.AcoesDaRemessa.Where(a => acoesRemessasIds.Contains(a.Codigo)).ToList();
                var acoesRemessasAtualizar =
                    acoesRemessas.ObterDiferentesPor(contratoBancarioDoBanco.AcoesDaRemessa,
                        (x, c) => x.Codigo == c.Codigo, "OcorrrenciaNome");
                if (acoesRemessasAtualizar.Any())
                {
                    // The discount-and-rebate rule runs on the changed actions only, before the
                    // contract-wide insert validation.
                    VerificaAcaoDaRemessaDescontoAbatimento(acoesRemessasAtualizar);
                    // On any changed remittance action the whole contract is validated with the
                    // insert rules.
                    _validadorDeContratoBancario.ValideParaIncluir(contratoBancario);
                    _todosOsContratoBancarioAcoesDaRemessa.Atualizar(acoesRemessasAtualizar);
                    acoesRemessasAtualizar.ForEach(acaoRemessa =>
                    {
                        var acaoRemessaDb =
                            contratoBancarioDoBanco.AcoesDaRemessa.FirstOrDefault(x => x.Codigo == acaoRemessa.Codigo);
                        var logAlterado = acaoRemessa.PropriedadePublicaDiferente(acaoRemessaDb, "OcorrrenciaNome");
                        logAlterado.ForEach(f =>
                        {
                            f.Objeto = contratoBancario.Codigo.ToString();
                            f.Campo =
                                $"{f.Classe} => {f.Campo} [Ocorrencia:{acaoRemessa.OcorrenciaCodigo} Status:{acaoRemessa.Status}]";
                            f.Classe = "ContratoBancario";
                        });
                        listaParaLog.AddRange(logAlterado);
                    });
                }

                // Licences use the same candidate and narrowing steps. Only the narrowed licences
                // get file handling and are written.
                var licencasIds = contratoBancarioDoBanco.Licencas.Select(x => x.Codigo).ToList();
                var licencas = contratoBancario.Licencas.Where(s => licencasIds.Contains(s.Codigo)).ToList();
                var licencasAtualizar =
                    licencas.ObterDiferentesPor(contratoBancarioDoBanco.Licencas,
                        (x, c) => x.Codigo == c.Codigo);
                if (licencasAtualizar.Any())
                {
                    licencasAtualizar.ForEach(l =>
                        {
                            l.ContratoId = contratoBancario.Codigo;
                            // Licences that originate from the bank carry no file of their own.
                            // File storage is skipped for them, but the contract link is still
                            // set.
                            if (l.OrigemBanco) return;
                            // A licence that already has a file updates it in place. One without a
                            // file gets a new file, whose id is set on the licence before the
                            // licence rows are written below.
                            if (l.ArquivoId > 0)
                            {
                                _todosOsDeArquivosCobranca.Atualizar(l.ArquivoCobranca);
                            }
                            else
                                l.ArquivoId = _todosOsDeArquivosCobranca.Incluir(l.ArquivoCobranca);
                        }
                    );
                    _todosOsContratoBancarioLicenca.Atualizar(licencasAtualizar);
                    var logAlterado = licencas.ObterDiferentesParaLog(contratoBancarioDoBanco.Licencas,
                        (x, c) => x.Codigo == c.Codigo);
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                    });
                    listaParaLog.AddRange(logAlterado);
                }

                // Custom fields follow the common pattern: candidates by Codigo, narrowing,
                // update, then log.
                var camposCustomizadosIds = contratoBancarioDoBanco.CampoCustomizados.Select(c => c.Codigo).ToList();
                var camposCustomizados = contratoBancario.CampoCustomizados.Where(c => camposCustomizadosIds.Contains(c.Codigo)).ToList();
                var camposCustomizadosAtualizar =
                    camposCustomizados.ObterDiferentesPor(contratoBancarioDoBanco.CampoCustomizados,
                        (x, c) => x.Codigo == c.Codigo);
                if (camposCustomizadosAtualizar.Any())
                {
                    _todosOsContratoBancarioCampoCustomizado.Atualizar(camposCustomizadosAtualizar);
                    var logAlterado = camposCustomizadosAtualizar.ObterDiferentesParaLog(contratoBancarioDoBanco.CampoCustomizados,
                        (x, c) => x.Codigo == c.Codigo);
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                    });
                    listaParaLog.AddRange(logAlterado);
                }

                var parametrosApiIds = contratoBancarioDoBanco.ParametrosApi.Select(c => c.Codigo).ToList();
                var parametrosApi = contratoBancario.ParametrosApi.Where(c => parametrosApiIds.Contains(c.Codigo)).ToList();
                var parametrosApiAtualizar =
                    parametrosApi.ObterDiferentesPor(contratoBancarioDoBanco.ParametrosApi,
                        (x, c) => x.Codigo == c.Codigo);
                // This checks the matched list, not the changed list. Every existing API parameter
                // is rewritten, while only the actual differences are logged.
                if (parametrosApi.Any())
                {
                    _todosOsContratoBancarioParametrosApi.Atualizar(parametrosApi);
                    var logAlterado = parametrosApiAtualizar.ObterDiferentesParaLog(contratoBancarioDoBanco.ParametrosApi,
                        (x, c) => x.Codigo == c.Codigo);
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                    });
                    listaParaLog.AddRange(logAlterado);
                }

                // Identifications use Id as their key, both in the narrowing and in the log
                // comparison.
                var identificadorClienteNoBancoIds = contratoBancarioDoBanco.IdentificacoesClienteNoBanco.Select(i => i.Id).ToList();
                var identificadorClienteNoBanco = contratoBancario.IdentificacoesClienteNoBanco.Where(x => identificadorClienteNoBancoIds.Contains(x.Id)).ToList();
                var identificadorClienteNoBancoToUpdate =
                    identificadorClienteNoBanco.ObterDiferentesPor(contratoBancarioDoBanco.IdentificacoesClienteNoBanco,
                        (x, c) => x.Id == c.Id);
                if (identificadorClienteNoBancoToUpdate.Any())
                {
                    _todosOsContratoBancarioIdentificacaoClienteNoBanco.Atualizar(identificadorClienteNoBancoToUpdate.ToArray());
                    var logAlterado = identificadorClienteNoBancoToUpdate.ObterDiferentesParaLog(contratoBancarioDoBanco.IdentificacoesClienteNoBanco,
                        (x, c) => x.Id == c.Id);
                    logAlterado.ForEach(f =>
                    {
                        f.Objeto = contratoBancario.Codigo.ToString();
                        f.Campo = f.Classe +" => "+f.Campo;
                        f.Classe = "ContratoBancario";
                    });
                    listaParaLog.AddRange(logAlterado);
                }

                var layoutDeBoletosIds = contratoBancarioDoBanco.LayoutsBoleto.Select(x => x.Codigo).ToList();
                var layoutDeBoletos = contratoBancario.LayoutsBoleto.Where(x => layoutDeBoletosIds.Contains(x.Codigo)).ToList();
                // Boleto layouts and queries that already exist are always rewritten and are not
                // logged.
                if (layoutDeBoletos.Any())
                {
                    _todosOsContratoBancarioLayoutBoleto.Atualizar(layoutDeBoletos);
                }
                
                var querysIds = contratoBancarioDoBanco.Querys.Select(x => x.Codigo).ToList();
                var querys = contratoBancario.Querys.Where(x => querysIds.Contains(x.Codigo)).ToList();
                if (querys.Any())
                {
                    _todosOsContratoBancarioQuery.Atualizar(querys);
                }
        }

        /// <summary>
        /// Inserts the children found only in the incoming copy, keyed the same way as the removal
        /// and update steps. Each new child has the contract code stamped on it before insert.
        /// Companies, remittance actions and licences also produce audit rows against an empty
        /// object. The other collections are inserted without logs.
        /// </summary>
        private void SalvarIncluirItens(ContratoBancario contratoBancario, ContratoBancario contratoBancarioDoBanco, List<LogCadastro> listaParaLog)
        {
            // A custody record with Codigo 0 is new. It is logged against an empty object with the
            // old value blank. The actual insert happens in SalvarAtualizar.
            if (contratoBancario.ParametroCustodiaDeCheque?.Codigo == 0)
            {
                var logAlterado = contratoBancario.ParametroCustodiaDeCheque.PropriedadePublicaDiferente(new ContratoBancarioParametroCustodiaDeCheque());
                logAlterado.ForEach(f =>
                {
                    f.Objeto = contratoBancario.Codigo.ToString();
                    f.Campo = f.Classe +" => "+f.Campo;
                    f.Classe = "ContratoBancario";
                    f.ValorAntigo = "";
                });
                listaParaLog.AddRange(logAlterado);
            }

            var empresasIds = contratoBancarioDoBanco.Empresas.Select(x => x.EmpresaCodigo).ToList();
                var empresasDoContratoIncluir = contratoBancario.Empresas.Where(a => !empresasIds.Contains(a.EmpresaCodigo)).ToList();
                if (empresasDoContratoIncluir.Any())
                {
                    // New companies are validated before insert. See ValidaEmpresasDoContrato for
                    // the account and company rules.
                    ValidaEmpresasDoContrato(contratoBancario, empresasDoContratoIncluir);
                    // ContratoCodigo is set only after validation, so the validation sees the
                    // links as they were sent.
                    empresasDoContratoIncluir.ForEach(f => f.ContratoCodigo = contratoBancario.Codigo);
                    _todosOsContratoBancarioEmpresa.Incluir(empresasDoContratoIncluir);
                    empresasDoContratoIncluir.ForEach(x =>
                    {
                        var logAlterado = x.PropriedadePublicaDiferente(new ContratoBancarioEmpresa());
                        logAlterado.ForEach(f =>
                        {
                            f.Objeto = contratoBancario.Codigo.ToString();
                            f.Campo = f.Classe +" => "+f.Campo;
                            f.Classe = "ContratoBancario";
                            f.ValorAntigo = "";
                        });
                        listaParaLog.AddRange(logAlterado);
                    });
                }

                var acoesRemessasIds = contratoBancarioDoBanco.AcoesDaRemessa.Select(x => x.Codigo).ToList();
                // Example: stored {4, 6} and incoming {4, 0, 0} give two inserts, both with Codigo
                // 0.
                var acoesRemessasIncluir = contratoBancario.AcoesDaRemessa.Where(a => !acoesRemessasIds.Contains(a.Codigo)).ToList();
                if (acoesRemessasIncluir.Any())
                {
                    VerificaAcaoDaRemessaDescontoAbatimento(acoesRemessasIncluir);
                    // Any new action also triggers the contract-wide insert validation.
                    _validadorDeContratoBancario.ValideParaIncluir(contratoBancario);
                    _todosOsContratoBancarioAcoesDaRemessa.Incluir(acoesRemessasIncluir);
                    acoesRemessasIncluir.ForEach(x =>
                    {
                        var logAlterado = x.PropriedadePublicaDiferente(new ContratoBancarioAcoesDaRemessa());
                        logAlterado.ForEach(f =>
                        {
                            f.Objeto = contratoBancario.Codigo.ToString();
                            f.Campo = f.Classe +" => "+f.Campo;
                            f.Classe = "ContratoBancario";
                            f.ValorAntigo = "";
                        });
                        listaParaLog.AddRange(logAlterado);
                    });
                }

                var licencasIds = contratoBancarioDoBanco.Licencas.Select(x => x.Codigo).ToList();
                var licencasIncluir = contratoBancario.Licencas.Where(s => !licencasIds.Contains(s.Codigo)).ToList();
                if (licencasIncluir.Any())
                {
                    licencasIncluir.ForEach(l =>
                        {
                            l.ContratoId = contratoBancario.Codigo;
                            if (l.OrigemBanco) return;
                            // Unlike the update path, a new licence always gets a newly inserted
                            // file, even if ArquivoId already held a value.
                            l.ArquivoId = _todosOsDeArquivosCobranca.Incluir(l.ArquivoCobranca);
                        }
                    );
                    _todosOsContratoBancarioLicenca.Incluir(licencasIncluir);
                    licencasIncluir.ForEach(x =>
                    {
                        var logAlterado = x.PropriedadePublicaDiferente(new ContratoBancarioLicenca());
                        logAlterado.ForEach(f =>
                        {
                            f.Objeto = contratoBancario.Codigo.ToString();
                            f.Campo = f.Classe +" => "+f.Campo;
                            f.Classe = "ContratoBancario";
                            f.ValorAntigo = "";
                        });
                        listaParaLog.AddRange(logAlterado);
                    });
                }

                var camposCustomizadosIds = contratoBancarioDoBanco.CampoCustomizados.Select(c => c.Codigo).ToList();
                var camposCustomizadosIncluir = contratoBancario.CampoCustomizados.Where(c => !camposCustomizadosIds.Contains(c.Codigo)).ToList();
                if (camposCustomizadosIncluir.Any())
                {
                    // Custom fields, API parameters, identifications, boleto layouts and queries
                    // are only stamped and inserted. They add no audit rows.
                    camposCustomizadosIncluir.ForEach(c => c.ContratoCodigo = contratoBancario.Codigo);
                    _todosOsContratoBancarioCampoCustomizado.Incluir(camposCustomizadosIncluir);
                }

                var parametrosApiIds = contratoBancarioDoBanco.ParametrosApi.Select(c => c.Codigo).ToList();
                var parametrosApiIncluir = contratoBancario.ParametrosApi.Where(c => !parametrosApiIds.Contains(c.Codigo)).ToList();
                if (parametrosApiIncluir.Any())
                {
                    parametrosApiIncluir.ForEach(c => c.ContratoCodigo= contratoBancario.Codigo);
                    _todosOsContratoBancarioParametrosApi.Incluir(parametrosApiIncluir);
                }

                var identificadorClienteNoBancoIds = contratoBancarioDoBanco.IdentificacoesClienteNoBanco.Select(i => i.Id).ToList();
                var identificadorClienteNoBancoToInsert = contratoBancario.IdentificacoesClienteNoBanco.Where(x => !identificadorClienteNoBancoIds.Contains(x.Id)).ToList();
                if (identificadorClienteNoBancoToInsert.Any())
                {
                    identificadorClienteNoBancoToInsert.ForEach(c => c.ContratoId = contratoBancario.Codigo);
                    _todosOsContratoBancarioIdentificacaoClienteNoBanco.Incluir(identificadorClienteNoBancoToInsert.ToArray());
                }

                var layoutsDeBoletosIds = contratoBancarioDoBanco.LayoutsBoleto.Select(x => x.Codigo).ToList();
                var layoutBoletosToInsert = contratoBancario.LayoutsBoleto.Where(x => !layoutsDeBoletosIds.Contains(x.Codigo)).ToList();
                if (layoutBoletosToInsert.Any())
                {
                    layoutBoletosToInsert.ForEach(c => c.ContratoCodigo = contratoBancario.Codigo);
                    _todosOsContratoBancarioLayoutBoleto.Incluir(layoutBoletosToInsert);
                }
                
                var querysIds = contratoBancarioDoBanco.Querys.Select(x => x.Codigo).ToList();
                var querysToInsert = contratoBancario.Querys.Where(x => !querysIds.Contains(x.Codigo)).ToList();
                // Queries are handled last, so this early return skips nothing.
                if (!querysToInsert.Any()) return;
                querysToInsert.ForEach(c => c.ContratoCodigo = contratoBancario.Codigo);
                _todosOsContratoBancarioQuery.Incluir(querysToInsert);
        }

        /// <summary>
        /// Throws as soon as any action has both AlteraAbatimento and AlteraDesconto set. Actions
        /// that set just one of them, or neither, pass.
        /// </summary>
        private void VerificaAcaoDaRemessaDescontoAbatimento(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa)
        {
            // An action may change the discount or the rebate, but not both. The rule is checked
            // on insert and again on update.
            if (acoesDaRemessa.Any(x => x.AlteraAbatimento && x.AlteraDesconto))
            {
                throw new Exception("Não pode existir ação de Remessa que altera desconto e abatimento ao mesmo tempo!");
            }
        }
        
        /// <summary>
        /// Inserts a new contract. It first writes the header to get the generated id, then stamps
        /// that id on every child collection before inserting them. The keys are encrypted before
        /// the insert.
        /// </summary>
        private void SalvarIncluir(ContratoBancario contratoBancario, ContratoBancario contratoBancarioDoBanco)
        {
            if(contratoBancarioDoBanco != null || contratoBancario == null) return;

            if (!HabilitaUsoRateioDeCredito(contratoBancario))
            {
                contratoBancario.UtilizarRateioCreditoEntreFilial = false;
            }

            // Validation runs before the transaction opens, so an invalid contract writes nothing.
            _validadorDeContratoBancario.ValideParaIncluir(contratoBancario);
            using (var transacao = _controleDeTransacao.Crie())
            {
                // On insert only the inactive case is handled. An active new contract keeps
                // whatever DataInativacao it carries.
                if (contratoBancario.Inativo && string.IsNullOrEmpty(contratoBancario.DataInativacao))
                {
                    contratoBancario.DataInativacao = DateTime.Now.ToString("G");
                }
                
                // The image is handled first, so the header inserted below already holds the new
                // file id.
                IncluirOuAtualizarArquivoImagemCustomizadaBancoSeNecessario(contratoBancario);

                // The keys are encrypted on the incoming object itself. After Salvar, the caller
                // therefore holds ciphertext in the three key fields.
                CriptografaChavesESenhasCasoNecessario(contratoBancario);
                
                // Every child insert below depends on this id. Reordering the steps would leave
                // the children linked to contract 0.
                var contratoId = _todosOsContratoBancario.Incluir(contratoBancario);

                // Codigo is written back so that the later blocks and the caller see the generated
                // code.
                contratoBancario.Codigo = contratoId;
                
                if (contratoBancario.Empresas.Any())
                {
                    contratoBancario.Empresas.ForEach(c => c.ContratoCodigo = contratoId);
                    _todosOsContratoBancarioEmpresa.Incluir(contratoBancario.Empresas);
                }

                if (contratoBancario.CampoCustomizados.Any())
                {
                    var campoCustomizados = contratoBancario.CampoCustomizados;
                    campoCustomizados.ForEach(c => c.ContratoCodigo = contratoId);
                    _todosOsContratoBancarioCampoCustomizado.Incluir(campoCustomizados);
                }

                if (contratoBancario.ParametrosApi.Any())
                {
                    contratoBancario.ParametrosApi.ForEach(c => c.ContratoCodigo = contratoId);
                    _todosOsContratoBancarioParametrosApi.Incluir(contratoBancario.ParametrosApi);
                }

                if (contratoBancario.AcoesDaRemessa.Any())
                {
                    VerificaAcaoDaRemessaDescontoAbatimento(contratoBancario.AcoesDaRemessa);
                    contratoBancario.AcoesDaRemessa.ForEach(a => a.ContratoCodigo = contratoId);
                    _todosOsContratoBancarioAcoesDaRemessa.Incluir(contratoBancario.AcoesDaRemessa);
                }
                
                if (contratoBancario.ContratoLayout != null)
                {
                    // The layout record is inserted only when its front or back holds data, and
                    // its Id is the new contract code.
                    if ((contratoBancario.ContratoLayout.Layout?.Length ?? 0) > 0 ||
                        (contratoBancario.ContratoLayout.LayoutVerso?.Length ?? 0) > 0)
                    {
                        contratoBancario.ContratoLayout.Id = contratoId;
                        _todosOsContratoBancarioLayout.Incluir(contratoBancario.ContratoLayout);
                    }
                }

                if (contratoBancario.Licencas.Any())
                {
                    contratoBancario.Licencas.ForEach(l =>
                        {
                            l.ContratoId = contratoId;
                            if (l.OrigemBanco) return;
                            // A licence that already points to a file, with ArquivoId above 0,
                            // updates that file instead of adding a new one.
                            if (l.ArquivoId > 0)
                            {
                                _todosOsDeArquivosCobranca.Atualizar(l.ArquivoCobranca);
                            }
                            else
                                l.ArquivoId = _todosOsDeArquivosCobranca.Incluir(l.ArquivoCobranca);
                        }
                    );
                    _todosOsContratoBancarioLicenca.Incluir(contratoBancario.Licencas);
                }
                
                if(contratoBancario.IdentificacoesClienteNoBanco.Any())
                {
                    contratoBancario.IdentificacoesClienteNoBanco.ForEach(c => c.ContratoId = contratoId);
                    _todosOsContratoBancarioIdentificacaoClienteNoBanco.Incluir(contratoBancario.IdentificacoesClienteNoBanco.ToArray());
                }

                // The custody parameters are always inserted here, whatever their Codigo.
                if (contratoBancario.ParametroCustodiaDeCheque != null)
                {
                    contratoBancario.ParametroCustodiaDeCheque.ContratoId = contratoBancario.Codigo;
                    _todosOsContratoBancarioCustodiaDeCheque.Incluir(contratoBancario.ParametroCustodiaDeCheque);
                }

                // Card brands are inserted only when the list is non-null and non-empty, each with
                // Codigo reset to 0.
                if (contratoBancario.BandeirasCartao != null && contratoBancario.BandeirasCartao.Any())
                {
                    contratoBancario.BandeirasCartao.ForEach(bandeiraCartao =>
                    {
                        bandeiraCartao.Codigo = 0;
                        bandeiraCartao.ContratoId = contratoBancario.Codigo;
                    });
                    _todosOsContratoBancarioBandeiraCartao.Incluir(contratoBancario.BandeirasCartao);
                }

                transacao.Complete();
            }
        }
        
        /// <summary>
        /// Encrypts the three API keys in place on the given object. Callers run it on both the
        /// stored copy and the incoming contract after comparing them, so both hold ciphertext from
        /// then on. A null key is passed straight to EncryptString, with no null check like the one
        /// on the decrypt side.
        /// </summary>
        private void CriptografaChavesESenhasCasoNecessario(ContratoBancario contratoBancario)
        {
            contratoBancario.ChaveAutenticacao1Api =
                contratoBancario.ChaveAutenticacao1Api.EncryptString();
            contratoBancario.ChaveAutenticacao2Api =
                contratoBancario.ChaveAutenticacao2Api.EncryptString();
            contratoBancario.ChaveAutenticacao3Api =
                contratoBancario.ChaveAutenticacao3Api.EncryptString();
        }

        /// <summary>
        /// Deletes a contract. The removal validation runs before any transaction is opened, so a
        /// rejected contract opens no scope.
        /// </summary>
        public void Remover(ContratoBancario contratoBancario)
        {
            // Children are deleted in the same transaction as the header, so a partial delete is
            // rolled back.
            _validadorDeContratoBancario.ValidParaRemover(contratoBancario);

            using (var transacao = _controleDeTransacao.Crie())
            {
                _todosOsContratoBancarioEmpresa.Remover(contratoBancario.Codigo);
                _todosOsContratoBancarioCampoCustomizado.Remover(contratoBancario.Codigo);
                _todosOsContratoBancarioAcoesDaRemessa.Remover(contratoBancario.Codigo);
                _todosOsContratoBancarioLicenca.Remover(contratoBancario.Codigo);
                // This repository takes an array of contract codes, here with a single element.
                _todosOsContratoBancarioIdentificacaoClienteNoBanco.Remover(new[] {contratoBancario.Codigo});
                // The header is deleted after the companies, custom fields, actions, licences and
                // identifications, and before the layout, custody and card brand rows.
                _todosOsContratoBancario.Remover(contratoBancario);
                _todosOsContratoBancarioLayout.Remover(contratoBancario.Codigo);
                _todosOsContratoBancarioCustodiaDeCheque.RemoverPor(contratoBancario.Codigo);
                _todosOsContratoBancarioBandeiraCartao.RemoverPor(contratoBancario.Codigo);
                transacao.Complete();
            }
        }

        /// <summary>
        /// Returns an unsaved copy. Every child key is reset to 0 so that Salvar treats the copy
        /// and its children as new. Licence files are copied, or replaced with empty ones, so the
        /// copy does not share file rows with the source.
        /// </summary>
        public ContratoBancario Duplicar (ContratoBancario contrato, bool preencherCombos = false)
        {
            // Reloads the contract from the store by code, so the argument supplies only Codigo
            // and OrigemNrDocumentoEnum. The reload also decrypts the keys, and the copy keeps
            // them in plaintext until it is saved.
            var contratoBancario = ObterPor(contrato.Codigo, true, preencherCombos);

            var contratoBancarioDuplicado = contratoBancario.Copy2();
            
            contratoBancarioDuplicado.Codigo = 0;
            // Company links keep their EmpresaCodigo key and lose only the contract code, which
            // SalvarIncluir sets again on save.
            contratoBancarioDuplicado.Empresas.ForEach(e => e.ContratoCodigo = 0);
            contratoBancarioDuplicado.AcoesDaRemessa?.ForEach(a => a.Codigo = 0);
            contratoBancarioDuplicado.CampoCustomizados?.ForEach(c => c.Codigo = 0);
            contratoBancarioDuplicado.ParametrosApi?.ForEach(c => c.Codigo = 0);
            contratoBancarioDuplicado.IdentificacoesClienteNoBanco?.ForEach(i => i.Id = 0);
            // ContratoLayout is dereferenced without a null check here.
            contratoBancarioDuplicado.ContratoLayout.Id = 0;
            contratoBancarioDuplicado.Data = DateTime.Today;
            // Taken from the argument, not from the reloaded contract.
            contratoBancarioDuplicado.OrigemNrDocumentoEnum = contrato.OrigemNrDocumentoEnum;
            contratoBancarioDuplicado.Licencas.ForEach(l =>
            {
                l.ArquivoCobranca = l.ArquivoCobranca?.Copy2() ?? new ArquivoCobranca();
                l.ArquivoCobranca.Codigo = 0;
                l.ArquivoId = 0;
                l.ContratoId = 0;
            });

            return contratoBancarioDuplicado;
        }

        /// <summary>
        ///     Na Multa/Juros do arquivo de retorno, o banco calcula a multa e o juros
        ///     do documento e agrega ao valor de crédito.
        ///     Também aplica para a taxa de permanência [Esse banco é ITAÚ]
        /// </summary>
        public bool ChecarSomaDeTaxaAoValorDoCredito(ContratoBancario contratoBancario, IEmpresaLocal empresaLocal,
            string layoutDeRetorno)
        {
            // The bank is found by BancoId in the given company's database. An unknown id returns
            // false.
            var banco = ObterBancoDoSap(contratoBancario, empresaLocal);
            if (banco == null)
                return false;

            if (string.IsNullOrEmpty(layoutDeRetorno))
                return false;

            // For Itaú, every return layout except debit ones adds fees to the credit. For Banco
            // do Brasil, only 240-position layouts do. Note that the BeldeLor check reads
            // the contract's own layout, not the parameter.
            if (EhBancoItau(banco.Codigo) && !layoutDeRetorno.Trim().ToUpper().Contains(SufixoLayoutDebito)) return true;

            // Example: bank "341" with layout "341_Cnab400" returns true above. With
            // "341_cnab400_debito" it falls through to here, where the result is true only for
            // prefix 001 combined with a 240 layout.
            return EhBeldeLor(banco.Codigo) && EhLayout240(contratoBancario.LayoutDeRetorno);
        }

        /// <summary>
        /// Matches by substring after trim and uppercase. For example, " bb_cnab240 " matches on
        /// CNAB240.
        /// </summary>
        private bool EhLayout240(string layoutRetorno)
        {
            return !string.IsNullOrEmpty(layoutRetorno) &&
                   (layoutRetorno.Trim().ToUpper().Contains(LayoutFebraban240) ||
                    layoutRetorno.Trim().ToUpper().Contains(LayoutCnab240) ||
                    layoutRetorno.Trim().ToUpper().Contains(LayoutCob240));
        }

        private Banco ObterBancoDoSap(ContratoBancario contratoBancario, IEmpresaLocal empresaLocal)
        {
            // Looks up the bank by the contract's BancoId in the given company's database, unlike
            // PreencherBanco, which looks up by number.
            return _todosOsBancos.ObterPor(contratoBancario.BancoId, empresaLocal?.BancoDeDados);
        }

        /// <summary>
        /// Banks are identified by the prefix of the bank number. Several of these checks throw on
        /// a null number because they do not guard for it.
        /// </summary>
        public bool EhBancoItau(string numeroDoBanco)
        {
            // Example: "341" and "3410" give true, while "0341" gives false.
            return numeroDoBanco.StartsWith("341");
        }

        public bool EhBeldeLor(string numeroDoBanco)
        {
            return numeroDoBanco.StartsWith("001");
        }

        public bool EhBancoAlfa(string numeroDoBanco)
        {
            return numeroDoBanco.StartsWith("025");
        }
        
        public bool EhBancoSicoob(string numeroDoBanco)
        {
            return numeroDoBanco.StartsWith("756");
        }

        /// <summary>
        /// True for a number starting with 237 whose contract is set to
        /// DaycovalBancoCorrespondente237, or for a number starting with 756 or 341.
        /// </summary>
        public bool PrecisaPreencherSacadorAvalista(string numeroDoBanco, ContratoBancario contratoBancario)
        {
            return EhBancoDycovalCorrespondenteBradesco(numeroDoBanco, contratoBancario) ||
                   EhBancoSicoob(numeroDoBanco) ||
                   EhBancoItau(numeroDoBanco);
        }

        /// <summary>
        /// The correspondent checks in this class share one shape: a non-blank number, the 237 or
        /// 341 prefix check, and one specific BancoCorrespondenteEnum value on the contract.
        /// </summary>
        public bool EhBancoDycovalCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contratoBancario)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contratoBancario.BancoCorrespondenteEnum ==
                   CorrespondenteBancarioEnum.DaycovalBancoCorrespondente237;
        }

        public bool EhBancoDaycoval(string numeroDoBanco)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && numeroDoBanco.StartsWith("707");
        }

        public bool EhBradesco(string numeroDoBanco)
        {
            return numeroDoBanco.StartsWith("237");
        }

        public bool EhUnicred(string numeroDoBanco)
        {
            return numeroDoBanco.StartsWith("136");
        }

        /// <summary>
        /// A null number gives false here, through ?. and ??.
        /// </summary>
        public bool EhSantander(string numeroDoBanco)
        {
            return numeroDoBanco?.StartsWith("033") ?? false;
        }

        public bool EhCitibank(string numeroDoBanco)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && numeroDoBanco.StartsWith("745");
        }

        public ContratoBancarioLicenca ObterLicenca(string arquivoNome)
        {
            return _todosOsContratoBancarioLicenca.ObterLicenca(arquivoNome);
        }

        public List<ContratoBancario> ObterTodosPor(EmpresaLocal empresaLocal)
        {
            // Every company in the given company's database is included, so contracts of the other
            // companies in that database come back as well.
            var filtro = new FiltroEmpresaLocal { BancoDeDados = empresaLocal.BancoDeDados };
            var todasAsEmpresaDoBancoDeDados = _servicoDeEmpresaLocal.ObterPor(filtro);
            var ids = todasAsEmpresaDoBancoDeDados.Select(x => x.Codigo).ToList();
            var filtroCb = new FiltroContratoBancario{ EmpresasIds = ids };
            return ObterPor(filtroCb);
        }

        /// <summary>
        /// Finds the single active contract for a company and payment method. It uses the supplied
        /// list when one is given, and otherwise queries the store. More than one match throws.
        /// When validation is on and nothing matched, it falls back to the company link table and
        /// throws if that also finds nothing.
        /// </summary>
        public ContratoBancario ObterPorFormaDePagamentoOuExcessao(EmpresaLocal empresaLocal,
            string formaDePagamento, bool validaSeOContratoEhNulo = true, List<ContratoBancario> contratos = null)
        {
            // A null or empty list counts as not supplied, so the store is queried.
            var recebeuContratos = contratos != null && contratos.Any();
            if (!recebeuContratos)
            {
                // The store path adds Ativo and ComLicencas. The supplied-list path filters only
                // on payment method and company, without checking status.
                var filtro = new FiltroContratoBancario {
                    EmpresasIds = new List<int>{empresaLocal.Codigo},
                    FormasDePagamento = new List<string>{formaDePagamento},
                    ComLicencas = true,
                    Ativo = true
                };
                contratos = ObterPor(filtro);
            }
            else
            {
                // A contract matches when the company is the main company or one of the linked
                // companies.
                contratos = contratos.Where(x => x.FormaDePagamento == formaDePagamento &&
                                                 (x.EmpresaId == empresaLocal.Codigo ||
                                                  x.Empresas.Any(e => e.EmpresaCodigo == empresaLocal.Codigo))).ToList();
            }

            // The count check runs first, so SingleOrDefault only ever sees zero or one contract.
            ComMaisDeUmContrato(formaDePagamento, contratos, empresaLocal);
            var contrato = contratos.SingleOrDefault();
            // With validation off, an empty result returns null without trying the link-table
            // fallback.
            if(validaSeOContratoEhNulo) contrato = ContratoNulo(empresaLocal, formaDePagamento, contrato);
            if (contrato == null) return null;

            // A contract taken from the caller's list that already has companies loaded is
            // returned as is. Otherwise campos, banco and empresas are loaded.
            if (recebeuContratos && contrato.Empresas.Any()) return contrato;
            
            PreencherCampos(contrato);
            PreencherBanco(contrato);
            PreencherEmpresasDoContrato(contrato);
            return contrato;
        }

        public bool EhSafraCorrespondenteBradesco(IContaCorrenteCobranca conta)
        {
            // Both prefix tests are case-sensitive. The carteira name and the bank name must each
            // start with their literal.
            var carteira = conta.Carteira;
            return !string.IsNullOrEmpty(carteira.Nome)
                   && carteira.Nome.StartsWith("Correspondente Bradesco - Carteira 09")
                   && conta.BancoNome.StartsWith("BANCO SAFRA S/A");
        }

        public bool EhBanrisul(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("041");
        }

        public bool EhLayoutCnab641(string layoutDeRemessa)
        {
            // The second condition is always true. Only the exact value CBR641, after trim and
            // case-fold, matches.
            return layoutDeRemessa != null && layoutDeRemessa.Trim() != null &&
                   layoutDeRemessa.Trim().ToUpper().Equals("CBR641");
        }

        public bool EhBancoDoNordeste(string numeroDoBanco)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && numeroDoBanco.StartsWith("004");
        }

        public bool EhCaixa(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("104");
        }

        public bool EhSafra(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("422");
        }

        public bool EhCnab400(string layoutDeRemessa)
        {
            // Matches "CNAB400" in any case, or a case-sensitive "_Cnab400" suffix. A null layout
            // throws.
            return layoutDeRemessa.ToUpper().Equals("CNAB400") || layoutDeRemessa.Contains("_Cnab400");
        }

        /// <summary>
        /// Both prefixes must match exactly as written, including case.
        /// </summary>
        public bool EhFibraCorrespondenteItau(IContaCorrenteCobranca contaCorrente)
        {
            var carteira = contaCorrente.Carteira;
            return carteira.Nome.StartsWith("Emissão Cedente Corresp. Itaú")
                   && contaCorrente.BancoNome.StartsWith("BANCO FIBRA SA");
        }

        public bool EhSifraCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.SifraBancoCorrespondente237;
        }

        public bool EhFdicCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.FDicBancoCorrespondente237;
        }

        public bool EhLsInterBankCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.LsInterBankBancoCorrespondente237;
        }

        public bool EhAthenaBancoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.AthenaBancoCorrespondente237;
        }

        public bool EhBancoParaSaBancoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.BanParaBancoCorrespondente237;
        }

        public bool EhBancoAbc(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("246");
        }

        public bool EhBancoDaycovalCorrespondenteItau(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBancoItau(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.DaycovalCorrespondente341;
        }

        public bool EhBancoPineBancoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.BancoPineCorrespondente237;
        }

        public bool EhBancoRnxFdicCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.BancoRnxFedicCorrespondente237;
        }

        public bool EhBancoSicredi(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("748");
        }

        public bool EhBancoIndustrial(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("604");
        }

        public bool EhBancoQuataInvestimentosCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum ==
                   CorrespondenteBancarioEnum.BancoQuataInvestimentosCorrespondente237;
        }

        /// <summary>
        /// The layout must equal the literal exactly, without trimming. The BeldeLor vendor check
        /// below trims first, so "001_Cnab240_VND " passes there while "033_Cnab240_VND " fails
        /// here.
        /// </summary>
        public bool EhSantanderComLayoutVendor(string numeroDoBanco, string layout)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhSantander(numeroDoBanco) &&
                   layout == "033_Cnab240_VND";
        }

        public bool EhBeldeLorComLayoutVendor(string numeroDoBanco, string layout)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBeldeLor(numeroDoBanco) &&
                   layout?.Trim() == "001_Cnab240_VND";
        }

        /// <summary>
        /// Reads BancoNumero and LayoutDeRemessa as they arrive in Salvar. The bank is not resolved
        /// before this call, so a blank BancoNumero leaves the posting flags unchanged.
        /// </summary>
        private void AplicarRestricoesDeContabilizacaoDoVendorSeNecessario(ContratoBancario contratoBancario)
        {
            if (!EhBeldeLorComLayoutVendor(contratoBancario.BancoNumero, contratoBancario.LayoutDeRemessa))
                return;

            contratoBancario.BaixarCrNaContaDoRetorno = false;
            contratoBancario.NaoContabilizarRetorno = false;
            contratoBancario.ContabilizarPelaContaBancariaDoRetorno = false;
        }

        /// <summary>
        /// True when either vendor check passes.
        /// </summary>
        public bool EhLayoutVendor(string numeroDoBanco, string layout)
        {
            return EhSantanderComLayoutVendor(numeroDoBanco, layout) ||
                   EhBeldeLorComLayoutVendor(numeroDoBanco, layout);
        }

        public List<ContratoBancarioEmpresa> ObterVinculosPor(List<int> empresasIds, List<string> formasDePagamento)
        {
            return _todosOsContratoBancarioEmpresa.ObterTodosPor(empresasIds, formasDePagamento);
        }

        /// <summary>
        /// When no contract matched directly, it tries the first company link for the pair. The
        /// exception is raised only if that also finds nothing.
        /// </summary>
        private ContratoBancario ContratoNulo(EmpresaLocal empresaLocal, string formaDePagamento,
            ContratoBancario contrato)
        {
            if (contrato == null)
            {
                var contratoEmpresa = _todosOsContratoBancarioEmpresa
                    .ObterTodosPor(empresaLocal.Codigo, formaDePagamento)
                    .FirstOrDefault();
                // The fallback reloads by code through ObterPor, which also decrypts the keys and
                // fills all lines.
                if (contratoEmpresa != null) contrato = ObterPor(contratoEmpresa.ContratoCodigo);
            }

            // The message is built with Fmt, which puts the company code, company name and payment
            // method into the three placeholders.
            if (contrato == null)
                throw new Exception(
                    "Não encontrado contrato para a empresa [{0}]:[{1}] e o meio de pagamento [{2}] "
                        .Fmt(empresaLocal.Codigo, empresaLocal.NomeDaEmpresa, formaDePagamento)
                );
            return contrato;
        }

        private static void ComMaisDeUmContrato(string formaDePagamento, List<ContratoBancario> contratos, EmpresaLocal empresaLocal)
        {
            // Compares the count with decimal.One, so two or more contracts throw. Zero and one
            // pass.
            if (contratos.Count > decimal.One)
            {
                throw new Exception(
                    "A procura pelo contrato para a empresa [" + empresaLocal.BancoDeDados +
                    "] para o meio de pagamento [" + formaDePagamento +
                    "] resultou em mais de um registro, verifique a configuração de contratos.");
            }
        }

        /// <summary>
        /// Passed straight to the repository, with no validation or transaction here.
        /// </summary>
        public void AtualizarProximoNossoNumero(ContratoBancario contratoBancario)
        {
            _todosOsContratoBancario.AtualizarProximoNossoNumero(contratoBancario);
        }
        
        public bool EhBancoAmazonia(string numeroDoBanco)
        {
            return !string.IsNullOrEmpty(numeroDoBanco) && numeroDoBanco.StartsWith("003");
        }

        public bool EhBancoSyverelComoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && EhBradesco(numeroDoBanco) &&
                   contrato.BancoCorrespondenteEnum ==
                   CorrespondenteBancarioEnum.BancoSyverelCorrespondente237; 
        }

        public bool EhBancoFibra(string numeroDoBanco)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && numeroDoBanco.StartsWith("224");
        }
        
        public bool EhBancoCaixa(string numeroDoBanco)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && numeroDoBanco.StartsWith("104");
        }
        
        public bool EhBancoAilos(string numeroDoBanco)
        {
            return !string.IsNullOrWhiteSpace(numeroDoBanco) && numeroDoBanco.StartsWith("085");
        }

        public void AtualizarDadosApi(ContratoBancario contrato)
        {
            _todosOsContratoBancario.AtualizarDadosApi(contrato);
        }

        /// <summary>
        /// Tests the API connection using the contract's settings. Outside simulation it fills the
        /// shared registration object, runs the test with or without a certificate, and copies a
        /// refreshed token back onto the contract without saving it.
        /// </summary>
        public string TestarComunicacaoBoletoOnlineApi(ContratoBancario contrato)
        {
	        // In simulation, no call is made and a fixed message is returned.
	        if (contrato.TipoAmbienteApiEnum.EhSimulacao())
		        return "Simulação de API: o teste de comunicação não é realizado no ambiente de simulação, nenhuma chamada é feita ao banco.";
            var listaDeParametrosApi = new List<IParametroApi>();
            // Each parameter becomes one ParametroApi with its name and value, in the original
            // order.
            contrato.ParametrosApi.ForEach(p =>
            {
                var parametroApi = new List<IParametroApi> {new ParametroApi { Nome = p.Nome, Valor = p.Valor}};
                listaDeParametrosApi.AddRange(parametroApi);
            });
            
            // The keys are copied exactly as the contract holds them. ObterPor with its default
            // arguments returns them decrypted.
            _registroOnlineCobranca.Token = contrato.TokenApi;
            _registroOnlineCobranca.BancoCodigo = contrato.BancoNumero;
            _registroOnlineCobranca.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
            _registroOnlineCobranca.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
            _registroOnlineCobranca.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
            _registroOnlineCobranca.CodigoApi = contrato.VersaoApi;
            _registroOnlineCobranca.ValidadeToken = contrato.ValidadeTokenApi;
            _registroOnlineCobranca.WsUriRegistro = contrato.UrlRegistroBoletoApi;
            _registroOnlineCobranca.WsUriToken = contrato.UrlTokenApi;
            _registroOnlineCobranca.TipoDeAmbiente = contrato.TipoAmbienteApiEnum;
            _registroOnlineCobranca.ParametrosApi = listaDeParametrosApi;
            // With no certificate (CertificadoApi <= 0) the test calls the API directly. Otherwise
            // the certificate must exist, must not be expired and must load as X509 before the
            // call.
            if (contrato.CertificadoApi <= 0)
            {
                var retorno = _registroOnlineCobranca.TestarComunicacaoComWebService();
                // This condition is true whenever the contract already had a token or the token
                // changed. The new token, its validity and key 3 are copied back onto the
                // contract, which is not saved here.
                if (!string.IsNullOrEmpty(contrato.TokenApi) || contrato.TokenApi != _registroOnlineCobranca.Token)
                {
                    contrato.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3;
                    contrato.TokenApi = _registroOnlineCobranca.Token;
                    contrato.ValidadeTokenApi = _registroOnlineCobranca.ValidadeToken;
                    // Fallback validity of ten minutes ago. An unset validity is treated as an
                    // expired token.
                    if (contrato.ValidadeTokenApi == DateTime.MinValue)
                        contrato.ValidadeTokenApi = DateTime.Now.AddMinutes(-10);
                }
                return retorno;
            }
            
            // On the certificate path, the stored certificate must exist, must not have expired
            // relative to DateTime.Now, and must load as X509. If any check fails, an exception
            // naming the contract code and description is thrown.
            var certificado = _servicoCertificado.ObterPor(contrato.CertificadoApi);
            if (certificado == null)
            {
                throw new Exception(
                    $"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
            }
            if (certificado.DataDeExpiracao < DateTime.Now)
            {
                throw new Exception(
                    $"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado, está vencido!");
            }

            _registroOnlineCobranca.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
            if (_registroOnlineCobranca.Certificado is null)
            {
                throw new Exception(
                    $"Erro: Não foi possivel carregar o Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
            }
            
            var retornoComCertificado = _registroOnlineCobranca.TestarComunicacaoComWebService();
            if (!String.IsNullOrEmpty(contrato.TokenApi) || contrato.TokenApi != _registroOnlineCobranca.Token)
            {
                // Here a null key 3 becomes an empty string, unlike in the certificate-free branch
                // above.
                contrato.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3 ?? string.Empty;
                contrato.TokenApi = _registroOnlineCobranca.Token;
                contrato.ValidadeTokenApi = _registroOnlineCobranca.ValidadeToken;
                if (contrato.ValidadeTokenApi == DateTime.MinValue)
                    contrato.ValidadeTokenApi = DateTime.Now.AddMinutes(-10);
            }
            return retornoComCertificado;
        }

        public ContratoBancario NovoContrato()
        {
            // New contracts default to percentage fines, serial document numbers and one
            // remittance action with occurrence "01" in Remessa status.
            var c = new ContratoBancario
            {
                Data = DateTime.Today,
                MultaEmPercentual = true,
                OrigemNrDocumentoEnum = OrigemNrDocumentoEnum.UsarSerial,
                AcoesDaRemessa = new List<ContratoBancarioAcoesDaRemessa>
                {
                    new ContratoBancarioAcoesDaRemessa
                    {
                        // Status stores the integer value of StatusDeBoletoEnum.Remessa, converted
                        // through To<int>.
                        OcorrenciaCodigo = "01",
                        OcorrrenciaNome = "Remessa",
                        Status = StatusDeBoletoEnum.Remessa.To<int>()
                    }
                }
            };

            return c;
        }

        public void ValidaEmpresasDoContrato(ContratoBancario contratoBancario,
            List<ContratoBancarioEmpresa> empresasDoContrato)
        {
            // Example: a bank account "1.1.01" with a link whose write-off account is also
            // "1.1.01" throws, unless NaoContabilizarRetorno is true.
            var empresasContaContabilParaBaixa = empresasDoContrato.Select(c => c.ContaContabilParaBaixa);
            // The bank account may match a company's write-off account only when the return is not
            // posted. A linked company may not be the contract's own company.
            if (empresasContaContabilParaBaixa.Contains(contratoBancario.ContaContabil) && !contratoBancario.NaoContabilizarRetorno)
                throw new Exception("A conta contábil do banco não pode ser a mesma da conta de baixa para as empresas do contrato.");
            
            var empresasId = empresasDoContrato.Select(c => c.EmpresaCodigo);
            if (empresasId.Contains(contratoBancario.EmpresaId))
                throw new Exception("A Empresa não pode ser a mesma do contrato");
        }

        public bool EhBancoFromtisComoCorrespondenteItau(string numeroDoBanco, string layoutCobranca)
        {
            // The layout code comes from the layout class itself, so the comparison follows it if
            // the code changes. The comparison ignores case.
            var codigoDoLayout = new BancoItauCob444FrtsLayout().CodigoDoLayout;
            return EhBancoItau(numeroDoBanco) && layoutCobranca.ToUpper().Equals(codigoDoLayout.ToUpper());
        }

        public bool EhLayoutPix(string layoutDeRemessa)
        {
            // Any layout containing PIX after upper-casing counts, for example "001_pix_cnab240".
            return !string.IsNullOrEmpty(layoutDeRemessa) && layoutDeRemessa.Trim().ToUpper().Contains("PIX");
        }

        /// <summary>
        /// Same setup as the communication test, plus the credential type. Validity defaults to ten
        /// minutes ago when unset.
        /// </summary>
        public string CredenciarOnlineApi(ContratoBancario contratoBamcario)
        {
            // Unlike the communication test, there is no simulation shortcut. An unset token
            // validity is replaced with ten minutes ago before the call, not after it.
            var listaDeParametrosApi = new List<IParametroApi>();
            contratoBamcario.ParametrosApi.ForEach(p =>
            {
                var parametroApi = new List<IParametroApi> {new ParametroApi { Nome = p.Nome, Valor = p.Valor}};
                listaDeParametrosApi.AddRange(parametroApi);
            });
            
            _registroOnlineCobranca.Token = contratoBamcario.TokenApi;
            _registroOnlineCobranca.BancoCodigo = contratoBamcario.BancoNumero;
            _registroOnlineCobranca.ChaveAutenticacao1 = contratoBamcario.ChaveAutenticacao1Api;
            _registroOnlineCobranca.ChaveAutenticacao2 = contratoBamcario.ChaveAutenticacao2Api;
            _registroOnlineCobranca.ChaveAutenticacao3 = contratoBamcario.ChaveAutenticacao3Api;
            _registroOnlineCobranca.CodigoApi = contratoBamcario.VersaoApi;
            _registroOnlineCobranca.ValidadeToken = contratoBamcario.ValidadeTokenApi != DateTime.MinValue ? contratoBamcario.ValidadeTokenApi : DateTime.Now.AddMinutes(-10); 
            _registroOnlineCobranca.WsUriRegistro = contratoBamcario.UrlRegistroBoletoApi;
            _registroOnlineCobranca.WsUriToken = contratoBamcario.UrlTokenApi;
            _registroOnlineCobranca.TipoDeAmbiente = contratoBamcario.TipoAmbienteApiEnum;
            // TipoCredenciamento decides, in ObterRetornoCrendenciamento, whether a returned link
            // is passed straight back.
            _registroOnlineCobranca.TipoCredenciamento = contratoBamcario.TipoCredenciamentoApi;
            _registroOnlineCobranca.ParametrosApi = listaDeParametrosApi;

            // Without a certificate the credential call runs at once. Otherwise the same three
            // certificate checks as in the communication test run first.
            if (contratoBamcario.CertificadoApi <= 0) return ObterRetornoCrendenciamento(contratoBamcario);
            
            var certificado = _servicoCertificado.ObterPor(contratoBamcario.CertificadoApi);
            if (certificado == null)
            {
                throw new Exception(
                    $"O Certificado de Código [{contratoBamcario.CertificadoApi}], Vinculado no contrato [{contratoBamcario.Codigo} - {contratoBamcario.Descricao}] não foi encontrado!");
            }
            
            if (certificado.DataDeExpiracao < DateTime.Now)
            {
                throw new Exception(
                    $"O Certificado de Código [{contratoBamcario.CertificadoApi}], Vinculado no contrato [{contratoBamcario.Codigo} - {contratoBamcario.Descricao}] não foi encontrado, está vencido!");
            }

            _registroOnlineCobranca.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);

            if (_registroOnlineCobranca.Certificado is null)
            {
                throw new Exception(
                    $"Erro: Não foi possivel carregar o Certificado de Código [{contratoBamcario.CertificadoApi}], Vinculado no contrato [{contratoBamcario.Codigo} - {contratoBamcario.Descricao}] não foi encontrado!");
            }
            
            return ObterRetornoCrendenciamento(contratoBamcario);
        }
        
        /// <summary>
        /// For the two redirect types, an absolute http or https link returned by the bank is
        /// passed back unchanged, and the token is not touched. Any other result, or a result that
        /// is not a valid link, copies the token and key 3 onto the contract.
        /// </summary>
        private string ObterRetornoCrendenciamento(ContratoBancario contratoBamcario)
        {
            // Credenciamento runs exactly once. The switch below only decides what to do with its
            // result.
            var retorno = _registroOnlineCobranca.Credenciamento();

            switch (_registroOnlineCobranca.TipoCredenciamento)
            {
                case TipoCredenciamentoApiEnum.RetornarLinkParaRedirecionamento:
                    if (ehUmaUriValida(retorno))
                    {
                        return retorno;
                    }

                    break;
                case TipoCredenciamentoApiEnum.AbrirViaBrowser:
                    if (ehUmaUriValida(retorno))
                    {
                        return retorno;
                    }

                    break;
            }

            // Key 3 is copied here without the empty-string fallback used in the certificate
            // branch of the communication test.
            contratoBamcario.TokenApi = _registroOnlineCobranca.Token;
            contratoBamcario.ValidadeTokenApi = _registroOnlineCobranca.ValidadeToken;
            contratoBamcario.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3;
            return retorno;
        }
        
        /// <summary>
        /// Only absolute http or https URIs count. Relative paths or other schemes fall through to
        /// the token branch.
        /// </summary>
        private bool ehUmaUriValida(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uriResult)
                   && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        public bool EhBancoFitBank(string numeroDoBanco)
        {
            return numeroDoBanco.StartsWith("450");
        }

        public void AtualizarSequenciaDeRemessa(ContratoBancario contrato)
        {
            _todosOsContratoBancario.AtualizarSequenciaDeRemessa(contrato);
        }
    }
}
