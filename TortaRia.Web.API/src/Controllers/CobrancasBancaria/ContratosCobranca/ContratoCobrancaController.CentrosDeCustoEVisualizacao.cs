/*
 * Adds three POST endpoints to the bank collection contract controller: one returns cost center
 * choices for five dimensions of a company, one produces a PDF preview of a contract's boleto
 * layout, and one returns the document and layout lists for a contract's modality. Each endpoint
 * resolves IPermissao from _service into the shared _permissao field and checks a permission
 * before doing any work. Each uses only the first contract in the request DTO. Any exception
 * raised in the try block is turned into a 409 Conflict response carrying just the exception
 * message.
 */
using TortaRia.Web.API.Models;
using InventApp.Client;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;
using Microsoft.OData.Edm.Csdl;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using System;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using LinqToDB;
using Microsoft.AspNetCore.Authorization;
using System.IO;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca;

public partial class ContratoCobrancaController : AppController
{
    [Route("obterCentrosDeCustos")]
    [HttpPost]
    public IActionResult ObterCentrosDeCustos([FromBody] ContratoBancarioDto contratoBancarioDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa
             , true);


            // Only the first contract is used. An empty list gives null, and the null-conditional
            // check on the next line then raises the "Selecione uma empresa" error.
            var contratoBancario = contratoBancarioDto.ContratosBancario.FirstOrDefault();
            if (contratoBancario?.EmpresaLocal == null)
                throw new Exception("Selecione uma empresa");

