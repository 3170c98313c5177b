/*
 * The three EnviarMensagem variants all end in Enviar. Enviar groups the slips by partner, saves
 * each slip and its matching reports as PDFs, and hands one text and its files to
 * EnviarParaParceiro. EnviarMensagemDanfeXml calls EnviarParaParceiro once per document instead.
 * EnviarParaParceiro picks the numbers through ObterTelefones, the same rule
 * ObterListaDeParceirosComTelefoneInvalidos uses to find partners who would get nothing. Each send
 * sets the environment flag on the shared message repository and writes the returned access token
 * back onto the EmpresaLocal, so later sends for that company reuse it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.WhatsApp;

namespace MeldeVel.Dominio.CobrancaBancaria.WhatsApps
{
    /// <summary>
    /// Sends slips, invoice reports and DANFEs by WhatsApp from the company's API number to the
    /// partner's mobile and, when the company asks, its contacts' mobiles (a test goes to the
    /// company's test phone). The text comes from the company's templates with the slip's or the
    /// document's fields; the PDFs go as attachments.
    /// </summary>
    public class ServicoWhatsAppMensagem : IServicoWhatsAppMensagem
    {
        private readonly ITodasAsMensagemWhatsApp _todasAsMensagemWhatsApp;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly ITodasAsExportacaoDeBoletoDeCobrancaStream _todasAsExportacaoDeBoletoDeCobrancaStream;
        private readonly IServicoDeDanfeXml _servicoDeDanfeXml;
        private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;

        public ServicoWhatsAppMensagem(ITodasAsMensagemWhatsApp todasAsMensagemWhatsApp, IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodosOsParceiros todosOsParceiros, ITodosOsParceiroContato todosOsParceiroContato, ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
            ITodasAsTemplateDeString todasAsTemplateDeString, ITodasAsExportacaoDeBoletoDeCobrancaStream todasAsExportacaoDeBoletoDeCobrancaStream,
            IServicoDeDanfeXml servicoDeDanfeXml, ITodosOsDocumentosDoSap todosOsDocumentosDoSap)
        {
            _todasAsMensagemWhatsApp = todasAsMensagemWhatsApp;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todosOsParceiros = todosOsParceiros;
            _todosOsParceiroContato = todosOsParceiroContato;
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todasAsExportacaoDeBoletoDeCobrancaStream = todasAsExportacaoDeBoletoDeCobrancaStream;
            _servicoDeDanfeXml = servicoDeDanfeXml;
            _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
        }

        /// <summary>
        /// Converts the company's slip template to the current field syntax, treating a missing
        /// template as empty, and fills it with the given slip's fields and amount.
        /// </summary>
        public string ObterMensagem(EmpresaLocal empresaLocal, BoletoDeCobranca boleto, bool ehTeste)
        {
            var template = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(empresaLocal.TemplateMensagemBoletoWhatsApp ?? string.Empty);
            var campos = _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boleto, empresaLocal);
            return _todasAsTemplateDeString.ObterTemplateDaString(campos, template);
        }

        /// <summary>
        /// Lists the partners of the given slips who would receive nothing. For each company of the
        /// slips, it loads the partners of that company's slips from the company's database and
        /// keeps those for whom ObterTelefones finds no number.
        /// </summary>
        public List<IParceiroTelefone> ObterListaDeParceirosComTelefoneInvalidos(List<BoletoDeCobranca> boletosCobranca)
        {
            var retorno = new List<IParceiroTelefone>();
            var empresas = _servicoDeEmpresaLocal.ObterPor(boletosCobranca.Select(b => b.EmpresaId).Distinct().ToList());
            foreach (var empresaLocal in empresas)
            {
                var codigos = boletosCobranca.Where(b => b.EmpresaId == empresaLocal.Codigo).Select(b => b.ParceiroCodigo).Distinct().ToList();
                foreach (var parceiro in _todosOsParceiros.ObterTodosPor(codigos, empresaLocal.BancoDeDados))
                {
                    // This follows the company's sending flags. With both
                    // EnviarMensagemCelularPrincipal and EnviarMensagemContatosCliente off, every
                    // partner is listed even when it has a mobile.
                    if (ObterTelefones(empresaLocal, parceiro.Codigo).Any()) continue;
                    // A partner code already listed by an earlier company is not added again, so
                    // the first company's name is kept.
                    if (retorno.Any(r => r.ParceiroCodigo == parceiro.Codigo)) continue;
                    retorno.Add(new ParceiroTelefone { ParceiroCodigo = parceiro.Codigo, ParceiroNome = parceiro.RazaoSocial });
                }
            }
            return retorno;
        }

        /// <summary>
        /// Ungrouped send of the given slips; it is a test only when ehTeste is set.
        /// </summary>
        public bool EnviarMensagem(EmpresaLocal empresaLocal, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
            List<RelatorioModeloFatura> relatorioModeloDeFatura, bool ehTeste = false, bool chamadoPeloServico = false, TemplateEmail templateEmail = null)
        {
            return Enviar(empresaLocal, boletosComImagem, relatorioModeloDeFatura, ehTeste, chamadoPeloServico);
        }

        /// <summary>
        /// Ungrouped send that is never a test.
        /// </summary>
        public bool EnviarMensagem(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
            List<RelatorioModeloFatura> relatorioModeloDeFatura, ParametroCobranca parametroCobranca = null, bool chamadoPeloServico = false, TemplateEmail templateEmail = null)
        {
            return Enviar(empresaLocal, boletosComImagem, relatorioModeloDeFatura, false, chamadoPeloServico);
        }

        /// <summary>
        /// Grouped send: when a partner has more than one file, they are merged into a single
        /// attachment.
        /// </summary>
        public bool EnviarMensagemAgrupado(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentosOuParcela,
            List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem, List<RelatorioModeloFatura> relatorioModeloDeFatura,
            ParametroCobranca parametroCobranca = null, bool chamadoPeloServico = false, TemplateEmail templateEmail = null)
        {
            return Enviar(empresaLocal, boletosComImagem, relatorioModeloDeFatura, false, chamadoPeloServico, true);
        }

        /// <summary>
        /// Sends one message per document, using the company's note template and the DANFE when its
        /// file exists, and records Enviado or Erro on the document. With atualizarEnvioBanco, the
        /// status is also written through _todosOsDocumentosDoSap in both cases.
        /// </summary>
        public void EnviarMensagemDanfeXml(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentos, bool chamadoPeloServico = false,
            ParametroCobranca parametroCobranca = null, bool atualizarEnvioBanco = false)
        {
            foreach (var documento in documentos)
            {
                try
                {
                    var template = _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(empresaLocal.TemplateMensagemNotaWhatsApp ?? string.Empty);
                    var campos = _todosOsBoletosDeCobranca.ObterCamposDoDocumentoOuParcelaEValor(documento, empresaLocal);
                    var danfe = _servicoDeDanfeXml.ObterNomeDoDanfe(empresaLocal, documento);
                    // An empty name or a file not on disk still sends the text, just without an
                    // attachment.
                    var anexos = !string.IsNullOrEmpty(danfe) && File.Exists(danfe) ? new List<string> { danfe } : new List<string>();
                    // Document sends are never tests and never grouped, so a partner without a
                    // usable number makes EnviarParaParceiro throw and the document ends as Erro.
                    EnviarParaParceiro(empresaLocal, documento.ParceiroCodigo, _todasAsTemplateDeString.ObterTemplateDaString(campos, template), anexos, false, false);
                    documento.StatusDanfeEnum = StatusDoServicoEnum.Enviado;
                }
                catch (Exception)
                {
                    documento.StatusDanfeEnum = StatusDoServicoEnum.Erro;
                    // The error status is stored before any rethrow, so it is kept even when the
                    // caller gets the exception.
                    if (atualizarEnvioBanco) _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, documento);
                    // Outside the service, the first failure stops the loop and later documents
                    // keep their status. The service goes on with the next document.
                    if (!chamadoPeloServico) throw;
                    // Skips the update below, so each document's status is written only once.
                    continue;
                }
                if (atualizarEnvioBanco) _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, documento);
            }
        }

        /// <summary>
        /// One message a partner with its slips and the reports of their documents; false
        /// instead of an error only when the service called.
        /// </summary>
        private bool Enviar(EmpresaLocal empresaLocal, List<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosComImagem,
            List<RelatorioModeloFatura> relatorios, bool ehTeste, bool chamadoPeloServico, bool agrupado = false)
        {
            try
            {
                // Sends one message per partner code. For example, slips A1 and A2 of partner P
                // and slip B1 of partner Q give two messages, and P's carries two slip PDFs plus
                // their reports.
                foreach (var boletosDoParceiro in boletosComImagem.GroupBy(b => b.Key.ParceiroCodigo))
                {
                    var anexos = boletosDoParceiro.Select(b => _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(b, empresaLocal)).ToList();
                    var codigos = boletosDoParceiro.Select(b => b.Key.Codigo).ToList();
                    // A report joins when its slip is one of this partner's slips, matched by slip
                    // code. A null report list, or a report without a slip, adds nothing.
                    anexos.AddRange((relatorios ?? new List<RelatorioModeloFatura>())
                        .Where(r => r.BoletoDeCobranca != null && codigos.Contains(r.BoletoDeCobranca.Codigo))
                        .Select(r => _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(r, empresaLocal)));
                    // A single file is sent as it is, even in grouped mode.
                    if (agrupado && anexos.Count > 1) anexos = new List<string> { _todasAsMensagemWhatsApp.ObterAnexosAgrupado(anexos) };
                    // The text is filled from the first slip of the partner's group only, so the
                    // other slips' fields do not appear in it.
                    EnviarParaParceiro(empresaLocal, boletosDoParceiro.Key, ObterMensagem(empresaLocal, boletosDoParceiro.First().Key, ehTeste), anexos, ehTeste, agrupado);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a partner without a number, ends the whole loop. Partners
                // already sent stay sent and later ones are skipped; a service call gets false,
                // any other caller gets the exception.
                if (chamadoPeloServico) return false;
                throw;
            }
        }

        private void EnviarParaParceiro(EmpresaLocal empresaLocal, string parceiroCodigo, string texto, List<string> anexos, bool ehTeste, bool anexoAgrupado)
        {
            // A test ignores the partner and goes only to the company's test phone, under the
            // company's name.
            var contatos = ehTeste
                ? new List<Contato> { new Contato { Nome = empresaLocal.NomeDaEmpresa, Telefone = empresaLocal.TelefoneTesteWhatsApp } }
                : ObterTelefones(empresaLocal, parceiroCodigo);
            // ObterTelefones already drops blank numbers, so the blank check matters for the test
            // contact: an empty test phone also throws.
            if (!contatos.Any() || contatos.All(c => string.IsNullOrWhiteSpace(c.Telefone)))
                throw new Exception($"Parceiro [{parceiroCodigo}] sem telefone para envio por WhatsApp.");

            // This is set on the shared repository before each send, so the environment follows
            // the company of the current call.
            _todasAsMensagemWhatsApp.EhAmbienteProducao = empresaLocal.TipoAmbienteApiWhatsApp == (int)WhatsAppTipoDeAmbienteApiEnum.Producao;
            var parametro = new ParametroMensagem
            {
                ApiUsuarioNome = empresaLocal.TokenApiWhatsApp,
                ApiChaveSecreta = empresaLocal.ChaveSecretaApiWhatsApp,
                WhatsAppToken = new WhatsAppToken { token = empresaLocal.AcessoTokenApiWhatsApp, DataExpiracao = empresaLocal.DataExpiracaoToken ?? DateTime.MinValue }
            };
            // All contacts and attachments travel in one message sent from the company's API
            // number.
            parametro.Mensagens.Add(new Mensagem
            {
                TelefoneBase = empresaLocal.NumeroApiWhatsApp,
                TextoMensagem = texto,
                Contatos = contatos,
                Anexos = anexos,
                AnexoAgrupado = anexoAgrupado
            });
            _todasAsMensagemWhatsApp.Enviar(parametro);
            // The token the API gave is kept for the next messages of this company.
            empresaLocal.AcessoTokenApiWhatsApp = parametro.WhatsAppToken?.token;
            // Only the in-memory company object changes here; nothing in this class saves it.
            empresaLocal.DataExpiracaoToken = parametro.WhatsAppToken?.DataExpiracao;
        }

        /// <summary>
        /// Collects the partner's own mobile when EnviarMensagemCelularPrincipal is on, and the
        /// non-blank mobiles of its contacts when EnviarMensagemContatosCliente is on. With both
        /// off, the list is empty. Duplicates are not removed, so a number held by both partner and
        /// contact appears twice.
        /// </summary>
        private List<Contato> ObterTelefones(EmpresaLocal empresaLocal, string parceiroCodigo)
        {
            var contatos = new List<Contato>();
            if (empresaLocal.EnviarMensagemCelularPrincipal)
            {
                // A partner not found in the company's database adds no contact.
                var parceiro = _todosOsParceiros.ObterPor(parceiroCodigo, empresaLocal.BancoDeDados);
                if (!string.IsNullOrWhiteSpace(parceiro?.Celular))
                    contatos.Add(new Contato { Nome = parceiro.RazaoSocial, Telefone = parceiro.Celular });
            }
            if (empresaLocal.EnviarMensagemContatosCliente)
            {
                contatos.AddRange(_todosOsParceiroContato.ObterTodosPor(new List<string> { parceiroCodigo }, false, empresaLocal.BancoDeDados)
                    .Where(c => !string.IsNullOrWhiteSpace(c.Celular))
                    .Select(c => new Contato { Nome = c.NomeDoContato, Telefone = c.Celular }));
            }
            return contatos;
        }
    }
}
