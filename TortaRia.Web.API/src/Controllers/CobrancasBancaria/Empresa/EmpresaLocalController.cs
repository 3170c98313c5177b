/*
 * Serves the HTTP API for the billing company configuration: it lists, imports, saves and removes
 * local companies, and links and unlinks certificates. It also manages per-project e-mail
 * contacts, builds previews of e-mail subjects, WhatsApp messages and fiscal file names, and
 * checks custom queries against the boleto fields. Each action resolves its services from the
 * IServiceProvider when it runs, makes the same full-permission check on the company configuration
 * area, validates the posted EmpresaLocalDto and then hands off to domain services. Most actions
 * that take a DTO only use the first entry of EmpresasLocal. Any exception is caught and returned
 * as 409 Conflict with its text in mensagem, including the validation messages thrown here;
 * success returns 200 with an anonymous object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.EmpresasLocal;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.WhatsApp;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.Empresa
{
    /// <summary>
    /// Routes resolve under api/EmpresaLocal plus each action's template, and [Authorize] requires
    /// an authenticated caller for every action in the class.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class EmpresaLocalController : Apps.AppController
    {
        /// <summary>
        /// Source of every service used here. Each action asks it for what it needs at call time
        /// instead of taking dependencies in the constructor, so a service is only resolved on the
        /// code path that uses it.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Overwritten with a fresh resolution at the top of each action that checks permission, so
        /// no action relies on the value an earlier action left here.
        /// </summary>
        private IPermissao _permissao;

        /// <summary>
        /// Stores the provider only; nothing is resolved until an action runs.
        /// </summary>
        public EmpresaLocalController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Passes the posted filter straight to the company service and returns the matching
        /// companies under empresasLocal. The permission check runs first, so the query is never
        /// reached when that check throws.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroEmpresaLocal filtro)
        {
            try
            {
                // Asks for full permission on CobrancaConfiguracaoEmpresa before any other work.
                // The same two lines open every checked action, and an exception raised by them
                // lands in the catch below as a 409.
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                var empresasLocal = servicoDeEmpresaLocal.ObterPor(filtro);

                return Ok(new { empresasLocal });
            }
            catch (Exception e)
            {
                // Every failure is reported as 409 with the exception text, whether it is a
                // validation message thrown in the try or an error from a service. All actions use
                // this same shape, so a non-200 reply always carries mensagem.
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Lists only branches whose Ativa flag is set, in the order ObterTodas gives them,
        /// returned under lista.
        /// </summary>
        [Route("obterFiliais")]
        [HttpGet]
        public IActionResult ObterFiliais()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                var todasAsFiliais = _service.GetService<ITodasAsFiliais>();
                var filiais = todasAsFiliais.ObterTodas().Where(f => f.Ativa).ToList();

                return Ok(new { lista = filiais });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Turns the selected branches into company records tied to the logged company's database
        /// and hands them to Importar in a single call.
        /// </summary>
        [Route("importarFiliais")]
        [HttpPost]
        public IActionResult ImportarFiliais([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                // A missing list and an empty one get the same message, and the check runs before
                // any service is resolved.
                if (empresaLocalDto.Filiais == null || !empresaLocalDto.Filiais.Any())
                    throw new Exception("Nenhuma filial selecionada para importar");

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                // Conversion happens before Importar, so every record already carries its Codigo,
                // CodigoDaFilial and database when the service receives it.
                List<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal> empresaLocal = ConverteFilialSelecionadaEmEmpresaLocal(empresaLocalDto.Filiais);
                servicoDeEmpresaLocal.Importar(empresaLocal);

                return Ok(new { mensagem = "Filial Importada com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// The route integer is cast to TipoEnvioEmailEnum. An enum cast does not validate range,
        /// so a number with no matching member reaches Obter as that raw value.
        /// ServicoPropriedadeEmail is created directly here rather than resolved from the provider.
        /// </summary>
        [Route("obterPropriedadeEmail/{tipoDeEnvioEmail}")]
        [HttpGet]
        public IActionResult ObterPropriedadeEmail([FromRoute] int tipoDeEnvioEmail)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                var servicoPropriedadeEmail = new ServicoPropriedadeEmail();
                PropriedadaEmailOAuth2 propriedadeEmailOAuth2 = servicoPropriedadeEmail.Obter((TipoEnvioEmailEnum)tipoDeEnvioEmail);

                return Ok(new { propriedadeEmail = propriedadeEmailOAuth2 });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Builds one EmpresaLocal per branch, copying the name and stamping each record with the
        /// database of the logged company from IEmpresaLocalLogada. A branch with Codigo -1 becomes
        /// Codigo 1 and CodigoDaFilial 0, produced by converting the constants 1 and 0. Any other
        /// code is used for both fields, so branch 5 yields Codigo 5 and CodigoDaFilial 5. Output
        /// order follows the input list, and an empty list returns an empty result.
        /// </summary>
        private List<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal> ConverteFilialSelecionadaEmEmpresaLocal(List<Filial> filiais)
        {
            var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();
            var empresas = new List<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal>();
            if (filiais.Any())
            {
                filiais.ForEach(f =>
                {
                    var codigo = f.Codigo == -1 ? MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions.To<int>(1) : f.Codigo;
                    var codigoDaFilial = f.Codigo == -1 ? MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions.To<int>(0) : f.Codigo;

                    // The database comes from the logged company, not from the branch, so all
                    // records built in one call share the same database.
                    var empresaLocal = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal
                    {
                        Codigo = codigo,
                        NomeDaEmpresa = f.NomeDaEmpresa,
                        CodigoDaFilial = codigoDaFilial,
                        BancoDeDados = empresaLocalLogada.BancoDeDados
                    };
                    empresas.Add(empresaLocal);
                });
            }
            return empresas;
        }

        /// <summary>
        /// Removes a company by saving the posted list without it rather than deleting a single
        /// record. The client sends the full current list in EmpresasLocal and the target in
        /// EmpresaParaDeletar. Every entry whose Codigo equals the target's is dropped: with codes
        /// 1, 2, 2, 3 and target 2, the saved list is 1, 3.
        /// </summary>
        [Route("excluirEmpresa")]
        [HttpPost]
        public IActionResult ExcluirEmpresa([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                // The null-conditional read lets a missing body and a missing target end in the
                // same message instead of a null reference error.
                var empresaParaDeletar = empresaLocalDto?.EmpresaParaDeletar;
                if (empresaParaDeletar == null)
                    throw new Exception("Nenhuma empresa selecionada para deletar");

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                List<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal> empresasFiltradas = empresaLocalDto.EmpresasLocal
                    .Where(x => x.Codigo != empresaParaDeletar.Codigo).ToList();
                // Salvar receives the filtered list, so what is stored is exactly what the client
                // sent minus the removed code.
                servicoDeEmpresaLocal.Salvar(empresasFiltradas);

                return Ok(new { mensagem = "Empresa removida com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Saves the whole posted list in one call. An empty or missing list is rejected with a
        /// message before the service is resolved.
        /// </summary>
        [Route("salvarEmpresas")]
        [HttpPost]
        public IActionResult SalvarEmpresas([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa selecionada para salvar");

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                servicoDeEmpresaLocal.Salvar(empresaLocalDto.EmpresasLocal);

                return Ok(new { mensagem = "Empresas Salvas com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Saves only the first posted company, optionally replacing its EmailAuth2Json with the
        /// bytes of an uploaded file.
        /// </summary>
        [Route("salvarEmpresaLocal")]
        [HttpPost]
        public IActionResult SalvarEmpresaLocal([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa encontrada para salvar");

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                // Only this first entry is saved; further entries in EmpresasLocal are ignored by
                // this action.
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();

                // ConteudoArquivo is read as a data URL: a header, a comma, then Base64 text. Only
                // the piece after the first comma, up to any next comma, is decoded and stored. A
                // value without a comma throws IndexOutOfRangeException and bad Base64 throws
                // FormatException; both come back as 409. When ConteudoArquivo is empty,
                // EmailAuth2Json keeps whatever the posted company already carried.
                if (!string.IsNullOrEmpty(empresaLocalDto.ConteudoArquivo))
                {
                    var conteudoArquivo = Convert.FromBase64String(empresaLocalDto.ConteudoArquivo.Split(",", StringSplitOptions.None)[1]);
                    empresaLocal.EmailAuth2Json = conteudoArquivo;
                }

                servicoDeEmpresaLocal.Salvar(empresaLocal);

                return Ok(new { mensagem = "Empresa Salva com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Answers with an empty 200 only when the first company names a database and the SAP
        /// configuration service reports multi-branch enabled for it. Both negative outcomes are
        /// thrown as messages, so the client sees them as 409 rather than as a false value.
        /// </summary>
        [Route("verificaSeEhMultifilial")]
        [HttpPost]
        public IActionResult VerificaSeEhMultifilial([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoDeConfiguracoesDoSap = _service.GetService<IServicoDeConfiguracoesDoSap>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();

                // The database name is required because the multi-branch check is made per
                // database.
                if (string.IsNullOrEmpty(empresaLocal.BancoDeDados))
                {
                    throw new Exception("Selecione o banco de dados!");
                }

                var multifilialHabilitado = servicoDeConfiguracoesDoSap.MultiFilialEstaHabilitado(empresaLocal.BancoDeDados);

                if (!multifilialHabilitado)
                {
                    throw new Exception("A empresa não é multi filial!");
                }

                return Ok();
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Returns, under certificados, the certificates the company service finds for the first
        /// posted company.
        /// </summary>
        [Route("obterCertificadosDaEmpresa")]
        [HttpPost]
        public IActionResult ObterCertificadosDaEmpresa([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Por favor selecione uma empresa!");

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                var certificados = servicoDeEmpresaLocal.ObterCertificadosPor(empresaLocal);

                return Ok(new { certificados });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Passes the whole posted Certificados list to the unlink call in one go, after rejecting
        /// a missing or empty list.
        /// </summary>
        [Route("removerCertificadoDaEmpresa")]
        [HttpPost]
        public IActionResult RemoverCertificadoDaEmpresa([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.Certificados == null || !empresaLocalDto.Certificados.Any())
                    throw new Exception("Nenhum certificado selecionado para desvincular");

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                servicoDeEmpresaLocal.RemoverVincularCertificadoEmpresa(empresaLocalDto.Certificados);

                return Ok(new { mensagem = "Certificado desvinculado com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Loads the projects of the first company's database and groups that database's stored
        /// project e-mail rows under each project code. Every project gets a key even with no rows:
        /// projects A and B with rows only for A give {A: [rows], B: []}. Rows whose project code
        /// is not among the loaded projects are left out. Dictionary.Add throws on a repeated
        /// PrjCode, which returns 409.
        /// </summary>
        [Route("obterEmailsPorProjeto")]
        [HttpPost]
        public IActionResult ObterEmailsPorProjeto([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoEmpresaEmailPorProjeto = _service.GetService<IServicoEmpresaEmailPorProjeto>();
                var todosOsSboProjetos = _service.GetService<ITodosOsSboProjeto>();

                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                List<SboProjeto> projetos = todosOsSboProjetos.ObterTodosPor(empresaLocal.BancoDeDados);

                var projetoEmailsParaFiltrar = servicoEmpresaEmailPorProjeto.ObterTodos();
                // Where is deferred, so this filter is evaluated again for each project in the
                // loop below. It compares database names with exact string equality.
                var projetosEmailsFiltrado = projetoEmailsParaFiltrar.Where(x => x.BancoDeDadosDaEmpresa == empresaLocal.BancoDeDados);

                Dictionary<string, List<EmpresaEmailPorProjeto>> projetosEmails = new();
                projetos.ForEach(p =>
                {
                    // ToList materializes each project's rows at this point, so the dictionary
                    // holds fixed lists rather than lazy queries.
                    var projetoEmailsFiltrado = projetosEmailsFiltrado.Where(x => x.Projeto == p.PrjCode).ToList();
                    projetosEmails.Add(p.PrjCode, projetoEmailsFiltrado);
                });

                return Ok(new { projetos, projetosEmails });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Updates the posted project-to-contacts map without saving anything. The contacts posted
        /// for the first entry in Projetos replace that project's entry in DicionarioProjetoEmail,
        /// and the updated map is returned under dicionarioProjetoEmail.
        /// </summary>
        [Route("preencherProjetoEmail")]
        [HttpPost]
        public IActionResult PreencherProjetoEmail([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                var servicoEmpresaEmailPorProjeto = _service.GetService<IServicoEmpresaEmailPorProjeto>();
                var todosOsSboProjetos = _service.GetService<ITodosOsSboProjeto>();

                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                var projeto = empresaLocalDto.Projetos.FirstOrDefault();

                List<SboProjeto> projetos = todosOsSboProjetos.ObterTodosPor(empresaLocal.BancoDeDados);

                var projetoEmailsParaFiltrar = servicoEmpresaEmailPorProjeto.ObterTodos();
                var projetosEmailsFiltrado = projetoEmailsParaFiltrar.Where(x => x.BancoDeDadosDaEmpresa == empresaLocal.BancoDeDados);
                var dictionary = empresaLocalDto.DicionarioProjetoEmail;

                // Rows with both Contato and Email empty are dropped, and a row with either one
                // filled is kept. For example, three rows where one has neither field leave two.
                var listaDeProjetosEmails = empresaLocalDto.ProjetosEmails.Where(x =>
                    !string.IsNullOrEmpty(x.Contato) || !string.IsNullOrEmpty(x.Email)).ToList();

                // Each kept row is stamped with the first company's database, the same field
                // ObterEmailsPorProjeto filters on.
                listaDeProjetosEmails.ForEach(x => x.BancoDeDadosDaEmpresa = empresaLocal.BancoDeDados);

                // The indexer adds the key when it is absent and overwrites it when present, so
                // the project's previous list is fully replaced. A null map or a missing project
                // throws and returns 409.
                dictionary[projeto.PrjCode] = listaDeProjetosEmails.ToList();

                return Ok(new { dicionarioProjetoEmail = dictionary });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Saves the full project-to-contacts map for the first company's database in one call and
        /// echoes that company back. The map is checked before the company list, so a request
        /// missing both reports the contacts message.
        /// </summary>
        [Route("salvarEmailsPorProjeto")]
        [HttpPost]
        public IActionResult SalvarEmailsPorProjeto([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.DicionarioProjetoEmail == null || !empresaLocalDto.DicionarioProjetoEmail.Any())
                    throw new Exception("Nenhum contato foi encontrado");

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoEmpresaEmailPorProjeto = _service.GetService<IServicoEmpresaEmailPorProjeto>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                // Salvar gets the first company's database and the entire map, so one request
                // covers every project of that database.
                servicoEmpresaEmailPorProjeto.Salvar(empresaLocal.BancoDeDados, empresaLocalDto.DicionarioProjetoEmail);

                return Ok(new { mensagem = "Emails por projeto salvos com sucesso!", empresaLocal });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Sends a test billing e-mail for the first posted company through the boleto service. The
        /// reply only confirms that the call returned without an exception.
        /// </summary>
        [Route("enviarEmailTeste")]
        [HttpPost]
        public IActionResult EnviarEmailTeste([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoBoletoDeCobranca = _service.GetService<IServicoDeBoletoDeCobranca>();
                var servicoDeEnvioDeEmail = _service.GetService<IServicoDeEnvioDeEmail>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();

                servicoBoletoDeCobranca.EnviarBoletoTestePorEmail(empresaLocal);

                return Ok(new { mensagem = "E-mail enviado com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Renders the e-mail subject for the first company against a sample charge built by
        /// ObterBoletoTeste for the posted TipoDeCobranca. The preview string comes back under
        /// mensagem, and it is null when IServicoDeEnvioDeEmail is not registered.
        /// </summary>
        [Route("obterPreviaDoAssunto")]
        [HttpPost]
        public IActionResult ObterPreviaDoAssunto([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoDeEnvioDeEmail = _service.GetService<IServicoDeEnvioDeEmail>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                var boletoDeCobranca = ObterBoletoTeste(empresaLocal, empresaLocalDto.TipoDeCobranca);

                var previa = servicoDeEnvioDeEmail?.ObterAssunto(empresaLocal, boletoDeCobranca, true);

                return Ok(new { mensagem = previa });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Type 0 returns a blank BoletoDeCobranca without asking the service for sample data. Any
        /// other value fetches the company's test boleto and sets its charge type: 1 Boleto, 2 Pix,
        /// 3 Link, and every other number, negatives included, OutrosRecebiveis. So type 2 gives
        /// the sample boleto marked Pix, and type 7 gives it marked OutrosRecebiveis.
        /// </summary>
        private BoletoDeCobranca ObterBoletoTeste(MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, int tipoDeCobranca)
        {
            if (tipoDeCobranca == 0)
                return new BoletoDeCobranca();

            var servicoBoletoDeCobranca = _service.GetService<IServicoDeBoletoDeCobranca>();
            BoletoDeCobranca boleto = servicoBoletoDeCobranca?.ObterBoletoParaTeste(empresaLocal);

            switch (tipoDeCobranca)
            {
                case 1:
                    boleto.TipoCobrancaEnum = MeldeVel.Infra.Arquivos.Bancos.TipoCobrancaEnum.Boleto;
                    break;
                case 2:
                    boleto.TipoCobrancaEnum = MeldeVel.Infra.Arquivos.Bancos.TipoCobrancaEnum.Pix;
                    break;
                case 3:
                    boleto.TipoCobrancaEnum = MeldeVel.Infra.Arquivos.Bancos.TipoCobrancaEnum.Link;
                    break;
                default:
                    boleto.TipoCobrancaEnum = MeldeVel.Infra.Arquivos.Bancos.TipoCobrancaEnum.OutrosRecebiveis;
                    break;
            }

            return boleto;
        }

        /// <summary>
        /// Builds the same kind of subject preview as obterPreviaDoAssunto, but against a test
        /// document-or-installment from the boleto service instead of a boleto. No charge type is
        /// applied to it.
        /// </summary>
        [Route("obterPreviaDoAssuntoNota")]
        [HttpPost]
        public IActionResult ObterPreviaDoAssuntoNota([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoDeBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
                var servicoDeEnvioDeEmail = _service.GetService<IServicoDeEnvioDeEmail>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();

                DocumentoOuParcela documentoOuParcela = servicoDeBoleto.ObterDocumentoOuParcelaParaTeste(empresaLocal);
                var previa = servicoDeEnvioDeEmail.ObterAssunto(empresaLocal, documentoOuParcela, true);

                return Ok(new { mensagem = previa });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Takes a sample document-or-installment for the first company and asks the boleto service
        /// for its field names and values. The template service then turns those into the string
        /// list returned under campos.
        /// </summary>
        [Route("obterListaDeCamposNota")]
        [HttpPost]
        public IActionResult ObterListaDeCamposNota([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoDeBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
                var servicoDeTemplateDeString = _service.GetService<ITodasAsTemplateDeString>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                DocumentoOuParcela documentoOuParcela = servicoDeBoleto.ObterDocumentoOuParcelaParaTeste(empresaLocal);
                Dictionary<string, object> campos = servicoDeBoleto.ObterCamposDoDocumentoOuParcelaEValor(documentoOuParcela, empresaLocal, false);
                List<string> templates = servicoDeTemplateDeString.ObterTemplateDoCampos(campos);

                return Ok(new { campos = templates });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Sends the test boleto for the first posted company through the boleto service and
        /// replies with a fixed success message once the call returns.
        /// </summary>
        [Route("enviarBoletoTestePorWhatsApp")]
        [HttpPost]
        public IActionResult EnviarBoletoTestePorWhatsApp([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                servicoBoleto.EnviarBoletoTestePorEmail(empresaLocal);

                return Ok(new { mensagem = "Mensagem enviada com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Builds the field list like obterListaDeCamposNota, but from the test boleto. The second
        /// argument of ObterCamposDoBoletoEValor is null here, where the note variant passes the
        /// company.
        /// </summary>
        [Route("obterListaDeCamposWhatsapp")]
        [HttpPost]
        public IActionResult ObterListaDeCamposWhatsapp([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
                var servicoDeTemplateDeString = _service.GetService<ITodasAsTemplateDeString>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                BoletoDeCobranca boleto = servicoBoleto.ObterBoletoParaTeste(empresaLocal);
                Dictionary<string, object> campos = servicoBoleto.ObterCamposDoBoletoEValor(boleto, null, false);
                List<string> templates = servicoDeTemplateDeString.ObterTemplateDoCampos(campos);

                return Ok(new { campos = templates });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Renders the WhatsApp message text for the first company against its test boleto. The
        /// charge type is whatever the service's test boleto carries, since ObterBoletoTeste is not
        /// used here.
        /// </summary>
        [Route("obterPreviaDaMensagem")]
        [HttpPost]
        public IActionResult ObterPreviaDaMensagem([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoDeBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
                var servicoWhatsAppMensagem = _service.GetService<IServicoWhatsAppMensagem>();
                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                BoletoDeCobranca boleto = servicoDeBoleto.ObterBoletoParaTeste(empresaLocal);
                var previa = servicoWhatsAppMensagem.ObterMensagem(empresaLocal, boleto, true);

                return Ok(new { mensagem = previa });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Returns two lists. The first is every boleto field as a code/description pair. The
        /// second holds the parameters of the first company's custom query that match a field, each
        /// defaulted to the literal '0'; the e-mail query is used when EhEmail is true, the phone
        /// query otherwise.
        /// </summary>
        [Route("obterCamposDoBoleto")]
        [HttpPost]
        public IActionResult ObterCamposDoBoleto([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                // The field list is fetched once and reused both for the combo and for matching
                // the query parameters.
                List<KeyValuePair<string, string>> campos = ObterCampos();

                List<DadosParaCombo> camposDoBoleto = campos.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value
                }).ToList();

                // The query text is read from the company object as posted in the request, not
                // reloaded from storage.
                DataTable parametrosDaQuery = ObterParametrosDaQuery(empresaLocalDto.EmpresasLocal.FirstOrDefault(), empresaLocalDto.EhEmail);

                var resultado = ObterListaDeParametrosDaQuery(campos, parametrosDaQuery);

                return Ok(new { camposDoBoleto, parametrosDaQuery = resultado });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Shared by obterCamposDoBoleto and validarQuery, so both match parameters against the
        /// same key list.
        /// </summary>
        private List<KeyValuePair<string, string>> ObterCampos()
        {
            var servicoDeBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
            return servicoDeBoleto.ObterCamposDoBoleto(null, false);
        }

        /// <summary>
        /// Picks EmailQueryCustomizada when ehEmail is true and TelefoneQueryCustomizada otherwise,
        /// then asks the template service for the parameters in that query. Callers read the
        /// parameter name from column 0 of each row and treat a null table as no parameters.
        /// </summary>
        private DataTable ObterParametrosDaQuery(MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, bool ehEmail)
        {
            var servicoDeTemplateDeString = _service.GetService<ITodasAsTemplateDeString>();
            string query = ehEmail ? empresaLocal.EmailQueryCustomizada : empresaLocal.TelefoneQueryCustomizada;
            var parametrosDaQuery = servicoDeTemplateDeString.ObterParametrosDaQuery(query);
            return parametrosDaQuery;
        }

        /// <summary>
        /// Keeps only query parameters that exist among the boleto field keys and gives each the
        /// value '0', quotes included. Only the parameter is trimmed; the comparison is exact and
        /// case-sensitive. Unmatched parameters are dropped without error, and a parameter listed
        /// twice is emitted twice. With parameters ' Valor ' and 'Xyz' and a field key 'Valor', the
        /// result is the single entry Valor → '0'.
        /// </summary>
        private List<DadosParaCombo> ObterListaDeParametrosDaQuery(List<KeyValuePair<string, string>> camposDoBoleto, DataTable parametrosDaQuery)
        {
            List<DadosParaCombo> resultado = new List<DadosParaCombo>();
            if (parametrosDaQuery == null) return resultado;

            foreach (DataRow item in parametrosDaQuery.Rows)
            {
                string codigo = item[0].ToString().Trim();

                foreach (KeyValuePair<string, string> campo in camposDoBoleto)
                {
                    string chave = campo.Key.ToString();
                    if (chave.Equals(codigo))
                    {
                        DadosParaCombo dados = new DadosParaCombo
                        {
                            Codigo = campo.Key,
                            Descricao = "'0'"
                        };
                        resultado.Add(dados);
                    }
                }
            }

            return resultado;
        }

        /// <summary>
        /// Pairs each parameter of the chosen custom query, by position, with the Descricao of the
        /// posted CamposDaQuery entries. Extra parameters get '0', and extra selections are
        /// ignored: parameters A, B, C with selections X, Y give A→X, B→Y, C→'0'. Unlike
        /// obterCamposDoBoleto, parameters are not matched against the boleto fields here.
        /// </summary>
        [Route("obterParametrosDaQuery")]
        [HttpPost]
        public IActionResult ObterParametrosDaQuery([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var resultado = new List<DadosParaCombo>();
                DataTable parametrosDaQuery = ObterParametrosDaQuery(empresaLocalDto.EmpresasLocal.FirstOrDefault(), empresaLocalDto.EhEmail);
                // No table means no parameters, so the reply is an empty list in the normal shape
                // rather than an error.
                if (parametrosDaQuery == null) return Ok(new { parametrosDaQuery = resultado });

                // Only Descricao of each posted entry is used; its Codigo plays no part in the
                // pairing.
                List<string> camposDaQuerySelecionados = empresaLocalDto.CamposDaQuery.Select(x => x.Descricao).ToList();
                var contador = 0;
                foreach (DataRow item in parametrosDaQuery.Rows)
                {
                    string codigo = item[0].ToString().Trim();
                    DadosParaCombo dados = new DadosParaCombo
                    {
                        Codigo = codigo,
                        Descricao = contador < camposDaQuerySelecionados.Count ? camposDaQuerySelecionados[contador] : "'0'"
                    };
                    resultado.Add(dados);
                    contador++;
                }

                return Ok(new { parametrosDaQuery = resultado });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Checks the chosen custom query by passing it to the template service with the posted
        /// CamposDaQuery as its parameter table. Every parameter must be a known boleto field, or
        /// the request fails with a message naming it. A null result from the service is reported
        /// as an invalid query; otherwise every cell of the result comes back as a column/value
        /// pair under resultado.
        /// </summary>
        [Route("validarQuery")]
        [HttpPost]
        public IActionResult ValidarQuery([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa selecionada para salvar");

                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                var query = empresaLocalDto.EhEmail ? empresaLocal.EmailQueryCustomizada : empresaLocal.TelefoneQueryCustomizada;

                List<KeyValuePair<string, string>> camposDoBoleto = ObterCampos();
                DataTable parametrosDaQuery = ObterDataTable(empresaLocalDto.CamposDaQuery);
                DataTable resultadoDaQuery = ObterValidacaoDaQuery(parametrosDaQuery, camposDoBoleto, query);

                // A null table is the only signal of an invalid query; an empty table passes and
                // yields an empty list.
                if (resultadoDaQuery == null) throw new Exception("Query Invalida! Impossivel atualizar a empresa!");

                var lista = MontarResultadoDaQuery(resultadoDaQuery);
                return Ok(new { resultado = lista });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Rejects the whole query at the first parameter whose trimmed column-0 value equals no
        /// boleto field key, with a message naming it. Only when every row passes is the query sent
        /// to the template service. An empty parameter table skips the loop and goes straight to
        /// the service.
        /// </summary>
        private DataTable ObterValidacaoDaQuery(DataTable parametrosDaQuery, List<KeyValuePair<string, string>> camposDoBoleto, string query)
        {
            var servicoDeTemplateDeString = _service.GetService<ITodasAsTemplateDeString>();
            foreach (DataRow item in parametrosDaQuery.Rows)
            {
                string codigo = item[0].ToString().Trim();

                var contemODado = false;
                foreach (KeyValuePair<string, string> campo in camposDoBoleto)
                {
                    string chave = campo.Key.ToString();
                    // The inner loop keeps scanning after a match; the flag only records whether
                    // any key matched.
                    if (chave.Equals(codigo)) contemODado = true;
                }
                if (!contemODado) throw new Exception("Parametro [" + codigo + "] não está na lista de parametros disponiveis!\nImpossivel validar a query!");

            }
            DataTable resultado = servicoDeTemplateDeString.ObterValidacaoDaQuery(query, parametrosDaQuery);
            return resultado;
        }

        /// <summary>
        /// Copies a list of DadosParaCombo into a DataTable with one column per public property,
        /// named and typed after it, and one row per item in list order. Column 0, which
        /// ObterValidacaoDaQuery reads as the parameter name, is whichever property GetProperties
        /// lists first. An empty list gives a table with columns but no rows, and a null list
        /// throws and returns 409.
        /// </summary>
        private DataTable ObterDataTable(List<DadosParaCombo> campos)
        {
            DataTable dt = new DataTable();
            PropertyInfo[] props = typeof(DadosParaCombo).GetProperties();
            foreach (var prop in props)
            {
                dt.Columns.Add(prop.Name, prop.PropertyType);
            }

            foreach (var campo in campos)
            {
                DataRow row = dt.NewRow();
                foreach (var prop in props)
                {
                    row[prop.Name] = prop.GetValue(campo);
                }
                dt.Rows.Add(row);
            }

            return dt;
        }

        /// <summary>
        /// Flattens the result table cell by cell, row by row, into pairs of column name and cell
        /// text. Two rows over columns Nome and Email give four entries: Nome, Email, Nome, Email.
        /// DBNull cells become empty strings, and a table with no rows gives an empty list.
        /// </summary>
        private List<DadosParaCombo> MontarResultadoDaQuery(DataTable dataTable)
        {
            var lista = new List<DadosParaCombo>();
            foreach (DataRow row in dataTable.Rows)
            {
                foreach (DataColumn col in dataTable.Columns)
                {
                    DadosParaCombo resultado = new DadosParaCombo();
                    resultado.Codigo = col.ColumnName;
                    resultado.Descricao = row[col].ToString();
                    lista.Add(resultado);
                }
            }
            return lista;
        }

        /// <summary>
        /// Returns, under objeto, the option lists built by ObterAuxiliaresEmpresa for the first
        /// posted company.
        /// </summary>
        [Route("obterAuxiliaresDaEmpresa")]
        [HttpPost]
        public IActionResult ObterAuxiliaresDaEmpresa([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                var empresaLocalFiltroDto = ObterAuxiliaresEmpresa(empresaLocal);

                return Ok(new { objeto = empresaLocalFiltroDto });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Builds five option lists. They are the printers installed on the machine running this
        /// API, the receiving-boleto payment methods of the company's database, and three enum
        /// lists: third-party NF-e software, WhatsApp API environment and e-mail send type. The
        /// printer and payment lists start with a 'not informed' entry whose code is empty and '0'
        /// respectively. Enum codes are the member's integer value as text.
        /// </summary>
        private EmpresaLocalFiltroDto ObterAuxiliaresEmpresa(MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal)
        {
            var servicoDeEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var servicoDeFormasDePagamento = _service.GetService<ITodasAsFormasDePagamento>();

            List<string> impressorasDaEmpresa = new();
            // InstalledPrinters reads the printers of the machine the server process runs on, so
            // the list depends on where the API is hosted, not on the caller.
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                impressorasDaEmpresa.Add(printer);
            }
            List<DadosParaCombo> impressoras = impressorasDaEmpresa.Select(x => new DadosParaCombo() { Codigo = x, Descricao = x }).ToList();
            // Inserted at index 0 after the projection, so the placeholder always comes first
            // whatever order the printers arrive in.
            impressoras.Insert(0, new DadosParaCombo() { Codigo = string.Empty, Descricao = "Não informada" });

            var formasDePagamentoDaEmpresa = servicoDeFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento
                , MeiosDaFormaDePagamento.Boleto, empresaLocal.BancoDeDados);
            List<DadosParaCombo> formasDePagamento = formasDePagamentoDaEmpresa.Select(x => new DadosParaCombo()
            { Codigo = x.Codigo.ToString(), Descricao = x.Descricao }).ToList();
            formasDePagamento.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não informado" });

            List<BaseParaEnumerador<TipoSoftwareTerceiroNfeEnum>> softwareDeNotaTerceiroEnums = servicoDeEnumeradores.ObterTodos<TipoSoftwareTerceiroNfeEnum>();
            List<DadosParaCombo> softwaresTerceirosNote = softwareDeNotaTerceiroEnums.Select(x => new DadosParaCombo()
            { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            List<BaseParaEnumerador<WhatsAppTipoDeAmbienteApiEnum>> tiposDeAmbienteDeApi = servicoDeEnumeradores.ObterTodos<WhatsAppTipoDeAmbienteApiEnum>();
            List<DadosParaCombo> tipoDeAmbienteApiWhatsApp = tiposDeAmbienteDeApi.Select(x => new DadosParaCombo()
            { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            // MicrosoftOAuth2 is filtered out, so the remaining send types keep their enum order
            // minus that one member.
            IEnumerable<BaseParaEnumerador<TipoEnvioEmailEnum>> tiposDeEnvioEmail = servicoDeEnumeradores.ObterTodos<TipoEnvioEmailEnum>().
                Where(x => x.ID != TipoEnvioEmailEnum.MicrosoftOAuth2);
            List<DadosParaCombo> emailTipoEnvio = tiposDeEnvioEmail.Select(x => new DadosParaCombo()
            { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var empresaLocalFiltroDto = new EmpresaLocalFiltroDto()
            {
                Impressoras = impressoras,
                FormasDePagamento = formasDePagamento,
                SoftwaresDeTerceiros = softwaresTerceirosNote,
                TipoAmbienteApiWhatsApp = tipoDeAmbienteApiWhatsApp,
                EmailTipoEnvio = emailTipoEnvio
            };
            return empresaLocalFiltroDto;
        }

        /// <summary>
        /// Returns, wrapped in dados, the companies list built by ObterDadosAuxiliaresFiltro, each
        /// company as its Codigo text and NomeDaEmpresa.
        /// </summary>
        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                EmpresaLocalFiltroDto empresaLocalFiltroDto = ObterDadosAuxiliaresFiltro();

                return Ok(new { dados = empresaLocalFiltroDto });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Lists the variables the fiscal file locator offers for the first posted company,
        /// returned under variaveis.
        /// </summary>
        [Route("obterVariaveisDeArquivoFiscal")]
        [HttpPost]
        public IActionResult ObterVariaveisDeArquivoFiscal([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var servicoDeArquivoFiscal = _service.GetService<IServicoDeLocalizacaoDeArquivoFiscal>();
                var variavelsDisponiveis =
                    servicoDeArquivoFiscal.ObterVariaveisDisponiveis(empresaLocalDto.EmpresasLocal.FirstOrDefault());

                return Ok(new { variaveis = variavelsDisponiveis });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Builds four name previews from the first company's patterns: XML and DANFE for NF-e,
        /// then XML and DANFE for NFS-e. Each pattern is passed with its fiscal model so the same
        /// service call serves all four, and the four results are returned side by side.
        /// </summary>
        [Route("obterPreviaDoPadraoDeNome")]
        [HttpPost]
        public IActionResult ObterPreviaDoPadraoDeNome([FromBody] EmpresaLocalDto empresaLocalDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                if (empresaLocalDto.EmpresasLocal == null || !empresaLocalDto.EmpresasLocal.Any())
                    throw new Exception("Nenhuma empresa foi encontrada");

                var empresaLocal = empresaLocalDto.EmpresasLocal.FirstOrDefault();
                var servicoDeArquivoFiscal = _service.GetService<IServicoDeLocalizacaoDeArquivoFiscal>();

                var xmlPreview = servicoDeArquivoFiscal.ObterPreviaDoPadrao(empresaLocal?.PadraoDeNomeXmlNfe, empresaLocal, ModeloFiscalDeArquivoEnum.Nfe);
                var danfePreview = servicoDeArquivoFiscal.ObterPreviaDoPadrao(empresaLocal?.PadraoDeNomeDanfeNfe, empresaLocal, ModeloFiscalDeArquivoEnum.Nfe);

                var xmlPreviewNfse = servicoDeArquivoFiscal.ObterPreviaDoPadrao(empresaLocal?.PadraoDeNomeXmlNfse, empresaLocal, ModeloFiscalDeArquivoEnum.Nfse);
                var danfePreviewNfse = servicoDeArquivoFiscal.ObterPreviaDoPadrao(empresaLocal?.PadraoDeNomeDanfeNfse, empresaLocal, ModeloFiscalDeArquivoEnum.Nfse);

                return Ok(new { xmlPreview, danfePreview, xmlPreviewNfse, danfePreviewNfse });
            }
            catch (Exception e)
            {
                return Conflict(new { mensagem = e.Message });
            }
        }

        /// <summary>
        /// Loads every stored company through ObterTodas and maps each one to a combo entry. Only
        /// Empresas is set on the returned DTO; its other lists stay at their defaults.
        /// </summary>
        private EmpresaLocalFiltroDto ObterDadosAuxiliaresFiltro()
        {
            var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
            List<MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal> empresasLocal = servicoDeEmpresaLocal.ObterTodas();
            List<DadosParaCombo> empresas = empresasLocal.Select(x => new DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.NomeDaEmpresa })
                .ToList();

            var empresaLocalFiltroDto = new EmpresaLocalFiltroDto()
            {
                Empresas = empresas
            };

            return empresaLocalFiltroDto;
        }
    }
}
