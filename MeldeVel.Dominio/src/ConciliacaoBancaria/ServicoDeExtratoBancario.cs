/*
 * Lists bank statement layouts and the banks they cover, and drives the online statement API
 * client for connection tests and credentialing. Layout queries each build a new LayoutDeExtrato
 * and filter its full list by layout type, bank code or layout code. TestarComunicacaoOnlineApi
 * and CredenciarOnlineApi first load the injected client with the configuration's bank, API
 * version, URLs and environment. Then, either per bank account or once for the whole contract,
 * they set token, keys, validity and an optional certificate before each client call.
 * CredenciarOnlineApi copies the token, validity and third key held by the client after the call
 * back onto the account or configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoBancaria
{
    public class ServicoDeExtratoBancario : IServicoDeExtratoBancario
    {
        private readonly ITodosOsBancos _todosOsBancos;
        /// <summary>
        /// Stateful client whose properties act as call parameters: every
        /// TestarComunicacaoComWebService or Credenciamento call uses whatever was assigned last,
        /// so in the account loops each account's values must be set before its call or the
        /// previous account's values would be used.
        /// </summary>
        private readonly IExtratoBancarioOnline _extratoBancarioOnlineApi;
        private readonly IServicoCertificado _servicoCertificado;

        public ServicoDeExtratoBancario(ITodosOsBancos todosOsBancos, IExtratoBancarioOnline extratoBancarioOnlineApi, IServicoCertificado servicoCertificado)
        {
            _todosOsBancos = todosOsBancos;
            _extratoBancarioOnlineApi = extratoBancarioOnlineApi;
            _servicoCertificado = servicoCertificado;
        }

        /// <summary>
        /// Gathers bank codes from every layout, with no filter on layout type, unlike the other
        /// queries here; a code shared by several layouts is added once per layout, and the
        /// repository resolves the combined list.
        /// </summary>
        public List<Banco> ObterBancosComLayouties()
        {
            var layouties = new LayoutDeExtrato().ObterTodosOsLayouts();
            var codigosBanco = new List<string>();
            foreach (var layoutie in layouties)
            {
                foreach (var codigo in layoutie.CodigosDeBanco)
                {
                    codigosBanco.Add(codigo);
                }
            }

            return _todosOsBancos.ObterPor(codigosBanco).ToList();
        }

        /// <summary>
        /// Only layouts of the statement type are kept; ToDictionary throws ArgumentException if
        /// two of them share a CodigoDoLayout.
        /// </summary>
        public Dictionary<string, string> ObterLayouties()
        {
            var layouties = new LayoutDeExtrato().ObterTodosOsLayouts()
                .Where(x => x.TipoLayout == (int)EnumTipoLayoutGenerico.LayoutExtrato).ToList();

            return layouties.ToDictionary(
                x => x.CodigoDoLayout,
                x => x.DescricaoDoLayout);
        }

        /// <summary>
        /// Same as the overload above, but also requires the bank code to be one of the layout's
        /// CodigosDeBanco, matched element by element through Contains.
        /// </summary>
        public Dictionary<string, string> ObterLayouties(string banco)
        {
            var layouties = new LayoutDeExtrato().ObterTodosOsLayouts()
                .Where(x => x.TipoLayout == (int)EnumTipoLayoutGenerico.LayoutExtrato && x.CodigosDeBanco.Contains(banco)).ToList();

            return layouties.ToDictionary(
                x => x.CodigoDoLayout,
                x => x.DescricaoDoLayout);
        }

        public List<ILayoutDeExtrato> ObterLayoutsDoBanco(string banco)
        {
            var layouties = new LayoutDeExtrato().ObterTodosOsLayouts()
                .Where(x => x.TipoLayout == (int)EnumTipoLayoutGenerico.LayoutExtrato && x.CodigosDeBanco.Contains(banco)).ToList();

            return layouties.ToList();
        }

        /// <summary>
        /// Returns null when no statement layout has both the bank code and the layout code.
        /// </summary>
        public ILayoutDeExtrato ObterLayoutDoBanco(string banco, string codigoDoLayout)
        {
            return new LayoutDeExtrato().ObterTodosOsLayouts()
                .FirstOrDefault(x => x.TipoLayout == (int)EnumTipoLayoutGenerico.LayoutExtrato && x.CodigosDeBanco.Contains(banco) &&x.CodigoDoLayout == codigoDoLayout);
        }

        /// <summary>
        /// Precondition: the bank and layout pair must match a statement layout, otherwise layout02
        /// is null and the first call on it throws.
        /// </summary>
        public List<ExtratoConfiguracaoCategoria> ObterCategoriasDoLayout(string banco, string layout)
        {
            var layout02 = ObterLayoutDoBanco(banco, layout);
            var categorias = layout02.ObterCategorias();
            var  categoriasSituacoes = layout02.ObterSituacaoDasCategorias();
            List<ExtratoConfiguracaoCategoria> retorno = new List<ExtratoConfiguracaoCategoria>();
            foreach (var categoria in categorias)
            {
                // A category's operation type comes from the situation entry with the same key;
                // every category then starts with origin None, criterion date and value, and entry
                // type None.
                var tipoOperacao = categoriasSituacoes.FirstOrDefault(x => x.Key == categoria.Key);
                retorno.Add(
                    new ExtratoConfiguracaoCategoria()
                    {
                        CategoriaCodigo = categoria.Key,
                        CategoriaDescricao = categoria.Value,
                        TipoOperacao = tipoOperacao.Value,
                        OrigemContaContabil = (int)Enums.ExtratoOrigemDaContaContabilEnum.Nenhuma,
                        CriterioConciliacaoEnum = Enums.ExtratoCriterioConciliacaoEnum.DataEValor,
                        TipoLancamentoEnum = Enums.ExtratoTipoLancamentoEnum.Nenhum
                    }
                );
            }

            return retorno;
        }

        /// <summary>
        /// In simulation the fixed message is returned and the client is never touched; otherwise
        /// the result is the client's reply, or a comma-joined list of per-account replies when
        /// authentication is per account.
        /// </summary>
        public string TestarComunicacaoOnlineApi(ExtratoConfiguracao extratoBancario)
        {
            var resultadoTesteConexao = "";
            if (extratoBancario.TipoAmbienteApiEnum.EhSimulacao())
            {
                resultadoTesteConexao = "Simulação de API: o teste de comunicação não é realizado no ambiente de simulação, nenhuma chamada é feita ao banco.";
            }
            else
            {
                // Endpoint, version and environment are shared by every account, so they are
                // assigned once before the branch.
                _extratoBancarioOnlineApi.BancoCodigo = extratoBancario.BancoCodigo;
                _extratoBancarioOnlineApi.CodigoApi = extratoBancario.VersaoApi;
                _extratoBancarioOnlineApi.WsUriRegistro = extratoBancario.UrlProcessoApi;
                _extratoBancarioOnlineApi.WsUriToken = extratoBancario.UrlTokenApi;
                _extratoBancarioOnlineApi.TipoDeAmbiente = extratoBancario.TipoAmbienteApiEnum;
                if (extratoBancario.HabilitarAutenticacaoApiPorContaBacaria)
                {
                    // Per-account mode with an empty account list is rejected before any call.
                    if (!extratoBancario.Contas.Any())
                        throw new Exception("Foi Habilitada a Autenticação por conta, mas não foi configurada nenhuma conta!");

                    var listaErros = new List<string>();
                    foreach (var contaBancaria in extratoBancario.Contas)
                    {
                        _extratoBancarioOnlineApi.Token = contaBancaria.TokenApi;
                        _extratoBancarioOnlineApi.ChaveAutenticacao1 = contaBancaria.ChaveAutenticacao1Api;
                        _extratoBancarioOnlineApi.ChaveAutenticacao2 = contaBancaria.ChaveAutenticacao2Api;
                        _extratoBancarioOnlineApi.ChaveAutenticacao3 = contaBancaria.ChaveAutenticacao3Api;
                        // Validity is always set to ten minutes before now here, ignoring any
                        // stored validity, whereas CredenciarOnlineApi keeps a stored value when
                        // one exists.
                        _extratoBancarioOnlineApi.ValidadeToken = DateTime.Now.AddMinutes(-10);
                        // A certificate code of zero or less means no certificate; clearing it
                        // keeps the previous account's certificate from being sent.
                        if (contaBancaria.CertificadoApi <= 0)
                        {
                            _extratoBancarioOnlineApi.Certificado = null;
                            // Each reply is wrapped as "[Conta [123] ag. [45] : [reply]]" and kept
                            // for the aggregation after the loop.
                            listaErros.Add("[Conta [" + contaBancaria.Conta + "] ag. [" + contaBancaria.Agencia + "] : [" + _extratoBancarioOnlineApi.TestarComunicacaoComWebService() + "]]");
                        }
                        else
                        {
                            // A missing, expired or unloadable certificate throws at once, ending
                            // the whole test even if earlier accounts already replied.
                            var certificado = _servicoCertificado.ObterPor(contaBancaria.CertificadoApi);
                            if (certificado == null)
                            {
                                throw new Exception(
                                    $"O Certificado de Código [{contaBancaria.CertificadoApi}], Vinculado a conta [{contaBancaria.Conta}] e agência [{contaBancaria.Agencia}] não foi encontrado!");
                            }

                            if (certificado.DataDeExpiracao < DateTime.Now)
                            {
                                throw new Exception(
                                    $"O Certificado de Código [{contaBancaria.CertificadoApi}], Vinculado a conta [{contaBancaria.Conta}] e agência [{contaBancaria.Agencia}], está vencido!");
                            }

                            _extratoBancarioOnlineApi.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
                            if (_extratoBancarioOnlineApi.Certificado == null)
                            {
                                throw new Exception(
                                    $"Erro: Não foi possivel carregar o Certificado de Código [{contaBancaria.CertificadoApi}], Vinculado a conta [{contaBancaria.Conta}] e agência [{contaBancaria.Agencia}], não foi encontrado!");
                            }
                            listaErros.Add("[Conta [" + contaBancaria.Conta + "] ag. [" + contaBancaria.Agencia + "] : [" + _extratoBancarioOnlineApi.TestarComunicacaoComWebService() + "]]");
                        }
                    }

                    // Replies containing "ERRO:" after ToUpper are treated as failures. For
                    // example, with replies "OK" and "Erro: timeout", only the second entry is
                    // thrown, and the successful one is dropped from the message.
                    var resultadoErro = listaErros.Where(m => m.ToUpper().Contains("ERRO:"));
                    if (resultadoErro.Any())
                        throw new Exception(string.Join(",", resultadoErro));
                    resultadoTesteConexao = string.Join(",", listaErros);
                }
                else
                {
                    // Contract mode uses the configuration-level credentials instead of account
                    // ones.
                    _extratoBancarioOnlineApi.Token = extratoBancario.TokenApi;
                    _extratoBancarioOnlineApi.ChaveAutenticacao1 = extratoBancario.ChaveAutenticacao1Api;
                    _extratoBancarioOnlineApi.ChaveAutenticacao2 = extratoBancario.ChaveAutenticacao2Api;
                    _extratoBancarioOnlineApi.ChaveAutenticacao3 = extratoBancario.ChaveAutenticacao3Api;
                    _extratoBancarioOnlineApi.ValidadeToken = DateTime.Now.AddMinutes(-10);

                    // The certificate is cleared before the branch, so the no-certificate path
                    // never reuses an earlier one.
                    _extratoBancarioOnlineApi.Certificado = null;
                    if (extratoBancario.CertificadoApi <= 0)
                        resultadoTesteConexao = _extratoBancarioOnlineApi.TestarComunicacaoComWebService();
                    else
                    {
                        var certificado = _servicoCertificado.ObterPor(extratoBancario.CertificadoApi);
                        if (certificado == null)
                        {
                            throw new Exception($"O Certificado de Código [{extratoBancario.CertificadoApi}], Vinculado no contrato [{extratoBancario.BancoCodigo} - {extratoBancario.BancoNome}] não foi encontrado!");
                        }

                        if (certificado.DataDeExpiracao < DateTime.Now)
                        {
                            throw new Exception($"O Certificado de Código [{extratoBancario.CertificadoApi}], Vinculado no contrato [{extratoBancario.BancoCodigo} - {extratoBancario.BancoNome}] não foi encontrado, está vencido!");
                        }

                        _extratoBancarioOnlineApi.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
                        if (_extratoBancarioOnlineApi.Certificado == null)
                        {
                            throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{extratoBancario.CertificadoApi}], Vinculado no contrato [{extratoBancario.BancoCodigo} - {extratoBancario.BancoNome}] não foi encontrado!");
                        }

                        resultadoTesteConexao = _extratoBancarioOnlineApi.TestarComunicacaoComWebService();
                    }
                }
            }
            return resultadoTesteConexao;
        }

        /// <summary>
        /// There is no simulation check here, so the client is called in every environment; the
        /// branches mirror TestarComunicacaoOnlineApi but call Credenciamento and write results
        /// back.
        /// </summary>
        public string CredenciarOnlineApi(ExtratoConfiguracao extratoBancario)
        {
            _extratoBancarioOnlineApi.BancoCodigo = extratoBancario.BancoCodigo;
            _extratoBancarioOnlineApi.CodigoApi = extratoBancario.VersaoApi;
            _extratoBancarioOnlineApi.WsUriRegistro = extratoBancario.UrlProcessoApi;
            _extratoBancarioOnlineApi.WsUriToken = extratoBancario.UrlTokenApi;
            _extratoBancarioOnlineApi.TipoDeAmbiente = extratoBancario.TipoAmbienteApiEnum;
            var listaDeUrlParaCredenciamento = new List<string>();
            if (extratoBancario.HabilitarAutenticacaoApiPorContaBacaria)
            {
                // Per-account mode with no accounts throws before any client call.
                if (!extratoBancario.Contas.Any())
                    throw new Exception("Foi Habilitada a Autenticação por conta, mas não foi configurada nenhuma conta!");

                var listaDeCredenciamentoTeste = new List<string>();
                foreach (var contaBancaria in extratoBancario.Contas)
                {
                    _extratoBancarioOnlineApi.Token = contaBancaria.TokenApi;
                    _extratoBancarioOnlineApi.ChaveAutenticacao1 = contaBancaria.ChaveAutenticacao1Api;
                    _extratoBancarioOnlineApi.ChaveAutenticacao2 = contaBancaria.ChaveAutenticacao2Api;
                    _extratoBancarioOnlineApi.ChaveAutenticacao3 = contaBancaria.ChaveAutenticacao3Api;
                    // A stored validity is reused unless it is null or DateTime.MinValue; in those
                    // cases it becomes ten minutes before now.
                    _extratoBancarioOnlineApi.ValidadeToken = contaBancaria.ValidadeTokenApi == null || contaBancaria.ValidadeTokenApi == DateTime.MinValue
                        ? DateTime.Now.AddMinutes(-10)
                        : contaBancaria.ValidadeTokenApi.To<DateTime>();

                    if (contaBancaria.CertificadoApi <= 0)
                    {
                        _extratoBancarioOnlineApi.Certificado = null;
                        // Credenciamento returns a string that may be a URL or a plain message;
                        // only strings passing ehUmaUrlValida are collected as URLs.
                        var urlCredenciamento = _extratoBancarioOnlineApi.Credenciamento();
                        if (ehUmaUrlValida(urlCredenciamento))
                            listaDeUrlParaCredenciamento.Add(urlCredenciamento);
                        listaDeCredenciamentoTeste.Add("[Conta [" + contaBancaria.Conta + "] ag. [" + contaBancaria.Agencia + "] : [" + urlCredenciamento + "]]");

                        // Token, validity and third key are read back from the client after the
                        // call, so values it changed during credentialing are stored on the
                        // account; keys 1 and 2 are not copied back.
                        contaBancaria.TokenApi = _extratoBancarioOnlineApi.Token;
                        contaBancaria.ValidadeTokenApi = _extratoBancarioOnlineApi.ValidadeToken;
                        contaBancaria.ChaveAutenticacao3Api = _extratoBancarioOnlineApi.ChaveAutenticacao3;
                    }
                    else
                    {
                        // Certificate checks run in the same order as in the test method: found,
                        // not expired, then loaded into the client.
                        var certificado = _servicoCertificado.ObterPor(contaBancaria.CertificadoApi);
                        if (certificado == null)
                        {
                            throw new Exception(
                                $"O Certificado de Código [{contaBancaria.CertificadoApi}], Vinculado a conta [{contaBancaria.Conta}] e agência [{contaBancaria.Agencia}] não foi encontrado!");
                        }

                        if (certificado.DataDeExpiracao < DateTime.Now)
                        {
                            throw new Exception(
                                $"O Certificado de Código [{contaBancaria.CertificadoApi}], Vinculado a conta [{contaBancaria.Conta}] e agência [{contaBancaria.Agencia}], está vencido!");
                        }

                        _extratoBancarioOnlineApi.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
                        if (_extratoBancarioOnlineApi.Certificado == null)
                        {
                            throw new Exception(
                                $"Erro: Não foi possivel carregar o Certificado de Código [{contaBancaria.CertificadoApi}], Vinculado a conta [{contaBancaria.Conta}] e agência [{contaBancaria.Agencia}], não foi encontrado!");
                        }

                        var urlCredenciamento = _extratoBancarioOnlineApi.Credenciamento();
                        if (ehUmaUrlValida(urlCredenciamento))
                            listaDeUrlParaCredenciamento.Add(urlCredenciamento);

                        // Write-back happens here before the description is added; the order
                        // between these steps does not change the result.
                        contaBancaria.TokenApi = _extratoBancarioOnlineApi.Token;
                        contaBancaria.ValidadeTokenApi = _extratoBancarioOnlineApi.ValidadeToken;
                        contaBancaria.ChaveAutenticacao3Api = _extratoBancarioOnlineApi.ChaveAutenticacao3;
                        listaDeCredenciamentoTeste.Add("[Conta [" + contaBancaria.Conta + "] ag. [" + contaBancaria.Agencia + "] : [" + urlCredenciamento + "]]");
                    }
                }

                return listaDeUrlParaCredenciamento.Any()
                    ? string.Join(",", listaDeUrlParaCredenciamento)
                    : string.Join(",", listaDeCredenciamentoTeste);
            }
            else
            {

                _extratoBancarioOnlineApi.Token = extratoBancario.TokenApi;
                _extratoBancarioOnlineApi.ChaveAutenticacao1 = extratoBancario.ChaveAutenticacao1Api;
                _extratoBancarioOnlineApi.ChaveAutenticacao2 = extratoBancario.ChaveAutenticacao2Api;
                _extratoBancarioOnlineApi.ChaveAutenticacao3 = extratoBancario.ChaveAutenticacao3Api;
                // Only DateTime.MinValue triggers the ten-minute-ago fallback in contract mode;
                // the null check used for accounts does not appear here.
                _extratoBancarioOnlineApi.ValidadeToken = extratoBancario.ValidadeTokenApi == DateTime.MinValue
                    ? DateTime.Now.AddMinutes(-10)
                    : extratoBancario.ValidadeTokenApi;


                _extratoBancarioOnlineApi.Certificado = null;
                // Without a certificate the client keeps the null set just above.
                if (extratoBancario.CertificadoApi <= 0)
                    return ObterCrendenciamento(extratoBancario, listaDeUrlParaCredenciamento);

                var certificado = _servicoCertificado.ObterPor(extratoBancario.CertificadoApi);
                if (certificado == null)
                {
                    throw new Exception($"O Certificado de Código [{extratoBancario.CertificadoApi}], Vinculado no contrato [{extratoBancario.BancoCodigo} - {extratoBancario.BancoNome}] não foi encontrado!");
                }

                if (certificado.DataDeExpiracao < DateTime.Now)
                {
                    throw new Exception($"O Certificado de Código [{extratoBancario.CertificadoApi}], Vinculado no contrato [{extratoBancario.BancoCodigo} - {extratoBancario.BancoNome}] não foi encontrado, está vencido!");
                }

                _extratoBancarioOnlineApi.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
                if (_extratoBancarioOnlineApi.Certificado == null)
                {
                    throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{extratoBancario.CertificadoApi}], Vinculado no contrato [{extratoBancario.BancoCodigo} - {extratoBancario.BancoNome}] não foi encontrado!");
                }

                // Reached only after the certificate is found, still valid and loaded.
                return ObterCrendenciamento(extratoBancario, listaDeUrlParaCredenciamento);
            }
        }

        /// <summary>
        /// Calls Credenciamento with the client as already configured, then copies token, third key
        /// and validity back onto the configuration; the raw reply is returned whether or not it is
        /// a URL.
        /// </summary>
        private string ObterCrendenciamento(ExtratoConfiguracao extratoBancario, List<string> listaDeUrlParaCredenciamento)
        {

            var urlCredenciamento = _extratoBancarioOnlineApi.Credenciamento();
            if (ehUmaUrlValida(urlCredenciamento))
                listaDeUrlParaCredenciamento.Add(urlCredenciamento);

            extratoBancario.TokenApi = _extratoBancarioOnlineApi.Token;
            extratoBancario.ChaveAutenticacao3Api = _extratoBancarioOnlineApi.ChaveAutenticacao3;
            extratoBancario.ValidadeTokenApi = _extratoBancarioOnlineApi.ValidadeToken;
            
            return urlCredenciamento;
        }

        private bool ehUmaUrlValida(string url)
        {
            if (!url.StartsWith("http"))
                return false;

            return Uri.TryCreate(url, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
