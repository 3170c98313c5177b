/*
 * Builds and sends e-mails for a local company: charge notices for boletos, PIX, payment links and
 * other receivables, fiscal-note (DANFE/XML) notices, and renegotiation proposals. It also lists
 * partners for whom no usable address would be found. Every send path follows the same order:
 * check the company's send switch, validate its e-mail settings with a FluentValidation rule set,
 * get a sender from the factory by EmailTipoEnvioEnum, collect attachment file names, build a
 * ParametroEmail holding credentials and a MensagemEmail, send it, then store any OAuth2 tokens
 * that changed. ChamadoPeloServico is instance state set by each public send, and validation,
 * subject text and DANFE/XML collection read it, so helpers always see the mode of the latest
 * call. Error and success messages for the caller both go through the optional LogDeErroServico
 * callback.
 */
#region

using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Text.RegularExpressions;
using System.Linq;
using System;
using System.Data;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using System.IO;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;

#endregion

namespace MeldeVel.Dominio.CobrancaBancaria.Emails;

/// <summary>
/// The charge, document and grouped sends share the recipient, subject, body, attachment and
/// credential helpers; the renegotiation path has its own subject, body and parameter builders and
/// reuses only recipient and copy filling.
/// </summary>
public class ServicoDeEnvioDeEmail : IServicoDeEnvioDeEmail
{
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly ITodosOsParceiros _todosOsParceiros;
    private readonly ITodosOsParceiroContato _todosOsParceiroContato;
    private readonly ITodasAsExportacaoDeBoletoDeCobrancaStream _todasAsExportacaoDeBoletoDeCobrancaStream;
    private readonly IServicoDeDanfeXml _servicoDeDanfeXml;
    private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
    private readonly ITodasAsExecucaoDeQuery _todasAsExecucaoDeQuery;
    private readonly IValidator<EmpresaLocal> _validadorDeEmpresaLocal;
    private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
    private readonly ITodasAsRenegociacao _todasAsRenegociacao;
    private readonly ITodasAsNfseObtaVan _todasAsNfseObtaVan;
    private readonly ITodosOsArquivosZip _todosOsArquivosZip;
    private readonly IFabricaEnvioDeEmail _fabricaEnvioDeEmail;
    /// <summary>
    /// Read once in the constructor; its ExportarBoletosAgrupadosPorDocumento switch decides, for
    /// every send of this instance, whether each boleto gets its own PDF or all boletos of a call
    /// go into one file.
    /// </summary>
    private readonly ConfiguracaoGeral _configuracaoGeral;

    /// <summary>
    /// When true, a disabled send switch and failed validation are logged instead of thrown,
    /// default subjects drop the "Título" suffix, and DANFE/XML lookup runs even when neither the
    /// template nor the charge parameters asked for it.
    /// </summary>
    private bool ChamadoPeloServico { get; set; }

    /// <summary>
    /// Optional sink; every call goes through ?.Invoke, so with no handler set, error and success
    /// messages are dropped. The second argument carries the exception when there is one, otherwise
    /// null.
    /// </summary>
    public Action<string, object> LogDeErroServico { get; set; }
    
    /// <summary>
    /// Texts returned by ObterDescricaoDoTipoDeCobranca; they appear in default subjects, the
    /// default HTML heading and the missing-attachment message.
    /// </summary>
    private readonly string _tipoCobrancaBoleto = "Boleto";
    private readonly string _tipoCobrancaPix = "PIX";
    private readonly string _tipoCobrancaLink = "Link de Pagamento";
    private readonly string _tipoCobrancaOutrosRecebiveis = "Outros Recebíveis";

    public ServicoDeEnvioDeEmail
    (
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodosOsParceiros todosOsParceiros,
            ITodosOsParceiroContato todosOsParceiroContato,
            IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais,
            ITodasAsExportacaoDeBoletoDeCobrancaStream todasAsExportacaoDeBoletoDeCobrancaStream,
            IServicoDeDanfeXml servicoDeDanfeXml,
            ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
            ITodasAsTemplateDeString todasAsTemplateDeString,
            ITodasAsExecucaoDeQuery todasAsExecucaoDeQuery,
            IValidator<EmpresaLocal> validadorDeEmpresaLocal,
            ITodosOsDocumentosDoSap todosOsDocumentosDoSap,
            ITodasAsRenegociacao todasAsRenegociacao,
            ITodasAsNfseObtaVan todasAsNfseObtaVan,
            ITodosOsArquivosZip todosOsArquivosZip,
            IFabricaEnvioDeEmail fabricaEnvioDeEmail
     )
    {
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _todosOsParceiros = todosOsParceiros;
        _todosOsParceiroContato = todosOsParceiroContato;
        _todasAsExportacaoDeBoletoDeCobrancaStream = todasAsExportacaoDeBoletoDeCobrancaStream;
        _servicoDeDanfeXml = servicoDeDanfeXml;
        _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
        _todasAsTemplateDeString = todasAsTemplateDeString;
        _todasAsExecucaoDeQuery = todasAsExecucaoDeQuery;
        _validadorDeEmpresaLocal = validadorDeEmpresaLocal;
        _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
        _todasAsRenegociacao = todasAsRenegociacao;
        _todasAsNfseObtaVan = todasAsNfseObtaVan;
        // Settings are fetched once per instance, so a change to the general configuration after
        // construction is not seen by this object.
        _configuracaoGeral = servicoDeConfiguracoesGerais.Obter();
        _todosOsArquivosZip = todosOsArquivosZip;
        _fabricaEnvioDeEmail = fabricaEnvioDeEmail;
        MeldeVel.Infra.Tipos.Log.LogFactory.GetLog<ServicoDeDanfeXml>();
    }

    /// <summary>
    /// Returns one entry per partner code and name for whom, under each company's rules, neither
    /// the partner address, nor a contact address, nor the custom query yields a valid e-mail.
    /// Companies come from both boletos and documents, and partners from the same two lists
    /// filtered by company.
    /// </summary>
    public List<IParceiroEmail> ObterListaDeParceirosComEmailsInvalidos(
            List<BoletoDeCobranca> boletosCobranca,
            List<DocumentoOuParcela> documentoCobranca = null,
            TemplateEmail templateEmail = null)
    {
        var retorno = new List<IParceiroEmail>();

        // Example: boletos of companies 1 and 2 plus documents of company 2 give [1, 2, 2];
        // Distinct below asks for companies 1 and 2 once each.
        var listaEmpresas = boletosCobranca.GroupBy(b => b.EmpresaId).Select(b => b.Key).ToList();
        var listaEmpresasDocumentos = documentoCobranca?.GroupBy(b => b.EmpresaId).Select(b => b.Key).ToList();
        if (listaEmpresasDocumentos != null) listaEmpresas.AddRange(listaEmpresasDocumentos);
        var listaEmpresasLocais = _servicoDeEmpresaLocal.ObterPor(listaEmpresas.Distinct().ToList());

        foreach(var empresaLocal in listaEmpresasLocais)
        {
            if (empresaLocal.EnviaEmailCopiaClienteSemEmail)
            {
                // Todos enviam, então não precisa validar aqui
                continue;
            }

            // Without partner addresses the whole company is skipped, so none of its partners are
            // reported even when contacts or the query would have been used.
            if(empresaLocal.EnviarEmailParceiro == false)
            {
                continue;
            }

            var listaParceiros = boletosCobranca.Where(b => b.EmpresaId == empresaLocal.Codigo)
                                                .GroupBy(b => b.ParceiroCodigo).Select(p => p.Key).ToList();

            var listaParceirosDocumentos = documentoCobranca?.Where(b => b.EmpresaId == empresaLocal.Codigo)
                                                      .GroupBy(b => b.ParceiroCodigo).Select(p => p.Key).ToList();
            if (listaParceirosDocumentos != null) listaParceiros.AddRange(listaParceirosDocumentos);
            // Partners and contacts are read from the company's own database, named by
            // BancoDeDados.
            var parceiros = _todosOsParceiros.ObterTodosPor(listaParceiros.Distinct().ToList(), empresaLocal.BancoDeDados);
            var contatos = _todosOsParceiroContato.ObterTodosPor(listaParceiros, false, empresaLocal.BancoDeDados);

            var dicionarioDeEmailsDaQuery = new Dictionary<string, List<string>>();

            // Runs the query lookup once for every boleto in the input, not only this company's,
            // with the current company's settings. Results are keyed by partner code, with an
            // empty key for a null boleto. The lookup returns an empty dictionary when query
            // customisation is off and there is no query text. Documents are not queried here.
            boletosCobranca.ForEach(boleto =>
            {
                var parceiroCodigo = boleto?.ParceiroCodigo ?? string.Empty;
                var email = ObterListaDeEmailsDaQuery(empresaLocal, boleto, null, null).SelectMany(x => x.Value).ToList();
                if (dicionarioDeEmailsDaQuery.ContainsKey(parceiroCodigo))
                {
                    dicionarioDeEmailsDaQuery[parceiroCodigo].AddRange(email);
                }
                else
                    dicionarioDeEmailsDaQuery.Add(parceiroCodigo, email);
            });

            foreach(var parceiro in parceiros)
            {
                // The main address is checked after removing accents and lowercasing, since the
                // validation pattern's letter classes list only lowercase letters.
                var email = EUmEmailValido(parceiro.Email?.RemoverAcentos()?.ToLower());
                var possuiContatoComEmailValido = false;
                // Contacts count only when the company sends to contacts; one contact with a valid
                // address is enough.
                if (empresaLocal.EnviarEmailContato)
                {
                    var contatosParceiro = contatos.Where(c => c.ParceiroCodigo == parceiro.Codigo);
                    foreach(var contato in contatosParceiro.Where(c=>c.Email != null))
                    {
                        var emailContato = EUmEmailValido(contato.Email?.RemoverAcentos()?.ToLower());
                        if(emailContato) possuiContatoComEmailValido = true;
                    }
                }
                // The query result is a last resort, used only when query customisation is on and
                // neither the partner nor a contact gave a valid address; the first valid address
                // in this partner's list marks it as reachable.
                if (empresaLocal.EmailCustomizarQuery && email == false && possuiContatoComEmailValido == false)
                {
                    var listaEmail = dicionarioDeEmailsDaQuery.Where(x => x.Key == parceiro.Codigo)
                                                              .SelectMany(x => x.Value).ToList();
                    var emailQuery = listaEmail.FirstOrDefault(x => EUmEmailValido(x.RemoverAcentos()?.ToLower()));
                    if (!string.IsNullOrEmpty(emailQuery)) email = true;
                }
                // Example: partner P1 with an empty Email, no contacts and no query match is
                // added; one valid address from any of the three sources would keep it out.
                if (email == false && possuiContatoComEmailValido == false)
                {
                    retorno.Add(new ParceiroEmail { ParceiroCodigo = parceiro.Codigo, ParceiroNome = parceiro.RazaoSocial });
                }
            }
        }

        // The same partner can be added once per company that lists it; grouping by code and name
        // keeps one entry for each pair.
        var listaDeRetorno = retorno.GroupBy(x => new  {x.ParceiroCodigo, x.ParceiroNome })
                                                    .Select(x => (IParceiroEmail)new ParceiroEmail
                                                    {           
                                                        ParceiroCodigo = x.Key.ParceiroCodigo,
                                                        ParceiroNome =  x.Key.ParceiroNome
                                                    }).ToList();

        return listaDeRetorno;
    }

