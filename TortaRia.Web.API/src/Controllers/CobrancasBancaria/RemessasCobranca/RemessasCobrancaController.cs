/*
 * Exposes HTTP POST endpoints for managing collection batches ("remessas") and the bank slips
 * ("boletos") inside them: listing, creating, filling, editing, removing, processing, cancelling
 * and downloading the generated file. Each action resolves its services from the injected provider
 * at call time. Each action first asks an IPermissao service for the security key that fits the
 * action. It then validates the request DTO and hands the work to IServicoDeRemessaDeCobranca,
 * with IServicoDeContratoBancario supplying the contract and its configured batch actions. Every
 * action catches any exception and answers 409 Conflict carrying the exception message, so
 * validation errors thrown here reach the caller as that message.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.RemessasCobranca;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.RemessasCobranca
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class RemessasCobrancaController : Apps.AppController
    {
        /// <summary>
        /// Provider that every action and helper uses to resolve services on demand, instead of
        /// receiving them through the constructor.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Overwritten at the start of every action with a fresh resolution, so no permission state
        /// carries over between requests through this field.
        /// </summary>
        private IPermissao _permissao;

        public RemessasCobrancaController(IServiceProvider service)
        {
            _service = service;
        }

        #region Comandos

        /// <summary>
        /// Lists the batches of one contract, newest first by code, limited by the first status id
        /// in the filter.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroBoletoCobranca filtro)
        {
            try
            {

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Rem, TipoDePermissaoEnum.SomenteLeitura);

                filtro.PreencherCobos = true;

                var servicoRemCobranca = _service.GetService<IServicoDeRemessaDeCobranca>();

                var filtroStatus = ObterStatus(filtro.StatusIds.FirstOrDefault());

                // Sorting is descending by Codigo, so the highest batch code comes first in the
                // response.
                var remessasCobrancas = servicoRemCobranca.ObterPor(filtro.ContratoId, filtroStatus, filtro.PreencherCobos)
                                                          .OrderByDescending(x => x.Codigo);

                return Ok(new { remessasCobrancas });
            }
            catch (Exception ex)
            {
                // Any failure, including the validation exceptions thrown inside the try, becomes
                // a 409 whose body holds only the message text.
                return Conflict(new { Message = ex.Message });
            }
        }

        private RemessaCobrancaStatusEnum ObterStatus(int status)
        {
            switch (status)
            {
                case 1:
                    return RemessaCobrancaStatusEnum.EmAberto;
                case 2:
                    return RemessaCobrancaStatusEnum.Processada;
                default:
                    return RemessaCobrancaStatusEnum.Todos;
            }
        }

        /// <summary>
        /// Returns the slips that may still be added to a batch, using the first batch in the DTO
        /// to decide which slip statuses qualify.
        /// </summary>
        [Route("obterRemessaBoletoCobrancaPorFiltro")]
        [HttpPost]
        public IActionResult ObterRemessaBoletoCobrancaPorFiltro([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Rem, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeRemessaDeCobranca>();
                var filtro = remessaCobrancaDto.FiltroDaRemessa;

                // Status ids derived from the batch's contract are appended to the filter before
                // the query, so the slip search is narrowed by the contract's batch actions.
                PreencherFiltroStatus(filtro, remessaCobrancaDto.RemessasCobranca?.FirstOrDefault());
                filtro.PreencherCobos = true;

                var remessasCobrancasBoletos = servico.ObterBoletoDisponivelParaRemessa(filtro);

                return Ok(new { remessasCobrancasBoletos });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Appends to filtro.StatusIds the Status of every contract batch action whose occurrence
        /// code matches the batch's occurrence. Ids already in the list are kept. The contract must
        /// exist and have at least one action, otherwise an exception with a descriptive message is
        /// thrown.
        /// </summary>
        private void PreencherFiltroStatus(FiltroBoletoCobranca filtro, RemessaCobranca remessaCobranca)
        {
            var servicoContratoBancario = _service.GetService<IServicoDeContratoBancario>();
            var contratoBancario = servicoContratoBancario.ObterPor(remessaCobranca.ContratoId, true, false);

            if (contratoBancario == null)
                throw new Exception($"Não foi encontrado contrato com o código {remessaCobranca.ContratoId}");

            if (!contratoBancario.AcoesDaRemessa.Any())
                throw new Exception("Não há ações de remessas para o contrato [{0}]".Fmt(remessaCobranca.ContratoId));

            // The batch occurrence is stored as code plus label, so only the part before the first
            // hyphen, trimmed, is compared; "06 - Some label" is compared as "06". A value with no
            // hyphen is compared whole.
            foreach (var acoesDaRemessa in contratoBancario.AcoesDaRemessa.Where(c => c.OcorrenciaCodigo == remessaCobranca.Ocorrencia.Split('-')[0].Trim()))
                filtro.StatusIds.Add(acoesDaRemessa.Status);
        }

        /// <summary>
        /// Loads the slips of one batch, ordered by Id, together with two flags telling the client
        /// whether the batch occurrence allows editing slip values.
        /// </summary>
        [Route("obterRemessaCobrancaBoleto")]
        [HttpPost]
        public IActionResult ObterRemessaCobrancaBoleto([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Rem, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeRemessaDeCobranca>();
                var servicoContratoBancario = _service.GetService<IServicoDeContratoBancario>();

                var remessasCobrancasBoletos = servico.ObterRemessaBoletosPor(remessaCobrancaDto.Codigo, true).OrderBy(x => x.Id);

                var remessa = servico.ObterPor(remessaCobrancaDto.Codigo, false);

                // The contract is fetched through the batch's own ContratoId, so the flags reflect
                // the contract the batch belongs to, not any contract id sent in the request.
                var contratoBancario = servicoContratoBancario.ObterPor(remessa.ContratoId, true);

                // True when any contract action with exactly the batch's occurrence code changes
                // the due date, the rebate or a field. The comparison is on the full occurrence
                // string, without splitting.
                var existeOcorrenciaDeEdicao = contratoBancario.AcoesDaRemessa.Any(c => c.OcorrenciaCodigo == remessa.Ocorrencia && (c.AlteraVencimento || c.AlteraAbatimento || c.AlteraCampo));
                // Narrower than the previous flag: only actions that change the rebate make it
                // true. The flag is therefore true only when existeOcorrenciaDeEdicao is also
                // true.
                var valoresEstaoExpandidos = contratoBancario.AcoesDaRemessa.Any(c => c.OcorrenciaCodigo == remessa.Ocorrencia && c.AlteraAbatimento);

                return Ok(new { remessasCobrancasBoletos, existeOcorrenciaDeEdicao, valoresEstaoExpandidos });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Creates a new batch for a contract and occurrence, passing along the optional due date,
        /// discount, protest and vendor data from the request.
        /// </summary>
        [Route("adicionarRemessa")]
        [HttpPost]
        public IActionResult AdicionarRemessa([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemAdd, TipoDePermissaoEnum.SomenteLeitura);

                // A null or empty occurrence is rejected before any service is resolved or the
                // contract is loaded.
                if (string.IsNullOrEmpty(remessaCobrancaDto.Ocorrencia))
                    throw new Exception("Nenhuma ocorrência selecionada");

                var servico = _service.GetService<IServicoDeRemessaDeCobranca>();
                var servicoContratoBancario = _service.GetService<IServicoDeContratoBancario>();

                var contrato = servicoContratoBancario.ObterPor(remessaCobrancaDto.ContratoId, true);

                // Each value starts at its neutral default and is only replaced when the request
                // sends something other than that default. The service therefore receives
                // MinValue, 0, EmPercentual, NaoProtestar and 0 for anything left unset.
                DateTime dataVencimento = DateTime.MinValue;
                decimal desconto = 0;
                DescontoAbatimentoEnum tipoDeDesconto = DescontoAbatimentoEnum.EmPercentual;
                TipoProtestoNegativacaoEnum tipoProtestoNegativacao = TipoProtestoNegativacaoEnum.NaoProtestar;
                int diasProtestoNegativacao = 0;
                
                if (remessaCobrancaDto.DataVencimento != DateTime.MinValue)
                    dataVencimento = remessaCobrancaDto.DataVencimento;

                if (remessaCobrancaDto.Desconto > 0)
                    desconto = remessaCobrancaDto.Desconto;

                if (remessaCobrancaDto.TipoDesconto != DescontoAbatimentoEnum.EmPercentual)
                    tipoDeDesconto = remessaCobrancaDto.TipoDesconto;

                if (remessaCobrancaDto.TipoProtestoNegativacao != TipoProtestoNegativacaoEnum.NaoProtestar)
                    tipoProtestoNegativacao = remessaCobrancaDto.TipoProtestoNegativacao;

                if (remessaCobrancaDto.DiasProtestoNegativacao != 0)
                    diasProtestoNegativacao = remessaCobrancaDto.DiasProtestoNegativacao;

                // The occurrence is left-padded to two digits, so "2" becomes "02", which matches
                // the contract's two-character codes. Only the EmValor discount type is passed on as
                // true, and every other type, including EmPercentual, is passed as false.
                servico.AdicionarRemessa(remessaCobrancaDto.Ocorrencia.PadLeft(2, '0'), contrato, dataVencimento, desconto, tipoProtestoNegativacao, diasProtestoNegativacao, remessaCobrancaDto.DadosRemessaVendor, tipoDeDesconto == DescontoAbatimentoEnum.EmValor);

                return Ok(new { Message = "Remessa adicionada com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Adds the selected slips to the first batch in the request, skipping those the service
        /// reports as invalid and returning them to the caller.
        /// </summary>
        [Route("adicionarBoletosRemessa")]
        [HttpPost]
        public IActionResult AdicionarBoletosRemessa([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemAdd, TipoDePermissaoEnum.SomenteLeitura);

                // Both lists are checked for emptiness up front. The empty-slip check runs first,
                // so its message wins when both are empty.
                if (!remessaCobrancaDto.RemessasCobrancaBoleto.Any())
                    throw new Exception("Nenhum boleto selecionado para adicionar");

                if (!remessaCobrancaDto.RemessasCobranca.Any())
                    throw new Exception("Nenhuma remessa selecionada para adicionar o Boleto");

                var servico = _service.GetService<IServicoDeRemessaDeCobranca>();

                var remessaCobranca = remessaCobrancaDto.RemessasCobranca.FirstOrDefault();

                // The service returns the subset of requested slips that cannot go into this
                // batch. The rest are added below.
                var boletosInvalidosParaRemessa = servico.ValidaBoletoParaRemessaDeDebitoCc(remessaCobrancaDto.RemessasCobrancaBoleto, remessaCobranca);

                // Keeps the slips whose BoletoId is not among the invalid ones. For example, with
                // slips 10, 11 and 12 and slip 11 invalid, only 10 and 12 are added, and 11 is
                // sent back in boletosInvalidosParaRemessa.
                var boletosValidosParaRemessa = remessaCobrancaDto.RemessasCobrancaBoleto.Where(x => !boletosInvalidosParaRemessa.Select(b => b.BoletoId)
                                                                                                                                  .ToList().Contains(x.BoletoId)).ToList();

                servico.AdicionarBoletosRemessa(remessaCobranca, boletosValidosParaRemessa);

                // The success message is returned even when every slip was invalid and nothing was
                // added; the caller must inspect boletosInvalidosParaRemessa.
                return Ok(new { boletosInvalidosParaRemessa, Message = "Boleto(s) adicionado(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Removes each batch in the request, one service call per batch in list order.
        /// </summary>
        [Route("removerRemessa")]
        [HttpPost]
        public IActionResult RemoverRemessa([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemDelete, TipoDePermissaoEnum.SomenteLeitura);

                if (!remessaCobrancaDto.RemessasCobranca.Any())
                    throw new Exception("Nenhuma remessa selecionada para remover");

                var servicoDeRemessaCobranca = _service.GetService<IServicoDeRemessaDeCobranca>();
                // The batches are handled one at a time. If one throws, the loop stops there, and
                // the batches before it have already been passed to Remover before the Conflict is
                // returned.
                remessaCobrancaDto.RemessasCobranca.ForEach(remessa => 
                {
                    servicoDeRemessaCobranca.Remover(remessa);
                });

                return Ok(new { Message = "Remessa(s) Removida(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Removes slips from their batch by the Id of each batch-slip entry, not by BoletoId, in a
        /// single service call.
        /// </summary>
        [Route("removerRemessaCobrancaBoleto")]
        [HttpPost]
        public IActionResult RemoverRemessaCobrancaBoleto([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemDelete, TipoDePermissaoEnum.SomenteLeitura);

                if (!remessaCobrancaDto.RemessasCobrancaBoleto.Any())
                    throw new Exception("Nenhum boleto selecionado para remover");

                var servico = _service.GetService<IServicoDeRemessaDeCobranca>();
                var idsRemessasBoletos = remessaCobrancaDto.RemessasCobrancaBoleto.Select(x => x.Id).ToList();

                servico.RemoverRemessaBoletos(idsRemessasBoletos);

                return Ok(new { Message = "Boleto(s) Removido(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Processes each selected batch in turn. As with removal, a failure stops at that batch
        /// after the earlier ones were already handed to the service.
        /// </summary>
        [Route("processar")]
        [HttpPost]
        public IActionResult Processar([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemProcess, TipoDePermissaoEnum.SomenteLeitura);

                if (!remessaCobrancaDto.RemessasCobranca.Any())
                    throw new Exception("Nenhuma remessa selecionada para processar");

                var servicoDeRemessaCobranca = _service.GetService<IServicoDeRemessaDeCobranca>();
                remessaCobrancaDto.RemessasCobranca.ForEach(remessaCobranca => 
                {
                    servicoDeRemessaCobranca.Processar(remessaCobranca);
                });

                return Ok(new { Message = "Remessa(s) Processada(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Cancels each selected batch in turn, with the same one-at-a-time behaviour on failure as
        /// processing and removal.
        /// </summary>
        [Route("cancelar")]
        [HttpPost]
        public IActionResult Cancelar([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemCancel, TipoDePermissaoEnum.SomenteLeitura);

                if (!remessaCobrancaDto.RemessasCobranca.Any())
                    throw new Exception("Nenhuma remessa selecionada para cancelar");

                var servicoDeRemessaCobranca = _service.GetService<IServicoDeRemessaDeCobranca>();
                remessaCobrancaDto.RemessasCobranca.ForEach(remessaCobranca =>
                {
                    servicoDeRemessaCobranca.Cancelar(remessaCobranca);
                });

                return Ok(new { Message = "Remessa(s) Cancelada(s) com sucesso" });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Generates the file of the first selected batch in the system temp directory, reads it
        /// back and returns its content as a text/plain download named after the batch description.
        /// </summary>
        [Route("salvarArquivo")]
        [HttpPost]
        public IActionResult SalvarArquivo([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            // Declared outside the try so the finally block can remove the temp file whatever path
            // the request takes.
            var nomeDoArquivoRemessa = string.Empty;
            var caminhoDoArquivoRemessa = string.Empty;

            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.SomenteLeitura);

                if (!remessaCobrancaDto.RemessasCobranca.Any())
                    throw new Exception("Nenhuma remessa selecionada para salvar");

                var servicoInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();

                var remessaCobranca = remessaCobrancaDto.RemessasCobranca.FirstOrDefault();
                nomeDoArquivoRemessa = remessaCobranca.Descricao;

                var diretorioDoArquivo = System.IO.Path.GetTempPath();

                // Validates the batch description as a file name inside the temp directory. A name
                // that would leave the directory throws here, before any file is generated.
                caminhoDoArquivoRemessa = ObterCaminhoNoDiretorio(diretorioDoArquivo, nomeDoArquivoRemessa);

                // The service writes the file into the directory and its name is rebuilt there
                // from the stored file's code and the batch description.
                var arquivoCobranca = SalvarEObterArquivo(remessaCobranca, diretorioDoArquivo, nomeDoArquivoRemessa, out caminhoDoArquivoRemessa);

                var contentDisposition = new Microsoft.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
                // The header value is written before SetHttpFileName is called on it, so the
                // header already holds the plain "attachment" string; the download name comes from
                // the File result below.
                Response.Headers[Microsoft.Net.Http.Headers.HeaderNames.ContentDisposition] = contentDisposition.ToString();

                Response.StatusCode = 200;

                contentDisposition.SetHttpFileName(nomeDoArquivoRemessa);
                servicoInfraArquivo.Remover(caminhoDoArquivoRemessa);

                // The content was already read into memory by SalvarEObterArquivo, so it stays
                // available to the response after the temp file has been removed.
                return File(arquivoCobranca.Conteudo, "text/plain", nomeDoArquivoRemessa);
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
            finally
            {
                // Runs on success and on failure. On failure it receives either the path validated
                // earlier or the empty initial value, depending on how far the try got.
                RemoverArquivo(caminhoDoArquivoRemessa);
            }
        }

        /// <summary>
        /// Joins a file name onto a directory and returns the full path, throwing when the result
        /// is not strictly inside the directory. With directory "/tmp" the base becomes "/tmp/".
        /// The name "a.txt" gives "/tmp/a.txt" and passes. The name "../x" resolves to "/x" and
        /// fails the prefix test. A rooted name such as "/etc/x" replaces the base in Path.Combine
        /// and also fails. An empty name gives "/tmp/" itself and fails the length test.
        /// </summary>
        private static string ObterCaminhoNoDiretorio(string diretorio, string nomeDoArquivo)
        {
            // Trimming and then appending exactly one separator makes the prefix test work whether
            // or not the directory was given with a trailing separator. It also stops a sibling
            // such as "/tmpx" from matching "/tmp".
            var diretorioBase = System.IO.Path.TrimEndingDirectorySeparator(System.IO.Path.GetFullPath(diretorio)) + System.IO.Path.DirectorySeparatorChar;
            var caminho = System.IO.Path.GetFullPath(System.IO.Path.Combine(diretorioBase, nomeDoArquivo));

            if (!caminho.StartsWith(diretorioBase, StringComparison.Ordinal) || caminho.Length == diretorioBase.Length)
                throw new Exception($"Nome de arquivo inválido: {nomeDoArquivo}");

            return caminho;
        }

        /// <summary>
        /// Asks the batch service to write the file into the directory, then rebuilds the written
        /// path and reads it through the file service, handing the path back through nomeEDiretorio
        /// for later removal.
        /// </summary>
        private ArquivoCobranca SalvarEObterArquivo(RemessaCobranca remessaCobranca, string diretorioDoArquivo, string nomeDoArquivo, out string nomeEDiretorio)
        {
            var servico = _service.GetService<IServicoDeRemessaDeCobranca>();
            // GetRequiredService throws if the file service is not registered, and the calling
            // action turns that into a Conflict.
            var servicoInfraArquivo = _service.GetRequiredService<IServicoDeArquivoCobranca>();

            servico.SalvarArquivo(remessaCobranca, diretorioDoArquivo);

            // The service exports the file as "code_name", its stored code before the name.
            var arquivoId = servico.ObterPor(remessaCobranca.Codigo, true).Arquivos.FirstOrDefault()?.ArquivoId;
            // The id of the batch's first stored file is prefixed to the name, and the combination
            // is checked again so the final path stays inside the directory. If the batch has no
            // file, arquivoId is null and the name starts with a bare underscore.
            nomeEDiretorio = ObterCaminhoNoDiretorio(diretorioDoArquivo, $"{arquivoId}_{nomeDoArquivo}");

            var arquivoCobranca = servicoInfraArquivo.LerArquivo(nomeEDiretorio);

            return arquivoCobranca;
        }

        /// <summary>
        /// Deletes the given path through the infrastructure file service; it is used as cleanup
        /// for the generated temp file.
        /// </summary>
        private void RemoverArquivo(string nomeDoArquivo)
        {
            var servicoInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
            servicoInfraArquivo.Remover(nomeDoArquivo);
        }

        /// <summary>
        /// Lists the batch occurrences a contract may use: one entry per distinct occurrence code
        /// configured on the contract, ordered by code, kept only when the licence properties also
        /// know that code, and named with the licence's label.
        /// </summary>
        [Route("definirAcoesDaRemessa")]
        [HttpPost]
        public IActionResult DefinirAcoesDaRemessa([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemCancel, TipoDePermissaoEnum.SomenteLeitura);

                if (remessaCobrancaDto.ContratoId <= 0)
                    throw new Exception("Nenhum contrato selecionado!");

                var servicoLayout = _service.GetService<IServicoDeContaCorrente>();
                var servicoContrato = _service.GetService<IServicoDeContratoBancario>();
                var contrato = servicoContrato.ObterPor(remessaCobrancaDto.ContratoId, true);
                // The licence properties supply the allowed occurrence codes and their display
                // names as key/value pairs.
                var propriedadeDaLicenca = servicoLayout.ObterPropriedadeDaLicenca(contrato, null, null, true);
                var acoesDaRemessa = new List<ContratoBancarioAcoesDaRemessa>();

                // Grouping by code collapses several contract actions that share an occurrence
                // into a single entry, and ordering by the key sorts codes as strings, so "02"
                // comes before "10".
                foreach (var item in contrato.AcoesDaRemessa.GroupBy(p => p.OcorrenciaCodigo).OrderBy(c => c.Key))
                {
                    // Codes configured on the contract but absent from the licence are skipped
                    // silently rather than reported.
                    if (propriedadeDaLicenca.AcoesDeRemessa.All(p => p.Key != item.Key))
                        continue;

                    // Single requires exactly one licence entry with this key; more than one
                    // throws and the request ends in Conflict.
                    var acaoDaRemessaDaLicenca = propriedadeDaLicenca.AcoesDeRemessa.Single(p => p.Key == item.Key);

                    ContratoBancarioAcoesDaRemessa acaoDaRemessa = new()
                    {
                        OcorrenciaCodigo = acaoDaRemessaDaLicenca.Key,
                        OcorrrenciaNome = acaoDaRemessaDaLicenca.Value
                    };

                    acoesDaRemessa.Add(acaoDaRemessa);
                }

                return Ok(new { acoesDaRemessa });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        #endregion Comandos

        #region Auxiliares

        /// <summary>
        /// Tells the client which extra inputs the chosen occurrence needs (new due date, discount
        /// or rebate, protest or negativation, vendor data) and sends the combo options for
        /// discount and protest types.
        /// </summary>
        [Route("verificaSeTemAlteracaoNaRemessa")]
        [HttpPost]
        public IActionResult VerificaSeTemAlteracaoNaRemessa([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemAdd, TipoDePermissaoEnum.SomenteLeitura);

                if (string.IsNullOrEmpty(remessaCobrancaDto.Ocorrencia))
                    throw new Exception("Nenhuma ocorrência selecionada");

                var servicoRemCobranca = _service.GetService<IServicoDeRemessaDeCobranca>();
                var servicoContrato = _service.GetService<IServicoDeContratoBancario>();

                var contrato = servicoContrato.ObterPor(remessaCobrancaDto.ContratoId, true);

                if (contrato == null)
                    throw new Exception($"Não foi encontrado contrato com o código {remessaCobrancaDto.ContratoId}");

                // Padded the same way AdicionarRemessa pads the occurrence, so the flags shown
                // here describe the occurrence that creation will use.
                var ocorrencia = remessaCobrancaDto.Ocorrencia.PadLeft(2, '0');

                var ehAlteracaoVencimento = servicoRemCobranca.EhAlteracaoVencimento(contrato, ocorrencia);
                var ehAlteracaoDescontoOuAbatimento = servicoRemCobranca.EhAlteracaoDescontoOuAbatimento(contrato, ocorrencia);
                var ehInclusaoDeProtestoNegativacao = servicoRemCobranca.EhInclusaoDeProtestoNegativacao(contrato, ocorrencia);
                var ehInclusaoDeVendor = servicoRemCobranca.EhInclusaoDeVendor(contrato, ocorrencia);

                var auxiliaresAlteracao = ObterAuxiliaresAlteracao();

                return Ok(new { ehAlteracaoVencimento, ehAlteracaoDescontoOuAbatimento, ehInclusaoDeProtestoNegativacao, ehInclusaoDeVendor, auxiliaresAlteracao });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Turns every member of the discount type and protest type enums into combo entries whose
        /// code is the member's numeric value as text and whose description is the member's
        /// description.
        /// </summary>
        private RemessaCobrancaFiltroDto ObterAuxiliaresAlteracao()
        {
            var todosOsEnum = _service.GetService<ITodosOsEnumeradores>();

            var tiposDescontoEnum = todosOsEnum.ObterTodos<DescontoAbatimentoEnum>();
            var tiposDesconto = tiposDescontoEnum.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var tiposProtestoNegativacaoEnum = todosOsEnum.ObterTodos<TipoProtestoNegativacaoEnum>();
            var tiposProtesto = tiposProtestoNegativacaoEnum.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            return new RemessaCobrancaFiltroDto { TiposDesconto = tiposDesconto, TiposProtesto = tiposProtesto };
        }

        #endregion Auxiliares
        
        #region Atualizar

        /// <summary>
        /// Saves edits to the first slip in the request, optionally recalculating its discount or
        /// rebate as value and percentage first, and returns the updated slip.
        /// </summary>
        [Route("atualizarRemessaBoleto")]
        [HttpPost]
        public IActionResult AtualizarRemessaBoleto([FromBody] RemessaCobrancaDto remessaCobrancaDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.Rem, TipoDePermissaoEnum.SomenteLeitura);

                if (!remessaCobrancaDto.RemessasCobrancaBoleto.Any())
                    throw new Exception("Nenhum boleto para editar");

                var servicoDeRemessaCobranca = _service.GetService<IServicoDeRemessaDeCobranca>();

                // Only the first slip is edited; any further slips in the list are ignored.
                var remessaCobrancaBoleto = remessaCobrancaDto.RemessasCobrancaBoleto.FirstOrDefault();

                if (remessaCobrancaDto.CalculaValorOuPercentual)
                {
                    // The input used for the recalculation depends on the discount type. EmValor
                    // takes DescontoComissionadoValor, and every other type takes
                    // DescontoComissionadoPercentual, so the service can derive the other figure
                    // from the one that was entered.
                    var valor = remessaCobrancaDto.TipoDesconto == DescontoAbatimentoEnum.EmValor ? remessaCobrancaBoleto.DescontoComissionadoValor : remessaCobrancaBoleto.DescontoComissionadoPercentual;

                    servicoDeRemessaCobranca.CalcularValoresEPercentualDescontoAbatimentoPara(new() { remessaCobrancaBoleto }, valor, remessaCobrancaDto.TipoDesconto);
                }

                // Runs whether or not the recalculation happened, so the slip is persisted with
                // either the recalculated values or those sent by the client.
                servicoDeRemessaCobranca.AtualizarRemessaBoleto(new() { remessaCobrancaBoleto });

                return Ok(new { remessaCobrancaBoleto });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        #endregion Atualizar

    }
}