            var contratosBancario = ObterCentroDeCustos(contratoBancario);
            // Wraps the filter DTO together with the contract's Data date, so the caller gets the
            // date back alongside the lists.
            return Ok(new RetornoDadosViewModel<ContratoBancarioFiltroDto, DateTime>(contratosBancario, contratoBancario.Data));
        }
        catch (Exception e)
        {
            // Validation failures, service failures and any other exception in the try block all
            // end up here as a Conflict response, not a 500.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Runs the same steps for each of the five dimension ids the service exposes. It loads that
    /// dimension's centers for the company, maps each key/value pair to a combo entry and puts a
    /// placeholder first. Each list is then paired with the dimension record whose Codigo equals
    /// that id.
    /// </summary>
    private ContratoBancarioFiltroDto ObterCentroDeCustos(ContratoBancario contratoBancario)
    {
        var servicoDeCentroDeCustos = _service.GetService<IServicoDeSboCentroDeCusto>();
        var listaDeDimensoes = servicoDeCentroDeCustos.ObterTodasDimensaoPor(contratoBancario.EmpresaLocal);

        var cct1 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId1,
            contratoBancario.EmpresaLocal).ToList();
        var cct1ParaCombo = cct1.Select(x => new DadosParaCombo
        {
            Codigo = x.Key,
            Descricao = x.Value
        }).ToList();
        // The placeholder is inserted at index 0, so it is always the first option. For example,
        // centers {"A":"Admin"} become [("0","Não informado"), ("A","Admin")], and a dimension
        // with no centers yields a list holding only the placeholder.
        cct1ParaCombo.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não informado" });

        var cct2 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId2,
            contratoBancario.EmpresaLocal).ToList();
        var cct2ParaCombo = cct2.Select(x => new DadosParaCombo
        {
            Codigo = x.Key,
            Descricao = x.Value
        }).ToList();
        cct2ParaCombo.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não informado" });

        var cct3 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId3,
            contratoBancario.EmpresaLocal).ToList();
        var cct3ParaCombo = cct3.Select(x => new DadosParaCombo
        {
            Codigo = x.Key,
            Descricao = x.Value
        }).ToList();
        cct3ParaCombo.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não informado" });

        var cct4 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId4,
            contratoBancario.EmpresaLocal).ToList();
        var cct4ParaCombo = cct4.Select(x => new DadosParaCombo
        {
            Codigo = x.Key,
            Descricao = x.Value
        }).ToList();
        cct4ParaCombo.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não informado" });

        var cct5 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId5,
            contratoBancario.EmpresaLocal).ToList();
        var cct5ParaCombo = cct5.Select(x => new DadosParaCombo
        {
            Codigo = x.Key,
            Descricao = x.Value
        }).ToList();
        cct5ParaCombo.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não informado" });


        // Each CentrosDeCustoN is null when listaDeDimensoes has no entry whose Codigo matches
        // that dimension id, while its combo list still holds at least the placeholder.
        var contratoBancarioFiltroDto = new ContratoBancarioFiltroDto
        {
            CentrosDeCusto1ParaCombo = cct1ParaCombo,
            CentrosDeCusto1 = listaDeDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId1),
            CentrosDeCusto2ParaCombo = cct2ParaCombo,
            CentrosDeCusto2 = listaDeDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId2),
            CentrosDeCusto3ParaCombo = cct3ParaCombo,
            CentrosDeCusto3 = listaDeDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId3),
            CentrosDeCusto4ParaCombo = cct4ParaCombo,
            CentrosDeCusto4 = listaDeDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId4),
            CentrosDeCusto5ParaCombo = cct5ParaCombo,
            CentrosDeCusto5 = listaDeDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId5),
        };

        return contratoBancarioFiltroDto;
    }
    
    [Route("visualizarCobranca")]
    [HttpPost]
    public IActionResult VisualizarCobranca([FromBody] ContratoBancarioDto contratoBancarioDto)
    {
        try
        {            
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloVisualizar, TipoDePermissaoEnum.Completa
             , true);

            // Rejects an empty selection here, so the helper below is never called with an empty
            // list.
            if (!contratoBancarioDto.ContratosBancario.Any())
                throw new Exception("Nenhuma cobrança selecionada para visualizaçao");

            var cnabFilePath = ObterCobrancaPdfsDosDocumentos(contratoBancarioDto.ContratosBancario.FirstOrDefault(), out var dadosArquivo);
            // The response is marked as an attachment so the client downloads the PDF instead of
            // treating it as JSON.
            var cd = new ContentDispositionHeaderValue("attachment");
            Response.Headers[HeaderNames.ContentDisposition] = cd.ToString();
            Response.StatusCode = 200;
            cd.SetHttpFileName(cnabFilePath);
            // Sends the bytes that the helper read back from disk, with the short temp file name
            // as the download name.
            return File(dadosArquivo.Conteudo, "application/pdf", cnabFilePath);
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Preview pipeline: render the contract's boleto layout, write it to a PDF in the system temp
    /// folder, then read the saved file back. The bytes come back through the out parameter and the
    /// bare file name is the return value.
    /// </summary>
    private string ObterCobrancaPdfsDosDocumentos(ContratoBancario contrato, out ArquivoCobranca dadosArquivo)
    {        
        
        // The company passed to the PDF writer comes from ObterEmpresaLocalSelecionada(0), not
        // from the contract's EmpresaLocal.
        var empresa = ObterEmpresaLocalSelecionada(0);
        var servicoDeCobrancaBancaria = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        var todasAsExportacaoDeBoletoDeCobrancaStream = _service.GetRequiredService<ITodasAsExportacaoDeBoletoDeCobrancaStream>();
        var servicoDeArquivoCobranca = _service.GetRequiredService<IServicoDeArquivoCobranca>();

        var cnabStream = servicoDeCobrancaBancaria.VisualizarLayoutBoleto(contrato);
        // NextInt64(50000) yields 0 to 49999. For example, 1234 gives "cobrancas1234.pdf" under
        // Path.GetTempPath().
        var random = Random.Shared.NextInt64(50000);
        var cnabFilePath = $"cobrancas{random}.pdf";
        var cnabFilePathFisico = Path.Combine(Path.GetTempPath(), cnabFilePath);
        // ToList materializes the rendered sequence before it is handed to the writer. The name
        // the writer returns is the one read back on the next line.
        var arquivo = todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(cnabStream.ToList(), empresa, cnabFilePathFisico);
        dadosArquivo = servicoDeArquivoCobranca.LerArquivo(arquivo);
        // Returns only the file name, not the physical path, so the download name does not expose
        // the temp directory.
        return cnabFilePath;
    }
    
    [Route("obterAuxiliaresModalidade")]
    [HttpPost]
    public IActionResult ObterAuxiliaresModalidade([FromBody] ContratoBancarioDto contratoBancarioDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa
                , true);


            var contratoFiltroDto = ObterDadosAuxiliaresDaModalidade(contratoBancarioDto);
            // Unlike the cost center endpoint, a missing list or contract does not throw here. The
            // date is simply null, which is why the second type argument is DateTime?.
            return Ok(new RetornoDadosViewModel<object, DateTime?>(contratoFiltroDto, contratoBancarioDto.ContratosBancario?.FirstOrDefault()?.Data));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Uses the first contract and the licence whose ModalidadeId matches the contract's. Either
    /// one may be null and is passed on as is. The result is returned as object.
    /// </summary>
    private object ObterDadosAuxiliaresDaModalidade(ContratoBancarioDto contratoBancarioDto)
    {
        var servicoDeLayouts = _service.GetRequiredService<IServicoDeContaCorrente>();
        var contrato = contratoBancarioDto.ContratosBancario?.FirstOrDefault();
        var licenca = contrato?.Licencas?.FirstOrDefault(x => x.ModalidadeId == contrato.ModalidadeId);
        var dados = servicoDeLayouts.ObterPropriedadeDaLicenca(contrato, null, licenca);

        var listaDocumentos = dados.Documentos;
        // Document species come as key/value pairs, so the key becomes the code and the value the
        // description.
        var documentos = listaDocumentos.Select(x => new DadosParaCombo
        {
            Codigo = x.Key,
            Descricao = x.Value
        }).ToList();
        
        var listaLayoutDoBoleto = dados.LayoutsDeBoleto;
        // Layout names are plain strings, so the same text is used as both code and description.
        // The same mapping is repeated for the remittance and return layouts.
        var layoutsDoBoleto = listaLayoutDoBoleto.Select(x => new DadosParaCombo
        {
            Codigo = x,
            Descricao = x
        }).ToList();


        var listaLayoutDeRemessa = dados.LayoutsDeRemessa;
        var layoutsDeRemessa = listaLayoutDeRemessa.Select(x => new DadosParaCombo
        {
            Codigo = x,
            Descricao = x
        }).ToList();
        
        var listaLayoutDeRetorno = dados.LayoutsDeRetorno;
        var layoutsDeRetorno = listaLayoutDeRetorno.Select(x => new DadosParaCombo
        {
            Codigo = x,
            Descricao = x
        }).ToList();

        var contratoBancarioFiltroDto = new ContratoBancarioFiltroDto
        {
            EspecieDeDocumento = documentos,
            LayoutDoBoleto = layoutsDoBoleto,
            LayoutDeRemessa = layoutsDeRemessa,
            LayoutDeRetorno = layoutsDeRetorno,
        };
        
        // Called after the four lists are filled, with the same DTO instance that is returned
        // below.
        ObterDadosApiCasoNecessario(contrato, licenca, contratoBancarioFiltroDto);

        return contratoBancarioFiltroDto;
    }
}
