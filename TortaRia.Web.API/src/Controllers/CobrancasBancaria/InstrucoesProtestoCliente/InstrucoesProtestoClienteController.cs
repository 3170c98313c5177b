/*
 * Serves a screen that links protest instructions to the client partners of a bank contract. Each
 * endpoint resolves its services from the injected IServiceProvider at call time and turns any
 * exception into a 409 Conflict carrying the message. The partner list for a contract and protest
 * is read from the store. Add and remove only rebuild that list in memory and return it with the
 * clients still available, so the caller must post the edited list to
 * salvarInstrucoesProtestoParceiro to store it. Available clients are the company's clients minus
 * those whose code is already in the list.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.Parceiros;
using TortaRia.Web.API.ViewModels.InstrucaoProtestoCliente;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Infra.Tipos.Extensoes;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.InstrucoesProtestoCliente
{
    /// <summary>
    /// Routes resolve under api/InstrucoesProtestoCliente, for example
    /// api/InstrucoesProtestoCliente/obterListaDeParceiros, and every action requires an
    /// authenticated user.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class InstrucoesProtestoClienteController : Controller
    {
        /// <summary>
        /// Used as a service locator: GetService returns null for an unregistered type, while
        /// GetRequiredService throws InvalidOperationException, which the actions' catch blocks
        /// turn into a Conflict.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Only assigned inside SalvarInstrucoesProtestoParceiro; no other action reads it.
        /// </summary>
        private IPermissao? _permissao;

        public InstrucoesProtestoClienteController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Returns the stored partner instructions for the contract and protest together with the
        /// client partners that have none yet.
        /// </summary>
        [Route("obterListaDeParceiros")]
        [HttpPost]
        public IActionResult ObterListaDeParceiros([FromBody] InstrucaoProtestoClienteDto instrucaoProtestoClienteDto)
        {
            try
            {
                var servicoContratoBancario = _service.GetService<IServicoDeContratoBancario>();
                var servicoParceiros = _service.GetService<IServicoDeParceiro>();

                // Loading with comLinhas: true also yields the contract's EmpresaId, which selects
                // the company database to search for clients.
                var contratoBancario = servicoContratoBancario?.ObterPor(instrucaoProtestoClienteDto.CodigoContrato, comLinhas: true);

                // Also reached when IServicoDeContratoBancario is not registered, because the
                // null-conditional call then yields null.
                if (contratoBancario is null) throw new Exception("Não ha contrato bancário selecionado");

                var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>()!;
                var empresaLocal = servicoDeEmpresaLocal.ObterPor(contratoBancario.EmpresaId);

                // Without the company there is no BancoDeDados to list clients from, so the
                // request stops here with a Conflict.
                if (empresaLocal is null) throw new Exception($"Empresa [{contratoBancario.EmpresaId}] do contrato não encontrada");

                var servicoInstrucaoProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();
                var instrucoesDoParceiro = servicoInstrucaoProtesto?.ObterInstrucaoDoParceiroPor(instrucaoProtestoClienteDto.CodigoContrato, instrucaoProtestoClienteDto.CodigoProtesto);

                // The helper reads the stored instructions again itself, so the filter uses the
                // stored list rather than the instructions variable above.
                var listaDeParceiros = ObterListaDeParceirosAoMudarProtesto(empresaLocal.BancoDeDados,
                        instrucaoProtestoClienteDto.CodigoContrato, instrucaoProtestoClienteDto.CodigoProtesto);

                // Four actions share this response shape, so the client can refresh both grids
                // from one reply.
                return Ok(new
                {
                    InstrucoesDoParceiro = instrucoesDoParceiro,
                    ListaDeParceiros = listaDeParceiros
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }
        }

        /// <summary>
        /// Filters the company's clients against the stored instructions. Example: clients 1, 2 and
        /// 3 with a stored instruction for partner 2 give clients 1 and 3. With no instructions the
        /// full client list is returned, and a null client list stays null.
        /// </summary>
        private List<Parceiro>? ObterListaDeParceirosAoMudarProtesto(string bancoDeDados, int codigoContrato, int codigoProtesto)
        {
            var servicoParceiros = _service.GetService<IServicoDeParceiro>();
            var listaDeParceiros = servicoParceiros?.ObterPorTipo(TipoDeParceiro.Cliente, bancoDeDados);

            var servicoInstrucaoProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();
            var instrucoesDoParceiro = servicoInstrucaoProtesto?.ObterInstrucaoDoParceiroPor(codigoContrato, codigoProtesto);

            if (instrucoesDoParceiro is not null)
            {
                var parceirosCodigos = instrucoesDoParceiro!.Select(p => p.ParceiroCodigo).ToList();
                listaDeParceiros = listaDeParceiros is not null ?
                    listaDeParceiros!.Where(p => !parceirosCodigos.Contains(p.Codigo)).ToList()
                    : null;
            }

            return listaDeParceiros;
        }

        /// <summary>
        /// Builds the same response as ObterListaDeParceiros, but reads the contract and company
        /// without explicit checks; if either is null, the member access throws and the catch
        /// returns the exception message.
        /// </summary>
        [Route("obterListaDeProtestos")]
        [HttpPost]
        public IActionResult ObterListaDeProtestos([FromBody] InstrucaoProtestoClienteDto instrucaoProtestoClienteDto)
        {
            try
            {
                var servicoInstrucaoDeProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();
                var servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>()!;
                var servicoContratosBancario = _service.GetService<IServicoDeContratoBancario>();

                var contratoBancario = servicoContratosBancario?.ObterPor(instrucaoProtestoClienteDto.CodigoContrato, comLinhas: true)!;
                var empresaLocal = servicoEmpresaLocal.ObterPor(contratoBancario.EmpresaId);

                var instrucoesDoParceiro = servicoInstrucaoDeProtesto?.ObterInstrucaoDoParceiroPor(instrucaoProtestoClienteDto.CodigoContrato, instrucaoProtestoClienteDto.CodigoProtesto);

                string bancoDeDados = empresaLocal.BancoDeDados;

                var listaDeParceiros = ObterListaDeParceirosAoMudarProtesto(bancoDeDados, instrucaoProtestoClienteDto.CodigoContrato, instrucaoProtestoClienteDto.CodigoProtesto);

                return Ok(new
                {
                    InstrucoesDoParceiro = instrucoesDoParceiro,
                    ListaDeParceiros = listaDeParceiros
                });

            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }
        }

        /// <summary>
        /// With only [Route] and no HTTP method attribute, this action matches any HTTP verb on its
        /// path.
        /// </summary>
        [Route("adicionarInstrucaoParceiro")]
        public IActionResult AdicionarInstrucaoParceiro([FromBody] InstrucaoProtestoClienteDto instrucaoProtestoClienteDto)
        {
            try
            {
                // Merges the selected partners into the list read from the store, not into the
                // list the client holds; nothing is saved here.
                var instrucoesDoParceiro = PreencherInstrucaoProtestoParceiros(instrucaoProtestoClienteDto.CodigoContrato,
                    instrucaoProtestoClienteDto.CodigoProtesto, instrucaoProtestoClienteDto.ParceirosSelecionados);

                // Rebuilds the available clients from the merged list, so partners just added
                // leave the available grid.
                var listaDeParceiros = PreencherParceiros(instrucaoProtestoClienteDto.CodigoContrato, instrucoesDoParceiro);

                return Ok(new
                {
                    InstrucoesDoParceiro = instrucoesDoParceiro,
                    ListaDeParceiros = listaDeParceiros
                });

            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }

        }

        /// <summary>
        /// Works only on the lists sent in the body and saves nothing; like the add action, it
        /// accepts any HTTP verb.
        /// </summary>
        [Route("removerInstrucaoParceiro")]
        public IActionResult RemoverInstrucaoParceiro([FromBody] InstrucaoProtestoClienteDto instrucaoProtestoClienteDto)
        {
            try
            {
                // Rejects the request before any filtering when no included row is selected.
                if (instrucaoProtestoClienteDto.InstrucoesSelecionadas.IsEmpty()) throw new Exception("Selecione uma linha em Clientes Incluídos.");

                // remove os parceiros que foram selecionados
                var instrucoesDoParceiro = instrucaoProtestoClienteDto.InstrucaoDeProtestoDoParceiros!.Where(p => !instrucaoProtestoClienteDto.InstrucoesSelecionadas!.Select(i => i.ParceiroCodigo).Contains(p.ParceiroCodigo)).ToList();

                // Partners removed from the list reappear among the available clients because the
                // filter now uses the reduced list.
                var listaDeParceiros = PreencherParceiros(instrucaoProtestoClienteDto.CodigoContrato, instrucoesDoParceiro);

                return Ok(new
                {
                    InstrucoesDoParceiro = instrucoesDoParceiro,
                    ListaDeParceiros = listaDeParceiros
                });

            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }
        }

        /// <summary>
        /// The DTO has no [FromBody], but [ApiController] binds complex parameters from the body
        /// anyway.
        /// </summary>
        [Route("salvarInstrucoesProtestoParceiro")]
        [HttpPost]
        public IActionResult SalvarInstrucoesProtestoParceiro(InstrucaoProtestoClienteDto instrucaoProtestoClienteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // Runs before the save; its return value is not read here, so only an exception
                // from this call stops the save.
                _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoInstrucaoProtestoParceiroAtualizar, TipoDePermissaoEnum.Completa, true);
                var servicoInstrucaoDeProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();

                // Stores the list exactly as posted for this contract and protest.
                servicoInstrucaoDeProtesto?.SalvarInstrucaoDoParceiro(instrucaoProtestoClienteDto.InstrucaoDeProtestoDoParceiros, instrucaoProtestoClienteDto.CodigoContrato,
                    instrucaoProtestoClienteDto.CodigoProtesto);

                // Reads the list back after saving, so the response reflects what the store now
                // holds.
                var instrucoesDoParceiroBd = servicoInstrucaoDeProtesto?.ObterInstrucaoDoParceiroPor(instrucaoProtestoClienteDto.CodigoContrato, instrucaoProtestoClienteDto.CodigoProtesto);

                return Ok(new
                {
                    Mensagem = "Dados salvos com sucesso!",
                    InstrucoesDoParceiroBd = instrucoesDoParceiroBd
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }
        }

        /// <summary>
        /// Same filter as ObterListaDeParceirosAoMudarProtesto, but it takes the instruction list
        /// as a parameter, so the result follows in-memory edits. The company database is found
        /// from the contract's EmpresaId.
        /// </summary>
        private List<Parceiro>? PreencherParceiros(int codigoContrato, List<InstrucaoDeProtestoDoParceiro>? instrucoesDoParceiro)
        {
            var servicoInstrucaoDeProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();
            var servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>()!;
            var servicoParceiros = _service.GetService<IServicoDeParceiro>();
            var servicoContratosBancario = _service.GetService<IServicoDeContratoBancario>();

            var contratoBancario = servicoContratosBancario?.ObterPor(codigoContrato, comLinhas: true)!;
            var empresaLocal = servicoEmpresaLocal.ObterPor(contratoBancario.EmpresaId);

            var listaDeParceiros = servicoParceiros?.ObterPorTipo(TipoDeParceiro.Cliente, empresaLocal.BancoDeDados);

            if (instrucoesDoParceiro is not null)
            {
                var parceirosCodigos = instrucoesDoParceiro!.Select(p => p.ParceiroCodigo).ToList();

                listaDeParceiros = listaDeParceiros is not null ?
                    listaDeParceiros!.Where(p => !parceirosCodigos.Contains(p.Codigo)).ToList()
                    : null;
            }

            return listaDeParceiros;
        }

        /// <summary>
        /// Example: the store holds partner 5 and partners 5 and 7 are selected; 5 is skipped as
        /// already present and 7 is added, giving 5 and 7. Each new entry takes EmpresaId and
        /// ContratoId from the contract and codigoProtesto as InstrucaoProtestoId.
        /// </summary>
        private List<InstrucaoDeProtestoDoParceiro> PreencherInstrucaoProtestoParceiros(int codigoContrato, int codigoProtesto, List<Parceiro>? parceirosSelecionados)
        {
            var servicoInstrucaoDeProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();
            var servicoContratoBancario = _service.GetService<IServicoDeContratoBancario>()!;

            var instrucoesDoParceiro = servicoInstrucaoDeProtesto?.ObterInstrucaoDoParceiroPor(codigoContrato, codigoProtesto);
            var contratoBancario = servicoContratoBancario.ObterPor(codigoContrato, comLinhas: true)!;

            // Checked only after the store and contract reads, so an empty selection still costs
            // both lookups.
            if (parceirosSelecionados.IsEmpty()) throw new Exception("Selecione uma linha em Clientes Disponíveis.");

            parceirosSelecionados?.ForEach(p =>
            {
                // Matches on partner code, so picking a partner already in the list twice never
                // creates a duplicate row.
                if (instrucoesDoParceiro!.Exists(i => i.ParceiroCodigo == p.Codigo)) return; //já existe na lista atual

                instrucoesDoParceiro!.Add(new InstrucaoDeProtestoDoParceiro()
                {
                    EmpresaId = contratoBancario.EmpresaId,
                    ContratoId = contratoBancario.Codigo,
                    ParceiroCodigo = p.Codigo,
                    ParceiroNome = p.RazaoSocial,
                    InstrucaoProtestoId = codigoProtesto
                });
            });

            return instrucoesDoParceiro!;
        }

        /// <summary>
        /// Searches protest instructions in the logged-in company's database using the text sent as
        /// a raw JSON string body.
        /// </summary>
        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var instrucoesProtestoSelect = _service.GetRequiredService<ITodasListaDeSelecao<InstrucaoDeProtesto>>();
                var condicoes = ObterCondicaoSelecao(dadosPesquisa);
                var empresaLocal = ObterEmpresaLocalSelecionada();
                var servicoInstrucaoDeProtesto = _service.GetService<IServicoDeInstrucaoDeProtesto>();

                // If no company matches, a null database name is passed on.
                var instrucoesProtesto = instrucoesProtestoSelect.ObterPor(null, null, condicoes, empresaLocal?.BancoDeDados);

                return Ok(new
                {
                    InstrucoesDeProtesto = instrucoesProtesto
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }
        }

        /// <summary>
        /// Lists the companies that share the logged-in company's database and picks the given
        /// branch, or the first entry when filial is 0 or less. Example: filial 3 selects the entry
        /// with CodigoDaFilial 3, while the default 0 takes the first match.
        /// </summary>
        private EmpresaLocal? ObterEmpresaLocalSelecionada(int filial = 0)
        {
            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>()!;
            var repositorioEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>()!;

            // The cast reads BancoDeDados through the IEmpresa interface of the logged-in company.
            var lstEmpresaTodaFiliais = repositorioEmpresaLocal.ObterPor(((IEmpresa)empresaLocalLogada).BancoDeDados);
            var empresaLocal = filial > 0 ? lstEmpresaTodaFiliais.FirstOrDefault(e => e.BancoDeDados == ((IEmpresa)empresaLocalLogada).BancoDeDados && e.CodigoDaFilial == filial)
                : lstEmpresaTodaFiliais.FirstOrDefault(e => e.BancoDeDados == ((IEmpresa)empresaLocalLogada).BancoDeDados);
            return empresaLocal;
        }

        /// <summary>
        /// Builds two Or conditions, so an instruction matches when either its description or its
        /// days contains the text. For example, "30" matches a description containing "30" or days
        /// containing "30".
        /// </summary>
        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            List<CondicaoListaDeSelecao> condicoes = new()
            {
                new CondicaoListaDeSelecao()
                {
                    // These property names are strings, so they must stay in step with the
                    // InstrucaoDeProtesto members that the selection list filters on.
                    Propriedade = "Descricao",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao()
                {
                    Propriedade = "Dias",
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }
            };

            return condicoes;
        }
    }
}