    /// <summary>
    /// Sends one e-mail with boleto PDFs and matching invoice-model reports attached, with subject
    /// and body taken from the first boleto. Unlike the document overloads, ChamadoPeloServico is
    /// set before the send-switch check, and there is no DANFE or XML lookup. In service mode a
    /// disabled company or missing attachments return false; in interactive mode those cases throw.
    /// </summary>
    public bool EnviarEmail(EmpresaLocal empresaLocal, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem, List<RelatorioModeloFatura> relatorioModeloDeFatura,
        bool ehTeste = false, bool chamadoPeloServico = false, TemplateEmail templateEmail = null)
    {
        ChamadoPeloServico = chamadoPeloServico;

        //Essa função envia email de alguns boletos ou um só, é necessário adicionar todos os anexos a um email só
        if(!empresaLocal.EnviarEmail)
        {
            var mensagem = $"Envio de email desabilitado para a empresa [{empresaLocal.NomeDaEmpresa}]";
            LogDeErroServico?.Invoke(mensagem, null);
            if (!ChamadoPeloServico) throw new Exception(mensagem);
            return false;
        }

        // ehTeste picks the "Validar Teste de Email" rule set, otherwise "Validar envio de Email";
        // in service mode a failed validation is only logged and the send continues.
        ValidarConfiguracaoDeEmailDaEmpresa(empresaLocal, ehTeste);
        var envioDeEmail = _fabricaEnvioDeEmail.ObterEnvioDeEmail(empresaLocal.EmailTipoEnvioEnum);
        var listaDeAnexos = new List<string>();
        // Per-boleto mode: each boleto yields its own PDF, with the partner-derived password when
        // enabled, followed by the invoice-model report whose BoletoDeCobranca has the same
        // Codigo, if there is one.
        if (!_configuracaoGeral.ExportarBoletosAgrupadosPorDocumento)
        {
            foreach (var boletoImpressao in boletosComImagem)
            {
                var senhaPdf = ObterSenhaDoPdf(empresaLocal, boletoImpressao.Key);

                var tipoArquivoBoleto = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal, senha: senhaPdf);

                listaDeAnexos.Add(tipoArquivoBoleto);

                var relatorio = relatorioModeloDeFatura.FirstOrDefault(f => f.BoletoDeCobranca?.Codigo == boletoImpressao.Key.Codigo);

                if (relatorio == null)
                    continue;

                var tipoArquivoRelatorio = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresaLocal);

                listaDeAnexos.Add(tipoArquivoRelatorio);
            }
        }
        else
        {
            // Grouped mode: all boletos go into one PDF, and both the password and the report
            // lookup use the first boleto. An empty list gives a default pair whose Key is null,
            // which makes ObterSenhaDoPdf throw NullReferenceException.
            var senhaPdf = ObterSenhaDoPdf(empresaLocal, boletosComImagem.FirstOrDefault().Key);
            var tipoArquivoBoleto = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosComImagem, empresaLocal, senha: senhaPdf);

            listaDeAnexos.Add(tipoArquivoBoleto);

            var relatorio = relatorioModeloDeFatura.FirstOrDefault(f => f.BoletoDeCobranca?.Codigo == boletosComImagem.FirstOrDefault().Key.Codigo);
            if (relatorio != null)
            {
                var tipoArquivoRelatorio = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresaLocal);

                listaDeAnexos.Add(tipoArquivoRelatorio);
            }
        }



        // With boletos present, this fails only when nothing was added to the list; a company set
        // not to attach documents skips the check.
        if (!listaDeAnexos.Any() && !empresaLocal.EmailNaoEnviarDocumentoEmAnexo && boletosComImagem.Any())
        {
            var boleto = boletosComImagem.FirstOrDefault().Key;
            var tipoCobranca = ObterDescricaoDoTipoDeCobranca(boleto.TipoCobrancaEnum);
            var mensagem = $"Nenhum anexo foi encontrado para enviar email o {tipoCobranca} [Nosso número:{boleto.NossoNumero}]";
            LogDeErroServico?.Invoke(mensagem, null);
            if (!ChamadoPeloServico) throw new Exception(mensagem);
            return false;
        }

        // Boletos are passed and no document, so ObterParametroEmail builds subject and body from
        // the first boleto and does not apply the fiscal-note texts.
        var parametroEmail = ObterParametroEmail(empresaLocal, boletosImpressaoDaNota: boletosComImagem, listaDeEnexos: listaDeAnexos, ehTeste: ehTeste, templateEmail: templateEmail);
        envioDeEmail.EnviarEmail(parametroEmail);
        // Runs after the send; if ParamOAuth2 now holds a RefreshToken that differs from the
        // company's stored one, the tokens are saved, otherwise nothing is written.
        AtualizarEmpresaSeNecessario(empresaLocal, parametroEmail.ParamOAuth2);

        // One success line per boleto, written only after the sender returned without throwing.
        boletosComImagem.ForEach(boleto =>
        {
            LogDeErroServico?.Invoke($"Email enviado com sucesso! Boleto(s) do Documento:  DocEntry[{boleto.Key.DocumentoId}] - [{empresaLocal.BancoDeDados}], Parceiro [ {boleto.Key.ParceiroCodigo} - {boleto.Key.ParceiroNome} ]", null);
        });

        return true;
    }

    /// <summary>
    /// Boleto, Link and OutrosRecebiveis have their own texts; every other value, Pix included,
    /// maps to "PIX".
    /// </summary>
    private string ObterDescricaoDoTipoDeCobranca(TipoCobrancaEnum tipoCobranca)
    {
        switch (tipoCobranca)
        {
            case TipoCobrancaEnum.Boleto:
                return _tipoCobrancaBoleto;
            case TipoCobrancaEnum.Link:
                return _tipoCobrancaLink;
            case TipoCobrancaEnum.OutrosRecebiveis:
                return _tipoCobrancaOutrosRecebiveis;
            default:
                return _tipoCobrancaPix;
        }
    }

    /// <summary>
    /// The password is the first five characters of the partner's InscricaoParceiro after
    /// RemovaSimbolos, and only when the company protects PDFs; otherwise null is passed. Example:
    /// if RemovaSimbolos leaves "12345678000190", the password is "12345". A null inscription gives
    /// null; fewer than five characters after cleaning makes Substring throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private string ObterSenhaDoPdf(EmpresaLocal empresaLocal, BoletoDeCobranca boleto)
    {
        string senha = boleto.InscricaoParceiro;
        return empresaLocal.EnvioPdfProtegidoPorSenha ? senha?.RemovaSimbolos().Substring(0, 5) : null;
    }

    /// <summary>
    /// A template counts only when its Codigo is above zero; a null template or one with Codigo 0
    /// makes text selection fall back to company settings. A few places test templateEmail != null
    /// directly instead, so a Codigo-0 template still affects those.
    /// </summary>
    private bool UtilizarTemplateEmail(TemplateEmail templateEmail)
    {
        var codigoTemplate = templateEmail?.Codigo ?? 0;
        return codigoTemplate > 0;
    }

    /// <summary>
    /// Public entry for boleto subjects; ehTeste is not used, no template is passed, and the text
    /// depends on ChamadoPeloServico as left by the latest send.
    /// </summary>
    public string ObterAssunto(EmpresaLocal empresaLocal, BoletoDeCobranca boletoTeste, bool ehTeste)
    {
        var assunto = ObterAssunto(empresaLocal,boletoTeste);
        return assunto;
    }

    /// <summary>
    /// Document counterpart of the boleto subject entry; ehTeste is not used here either.
    /// </summary>
    public string ObterAssunto(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, bool ehTeste)
    {
        var assunto = ObterAssunto(empresaLocal, documentoOuParcela);
        return assunto;
    }
    /// <summary>
    /// Without a custom note subject, in interactive mode, company "Filial Norte", SerialDaNota
    /// 1050 and ParcelaId 2 give "Nota fiscal: [Filial Norte] - Título : 1050/2 " with a trailing
    /// space; in service mode only "Nota fiscal: [Filial Norte]". With a custom subject, legacy
    /// field markers are converted first and the document's fields are then substituted; a null
    /// custom text becomes empty.
    /// </summary>
    private string ObterAssunto(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
    {
        if (!empresaLocal.AssuntoEmailNotaCustom)
            return !ChamadoPeloServico
                ? $"Nota fiscal: [{empresaLocal.NomeDaEmpresa}] - Título : {documentoOuParcela.SerialDaNota}/{documentoOuParcela.ParcelaId} "
                : $"Nota fiscal: [{empresaLocal.NomeDaEmpresa}]";

        var variaveis = _todosOsBoletosDeCobranca.ObterCamposDoDocumentoOuParcelaEValor(documentoOuParcela, empresaLocal);
        var template  = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(empresaLocal.EmailAssuntoNotaCustom ?? string.Empty);
        return _todasAsTemplateDeString.ObterTemplateDaString(variaveis, template);
    }

    /// <summary>
    /// Sends one e-mail for a single document: DANFE and XML files when requested (always looked up
    /// in service mode), then boleto PDFs and reports, optionally replaced by one archive. Any
    /// DANFE or XML lookup failure aborts the send with an exception, in service mode too. The
    /// document's status fields are changed in place; this method does not persist them.
    /// </summary>
    public bool EnviarEmail(EmpresaLocal empresaLocal,
                            DocumentoOuParcela documentoOuParcela,
                            List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
                            List<RelatorioModeloFatura> relatorioModeloDeFatura,
                            ParametroCobranca parametroCobranca = null,
                            bool chamadoPeloServico = false,
                            TemplateEmail templateEmail = null)
    {
        // This check uses this call's mode from the parameter, because ChamadoPeloServico is
        // assigned only below. When the check does not throw, the send is skipped.
        if(!empresaLocal.EnviarEmail)
        {
            var mensagem = $"Envio de email desabilitado para a empresa [{empresaLocal.NomeDaEmpresa}]";
            LogDeErroServico?.Invoke(mensagem, null);
            if(!chamadoPeloServico) throw new Exception(mensagem);
            return false;
        }

        ChamadoPeloServico = chamadoPeloServico;

        ValidarConfiguracaoDeEmailDaEmpresa(empresaLocal);
        var envioDeEmail = _fabricaEnvioDeEmail.ObterEnvioDeEmail(empresaLocal.EmailTipoEnvioEnum);
        var contadorDeErros = 0;
        var listaDeAnexoDanfe = new List<string>();
        var listaDeAnexoXml = new List<string>();
        var mensagensDeLog = new List<string>();
        
        // With a template in use, DANFE follows EnviarEmAnexoDanfeXml and XML follows
        // EnviarEmAnexoXml; without one, both follow ImprimirDanfeJuntoComBoleto, and a null
        // parametroCobranca turns both off.
        var enviarDanfeComBoleto = UtilizarTemplateEmail(templateEmail) ? templateEmail != null && templateEmail.EnviarEmAnexoDanfeXml 
            : parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto;
        var enviarXmlComBoleto = UtilizarTemplateEmail(templateEmail) ? templateEmail != null && templateEmail.EnviarEmAnexoXml 
            : parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto;

        #region DANFE
        // Service mode enters even when nothing was requested; the helper still returns nothing
        // when a template is in use without DANFE, or when the company has EnviarDanfe off.
        if (enviarDanfeComBoleto || ChamadoPeloServico)
        {
            // The ref list receives success messages, logged only after the e-mail goes out; the
            // return value holds the file names.
            var anexoParaDanfe = PreencherAnexosParaDanfe(empresaLocal, documentoOuParcela, ref mensagensDeLog, ref contadorDeErros,
                                                    enviarDanfeComBoleto, UtilizarTemplateEmail(templateEmail));
            if (anexoParaDanfe.Any()) listaDeAnexoDanfe.AddRange(anexoParaDanfe);
        }

        #endregion

        #region XML
        if (enviarXmlComBoleto || ChamadoPeloServico)
        {
            // Here the ref list listaDeAnexoXml also receives log messages, not file names;
            // returned XML file names are appended to listaDeAnexoDanfe, which holds every
            // attachment of this e-mail.
            var anexoParaDanfeXml = PreencherAnexosParaXml(empresaLocal, documentoOuParcela, ref listaDeAnexoXml, ref contadorDeErros, 
                enviarXmlComBoleto, UtilizarTemplateEmail(templateEmail));
            if(anexoParaDanfeXml.Any()) listaDeAnexoDanfe.AddRange(anexoParaDanfeXml);
        }

        #endregion

        // Same per-boleto or grouped handling as the boleto-only overload, except that
        // relatorioModeloDeFatura may be null.
        if (!_configuracaoGeral.ExportarBoletosAgrupadosPorDocumento)
        {
            foreach (var boletoImpressao in boletosComImagem)
            {
                var senhaPdf = ObterSenhaDoPdf(empresaLocal, boletoImpressao.Key);

                var tipoArquivoBoleto = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal, senha: senhaPdf);

                listaDeAnexoDanfe.Add(tipoArquivoBoleto);

                var relatorio = relatorioModeloDeFatura?.FirstOrDefault(f => f.BoletoDeCobranca?.Codigo == boletoImpressao.Key.Codigo);

                if (relatorio == null)
                    continue;

                var tipoArquivoRelatorio = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresaLocal);

                listaDeAnexoDanfe.Add(tipoArquivoRelatorio);
            }
            // The boleto status is set to Enviado here, before the error checks and the send, so
            // if a later step throws, the object still carries Enviado.
            documentoOuParcela.StatusBoletoEnum = StatusDoServicoEnum.Enviado;
        }
        else
        {
            // Grouped mode uses the first boleto for password and report; an empty boleto list has
            // a null Key there and throws.
            var senhaPdf = ObterSenhaDoPdf(empresaLocal, boletosComImagem.FirstOrDefault().Key);

            var tipoArquivoBoleto = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosComImagem, empresaLocal, senha: senhaPdf);

            listaDeAnexoDanfe.Add(tipoArquivoBoleto);

            var relatorio = relatorioModeloDeFatura?.FirstOrDefault(f => f.BoletoDeCobranca?.Codigo == boletosComImagem.FirstOrDefault().Key.Codigo);
            if (relatorio != null)
            {
                var tipoArquivoRelatorio = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresaLocal);

                listaDeAnexoDanfe.Add(tipoArquivoRelatorio);
            }

            documentoOuParcela.StatusBoletoEnum = StatusDoServicoEnum.Enviado;
        }



        // One missing DANFE or XML, counted by the two helpers, stops the whole e-mail even when
        // boleto PDFs are ready.
        if (contadorDeErros > 0)
        {
            throw new Exception($"Houve erros [{contadorDeErros}] na tentativa de buscar o danfe ou xml para enviar com o boleto. Email não enviado!");
        }

        // An e-mail with no attachments at all is allowed only when the company is set not to
        // attach documents.
        if (!listaDeAnexoDanfe.Any() && !empresaLocal.EmailNaoEnviarDocumentoEmAnexo)
        {
            throw new Exception($"Nenhum anexo foi encontrado para enviar email do documento [DocEntry:{documentoOuParcela.DocumentoId}] ,  [DocType:{documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], da empresa {empresaLocal.BancoDeDados}");
        }

        // A boleto list is passed, even when empty, so the fiscal-note subject and body are not
        // applied; with an empty list the subject stays empty and the body is the fixed no-reply
        // line.
        var parametroEmail = ObterParametroEmail(empresaLocal, documentoOuParcela, boletosComImagem, listaDeAnexoDanfe, templateEmail: templateEmail);

        // When the company protects XML and DANFE and both were requested, the whole attachment
        // list, boleto PDFs included, goes to ObterArquivosZip, and the message carries only the
        // returned file. This runs after ObterParametroEmail, so it sets Anexos even when that
        // method left them out because of EmailNaoEnviarDocumentoEmAnexo.
        if (empresaLocal.XmlEDanfeComSenha && enviarXmlComBoleto && enviarDanfeComBoleto)
        {
            var xmlDeNota = _todosOsArquivosZip.ObterArquivosZip(listaDeAnexoDanfe, documentoOuParcela, empresaLocal.DiretorioDanfe);
            
            parametroEmail.Mensagem.Anexos = new List<string> { xmlDeNota };
        }

        envioDeEmail.EnviarEmail(parametroEmail);
        AtualizarEmpresaSeNecessario(empresaLocal, parametroEmail.ParamOAuth2);

        // Success messages collected by the DANFE and XML helpers are written only now, after the
        // sender returned.
        mensagensDeLog.ForEach(m =>
        {
            LogDeErroServico?.Invoke(m, null);
        });

        if (listaDeAnexoXml.Count > 0)
        {
            listaDeAnexoXml.ForEach(l =>
            {
                LogDeErroServico?.Invoke(l, null);
            });
        }

        LogDeErroServico?.Invoke($"Email enviado com sucesso! Boleto(s) do Documento:  DocEntry[{documentoOuParcela.DocumentoId}] - [{empresaLocal.BancoDeDados}], Parceiro [ {documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome} ]", null);

        return true;
    }

    /// <summary>
    /// Same flow as the single-document overload, but DANFE and XML are gathered for every document
    /// into one attachment list and sent in one e-mail. The archive, error texts and log line use
    /// the first document, and every document is marked Enviado.
    /// </summary>
    public bool EnviarEmailAgrupado(EmpresaLocal empresaLocal,
                                    List<DocumentoOuParcela> documentosOuParcela,
                                    List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
                                    List<RelatorioModeloFatura> relatorioModeloDeFatura,
                                    ParametroCobranca parametroCobranca = null,
                                    bool chamadoPeloServico = false,
                                    TemplateEmail templateEmail = null)
    {
        if (!empresaLocal.EnviarEmail)
        {
            var mensagem = $"Envio de email desabilitado para a empresa [{empresaLocal.NomeDaEmpresa}]";
            LogDeErroServico?.Invoke(mensagem, null);
            if (!chamadoPeloServico) throw new Exception(mensagem);
            return false;
        }

        ChamadoPeloServico = chamadoPeloServico;

        ValidarConfiguracaoDeEmailDaEmpresa(empresaLocal);
        var envioDeEmail = _fabricaEnvioDeEmail.ObterEnvioDeEmail(empresaLocal.EmailTipoEnvioEnum);
        var contadorDeErros = 0;
        var listaDeAnexos = new List<string>();
        var listaDeAnexosXml = new List<string>();
        var mensagensDeLog = new List<string>();

        var enviarDanfeComBoleto = UtilizarTemplateEmail(templateEmail) ? templateEmail != null && templateEmail.EnviarEmAnexoDanfeXml
            : parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto;
        var enviarXmlComBoleto = UtilizarTemplateEmail(templateEmail) ? templateEmail != null && templateEmail.EnviarEmAnexoXml
            : parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto;

        #region DANFE
        if (enviarDanfeComBoleto || ChamadoPeloServico)
        {
            // One lookup per document; a miss in any document adds to the error total that aborts
            // the e-mail.
            foreach (var documentoOuParcela in documentosOuParcela)
            {
                var anexoParaDanfe = PreencherAnexosParaDanfe(empresaLocal, documentoOuParcela, ref mensagensDeLog, ref contadorDeErros,
                    enviarDanfeComBoleto, UtilizarTemplateEmail(templateEmail));
                if (anexoParaDanfe.Any()) listaDeAnexos.AddRange(anexoParaDanfe);
            }
        }

        #endregion

        #region XML
        if (enviarXmlComBoleto || ChamadoPeloServico)
        {
            foreach (var documentoOuParcela in documentosOuParcela)
            {
                var anexoParaDanfeXml = PreencherAnexosParaXml(empresaLocal, documentoOuParcela,
                    ref listaDeAnexosXml, ref contadorDeErros, enviarXmlComBoleto, UtilizarTemplateEmail(templateEmail));
                if (anexoParaDanfeXml.Any()) listaDeAnexos.AddRange(anexoParaDanfeXml);
            }
        }


        #endregion

        if (!_configuracaoGeral.ExportarBoletosAgrupadosPorDocumento)
        {
            foreach (var boletoImpressao in boletosComImagem)
            {
                var senhaPdf = ObterSenhaDoPdf(empresaLocal, boletoImpressao.Key);

                var tipoArquivoBoleto = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal, senha: senhaPdf);

                listaDeAnexos.Add(tipoArquivoBoleto);

                var relatorio = relatorioModeloDeFatura?.FirstOrDefault(f => f.BoletoDeCobranca?.Codigo == boletoImpressao.Key.Codigo);

                if (relatorio == null)
                    continue;

                var tipoArquivoRelatorio = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresaLocal);

                listaDeAnexos.Add(tipoArquivoRelatorio);
            }
            // All documents are marked Enviado before the checks and the send, as in the
            // single-document overload.
            documentosOuParcela.ForEach(d => d.StatusBoletoEnum = StatusDoServicoEnum.Enviado);
        }
        else
        {
            var senhaPdf = ObterSenhaDoPdf(empresaLocal, boletosComImagem.FirstOrDefault().Key);

            var tipoArquivoBoleto = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosComImagem, empresaLocal, senha: senhaPdf);

            listaDeAnexos.Add(tipoArquivoBoleto);

            var relatorio = relatorioModeloDeFatura?.FirstOrDefault(f => f.BoletoDeCobranca?.Codigo == boletosComImagem.FirstOrDefault().Key.Codigo);
            if (relatorio != null)
            {
                var tipoArquivoRelatorio = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio, empresaLocal);

                listaDeAnexos.Add(tipoArquivoRelatorio);
            }

            documentosOuParcela.ForEach(d => d.StatusBoletoEnum = StatusDoServicoEnum.Enviado);
        }

        if (contadorDeErros > 0)
        {
            throw new Exception($"Houve erros [{contadorDeErros}] na tentativa de buscar o danfe ou xml para enviar com o boleto. Email não enviado!");
        }

        if (!listaDeAnexos.Any() && !empresaLocal.EmailNaoEnviarDocumentoEmAnexo)
        {
            throw new Exception($"Nenhum anexo foi encontrado para enviar email do documento [DocEntry:{documentosOuParcela.FirstOrDefault()?.DocumentoId}] ,  [DocType:{documentosOuParcela.FirstOrDefault()?.TipoDeDocumentoEnum.GetDescription()}], da empresa {empresaLocal.BancoDeDados}");
        }

        // Only the first document is passed on; when boletos exist, partner and subject come from
        // the first boleto instead, so partners of the other documents are not added as
        // recipients.
        var parametroEmail = ObterParametroEmail(empresaLocal, documentosOuParcela.FirstOrDefault(), boletosComImagem, listaDeAnexos, templateEmail: templateEmail);
        if (empresaLocal.XmlEDanfeComSenha && enviarXmlComBoleto && enviarDanfeComBoleto)
        {
            var xmlDeNota = _todosOsArquivosZip.ObterArquivosZip(listaDeAnexos, documentosOuParcela.FirstOrDefault(), empresaLocal.DiretorioDanfe);

            parametroEmail.Mensagem.Anexos = new List<string> { xmlDeNota };
        }

        envioDeEmail.EnviarEmail(parametroEmail);
        AtualizarEmpresaSeNecessario(empresaLocal, parametroEmail.ParamOAuth2);


        mensagensDeLog.ForEach(m =>
        {
            LogDeErroServico?.Invoke(m, null);
        });

        if (listaDeAnexosXml.Count > 0)
        {
            listaDeAnexosXml.ForEach(l =>
            {
                LogDeErroServico?.Invoke(l, null);
            });
        }

        LogDeErroServico?.Invoke($"Email enviado com sucesso! Boleto(s) do Documento:  DocEntry[{documentosOuParcela.FirstOrDefault()?.DocumentoId}] - [{empresaLocal.BancoDeDados}], Parceiro [ {documentosOuParcela.FirstOrDefault()?.ParceiroCodigo} - {documentosOuParcela.FirstOrDefault()?.ParceiroNome} ]", null);

        return true;
    }

    /// <summary>
    /// Sends a DANFE/XML notice for each document that has no boleto and saves the three statuses
    /// after each attempt. On failure the document is marked Erro for DANFE, XML and boleto, saved
    /// and logged. Service mode then moves on to the next document; interactive mode rethrows, and
    /// documents already handled stay sent and saved.
    /// </summary>
    public void EnviarEmailsDanfeXml(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosSemBoletos, bool chamadoPeloServico,
        ParametroCobranca parametroCobranca = null, TemplateEmail templateEmail = null)
    {
        ChamadoPeloServico = chamadoPeloServico;
        // ChamadoPeloServico is set even for an empty list, so the mode carries into later helper
        // calls.
        if (!documentosSemBoletos.Any()) return;

        foreach (var documentoOuParcela in documentosSemBoletos)
        {
            try
            {
                // Resolves to the private overload below, since parametroCobranca is not a boleto
                // list.
                EnviarEmail(empresaLocal, documentoOuParcela,parametroCobranca,
                    ChamadoPeloServico, templateEmail);

                // Saves whatever statuses the helpers set: Enviado, NaoGera, Erro or Pendente.
                _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, documentoOuParcela);
            }
            catch (Exception e)
            {
                documentoOuParcela.StatusDanfeEnum = StatusDoServicoEnum.Erro;
                documentoOuParcela.StatusXmlEnum = StatusDoServicoEnum.Erro;
                documentoOuParcela.StatusBoletoEnum = StatusDoServicoEnum.Erro;
                _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, documentoOuParcela);

                LogDeErroServico?.Invoke(e.Message,e);

                if (!ChamadoPeloServico) throw;
            }
        }
    }

    /// <summary>
    /// DANFE/XML-only send for one document with no boleto attachments. Unlike the public document
    /// overload, missing files abort only when nothing at all was found.
    /// </summary>
    private void EnviarEmail(EmpresaLocal empresaLocal,
                             DocumentoOuParcela documentoOuParcela,
                             ParametroCobranca parametroCobranca = null,
                             bool chamadoPeloServico = false,
                             TemplateEmail templateEmail = null)
    {
        if(!empresaLocal.EnviarEmail)
        {
            LogDeErroServico?.Invoke($"Envio de email desabilitado para a empresa [{empresaLocal.NomeDaEmpresa}]", null);
            if(!chamadoPeloServico) throw new Exception($"Envio de email desabilitado para a empresa [{empresaLocal.NomeDaEmpresa}]");
            return;
        }

        ChamadoPeloServico = chamadoPeloServico;

        ValidarConfiguracaoDeEmailDaEmpresa(empresaLocal);
        var envioDeEmail = _fabricaEnvioDeEmail.ObterEnvioDeEmail(empresaLocal.EmailTipoEnvioEnum);
        var contadorDeErros = 0;
        var listaDeAnexos = new List<string>();
        var listaDeAnexoDanfe = new List<string>();
        var listaDeAnexoXml = new List<string>();
        var enviarDanfeComBoleto = UtilizarTemplateEmail(templateEmail) ? templateEmail != null && templateEmail.EnviarEmAnexoDanfeXml 
            : parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto;
        var enviarXmlComBoleto = UtilizarTemplateEmail(templateEmail) ? templateEmail != null && templateEmail.EnviarEmAnexoXml 
            : parametroCobranca != null && parametroCobranca.ImprimirDanfeJuntoComBoleto;

        #region DANFE
        if (enviarDanfeComBoleto || ChamadoPeloServico)
        {
            var anexoParaDanfe = PreencherAnexosParaDanfe(empresaLocal, documentoOuParcela, ref listaDeAnexoDanfe, ref contadorDeErros, 
                enviarDanfeComBoleto, UtilizarTemplateEmail(templateEmail));
            if (anexoParaDanfe.Any()) listaDeAnexos.AddRange(anexoParaDanfe);
        }

        #endregion

        #region XML
        if (enviarXmlComBoleto || ChamadoPeloServico)
        {
            var anexoParaDanfeXml = PreencherAnexosParaXml(empresaLocal, documentoOuParcela, ref listaDeAnexoXml, ref contadorDeErros, 
                enviarXmlComBoleto, UtilizarTemplateEmail(templateEmail));
            if(anexoParaDanfeXml.Any()) listaDeAnexos.AddRange(anexoParaDanfeXml);
        }

        #endregion

        // Throws only when the list is empty, the company attaches documents, and at least one
        // lookup failed. Example: a DANFE found and an XML missing give one error but a non-empty
        // list, so the e-mail goes out with the DANFE alone. With nothing requested and no errors,
        // it goes out with no attachments.
        if (!listaDeAnexos.Any() && !empresaLocal.EmailNaoEnviarDocumentoEmAnexo && contadorDeErros > 0)
        {
            throw new Exception($"Nenhum anexo foi encontrado para enviar email do documento [DocEntry:{documentoOuParcela.DocumentoId}] ,  [DocType:{documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], da empresa {empresaLocal.BancoDeDados}");
        }

        // No boleto list is passed, so ObterParametroEmail applies the fiscal-note subject and
        // body built from the document's model.
        var parametroEmail = ObterParametroEmail(empresaLocal, documentoOuParcela, listaDeEnexos: listaDeAnexos, templateEmail: templateEmail);
        if (empresaLocal.XmlEDanfeComSenha && enviarXmlComBoleto && enviarDanfeComBoleto)
        {
            var xmlDeNota = _todosOsArquivosZip.ObterArquivosZip(listaDeAnexos, documentoOuParcela, empresaLocal.DiretorioDanfe);

            parametroEmail.Mensagem.Anexos = new List<string> { xmlDeNota };
        }

        envioDeEmail.EnviarEmail(parametroEmail);

        AtualizarEmpresaSeNecessario(empresaLocal, parametroEmail.ParamOAuth2);
    }

    /// <summary>
    /// Returns the DANFE file name for a document, or an empty list. On success the ref list gets a
    /// message; on a miss the ref counter goes up. It also sets StatusDanfeEnum, sets
    /// StatusBoletoEnum to Pendente on a miss, and fills QueryNfse for NFS-e models.
    /// </summary>
    private List<string> PreencherAnexosParaDanfe(
                        EmpresaLocal empresaLocal, 
                        DocumentoOuParcela documentoOuParcela,
                        ref List<string> listaMessageDanfe, 
                        ref int contadorDeErros,
                        bool enviarDanfeComBoleto = false,
                        bool utilizarTemplate = false)
    {
        var listaDeAnexoParaDanfe = new List<string>();
        
        // A template that does not ask for the DANFE stops here, before any status change.
        if (!enviarDanfeComBoleto && utilizarTemplate) return listaDeAnexoParaDanfe;
        if (!empresaLocal.EnviarDanfe) return listaDeAnexoParaDanfe;
        // Model matching uppercases the document's ModeloDaNota before the lookups.
        var enviaDanfeModeloNfse = _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper());
        
        // For NFS-e the link or print query is fetched now, so QueryNfse can count as success
        // below even when no file name comes back.
        if (enviaDanfeModeloNfse)
        {
            var idDoDocumentoNfse = new IdDoDocumento {DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = (int) documentoOuParcela.TipoDeDocumentoEnum};
            var campoQueryPrint = ObterCampoQueryNfseCasoNecessario(idDoDocumentoNfse, empresaLocal);
            
            documentoOuParcela.QueryNfse = campoQueryPrint;
        }

        var enviaDanfeModeloNfeOuNfse = enviaDanfeModeloNfse | _servicoDeDanfeXml.ModelosNfe.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper());
        var modelosNf2 = _servicoDeDanfeXml.ModeloNf21.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper())
                         | _servicoDeDanfeXml.ModeloNf22.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper());
        
        // Because | binds tighter than &&, this reads (known model) && (EnviarDanfe |
        // enviarDanfeComBoleto). EnviarDanfe is already true past the early return above, so the
        // value is true exactly when the model is in one of the four model sets.
        var enviarDanfe = (enviaDanfeModeloNfeOuNfse | modelosNf2) && empresaLocal.EnviarDanfe | enviarDanfeComBoleto;

        // NFS-e delivered by link gets no DANFE file, and its status stays NaoGera from the line
        // below.
        if (_servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper()) && empresaLocal.DanfeNFSeViaLink)
        {
            enviarDanfe = false;
        }

        // Every model outside NF 21/22 is first marked NaoGera; an attempt below replaces that
        // with Enviado or Erro, so a missed NF-e ends as Erro, not NaoGera.
        if (!modelosNf2) documentoOuParcela.StatusDanfeEnum = StatusDoServicoEnum.NaoGera;


        // By the same precedence this reads (EnviarDanfe | enviarDanfeComBoleto) && enviarDanfe.
        if (empresaLocal.EnviarDanfe | enviarDanfeComBoleto && enviarDanfe)
        {
            LogDeErroServico?.Invoke("Tentativa de captura do arquivo de Danfe", null);
            var danfeNome = _servicoDeDanfeXml.ObterNomeDoDanfe(empresaLocal, documentoOuParcela);
            if (!string.IsNullOrEmpty(danfeNome)) listaDeAnexoParaDanfe.Add(danfeNome);

            // A null name differs from string.Empty, so it takes this success branch with nothing
            // attached; only an empty name with no QueryNfse reaches the error branch. An NFS-e
            // with a QueryNfse value also counts as success.
            if ((danfeNome != string.Empty || !string.IsNullOrEmpty(documentoOuParcela.QueryNfse)) && empresaLocal.EnviarDanfe | enviarDanfeComBoleto)
            {
                listaMessageDanfe.Add($"Email enviado com sucesso! DANFE do Documento: DocEntry[{documentoOuParcela.DocumentoId}] - [{empresaLocal.BancoDeDados}] para o Parceiro [ {documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome} ]");
                documentoOuParcela.StatusDanfeEnum = StatusDoServicoEnum.Enviado;
            }
            else if (danfeNome == string.Empty || string.IsNullOrEmpty(documentoOuParcela.QueryNfse))
            {
                // The boleto status goes back to Pendente on a miss, and the raised counter makes
                // the public document overloads throw.
                documentoOuParcela.StatusBoletoEnum = StatusDoServicoEnum.Pendente;
                documentoOuParcela.StatusDanfeEnum = StatusDoServicoEnum.Erro;
                LogDeErroServico?.Invoke($"Erro: Danfe não encontrado para o Documento: DocEntry[{documentoOuParcela.DocumentoId}] - [{empresaLocal.BancoDeDados}], Parceiro [ {documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome} ]", null);
                contadorDeErros++;
            }
        }

        return listaDeAnexoParaDanfe;
    }
    /// <summary>
    /// Mirror of the DANFE helper for the XML file. It returns the file name and adds a success
    /// message to the ref list; on a miss it raises the counter and sets StatusXmlEnum to Erro and
    /// StatusBoletoEnum to Pendente.
    /// </summary>
    private List<string> PreencherAnexosParaXml(
                        EmpresaLocal empresaLocal,
                        DocumentoOuParcela documentoOuParcela,
                        ref List<string> listaMessageXml,
                        ref int contadorDeErros,
                        bool enviarXmlComBoleto = false,
                        bool utilizarTemplate = false)
    {
        var listaDeAnexoParaXml = new List<string>();
        
        if (!enviarXmlComBoleto && utilizarTemplate) return listaDeAnexoParaXml;
        if (!empresaLocal.EnviarXml) return listaDeAnexoParaXml;

        // NFS-e fetches QueryNfse again, so a send that asks for both files runs the lookup twice;
        // this method does not read the value afterwards.
        if (documentoOuParcela != null && _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
        {
            var idDoDocumentoNfse = new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum };
            documentoOuParcela.QueryNfse = ObterCampoQueryNfseCasoNecessario(idDoDocumentoNfse, empresaLocal);
        }
        
        // Only NF-e and NFS-e models have an XML; NF 21/22 and unknown models get NaoGera.
        var enviarXml = _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper())
                        | _servicoDeDanfeXml.ModelosNfe.Contains(documentoOuParcela?.ModeloDaNota?.ToUpper());

        if (!enviarXml) documentoOuParcela.StatusXmlEnum = StatusDoServicoEnum.NaoGera;

        // && binds tighter than ||, so this is (!EnviarXml && !enviarXmlComBoleto) || !enviarXml;
        // EnviarXml is true here, so only the model test can return early.
        if (!empresaLocal.EnviarXml && !enviarXmlComBoleto || !enviarXml)
        {
            return listaDeAnexoParaXml;
        }

        var xmlNome = _servicoDeDanfeXml.ObterNomeDoXml(empresaLocal, documentoOuParcela);
        if (!string.IsNullOrEmpty(xmlNome)) listaDeAnexoParaXml.Add(xmlNome);

        // As with the DANFE, a null name counts as success with no file attached; only an empty
        // name is an error.
        if (xmlNome != string.Empty)
        {
            listaMessageXml.Add($"Email enviado com sucesso! XML do Documento: DocEntry[{documentoOuParcela.DocumentoId}] - [{empresaLocal.BancoDeDados}], Parceiro [ {documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome} ]");
            documentoOuParcela.StatusXmlEnum = StatusDoServicoEnum.Enviado;
        }
        else if (xmlNome == string.Empty)
        {
            documentoOuParcela.StatusBoletoEnum = StatusDoServicoEnum.Pendente;
            documentoOuParcela.StatusXmlEnum = StatusDoServicoEnum.Erro;
            LogDeErroServico?.Invoke($"Erro: XML não encontrado para o Documento: DocEntry[{documentoOuParcela.DocumentoId}] - [{empresaLocal.BancoDeDados}], Parceiro [ {documentoOuParcela.ParceiroCodigo} - {documentoOuParcela.ParceiroNome}]", null);
            contadorDeErros++;
        }

        return listaDeAnexoParaXml;
    }

    /// <summary>
    /// In interactive mode a failed rule set throws. In service mode the error is logged with its
    /// exception and swallowed, and the caller goes on with settings that failed validation.
    /// </summary>
    private void ValidarConfiguracaoDeEmailDaEmpresa(EmpresaLocal empresaLocal, bool ehTeste = false)
    {
        try
        {
            _validadorDeEmpresaLocal.ValidateAndThrow(empresaLocal, ruleSet: ehTeste ? "Validar Teste de Email" : "Validar envio de Email");
        }
        catch(Exception e)
        {
            LogDeErroServico?.Invoke(e.Message, e);

            if (!ChamadoPeloServico) throw;
        }
    }

    /// <summary>
    /// Maps company SMTP and OAuth2 settings into a ParametroEmail. Null tokens become empty
    /// strings and a missing expiry becomes DateTime.MinValue, so AtualizarEmpresaSeNecessario
    /// writes nothing unless ParamOAuth2.RefreshToken changes before that check. It then builds the
    /// message; the fiscal-note subject and body replace the boleto ones only when no boleto list
    /// was given.
    /// </summary>
    private ParametroEmail ObterParametroEmail(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela = null, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosImpressaoDaNota = null, List<string> listaDeEnexos = null, bool ehTeste = false, TemplateEmail templateEmail = null)
    {
            var parametroEmail = new ParametroEmail
            {
                Usuario = empresaLocal.EmailUsuario,
                Porta = empresaLocal.EmailPorta,
                Senha = empresaLocal.EmailSenha,
                Smtp = empresaLocal.EmailSmtp,
                UsaTsl = empresaLocal.EmailHabilitaTls,
                ParamOAuth2 = new ParametroEmailOAuth2
                {
                    Comunicacao1 = empresaLocal.EmailAuth2Comunicacao1,
                    Comunicacao2 = empresaLocal.EmailAuth2Comunicacao2,
                    Comunicacao3 = empresaLocal.EmailAuth2Comunicacao3,
                    JsonCredenciais = empresaLocal.EmailAuth2Json,
                    RefreshToken = (empresaLocal.EmailAuth2JsonTxt ?? string.Empty),
                    TokenAcesso = (empresaLocal.EmailAuth2AcessToken ?? string.Empty),
                    ValidadeTokenAcesso = (empresaLocal.EmailAuth2ValidadeAcessToken ?? DateTime.MinValue),
                    EmailLogin = empresaLocal.Email
                }
            };

        // A null list stays null and is what triggers the fiscal-note texts below; an empty list
        // does not.
        var listaDeBoletos = boletosImpressaoDaNota != null ? boletosImpressaoDaNota.Select(x => x.Key).ToList() : null;

        parametroEmail.Mensagem = ObterMensagemEmail(empresaLocal, documentoOuParcela, listaDeBoletos, ehTeste,templateEmail);

        if (boletosImpressaoDaNota == null)
        {
            AtualizarMensagemParaDanfeEXml(empresaLocal, parametroEmail.Mensagem, documentoOuParcela, templateEmail);
        }

        // The template's own no-attachment flag is read whenever a template object is present,
        // even one with Codigo 0; in either case the message is returned without attachments.
        if (empresaLocal.EmailNaoEnviarDocumentoEmAnexo || (templateEmail != null && templateEmail.EmailNaoEnviarDocumentoEmAnexo)) return parametroEmail;

        if (listaDeEnexos != null) parametroEmail.Mensagem.Anexos = listaDeEnexos;

        return parametroEmail;
    }

    /// <summary>
    /// For third-party NF-e, only ObtaVan returns a link; other software returns empty. Without a
    /// third party, the value is the SAP user field U_TX_QueryPrint, or null when absent.
    /// </summary>
    private string ObterCampoQueryNfseCasoNecessario(IdDoDocumento idDoDocumento, EmpresaLocal empresaLocal)
    {
        // A null id yields null, which the DANFE helper treats as no QueryNfse.
        if(idDoDocumento == null) return null;
        if (empresaLocal.UsarNfeTerceiro)
        {            
            // Any third-party software other than ObtaVan returns string.Empty, which callers
            // treat like null.
            if (empresaLocal.SoftwareTerceiroNfeEnum is not TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse)  return string.Empty;
            // The single returned record is wrapped in a list so that its LinkNfse can be read
            // with Select and FirstOrDefault.
            var listaId = _todasAsNfseObtaVan.ObterPor(empresaLocal, idDoDocumento);
            List<NfseTerceiro> lista = new() {
                listaId
            };
            
            return lista.Select(x => x.LinkNfse).FirstOrDefault();
        }
        const string campoQueryPrint = "U_TX_QueryPrint";
        // Otherwise the document is read from SAP with that user field, and the field's value is
        // turned into a string.
        var documentoNfse = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaLocal, idDoDocumento, campoQueryPrint);
        var queryNfse = documentoNfse?.CamposDeUsuario?.FirstOrDefault(c => c.Key == campoQueryPrint).Value?.ToString();

        return queryNfse;
    }

    /// <summary>
    /// Sets subject and body for a DANFE/XML notice and picks the label by model in this order:
    /// NF-e, NFS-e, model 21, model 22, otherwise a generic "NF". Example: an NF-e with
    /// SerialDaNota 1050, SerieStr "1" and company "Filial Norte" gives the default subject "NFe
    /// N°: 1050 - Série 1 - Filial Norte". It must run after recipients are filled, since the
    /// default body lists mensagem.Para.
    /// </summary>
    private void AtualizarMensagemParaDanfeEXml(EmpresaLocal empresaLocal, MensagemEmail mensagem, DocumentoOuParcela documentoOuParcela, TemplateEmail templateEmail = null)
    {
        var nf = "NF";
        var notificacao = "Notificação de Geração de Nota Fiscal ";

        if (_servicoDeDanfeXml.ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
        {
            nf = "NFe";
            notificacao = $"Notificação de Geração de Nota Fiscal Eletrônica";
        }
        else if (_servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
        {
            // NFS-e reuses the "NFe" label; only the notification heading differs.
            nf = "NFe";
            notificacao = $"Notificação de Geração de Nota Fiscal Eletrônica de Serviço";
        }
        else if (_servicoDeDanfeXml.ModeloNf21.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
        {
            nf = "NF";
            notificacao = $"Notificação de Geração de Nota Fiscal Modelo 21";
        }
        else if (_servicoDeDanfeXml.ModeloNf22.Contains(documentoOuParcela.ModeloDaNota?.ToUpper()))
        {
            nf = "NF";
            notificacao = $"Notificação de Geração de Nota Fiscal Modelo 22";
        }

        var assunto = nf + " N°: " + documentoOuParcela.SerialDaNota + " - Série " + documentoOuParcela.SerieStr + " - " + empresaLocal.NomeDaEmpresa;

        mensagem.Assunto = ObterAssuntoEmailNota(empresaLocal, documentoOuParcela, assunto, templateEmail);
        mensagem.CorpoDaMensagem = ObterMensagemEmailNota(empresaLocal, documentoOuParcela, ObterHtmParaDanfeEXml(empresaLocal.NomeDaEmpresa, mensagem.Para, notificacao), templateEmail);
    }

    /// <summary>
    /// With a valid template its custom message is used, even when empty or null. Without one, the
    /// company note message is used only when MensagemEmailNotaCustom is on and its text is
    /// non-empty; otherwise the default HTML comes back unchanged. Custom text goes through
    /// legacy-marker conversion and then document-field substitution.
    /// </summary>
    private string ObterMensagemEmailNota(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, string mesagemPadrao, TemplateEmail templateEmail = null)
    {
        var msgCustomizada = UtilizarTemplateEmail(templateEmail) ? templateEmail?.EmailMensagemCustomizada : empresaLocal.EmailMensagemNotaCustom;

        if ((!empresaLocal.MensagemEmailNotaCustom || string.IsNullOrEmpty(empresaLocal.EmailMensagemNotaCustom)) && !UtilizarTemplateEmail(templateEmail)) return mesagemPadrao;

        var variaveis = _todosOsBoletosDeCobranca.ObterCamposDoDocumentoOuParcelaEValor(documentoOuParcela, empresaLocal);
        var template = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(msgCustomizada);
        return _todasAsTemplateDeString.ObterTemplateDaString(variaveis, template);
    }

    /// <summary>
    /// Subject counterpart: the template subject when a template is in use, the company note
    /// subject when enabled and non-empty, otherwise the NF default built by the caller.
    /// </summary>
    private string ObterAssuntoEmailNota(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, string assuntoPadrao, TemplateEmail template = null)
    {
        var assuntoCustomizado = UtilizarTemplateEmail(template) ? template?.EmailAssuntoCustomizado : empresaLocal.EmailAssuntoNotaCustom;
        
            if ((!empresaLocal.AssuntoEmailNotaCustom || string.IsNullOrEmpty(empresaLocal.EmailAssuntoNotaCustom)) && !UtilizarTemplateEmail(template)) return assuntoPadrao;


            var variaveis = _todosOsBoletosDeCobranca.ObterCamposDoDocumentoOuParcelaEValor(documentoOuParcela, empresaLocal);
            var templateString = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(assuntoCustomizado);
            return _todasAsTemplateDeString.ObterTemplateDaString(variaveis, templateString);
    }

    /// <summary>
    /// Pobrea os dados da mensagem
    /// </summary>
    /// <param name="empresaLocal">Empresa</param>
    /// <param name="boletos">Listas de boletos não obrigatoria, somente inclui para enviar os dados referente aos boletos, caso contrarioa ele envia somente o xml</param>
    /// <param name="ehTeste">permite o envio de email para teste</param>
    private MensagemEmail ObterMensagemEmail(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, List<BoletoDeCobranca> boletos, bool ehTeste, TemplateEmail templateEmail = null)
    {
            // Builds the message in a fixed order: subject and sender, recipients, copy-list
            // fallback, body, copies, then the recipient check. The body comes after the
            // recipients because the default HTML quotes the To list. The check comes last so that
            // any source, the copy fallback included, can satisfy it.
            var mensagem = new MensagemEmail
            {
                EmHtml = true,
                Assunto = boletos == null || !boletos.Any() ? string.Empty : ObterAssunto(empresaLocal, boletos.FirstOrDefault(), templateEmail),
                De = ObterRemetenteEmail(empresaLocal)
            };

            // Test mode replaces every recipient source with the company's EmailTeste list.
            if (!ehTeste)
            {
                // Recipients accumulate across sources in this order: project, custom query,
                // partner and contacts; duplicates across sources are not removed.
                PreencherEmailsPorProjeto(empresaLocal, documentoOuParcela, boletos, mensagem);

                var emailQueryValida = UtilizarTemplateEmail(templateEmail) && !string.IsNullOrEmpty(templateEmail.EmailQueryCustomizada);
                var emailQuery = empresaLocal.EmailCustomizarQuery && !string.IsNullOrEmpty(empresaLocal.EmailQueryCustomizada);

                // Runs when the company query is on with text, or a template brings its own query;
                // inside ObterListaDeEmailsDaQuery the template text wins when a template is in
                // use.
                if (emailQuery || emailQueryValida)
                {
                    var boleto = boletos?.FirstOrDefault();
                    PreencherEmailsPorQueryCustomizada(empresaLocal, boleto, mensagem, documentoOuParcela, templateEmail);

                }

                // The partner code comes from the first boleto, or from the document when there
                // are no boletos; a document without a partner code gives "".
                var parceiroCodigo = boletos == null || !boletos.Any() ? documentoOuParcela.ParceiroCodigo ?? string.Empty : boletos.FirstOrDefault()?.ParceiroCodigo;
                PreencherEmailsPara(empresaLocal, parceiroCodigo, mensagem);
            }
            else
            {
                PreencherEmailTeste(empresaLocal, mensagem);
            }

            // The copy list becomes the To list only when no source gave a recipient;
            // PreencherEmailsPara may already have done this for a partner with an invalid
            // address.
            if (empresaLocal.EnviaEmailCopiaClienteSemEmail && !mensagem.Para.Any())
            {
                PreencherDestinatarioQuandoClienteSemEmail(empresaLocal, mensagem);
            }

            PreencherCorpoDaMensagem(empresaLocal, boletos, mensagem, templateEmail);
            // Runs regardless of the fallback, so addresses used as To above are also added as Cc
            // or Bcc.
            PreencherEmailCopiaQuandoNescessario(empresaLocal, mensagem);
            ValidarDestinatarios(empresaLocal, mensagem);

        return mensagem;
    }

    /// <summary>
    /// Throws when no recipient was found; the message tells the copy-list case apart from a plain
    /// lack of recipients.
    /// </summary>
    private static void ValidarDestinatarios(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        if (mensagem.Para.Any()) return;

        if (empresaLocal.EnviaEmailCopiaClienteSemEmail) throw new Exception("Cliente sem e-mail e nenhum e-mail válido em \"Enviar cópia para\"");
        throw new Exception("Não foi possivel enviar emails por falta de destinatários");
    }

    /// <summary>
    /// Copy-list addresses that fail validation are logged and skipped; the rest are added as To,
    /// with the accent-free company name as display name.
    /// </summary>
    private void PreencherDestinatarioQuandoClienteSemEmail(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        List<string> emails = ObterEmailsDaCopia(empresaLocal);
        List<string> emailsInvalidos = emails.Where(email => !EUmEmailValido(email.ToLower())).ToList();
        RegistrarEmailsDaCopiaInvalidos(emailsInvalidos);


        var nomeDaEmpresa = empresaLocal.NomeDaEmpresa?.RemoverAcentos();

        emails.Except(emailsInvalidos).ToList().ForEach(email => mensagem.Para.Add(ObterEnderecoDeEmail(email, nomeDaEmpresa)));
    }

    private static List<string> ObterEmailsDaCopia(EmpresaLocal empresaLocal)
    {
        if (String.IsNullOrEmpty(empresaLocal?.EmailCc)) return new List<string>();

        return empresaLocal.EmailCc.Replace(" ", "").Replace(",", ";")
                                    .Replace("/", ";").Replace("\\", ";")
                                    .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                    .Select(email => StringExtentions.RemoverAcentos(email)).ToList();
    }

    /// <summary>
    /// Logs only when something was dropped, and names every ignored address in one line.
    /// </summary>
    private void RegistrarEmailsDaCopiaInvalidos(List<string> emailsInvalidos)
    {
        if (!emailsInvalidos.Any()) return;

        LogDeErroServico?.Invoke($"E-mail(s) inválido(s) em \"Enviar cópia para\" ignorado(s) no envio para cliente sem e-mail: [{string.Join(", ", emailsInvalidos)}]", null);
    }

    private void PreencherEmailTeste(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        var listaEmail = empresaLocal.EmailTeste?.Replace(",", "#").Replace(";", "#").Split('#');
        listaEmail?.ToList().ForEach(email =>
        {
            mensagem.Para.Add(ObterEnderecoDeEmail(email, string.Empty));
        });
    }

    /// <summary>
    /// Same splitting as the test list, with no validation; the entries go to Cc.
    /// </summary>
    private void PreencherEmailCopia(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        var listaEmail = empresaLocal.EmailCc?.Replace(",", "#").Replace(";", "#").Split('#');
        listaEmail?.ToList().ForEach(email =>
        {
            mensagem.Copia.Add(ObterEnderecoDeEmail(email, string.Empty));
        });
    }

    /// <summary>
    /// Same list as the Cc variant, sent as Bcc; PreencherEmailCopiaQuandoNescessario picks one of
    /// the two.
    /// </summary>
    private void PreencherEmailCopiaOculta(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        var listaEmail = empresaLocal.EmailCc?.Replace(",", "#").Replace(";", "#").Split('#');
        listaEmail?.ToList().ForEach(email =>
        {
            mensagem.CopiaOculta.Add(ObterEnderecoDeEmail(email, string.Empty));
        });
    }

    /// <summary>
    /// Without boletos, a placeholder boleto of type Boleto supplies field values and the body is
    /// the fixed no-reply line. The text goes through legacy-marker conversion, then boleto fields
    /// plus NumeroRefCliente are substituted. Here NumeroRefCliente falls back to SerialDaNf, while
    /// the subject falls back to "".
    /// </summary>
    private void PreencherCorpoDaMensagem(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletos, MensagemEmail mensagem, TemplateEmail templateEmail = null)
    {
        var boleto = boletos?.FirstOrDefault() ?? new BoletoDeCobranca { TipoCobrancaEnum = TipoCobrancaEnum.Boleto };

        var corpo = boletos != null && boletos.Any() ? ObterCorpoDaMensangem(empresaLocal, boleto, mensagem, templateEmail) : "Por favor, não responda este e-mail.";

        corpo = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(corpo);

        var campos = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boleto, empresaLocal);
        campos.Add(
            "NumeroRefCliente",
            (boleto.DocumentoSap?.NumeroRefCliente ?? boleto.SerialDaNf)
        );

        var corpoConvertido = _todasAsTemplateDeString.ObterTemplateDaString(campos, corpo);

        mensagem.CorpoDaMensagem = corpoConvertido;
    }

    /// <summary>
    /// A valid template with a non-empty message wins; otherwise the company's per-type custom
    /// message or the default HTML is used, and the default quotes the current To list.
    /// </summary>
    private string ObterCorpoDaMensangem(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, MensagemEmail mensagem, TemplateEmail templateEmail = null)
    {
        var mensagemCustomizada = UtilizarTemplateEmail(templateEmail) && !string.IsNullOrEmpty(templateEmail.EmailMensagemCustomizada)
                                    ? templateEmail.EmailMensagemCustomizada : ObterHtmlParaBoletoOuPixOuLink(empresaLocal, mensagem.Para, boleto.TipoCobrancaEnum);

        return mensagemCustomizada;
    }

    /// <summary>
    /// Adds the partner's address or addresses and, when enabled, its contacts' valid addresses to
    /// To. The partner string is validated once as a whole and then split on ';' after ',', '/' and
    /// '\' are mapped, so its pieces are added without individual checks. Contact pieces are each
    /// validated.
    /// </summary>
    private void PreencherEmailsPara(EmpresaLocal empresaLocal, string parceiroCodigo, MensagemEmail mensagem)
    {
        var parceiro = _todosOsParceiros.ObterPor(parceiroCodigo, empresaLocal.BancoDeDados);

        if (empresaLocal.EnviarEmailParceiro)
        {
            var emailParceiroValido = EUmEmailValido(parceiro.Email?.RemoverAcentos()?.ToLower());
            if (emailParceiroValido)
            {
                var emails = parceiro?.Email?.Replace(" ", "").Replace(",", ";")
                .Replace("/", ";").Replace("\\", ";");
                foreach (var email in emails.Split(';'))
                    mensagem.Para.Add(ObterEnderecoDeEmail(email.RemoverAcentos(), parceiro.RazaoSocial?.RemoverAcentos()));
            }
            else
            {
                // A partner without a valid address falls back to the copy list here when that
                // option is on.
                if(empresaLocal.EnviaEmailCopiaClienteSemEmail) PreencherDestinatarioQuandoClienteSemEmail(empresaLocal, mensagem);
            }
        }

        // Contacts are read even when partner sending is off.
        if (!empresaLocal.EnviarEmailContato) return;

        var contatos = _todosOsParceiroContato.ObterTodosPor(new List<string> { parceiroCodigo }, false, empresaLocal.BancoDeDados);

        foreach (var contato in contatos)
        {
            var emailsContato = contato?.Email?.Replace(" ", "").Replace(",", ";")
                .Replace("/", ";").Replace("\\", ";").Split(';');
            // Contacts with a null Email are skipped.
            if (emailsContato == null) continue;

            foreach (var email in emailsContato)
                if (EUmEmailValido(email?.RemoverAcentos()?.ToLower()))
                    mensagem.Para.Add(ObterEnderecoDeEmail(email.RemoverAcentos(), contato.NomeDoContato.RemoverAcentos()));
        }
    }

    /// <summary>
    /// Runs the query and adds every valid address with an empty display name; all dictionary keys
    /// are flattened together.
    /// </summary>
    private void PreencherEmailsPorQueryCustomizada(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, MensagemEmail mensagem, DocumentoOuParcela documentoOuParcela, TemplateEmail templateEmail = null)
    {
        Dictionary<string, List<string>> dicionarioDeEmails = ObterListaDeEmailsDaQuery(empresaLocal, boleto, documentoOuParcela, templateEmail);

        var listaDeEmails = dicionarioDeEmails.SelectMany(x => x.Value).ToList();

        listaDeEmails.ForEach(email =>
        {
            if (EUmEmailValido(email?.RemoverAcentos()?.ToLower())) mensagem.Para.Add(ObterEnderecoDeEmail(email, string.Empty));
        });
    }

    /// <summary>
    /// Runs the company or template query with boleto fields substituted, and returns valid
    /// addresses from the first column of each row, keyed by partner code. It returns an empty
    /// dictionary when query customisation is off with no query text and no template, or when a
    /// template is in use without a query. The query still runs when the company has query text but
    /// EmailCustomizarQuery is off; ObterMensagemEmail and EnviarEmailRenegociacao test that flag
    /// before calling.
    /// </summary>
    private Dictionary<string, List<string>> ObterListaDeEmailsDaQuery(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, DocumentoOuParcela documentoOuParcela = null, TemplateEmail templateEmail = null)
    {
        Dictionary<string, List<string>> dicionarioEmails = new Dictionary<string, List<string>>();

        var email = UtilizarTemplateEmail(templateEmail) ? templateEmail?.EmailQueryCustomizada : empresaLocal.EmailQueryCustomizada;
        if (!empresaLocal.EmailCustomizarQuery && string.IsNullOrEmpty(email) && !UtilizarTemplateEmail(templateEmail)) return dicionarioEmails;
        if (string.IsNullOrEmpty(email) && UtilizarTemplateEmail(templateEmail)) return dicionarioEmails;

        // Without a boleto, one is built from the document so that placeholders still get values;
        // both ValorDocumento and ValorDaParcela take the document's ValorTotal.
        if (boleto == null && documentoOuParcela != null)
        {
            boleto = new BoletoDeCobranca
            {
                ParceiroCodigo = documentoOuParcela.ParceiroCodigo,
                ParceiroNome = documentoOuParcela.ParceiroNome,
                ParcelaId = documentoOuParcela.ParcelaId,
                DocumentoId = documentoOuParcela.DocumentoId,
                TipoDeDocumentoEnum = documentoOuParcela.TipoDeDocumentoEnum,
                EmpresaId = documentoOuParcela.EmpresaId,
                SerialDaNf = documentoOuParcela.SerialDaNota,
                ValorDocumento = documentoOuParcela.ValorTotal,
                ValorDaParcela = documentoOuParcela.ValorTotal,
                Uf = documentoOuParcela.EstadoUf,
                NumeroNfse = documentoOuParcela.NumeroNfse,
                DataVencimento = documentoOuParcela.VencimentoDaParcela,
                DataDocumento = documentoOuParcela.DataDocumento,
                DataGeracaoBoleto = documentoOuParcela.DataLancamento
            };
        }

        var variaveis = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boleto, empresaLocal);

        var template = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(email);

        var queryConvertida = _todasAsTemplateDeString.ObterTemplateDaString(variaveis, template);

        var dados = _todasAsExecucaoDeQuery.ObterExecucaoDeQuery(queryConvertida);

        // A null result ends with the empty dictionary.
        if (dados == null) return dicionarioEmails;

        foreach (DataRow row in dados.Rows)
        {
            // DBNull is not null, but its ToString gives "", which the empty check below skips.
            if (row.ItemArray[0] == null) continue;

            var emails = row.ItemArray[0]?.ToString()
                                        .Replace(";", "#")
                                        .Replace(",", "#")
                                        .Replace(" ", "#");

            if (string.IsNullOrEmpty(emails?.Trim())) { continue; }

            var listaDeEmails = emails.Split('#').ToList();

            listaDeEmails.ForEach(email =>
            {
                // Every address of one call goes under the same key, the boleto's partner code, or
                // "" when there is no boleto.
                var parceiroCodigo = boleto?.ParceiroCodigo ?? string.Empty;
                if (EUmEmailValido(email.ToString().RemoverAcentos()?.ToLower()))
                {
                    // Skips an address whose accent-free lowercase form is already stored under
                    // any key; entries are stored as read, so only stored text already in that
                    // form matches.
                    if (dicionarioEmails.SelectMany(x => x.Value).Contains(email.ToString().RemoverAcentos()?.ToLower())) return;
                    if (dicionarioEmails.ContainsKey(parceiroCodigo))
                    {
                        dicionarioEmails[parceiroCodigo].Add(email);
                    }
                    else
                        dicionarioEmails.Add(parceiroCodigo, new List<string> { email });
                }
            });
        }
        return dicionarioEmails;
    }

    /// <summary>
    /// When enabled, adds the addresses configured for the projects of the boletos or the document,
    /// read from the company database; these addresses are not validated.
    /// </summary>
    private void PreencherEmailsPorProjeto(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, List<BoletoDeCobranca> boletos, MensagemEmail mensagem)
    {
        if (!empresaLocal.EnviarEmailProjeto) return;

        // With no boletos the list holds the document's project, even when it is null; with
        // boletos it holds their distinct non-empty projects.
        var listaDeProjetos = boletos == null || !boletos.Any() 
            ? new List<string> { documentoOuParcela?.Projeto } 
            : boletos.Where(x => !string.IsNullOrEmpty(x.Projeto)).Select(x => x.Projeto).GroupBy(x => x).Select(x => x.Key).ToList();

        // When no boleto had a project, the document's project is used, or " " if it has none;
        // without a document, each boleto's SAP document project, or " ".
        if (!listaDeProjetos.Any())
        {
            if (documentoOuParcela != null) listaDeProjetos = new List<string> { documentoOuParcela.Projeto ?? " " };
            else
            {
                listaDeProjetos = new List<string>();
                boletos.ForEach(b => { listaDeProjetos.Add(b.DocumentoSap?.Projeto ?? " "); });
            }
        }

        var emailsPorProjeto = _servicoDeEmpresaLocal.ObterEmailsPorProjeto(empresaLocal.BancoDeDados, listaDeProjetos);

        foreach (var emailPorProjeto in emailsPorProjeto)
        {
            mensagem.Para.Add(ObterEnderecoDeEmail(emailPorProjeto.Email, emailPorProjeto.Contato));
        }
    }

    private EnderecoEmail ObterEnderecoDeEmail(string email, string nome)
    {
        email = Regex.Replace(email, @"^[^a-zA-Z0-9]+", "");
        return new EnderecoEmail { Email = email, Nome = nome };
    }

    private EnderecoEmail ObterRemetenteEmail(EmpresaLocal empresaLocal)
    {
        // The sender is the company's Email, with the company name as display name.
        return ObterEnderecoDeEmail(empresaLocal.Email, empresaLocal.NomeDaEmpresa);
    }

    /// <summary>
    /// Boleto subject: boleto fields plus NumeroRefCliente, empty when the SAP document has none,
    /// are substituted into the default or custom subject chosen by ObterAssuntoCustomizado.
    /// </summary>
    private string ObterAssunto(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, TemplateEmail template = null)
    {
        var variaveis = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boleto, empresaLocal);
        variaveis.Add(
            "NumeroRefCliente",
            (boleto.DocumentoSap?.NumeroRefCliente ?? "")
        );
        var assuntoCustomizado = ObterAssuntoCustomizado(empresaLocal, boleto, template);
        var assunto = _todasAsTemplateDeString.ObterTemplateDaString(variaveis, assuntoCustomizado);

        return assunto;
    }

    /// <summary>
    /// A non-empty template subject wins whenever a template object is present, after legacy-marker
    /// conversion. Otherwise each charge type returns its default text when its custom-subject
    /// switch is off, and breaks to the custom text when it is on. Example: a Link charge with the
    /// switch off, in interactive mode, company "Filial Norte", SerialDaNf 1050 and ParcelaId 2
    /// gives "Link de Pagamento de: [Filial Norte] - Título : 1050/2 ".
    /// </summary>
    private string ObterAssuntoCustomizado(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, TemplateEmail templateEmail = null)
    {
        if (templateEmail != null && !string.IsNullOrEmpty(templateEmail.EmailAssuntoCustomizado))
            return _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(templateEmail.EmailAssuntoCustomizado);

        var descricaoTipoCobranca = ObterDescricaoDoTipoDeCobranca(boleto.TipoCobrancaEnum);

        switch (boleto.TipoCobrancaEnum)
        {
            case TipoCobrancaEnum.Boleto: if (empresaLocal.EmailCustomizaAssunto) break;
                return !ChamadoPeloServico
                    ? $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}] - Título : {boleto.SerialDaNf}/{boleto.ParcelaId} "
                    : $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}]";
            case TipoCobrancaEnum.Link: if(empresaLocal.AssuntoEmailLinkCustom) break;
                return !ChamadoPeloServico
                    ? $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}] - Título : {boleto.SerialDaNf}/{boleto.ParcelaId} "
                    : $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}]";
            case TipoCobrancaEnum.Pix: if(empresaLocal.AssuntoEmailPixCustom) break;
                return !ChamadoPeloServico
                    ? $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}] - Título : {boleto.SerialDaNf}/{boleto.ParcelaId} "
                    : $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}]";
            case TipoCobrancaEnum.OutrosRecebiveis: if (empresaLocal.AssuntoEmailOutrosRecebiveisCustom) break;
                return !ChamadoPeloServico
                    ? $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}] - Título : {boleto.SerialDaNf}/{boleto.ParcelaId} "
                    : $"{descricaoTipoCobranca} de: [{empresaLocal.NomeDaEmpresa}]";
        }

        // Reached when the type's switch is on, or for an enum value none of the cases covers;
        // every type not listed uses the PIX custom subject.
        var emailCustomizado = boleto.TipoCobrancaEnum switch {
            TipoCobrancaEnum.Boleto => empresaLocal.EmailAssuntoCustomizado,
            TipoCobrancaEnum.Link => empresaLocal.EmailAssuntoLinkCustom,
            TipoCobrancaEnum.OutrosRecebiveis => empresaLocal.EmailAssuntoOutrosRecebiveisCustom,
            _ => empresaLocal.EmailAssuntoPixCustom
        };

        // A missing custom subject becomes "Sem Assunto".
        var assuntoCustomizado = emailCustomizado ?? "Sem Assunto";

        var assunto = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(assuntoCustomizado);

        return assunto;
    }

    private bool EUmEmailValido(string email)
    {
            var emailValido = !string.IsNullOrEmpty(email);

            if(!emailValido) return false;

            email = Regex.Replace(email, @"^[^a-zA-Z0-9]+", "");

            var emails = email.Replace(" ", "").Replace(",", ";").Replace("/", ";").Replace("\\", ";");
            var listaDeEmails = emails.Split(';');


            foreach (var validarEmail in listaDeEmails)
            {
                // The pattern has no ignore-case option and its letter classes are lowercase; most
                // callers lowercase the text before calling.
                const string padraoEmail = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z_]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z_-])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
                emailValido = Regex.IsMatch(validarEmail.Trim(), padraoEmail);
            }

            if(emailValido && !string.IsNullOrEmpty(email))
            {
                return true;
            }

            return emailValido;
    }
    
    /// <summary>
    /// Default fiscal-note body: the heading and company name go into a fixed HTML table, and the
    /// To addresses present at call time are listed, joined by " ;".
    /// </summary>
    private string ObterHtmParaDanfeEXml(string nomeDaEmpresa, IEnumerable<EnderecoEmail> emailsPara, string notificacao)
    {
        IEnumerable<string> emails = emailsPara.Select(c => c.Email);
        string textoDeEmails = string.Join(" ;", emails);
        var html = @"
               
                <h2>"+ notificacao + @"</h2>

                <table>
                   <thead>   		
                   </thead>
                   <tbody>
   		                <tr>
   			                <th>Emitente: </th>
   			                <th>" + nomeDaEmpresa + @"</th>
   		                </tr>
   		                		                
                   </tbody>
                   <tfoot>
                   </tfoot>
                </table>

                <h5>Este e-mail foi enviado a "+ textoDeEmails + @", porque suas preferências de e-mail estão definidas para receber nossas notificações.</h5>
               
                
            ";
        return html;
    }

    /// <summary>
    /// Uses the per-type custom message when its switch is on and the text is non-empty, after
    /// legacy-marker conversion. Otherwise it builds a default HTML naming the charge type, the
    /// company and the current To list. Example: a Pix charge with MensagemEmailPixCustom off gives
    /// the heading "Notificação de Geração de PIX".
    /// </summary>
    private string ObterHtmlParaBoletoOuPixOuLink(EmpresaLocal empresaLocal, IEnumerable<EnderecoEmail> emailsPara, TipoCobrancaEnum tipoCobrancaEnum = TipoCobrancaEnum.Boleto)
    {
        IEnumerable<string> emails = emailsPara.Select(c => c.Email);
        string textoDeEmails = string.Join(" ;", emails);

        var descricaoTipoCobranca = string.Empty;
        var mensagemCustomizada = string.Empty;
        switch (tipoCobrancaEnum)
        {
            case TipoCobrancaEnum.Boleto:
                if (!empresaLocal.EmailCustomizaMensagem) break;
                mensagemCustomizada = empresaLocal.EmailMensagemCustomizada;
                break;
            case TipoCobrancaEnum.Link:
                if (!empresaLocal.MensagemEmailLinkCustom) break;
                mensagemCustomizada = empresaLocal.EmailMensagemLinkCustom;
                break;
            case TipoCobrancaEnum.Pix:
                if (!empresaLocal.MensagemEmailPixCustom) break;
                mensagemCustomizada = empresaLocal.EmailMensagemPixCustom;
                break;
            case TipoCobrancaEnum.OutrosRecebiveis:
                if (!empresaLocal.MensagemEmailOutrosRecebiveisCustom) break;
                mensagemCustomizada = empresaLocal.EmailMensagemOutrosRecebiveisCustom;
                break;
        }

        if (!string.IsNullOrEmpty(mensagemCustomizada)) return _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(mensagemCustomizada);

        descricaoTipoCobranca = ObterDescricaoDoTipoDeCobranca(tipoCobrancaEnum);
        var html = @"
               


                <h2>Notificação de Geração de "+ descricaoTipoCobranca +@"</h2>

                <table>
                   <thead>   		
                   </thead>
                   <tbody>
   		                <tr>
   			                <th>Emitente: </th>
   			                <th>" + empresaLocal.NomeDaEmpresa + @"</th>
   		                </tr>
   		                		                
                   </tbody>
                   <tfoot>
                   </tfoot>
                </table>

                <h5>Este e-mail foi enviado a "+ textoDeEmails + @", porque suas preferências de e-mail estão definidas para receber nossas notificações.</h5>
                
                
            ";

        return html;
    }

    /// <summary>
    /// Sends one renegotiation e-mail per partner, with the company of the first report used for
    /// every group, and returns the partners that had no address and no usable copy-list fallback.
    /// This path checks neither the EnviarEmail switch nor the settings validation. An empty list
    /// leaves empresaLocal null, and the factory call then throws NullReferenceException.
    /// </summary>
    public List<IParceiroEmail> EnviarEmailRenegociacao(List<RenegociacaoRelatorio> renegociacaoRelatorios)
    {
        var empresaLocal = renegociacaoRelatorios.FirstOrDefault()?.EmpresaLocal;
        var retorno = new List<IParceiroEmail>();

        var envioDeEmail = _fabricaEnvioDeEmail.ObterEnvioDeEmail(empresaLocal.EmailTipoEnvioEnum);

        // Groups by partner code; the first report of each group supplies partner, contacts and
        // query input, and all reports of the group become attachments.
        foreach (var grupo in renegociacaoRelatorios.GroupBy(c => c.Parceiro.Codigo))
        {
            if (empresaLocal == null) continue;

            var mensagem = new MensagemEmail();
            var renegociacaoRelatorio = grupo.FirstOrDefault();

            var listaDeEmail = new List<string>();
            if (empresaLocal.EnviarEmailParceiro)
            {
                PreencherEmailParceiro(listaDeEmail, renegociacaoRelatorio);
            }

            if (empresaLocal.EnviarEmailContato)
            {
                PreencherEmailContato(listaDeEmail, renegociacaoRelatorio);
            }

            if (empresaLocal.EmailCustomizarQuery)
            {
                PreencherEmailQueryCustomizado(listaDeEmail, renegociacaoRelatorio);
            }

            if (!listaDeEmail.Any())
            {
                // The fallback needs the copy list to pass validation as a whole; it fills
                // mensagem.Para directly, and the builder below copies that list into the sent
                // message.
                if (empresaLocal.EnviaEmailCopiaClienteSemEmail && EUmEmailValido(empresaLocal.EmailCc?.RemoverAcentos()?.ToLower()))
                {
                    PreencherDestinatarioQuandoClienteSemEmail(empresaLocal, mensagem);
                }
                else
                {
                    retorno.Add(new ParceiroEmail
                    {
                        ParceiroCodigo = renegociacaoRelatorio.Parceiro.Codigo,
                        ParceiroNome = renegociacaoRelatorio.Parceiro.RazaoSocial,
                    });
                    continue;
                }
            }

            // Removes exact duplicates only; addresses that differ in case or spacing both stay.
            var listaDeEmailUnico = new HashSet<string>(listaDeEmail);
            foreach (var email in listaDeEmailUnico)
            {
                mensagem.Para.Add(ObterEnderecoDeEmail(email.RemoverAcentos(), renegociacaoRelatorio.Parceiro.NomeFantasia));
            }

            // The built message's To is replaced by this one's, so only the collected addresses
            // receive it.
            var parametroEmail = ObterParametroEmail(grupo.ToList(), mensagem);

            envioDeEmail.EnviarEmail(parametroEmail);
            AtualizarEmpresaSeNecessario(empresaLocal, parametroEmail.ParamOAuth2);

        }

        return retorno;
    }

    /// <summary>
    /// Uses the report's first renegotiated installment to find a boleto and runs the company query
    /// with its fields, then appends the valid addresses. No template is involved, and nothing is
    /// added when the query text is empty or no boleto is found.
    /// </summary>
    private void PreencherEmailQueryCustomizado(List<string> listaEmails, RenegociacaoRelatorio relatorio)
    {
        var mensagem = new MensagemEmail();

        if (string.IsNullOrEmpty(relatorio.EmpresaLocal.EmailQueryCustomizada)) return;

        var renegociacaoParcelas = relatorio.Renegociacoes.SelectMany(renegociacoes => renegociacoes.ParcelaRenegociadas).FirstOrDefault();

        var boletoDeCobranca = _todosOsBoletosDeCobranca.ObterPor(renegociacaoParcelas.DocumentoId,
            renegociacaoParcelas.TipoDocumento,renegociacaoParcelas.ParcelaId
        );

        if (boletoDeCobranca is null) return;

        // A scratch message collects the addresses, which are then copied out as plain strings.
        PreencherEmailsPorQueryCustomizada(relatorio.EmpresaLocal, boletoDeCobranca, mensagem, null);
        
        if (mensagem.Para.Any())
        {
            listaEmails.AddRange(mensagem.Para.Select(c => c.Email));
        }
    }

    /// <summary>
    /// Adds every piece of each contact address whose whole text passes validation; the text is
    /// checked as stored, without lowercasing.
    /// </summary>
    private void PreencherEmailContato(List<string> listaEmails, RenegociacaoRelatorio relatorio)
    {
        var parceiro = relatorio.Parceiro;
        var bancoDeDados = relatorio.EmpresaLocal.BancoDeDados;
        var listaParceiro = new List<string> { parceiro.Codigo };
        var listaDeContatosValido = _todosOsParceiroContato.ObterTodosPor(listaParceiro, false, bancoDeDados)
            .Where(c => c.ParceiroCodigo == parceiro.Codigo && EUmEmailValido(c.Email));

        // Contacts are split on space, ';', ',', '/' and '\'.
        var listaDeEmails = listaDeContatosValido.SelectMany(c => c.Email.Split(new[] { ' ', ';', ',', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries));

        listaEmails.AddRange(listaDeEmails);
    }

    /// <summary>
    /// The partner address is added as one unsplit string when it passes validation.
    /// </summary>
    private void PreencherEmailParceiro(List<string> listaEmails, RenegociacaoRelatorio relatorio)
    {
        var parceiro = relatorio.Parceiro;

        var emailParceiroValido = EUmEmailValido(parceiro.Email?.RemoverAcentos()?.ToLower());
        
        if (!emailParceiroValido) return;
        
        listaEmails.Add(parceiro.Email);
    }

    /// <summary>
    /// Credentials come from the first report's company. The message is built from the first
    /// report, then its To is replaced and every non-empty report path in the group is attached.
    /// </summary>
    private ParametroEmail ObterParametroEmail(List<RenegociacaoRelatorio> relatorios, MensagemEmail mensagem = null)
    {
        var relatorio = relatorios.FirstOrDefault();

        var parametroEmail = new ParametroEmail
        {
            Usuario = relatorio.EmpresaLocal.EmailUsuario,
            Porta = relatorio.EmpresaLocal.EmailPorta,
            Senha = relatorio.EmpresaLocal.EmailSenha,
            Smtp = relatorio.EmpresaLocal.EmailSmtp,
            UsaTsl = relatorio.EmpresaLocal.EmailHabilitaTls,
            ParamOAuth2 = new ParametroEmailOAuth2
            {
                Comunicacao1 = relatorio.EmpresaLocal.EmailAuth2Comunicacao1,
                Comunicacao2 = relatorio.EmpresaLocal.EmailAuth2Comunicacao2,
                Comunicacao3 = relatorio.EmpresaLocal.EmailAuth2Comunicacao3,
                JsonCredenciais = relatorio.EmpresaLocal.EmailAuth2Json,
                RefreshToken = (relatorio.EmpresaLocal.EmailAuth2JsonTxt ?? string.Empty),
                TokenAcesso = (relatorio.EmpresaLocal.EmailAuth2AcessToken ?? string.Empty),
                ValidadeTokenAcesso = (relatorio.EmpresaLocal.EmailAuth2ValidadeAcessToken ?? DateTime.MinValue),
                EmailLogin = relatorio.EmpresaLocal.Email
            }
        };

        parametroEmail.Mensagem = ObterMensagemEmail(relatorio);
        // To is replaced after the body was built from the partner's main address, so a default
        // body names that address rather than the final recipients.
        parametroEmail.Mensagem.Para = mensagem.Para;
        if (relatorios.Exists(c => !string.IsNullOrEmpty(c.CaminhoRelatorio)))
            parametroEmail.Mensagem.Anexos = relatorios.Where(c => !string.IsNullOrEmpty(c.CaminhoRelatorio)).Select(c => c.CaminhoRelatorio).ToList();

        return parametroEmail;
    }

    /// <summary>
    /// The To list here holds only the partner's main address, which the default body quotes; the
    /// caller replaces To afterwards.
    /// </summary>
    private MensagemEmail ObterMensagemEmail(RenegociacaoRelatorio relatorio)
    {
        var mensagem = new MensagemEmail
        {
            EmHtml = true,
            Assunto = ObterAssunto(relatorio),
            De = ObterRemetenteEmail(relatorio.EmpresaLocal),
        };

        mensagem.Para.Add(new EnderecoEmail { Email = relatorio.Parceiro.Email, Nome = relatorio.Parceiro.NomeFantasia });

        mensagem.CorpoDaMensagem = ObterCorpoDaMensangem(relatorio, mensagem.Para);
        PreencherEmailCopiaQuandoNescessario(relatorio.EmpresaLocal, mensagem);

        return mensagem;
    }

    /// <summary>
    /// Nothing happens without a copy list; NaoEnviaCopiaOculta chooses Cc, otherwise the copies go
    /// as Bcc.
    /// </summary>
    private void PreencherEmailCopiaQuandoNescessario(EmpresaLocal empresaLocal, MensagemEmail mensagem)
    {
        if (string.IsNullOrEmpty(empresaLocal.EmailCc)) return;
        if (empresaLocal.NaoEnviaCopiaOculta)
        {
            PreencherEmailCopia(empresaLocal, mensagem);
        }
        else PreencherEmailCopiaOculta(empresaLocal, mensagem);
    }

    /// <summary>
    /// The renegotiation's custom message, filled with fields of the report's first renegotiation,
    /// is used when set; unlike the charge texts, it does not go through legacy-marker conversion.
    /// </summary>
    private string ObterCorpoDaMensangem(RenegociacaoRelatorio relatorio, List<EnderecoEmail> enderecoEmailsPara)
    {
        var renegociacao = relatorio.Renegociacoes.FirstOrDefault();
        var variaveis = _todasAsRenegociacao.ObterCamposDaRenegociacaoEValor(renegociacao, relatorio.EmpresaLocal);

        var corpoMensagem = string.IsNullOrEmpty(relatorio.RenegociacaoParametro?.EmailMensagemCustomizada)
                             ? ObterHtmlMensagemPadraoRelatorioRenegociacao(relatorio, renegociacao, enderecoEmailsPara)
                             : _todasAsTemplateDeString.ObterTemplateDaString(variaveis, relatorio.RenegociacaoParametro?.EmailMensagemCustomizada);

        return corpoMensagem;
    }

    private string ObterHtmlMensagemPadraoRelatorioRenegociacao(RenegociacaoRelatorio relatorio, Renegociacao renegociacao, List<EnderecoEmail> enderecoEmailsPara)
    {
        IEnumerable<string> emails = enderecoEmailsPara.Select(c => c.Email);
        string textoDeEmails = string.Join(" ;", emails);
        string html = @"
               
                <h2>Notificação de Proposta de Renegociação</h2>

                <table>
                   <thead>   		
                   </thead>
                   <tbody>
   		                <tr>
   			                <th>Emitente: </th>
   			                <th>" + relatorio.EmpresaLocal.NomeDaEmpresa + @"</th>
   		                </tr>
   		                		                
                   </tbody>
                   <tfoot>
                   </tfoot>
                </table>

                <h5>Este e-mail foi enviado a " + textoDeEmails + @", porque suas preferências de e-mail estão definidas para receber nossas notificações.</h5>
                
                
            ";
        return html;
    }

    /// <summary>
    /// The default subject is "Proposta de renegociação " followed by the company name; a custom
    /// subject is filled with the first renegotiation's fields.
    /// </summary>
    private string ObterAssunto(RenegociacaoRelatorio relatorio)
    {
        var renegociacao = relatorio.Renegociacoes.FirstOrDefault();
        var variaveis = _todasAsRenegociacao.ObterCamposDaRenegociacaoEValor(renegociacao, relatorio.EmpresaLocal);

        var corpoMensagem = string.IsNullOrEmpty(relatorio.RenegociacaoParametro?.EmailAssuntoCustomizado)
                             ? "Proposta de renegociação " + relatorio.EmpresaLocal.NomeDaEmpresa
                             : _todasAsTemplateDeString.ObterTemplateDaString(variaveis, relatorio.RenegociacaoParametro?.EmailAssuntoCustomizado);

        return corpoMensagem;
    }

    /// <summary>
    /// Saves new OAuth2 tokens after a send. Example: with "r1" stored in EmailAuth2JsonTxt and
    /// "r2" in ParamOAuth2.RefreshToken, the refresh token, access token and expiry are copied to
    /// the company and persisted; "r1" or a blank value leaves everything unchanged.
    /// </summary>
    private void AtualizarEmpresaSeNecessario(EmpresaLocal empresaLocal, ParametroEmailOAuth2 parametroEmailOAuth2)
    {
        if (string.IsNullOrWhiteSpace(parametroEmailOAuth2.RefreshToken) ||
            parametroEmailOAuth2.RefreshToken == empresaLocal.EmailAuth2JsonTxt)
            return;

        empresaLocal.EmailAuth2JsonTxt = parametroEmailOAuth2.RefreshToken;
        empresaLocal.EmailAuth2AcessToken = parametroEmailOAuth2.TokenAcesso;
        empresaLocal.EmailAuth2ValidadeAcessToken = parametroEmailOAuth2.ValidadeTokenAcesso;

        _servicoDeEmpresaLocal.AtualizarTokenApiEmail(empresaLocal);
    }
}
