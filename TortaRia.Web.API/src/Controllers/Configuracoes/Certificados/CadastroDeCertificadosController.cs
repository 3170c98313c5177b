/*
 * Exposes HTTP endpoints for managing per-branch digital certificates: listing and filtering them,
 * supplying branch lists for combo boxes, previewing an uploaded certificate's X509 details,
 * saving it, exporting a stored certificate file as a download, and removing certificates. Each
 * action resolves its services from the injected provider at call time. Each action wraps its work
 * in try/catch, so any exception becomes HTTP 409 carrying only the exception message. Import,
 * update and export each write a temporary file, and a finally block hands that path to
 * RemoverArquivo whether the action succeeded or failed.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.CadastroDeCertificados;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using log4net;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;

namespace TortaRia.Web.API.Controllers.Configuracoes.Certificados
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class CadastroDeCertificadosController : Controller
    {
        /// <summary>
        /// Services are resolved per call through this provider; GetService returns null for an
        /// unregistered service, while GetRequiredService throws.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Assigned only inside ExportarCertificado, just before its permission check; no other
        /// action reads it.
        /// </summary>
        private IPermissao _permissao;

        public CadastroDeCertificadosController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("listaDeCertificados")]
        [HttpGet]
        public IActionResult ObterListaDeCertificados()
        {
            try
            {
                // The flag is passed straight to ObterTodos; if the service is not registered,
                // certificados is null and the response wraps null.
                var carregarArquivoPdf = true;
                var servicoCertificado = _service.GetService<IServicoCertificado>();
                var certificados = servicoCertificado?.ObterTodos(carregarArquivoPdf);

                return Ok(new TodasMensagensRetorno<List<Certificado>?>(certificados));
            }
            catch (Exception e)
            {
                // Only the message reaches the client, with status 409 rather than 500.
                return Conflict( new MensagemErro<string>(e.Message));
            }
        }

        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] CertificadoFiltroDto filtro)
        {
            try
            {
                var carregarArquivoPdf = true;
                var servicoCertificado = _service.GetService<IServicoCertificado>();
                var certificados = servicoCertificado?.ObterTodos(carregarArquivoPdf);
                // Where is deferred, so the filter runs only if this sequence is the one chosen
                // below and then enumerated during serialization.
                var certificadosFiltrado = certificados?.Where(c => c.FilialCodigo == filtro.CodigoFilial);
                // Code 0 means no filter, matching the "0" entry offered by ObterDadosAuxiliares;
                // for example, 0 returns every certificate, while 5 returns only those whose
                // FilialCodigo is 5.
                var certificadosPorFiltro = filtro.CodigoFilial == 0 ? certificados : certificadosFiltrado;

                return Ok(new TodasMensagensRetorno<IEnumerable<Certificado>>(certificadosPorFiltro));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                // If the branch service is missing, filiais is null, Select throws
                // ArgumentNullException, and the catch turns that into 409.
                var servicoFiliais = _service.GetService<ITodasAsFiliais?>();
                var filiais = servicoFiliais?.ObterTodas();
                var payload = new CertificadoFiltroDto()
                {
                    ListaDeFiliais = filiais.Select(x => new DadosParaCombo
                    {
                        Codigo = x.Codigo.ToString(),
                        
                        Descricao = x.NomeDaEmpresa
                    }).ToList()
                };
                // The sentinel goes first so the combo's default choice is code "0", which
                // ObterPorFiltro reads as all branches.
                payload.ListaDeFiliais.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Todas as Filiais" });

                return Ok(new TodasMensagensRetorno<CertificadoFiltroDto?>(payload));
            }
            catch (Exception e)
            {
                return Conflict( new MensagemErro<string>(e.Message));
            }
        }

        [Route("obterDadosAuxiliaresCadastro")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliaresCadastro()
        {
            try
            {
                var servicoFiliais = _service.GetService<ITodasAsFiliais?>();
                var filiais = servicoFiliais?.ObterTodas();
                // Same mapping as ObterDadosAuxiliares but without the "0" entry, so only real
                // branch codes are offered.
                var payload = new CertificadoFiltroDto()
                {
                    ListaDeFiliais = filiais.Select(x => new DadosParaCombo
                    {
                        Codigo = x.Codigo.ToString(),
                        
                        Descricao = x.NomeDaEmpresa
                    }).ToList()
                };

                return Ok(new TodasMensagensRetorno<CertificadoFiltroDto?>(payload));
            }
            catch (Exception e)
            {
                return Conflict( new MensagemErro<string>(e.Message));
            }
        }

        [Route("importarCertificado")]
        [HttpPost]
        public IActionResult ImportarCertificado([FromBody] CertificadoDto certificadoDto)
        {
            // Starts empty so the finally block has a value even when the failure happens before
            // anything is written.
            string nomeNovoArquivo = string.Empty;
            try
            {
                // Thrown as a plain Exception so the catch below returns this message with 409.
                if (string.IsNullOrEmpty(certificadoDto.NomeDoArquivo))
                    throw new Exception("Nenhum arquivo selecionado para importar");

                var servicoInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
                var validadorCertificado = _service.GetService<IValidator<Certificado>>();
                var servicoDeArquivoCertificado = _service.GetRequiredService<IServicoDeArquivoCobranca>();
                var servicoCertificado = _service.GetService<ITodosOsCertificado>();
                // ConteudoArquivo is expected as a data URL; the part after the first comma is
                // decoded, so "data:application/x-pkcs12;base64,MIIK" yields the bytes of "MIIK".
                // With no comma, index 1 throws, and bad base64 throws FormatException; both end
                // as 409.
                var arquivoByte = Convert.FromBase64String(certificadoDto.ConteudoArquivo.Split(",")[1]);
                // GetFileName drops any directory part of the client-supplied name, so
                // "a/b/cert.pfx" becomes "cert.pfx" before it is joined to the temporary folder.
                var nomeCaminhoTemporario = servicoInfraArquivo?.CombinarComCaminhoTemporario(Path.GetFileName(certificadoDto.NomeDoArquivo));
                
                // The name returned by the write is what the finally block later removes.
                nomeNovoArquivo = servicoInfraArquivo!.EscreverArquivo(nomeCaminhoTemporario, arquivoByte);

                // The file object read here becomes Certificado.Arquivo, which both the validator
                // and the X509 loader work from.
                var arquivo = servicoDeArquivoCertificado.LerArquivo(nomeCaminhoTemporario);

                var novoCertificado = new Certificado()
                {
                    NomeDoArquivo = certificadoDto.NomeDoArquivo,
                    SenhaCertificado = certificadoDto.SenhaCertificado,
                    ConfirmacaoSenhaCertificado = certificadoDto.ConfirmacaoSenhaCertificado,
                    Arquivo = arquivo,
                };

                // Runs only the VALIDARSENHA rule set and does so before X509 loading, so a
                // password problem surfaces as a ValidationException message (409) rather than a
                // loading error.
                validadorCertificado.ValidateAndThrow(novoCertificado, RulesSetNames.VALIDARSENHA);

                // If the loader returns anything other than X509Certificate2, the cast throws
                // InvalidCastException and the request ends with 409.
                var X509Carregado = (X509Certificate2)servicoCertificado!.CarregarX509Certificado(novoCertificado);

                novoCertificado.Descricao = X509Carregado.Subject;
                novoCertificado.SerieCertificado = X509Carregado.SerialNumber;
                // GetExpirationDateString formats NotAfter as a local-time string in the current
                // culture; To<DateTime> parses it back.
                novoCertificado.DataDeExpiracao = X509Carregado.GetExpirationDateString().To<DateTime>();
                novoCertificado.FilialCodigo = certificadoDto.FilialCodigo;
                // Import only previews: nothing is saved, and the file contents are cleared so
                // that only the metadata goes back to the client.
                novoCertificado.Arquivo = null;

                return Ok(new TodasMensagensRetorno<Certificado?>(novoCertificado));
            }
            catch (Exception e)
            {
                return Conflict( new MensagemErro<string>(e.Message));
            }
            finally
            {
                RemoverArquivo(nomeNovoArquivo);
            }
        }

        [Route("atualizarCertificado")]
        [HttpPost]
        public IActionResult AtualizarCertificado(CertificadoDto certificadoDto)
        {
            string nomeNovoArquivo = string.Empty;
            try
            {
                var servicoDeArquivoDeCobranca = _service.GetService<ITodosOsDeArquivosCobranca>();
                var servicoInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
                var validadorCertificado = _service.GetService<IValidator<Certificado>>();
                var servicoDeArquivoCertificado = _service.GetRequiredService<IServicoDeArquivoCobranca>();
                // Two certificate services are used: ITodosOsCertificado loads the X509 data, and
                // IServicoCertificado persists the result.
                var servicoCertificado = _service.GetService<IServicoCertificado?>();
                var arquivoByte = Convert.FromBase64String(certificadoDto.ConteudoArquivo.Split(",")[1]);
                var nomeCaminhoTemporario = servicoInfraArquivo?.CombinarComCaminhoTemporario(Path.GetFileName(certificadoDto.NomeDoArquivo));

                nomeNovoArquivo = servicoInfraArquivo!.EscreverArquivo(nomeCaminhoTemporario, arquivoByte);

                var servicoDeCertificados = _service.GetService<ITodosOsCertificado>();
                var arquivo = servicoDeArquivoCertificado.LerArquivo(nomeCaminhoTemporario);

                var certificado = new Certificado()
                {
                    NomeDoArquivo = certificadoDto.NomeDoArquivo,
                    SenhaCertificado = certificadoDto.SenhaCertificado,
                    ConfirmacaoSenhaCertificado = certificadoDto.ConfirmacaoSenhaCertificado,
                    Arquivo = arquivo,
                    FilialCodigo = certificadoDto.FilialCodigo
                };
                // Unlike import, no validator is run here; the certificate is loaded directly with
                // the supplied password.
                var X509Carregado = (X509Certificate2)servicoDeCertificados!.CarregarX509Certificado(certificado);

                certificado.Descricao = X509Carregado.Subject;
                certificado.SerieCertificado = X509Carregado.SerialNumber;
                certificado.DataDeExpiracao = X509Carregado.GetExpirationDateString().To<DateTime>();
                
                // Arquivo is still set at this point, so the file is handed to Salvar together
                // with the extracted metadata.
                servicoCertificado!.Salvar(certificado);

                // Success is reported with 200 but in the same MensagemErro wrapper used for
                // errors.
                return Ok(new MensagemErro<string>("Certificado adicionado com sucesso!"));
            }
            catch (Exception e)
            {
                return Conflict( new MensagemErro<string>(e.Message));
            }
            finally
            {
                RemoverArquivo(nomeNovoArquivo);
            }
        }
        
        [Route("exportarCertificado")]
        [HttpPost]
        public IActionResult ExportarCertificado(CertificadoDto certificadoDto)
        {
            string nomeNovoArquivo = string.Empty;
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // The returned value is not used, so only an exception from TemPermisssao can stop
                // the export.
                _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.Completa, true);

                var servicoDeArquivoDeCobranca = _service.GetService<ITodosOsDeArquivosCobranca>();
                var servicoDeArquivoCertificado = _service.GetRequiredService<IServicoDeArquivoCobranca>();
                // A null list makes Any throw ArgumentNullException (409); an empty list gives the
                // message below.
                if (!certificadoDto.Certificados!.Any())
                    throw new Exception("Nenhum certificado selecionado para salvar");

                var servicoInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
                // Only the first selected certificate is exported, even if several are sent.
                var certificado = certificadoDto.Certificados!.FirstOrDefault();
                var nomeDoArquivo = Path.GetFileName(certificado!.NomeDoArquivo);
                var caminhoTempPath = Path.GetTempPath();
                var arquivoCobranca = servicoDeArquivoDeCobranca!.ObterPor(certificado.ArquivoId);
                var nomeCaminhoArquivoTemporario =Path.Combine(caminhoTempPath, nomeDoArquivo);
                // Recorded before Exportar runs, so the finally block targets this path even when
                // the export fails.
                nomeNovoArquivo = nomeCaminhoArquivoTemporario;

                // The read below expects the exported file at the temporary folder joined with
                // nomeDoArquivo.
                servicoDeArquivoCertificado.Exportar(arquivoCobranca, caminhoTempPath, usarIdAoCriar: false);

                // The contents are loaded into memory here, so deleting the file just below does
                // not affect the response body.
                var x = servicoDeArquivoCertificado.LerArquivo(nomeCaminhoArquivoTemporario);

                var contentDisposition = new ContentDispositionHeaderValue("attachment");
                Response.Headers[HeaderNames.ContentDisposition] = contentDisposition.ToString();
                Response.StatusCode = 200;
                contentDisposition.SetHttpFileName(nomeDoArquivo);
                
                servicoInfraArquivo.Remover(nomeCaminhoArquivoTemporario);

                // File with a download name also sets the Content-Disposition header of the
                // response.
                return File(x.Conteudo, "text/plain", nomeDoArquivo);
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
            finally
            {
                RemoverArquivo(nomeNovoArquivo);
            }
        }

        [Route("removerCertificados")]
        [HttpPost]
        public IActionResult RemoverCertificados(CertificadoDto certificadoDto)
        {
            try
            {
                var servicoCertificado = _service.GetService<IServicoCertificado?>();
                // The selected list is passed unchanged to RemoverPor; the success message is
                // returned whenever no exception is thrown.
                servicoCertificado?.RemoverPor(certificadoDto.Certificados);

                return Ok(new MensagemErro<string>("Certificado excluído com sucesso!"));
            }
            catch (Exception e)
            {
                return Conflict( new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Called from the finally blocks of import, update and export. It does nothing when the
        /// file service is not registered. An exception thrown here is not caught by those actions'
        /// catch blocks.
        /// </summary>
        private void RemoverArquivo(string nomeNovoArquivo)
        {
            var servicoInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
            if (servicoInfraArquivo == null)
                return;
            servicoInfraArquivo.Remover(nomeNovoArquivo);
        }
    }
}
