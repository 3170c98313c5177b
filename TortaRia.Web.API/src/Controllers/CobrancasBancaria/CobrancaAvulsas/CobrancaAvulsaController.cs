/*
 * Exposes the HTTP endpoints for standalone bank slips (boletos avulsos). They check permissions,
 * download the CSV import template, import a CSV sent as Base64, process, save or remove slip
 * lists, run a filtered query, and load the status and combo data for the screens. Each action
 * resolves its services from the IServiceProvider when called, runs a permission check through the
 * `_permissao` field, and then delegates to IServicoDeBoletoAvulso. Every action catches any
 * exception and answers 409 Conflict with the exception message wrapped in MensagemErro. The
 * private helpers find the local company tied to the logged-in database and the current user's
 * branches, and the filter and lookup endpoints build on them.
 */
using TortaRia.Web.API.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.CobrancaAvulsa;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using MeldeVel.Infra.Arquivos.Arquivos;


namespace TortaRia.Web.API.Controllers.CobrancasBancaria.CobrancaAvulsas
{
    /// <summary>
    /// The route resolves to api/CobrancaAvulsa, the class name without its "Controller" suffix,
    /// and [Authorize] requires an authenticated caller for every action.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class CobrancaAvulsaController : AppController
    {
        /// <summary>
        /// Actions resolve services from this container on demand. GetService yields null for an
        /// unregistered service, while GetRequiredService throws, and the resulting exception
        /// becomes a 409.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Every action reassigns this field before using it, so no action relies on a value left
        /// by another.
        /// </summary>
        private IPermissao _permissao;
        public CobrancaAvulsaController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Lets the client ask beforehand whether editing is allowed: an empty 200 means the check
        /// finished without throwing, and a 409 carries the check's message.
        /// </summary>
        [Route("validarPermicaoEditar")]
        [HttpGet]
        public IActionResult ValidarPermicaoEditar()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // The null-conditional call means that when IPermissao is not registered, no check
                // runs and the action still answers 200.
                _permissao?.TemPermisssao(Seguranca.BoletoAvulsoEditar, TipoDePermissaoEnum.Completa,true);

                return Ok();
            }
            catch (Exception ex)
            {
                // Whatever throws inside the try, including the permission check, reaches the
                // client as 409 with only the exception message.
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("validarPermicaoNovo")]
        [HttpGet]
        public IActionResult ValidarPermicaoNovo()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulsoNovo, TipoDePermissaoEnum.Completa, true);

                return Ok();
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// The slip service writes the template to a path, the file is read into memory, the path
        /// is deleted, and the in-memory bytes are returned as a text/csv download.
        /// </summary>
        [Route("obterModeloCsv")]
        [HttpGet]
        public IActionResult ObterModeloCsv()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulsoImportar, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeBoletoAvulso>();
                var servicoDeInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
                var servicoDeArquivoCobrancaLocal = _service.GetRequiredService<IServicoDeArquivoCobranca>();
                var caminho = servico.ObterModeloCsvParaImportacao();
                var arquivoCobranca = servicoDeArquivoCobrancaLocal.LerArquivo(caminho);
                var content = new ContentDispositionHeaderValue("attachment");
                Response.Headers[HeaderNames.ContentDisposition] = content.ToString();
                Response.StatusCode = 200;
                content.SetHttpFileName(arquivoCobranca.Nome);
                // The file is deleted only after LerArquivo has read it, and the response is built
                // from the contents already loaded into arquivoCobranca.
                servicoDeInfraArquivo.Remover(caminho); 
                return File(arquivoCobranca.Conteudo, "text/csv", arquivoCobranca.Nome);
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Imports a CSV sent as a Base64 data string. The bytes are written to a temporary file,
        /// the service imports from that path, and the file is deleted afterwards.
        /// </summary>
        [Route("importar")]
        [HttpPost]
        public IActionResult Importar([FromBody] CobrancaAvulsaImportacaoDto cobrancaAvulsaImportacaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulsoImportar, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeBoletoAvulso>();
                var servicoDeInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
                // The payload is expected to be a data URL such as
                // "data:text/csv;base64,<payload>", and only the text after the first comma is
                // decoded. Without a comma, index 1 does not exist, and the resulting exception
                // becomes a 409.
                var bytes = Convert.FromBase64String(cobrancaAvulsaImportacaoDto.ConteudoBase64.Split(",")[1]);
                // GetFileName keeps only the last path segment, so a name like "../dir/slips.csv"
                // becomes "slips.csv". The check below then rejects a result that is empty, "." or
                // "..".
                var nomeArquivo = System.IO.Path.GetFileName(cobrancaAvulsaImportacaoDto.NomeArquivo);
                if (string.IsNullOrWhiteSpace(nomeArquivo) || nomeArquivo == "." || nomeArquivo == "..")
                    throw new ArgumentException("Nome de arquivo inválido.");
                // The cleaned name is joined to the temporary folder, and EscreverArquivo returns
                // the path that was actually written, which is the path used from here on.
                var caminho = servicoDeInfraArquivo?.CombinarComCaminhoTemporario(nomeArquivo);
                var caminhoEscrito = servicoDeInfraArquivo.EscreverArquivo(caminho, bytes);
                servico.ImportarBoletoAvulsoArquivoCsv(caminhoEscrito);
                // Deletion runs only after ImportarBoletoAvulsoArquivoCsv returns. If the import
                // throws, control jumps straight to the catch.
                servicoDeInfraArquivo.Remover(caminhoEscrito);
                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
        
        /// <summary>
        /// Hands the posted slips to the service for processing under the BoletoAvulsoProcessar
        /// permission and returns true wrapped in TodasMensagensRetorno.
        /// </summary>
        [Route("processar")]
        [HttpPost]
        public IActionResult Processar([FromBody] List<BoletoAvulso> titulosParaProcessar)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulsoProcessar, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeBoletoAvulso>();
                servico.Processar(titulosParaProcessar);
                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Saving is checked against the general BoletoAvulso permission, the same one used by the
        /// query and lookup endpoints, not a save-specific one.
        /// </summary>
        [Route("salvar")]
        [HttpPost]
        public IActionResult Salvar([FromBody] List<BoletoAvulso> titulosParaSalva)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulso, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeBoletoAvulso>();
                servico.Salvar(titulosParaSalva);
                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Removal has its own BoletoAvulsoRemover permission, and the posted list is passed to the
        /// service unchanged.
        /// </summary>
        [Route("remover")]
        [HttpPost]
        public IActionResult Remover([FromBody] List<BoletoAvulso> titulosParaRemover)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulsoRemover, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeBoletoAvulso>();
                servico.Remover(titulosParaRemover);
                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Builds a FiltroBoletoAvulso from the DTO. When no company ids are posted, it falls back
        /// to the local companies of the branches the current user can access.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] CobrancaAvulsaFiltroDto cobrancaAvulsaFiltroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulso, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeBoletoAvulso>();
                var empresaLocalSelecionada = _service.GetService<IServicoDeEmpresaLocal>();
                // Each posted id becomes an EmpresaLocal with only Codigo set, and the sequence is
                // lazy, so Any() below checks it without building a list. A null EmpresaIds throws
                // here and yields 409.
                var empresasLocais =
                    cobrancaAvulsaFiltroDto.EmpresaIds.Select(empresaId => new EmpresaLocal { Codigo = empresaId });
                if (!empresasLocais.Any())
                {
                    // If no local company matches the logged-in database, empresa is null, reading
                    // BancoDeDados throws, and the request ends in 409.
                    var empresa = ObterEmpresaLocalSelecionada();
                    var filiaisDoUsuarioLogado = ObterFiliaisUsuario(empresa.BancoDeDados);
                    var filtroEmpresaLocal = new FiltroEmpresaLocal()
                    {
                        CodigosDeFilial = filiaisDoUsuarioLogado.Select(x => x.Codigo).ToList()
                    };
                    // The user's branch codes filter the local companies, so with ids [2, 5] only
                    // companies on branches 2 or 5 are returned.
                    empresasLocais = empresaLocalSelecionada.ObterPor(filtroEmpresaLocal);
                }

                // The filter holds a single status, taken from StatusId. DataTituloInicio and
                // DataTituloInicioFinal bound the slip date, and PreencherCombos is set to true.
                var dados = servico.ObterPor(new FiltroBoletoAvulso
                {
                    DataBoletoDe = cobrancaAvulsaFiltroDto.DataTituloInicio,
                    DataBoletoAte = cobrancaAvulsaFiltroDto.DataTituloInicioFinal,
                    EmpresasId = empresasLocais.Select(c => c.Codigo).ToList(),
                    StatusIds = new List<int> { cobrancaAvulsaFiltroDto.StatusId },
                    PreencherCombos = true
                });
                return Ok(new TodasMensagensRetorno<List<BoletoAvulso>>(dados));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Returns a dictionary of slip statuses built from StatusBoletoAvulsoEnum, keyed by each
        /// ID's text after PrimeiraLetraMiuscula with the numeric value as the value, alongside the
        /// combo data from ObterDadosAuxiliares.
        /// </summary>
        [Route("obterParametrosEDadosAuxiliares")]
        [HttpGet]        
        public IActionResult ObterParametrosEDadosAuxiliares()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BoletoAvulso, TipoDePermissaoEnum.Completa, true);
                var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
                var baseParaEnumeradors = todosOsEnumeradores.ObterTodos<StatusBoletoAvulsoEnum>();
                // ToDictionary throws when two keys come out equal, and that would turn the whole
                // response into a 409.
                var enumeradores = baseParaEnumeradors.Select(t => 
                        new KeyValuePair<string, int>(t.ID.ToString().PrimeiraLetraMiuscula() ?? "", t.ID.To<int>())).ToDictionary(t => t.Key, t => t.Value);
                var dadosAuxiliares = ObterDadosAuxiliares();
                return Ok(new RetornoDadosViewModel<Dictionary<string, int>, CobrancaAvulsaAuxiliaresFiltroDto>(enumeradores, dadosAuxiliares));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            } 
        }

        /// <summary>
        /// Resolves IServicoDeConfiguracoesGerais, which must be registered, and returns whatever
        /// its Obter call yields.
        /// </summary>
        private ConfiguracaoGeral ObterConfiguracaoGeral()
        {
            var servicoConfiguracoesGerais = _service.GetRequiredService<IServicoDeConfiguracoesGerais>();
            var configuracaoGeral = servicoConfiguracoesGerais.Obter();
            return configuracaoGeral;
        }

        /// <summary>
        /// Gathers the combo lists for the screen: companies of the logged-in database, slip
        /// statuses, and active bank contracts, each converted to DadosParaCombo code and
        /// description pairs.
        /// </summary>
        private CobrancaAvulsaAuxiliaresFiltroDto ObterDadosAuxiliares()
        {
            var empresaSelecionada = ObterEmpresaLocalSelecionada();
            var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
            var servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var servicoContraboBancario = _service.GetRequiredService<IServicoDeContratoBancario>();
            // Only contracts whose Inativo flag is false are offered in the combo.
            var contratosBancariosAtivo = servicoContraboBancario.ObterTodos(false).Where(x=>!x.Inativo);
            var empresasLocalAuxiliesDto = servicoEmpresaLocal.ObterPor(empresaSelecionada?.BancoDeDados);
            // When no company is selected, an empty string is passed as the database name instead
            // of null.
            var filiaisDoUsuarioLogado = ObterFiliaisUsuario(empresaSelecionada?.BancoDeDados??string.Empty);
            var empresasDto = empresasLocalAuxiliesDto.Select(x=> new DadosParaCombo
            {
                Codigo = x.Codigo.To<string>(), 
                Descricao = x.NomeDaEmpresa
            }).ToList();
            // Placed at index 0 so that "Não Definido", with code "0", is the first option of
            // EmpresasLocais. EmpresasLocaisFiltros is built separately below without this entry.
            empresasDto.Insert(0,new DadosParaCombo
            {
                Codigo = 0.ToString(), 
                Descricao = "Não Definido"
            });
            var baseParaEnumeradors = todosOsEnumeradores.ObterTodos<StatusBoletoAvulsoEnum>();
            var cobrancaAvulsaAuxiliaresFiltroDto = new CobrancaAvulsaAuxiliaresFiltroDto()
            {
                EmpresasLocais = empresasDto.ToList(),
                EmpresasLocaisFiltros = empresasLocalAuxiliesDto.Select(x => new DadosParaCombo
                {
                    Codigo = x.Codigo.To<string>(), 
                    Descricao = x.NomeDaEmpresa
                }).ToList(),
                StatusTitulos = baseParaEnumeradors.Select(x => new DadosParaCombo
                {
                    Codigo = x.ID.To<int>().ToString(), 
                    Descricao = x.Description
                }).ToList(),
                ContratosBancario = contratosBancariosAtivo.Select(x => new DadosParaCombo
                {
                    Codigo = x.Codigo.To<int>().ToString(), 
                    Descricao = x.Descricao
                }).ToList(),
            };
            return cobrancaAvulsaAuxiliaresFiltroDto;
        }

        
        
        /// <summary>
        /// Loads the local companies of the logged-in database and returns the first one on that
        /// same database. When filial is greater than zero, the branch code must also match, and
        /// the method returns null when nothing matches.
        /// </summary>
        private EmpresaLocal ObterEmpresaLocalSelecionada(int filial = 0)
        {
            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var empresasLocal = servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);
            // With the default filial of 0, the branch is ignored. With filial 3, only a company
            // whose CodigoDaFilial is 3 qualifies.
            var empresaLocal = filial > 0
                ? empresasLocal.FirstOrDefault(e =>
                    e.BancoDeDados == empresaLocalLogada.BancoDeDados && e.CodigoDaFilial == filial)
                : empresasLocal.FirstOrDefault(e =>
                    e.BancoDeDados == empresaLocalLogada.BancoDeDados);
            return empresaLocal;
        }
        
        /// <summary>
        /// Returns the branches linked to the connected user in the given database, or an empty
        /// list when IServicoDeFilial is not registered.
        /// </summary>
        private List<Filial> ObterFiliaisUsuario(string bancoDeDados)
        {
            var usuarioConectado = _service.GetService<IUsuarioConectado>();
            var servicoFilial = _service.GetService<IServicoDeFilial>();
            if (servicoFilial == null) return new List<Filial>();
            // If IUsuarioConectado is not registered, usuarioConectado is null and a null user
            // name is passed to ObterPorUsuario.
            var  filiaisDoUsuarioLogado = servicoFilial.ObterPorUsuario(usuarioConectado?.UserName, bancoDeDados);
            return filiaisDoUsuarioLogado;
        }
        
        /// <summary>
        /// Limits the document types to invoices (debit notes are outgoing invoices too) and others
        /// (standalone slips), keeping the order returned by ObterTodos.
        /// </summary>
        private static List<ObjetoDeDocumento> ObterTiposObjetos(ITodosOsEnumeradores todosOsEnumeradores)
        {
            List<TipoDeDocumentoDeBoletoEnum> tiposObjetosDisponiveis = new List<TipoDeDocumentoDeBoletoEnum>()
            {
                TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            List<ObjetoDeDocumento> listaDeObjetos = new List<ObjetoDeDocumento>();
            // Only enumerator entries whose ID appears in tiposObjetosDisponiveis survive, so at
            // most two document types are returned.
            var baseParaEnumeradors =
                todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>().Where(x => tiposObjetosDisponiveis.Contains(x.ID)).ToList();
            baseParaEnumeradors.ForEach(t =>
            {
                var objetoDeDocumento = new ObjetoDeDocumento()
                {
                    Codigo = (int)t.ID,
                    Descricao = t.Description
                };
                listaDeObjetos.Add(objetoDeDocumento);
            });
            return listaDeObjetos;
        }
        
    }
}
