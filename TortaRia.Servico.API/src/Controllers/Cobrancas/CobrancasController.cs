/*
 * Exposes HTTP endpoints for bank collection slips (boletos): querying them, fetching one as data
 * or PDF, cancelling, partially updating, and creating single or grouped slips. Each endpoint
 * hands the work to injected domain services, and private helpers validate input, resolve the
 * local company and shape results. Both PDF paths run through GerarPdfDeBoletos, which renders
 * streams, picks a company from the first rendered slip and writes a file that is returned with
 * PhysicalFile. Validation failures are mostly raised as BadHttpRequestException, and only
 * ProcessarAvulso turns exceptions into a BadRequest itself.
 */
using TortaRia.Servico.API.Auxiliares;
using TortaRia.Servico.API.Controllers.Apps;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Servico.API.Controllers.Cobrancas;

[ApiController]
[Authorize]
public class CobrancasController : AppController
{
    /// <summary>
    /// Services supplied by dependency injection, assigned once in the constructor and shared by
    /// every action of a request.
    /// </summary>
    private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
    private readonly ITodasAsExportacaoDeBoletoDeCobrancaStream _todasAsExportacaoDeBoletoDeCobrancaStream;
    private readonly IServicoDeBoletoAvulso _servicoDeBoletoAvulso;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;

    public CobrancasController(
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca, IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        IServicoDeArquivoCobranca servicoDeArquivoCobranca,
        ITodasAsExportacaoDeBoletoDeCobrancaStream todasAsExportacaoDeBoletoDeCobrancaStream,
        IServicoDeBoletoAvulso servicoDeBoletoAvulso, IEmpresaDoSapConectada empresaDoSapConectada,
        IServicoDeDocumentoImpressao servicoDeDocumentoImpressao)
    {
        _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
        _todasAsExportacaoDeBoletoDeCobrancaStream = todasAsExportacaoDeBoletoDeCobrancaStream;
        _servicoDeBoletoAvulso = servicoDeBoletoAvulso;
        _empresaDoSapConectada = empresaDoSapConectada;
        _servicoDeDocumentoImpressao = servicoDeDocumentoImpressao;
    }

    [HttpGet]
    public IActionResult ObterPor([FromQuery] FiltroBoletoCobranca? filtro)
    {
        // A missing query filter becomes a new one, and the connected SAP company database is
        // always stamped on it, so results are scoped to that company.
        filtro = ConfigurarFiltro(filtro);

        // When document ids are given, the grouped query is used; otherwise the plain filter query
        // runs.
        var boletos = filtro.IdsDoDocumento.Any()
            ? _servicoDeBoletoDeCobranca.ObterPorComAgrupado(filtro)
            : _servicoDeBoletoDeCobranca.ObterPor(filtro);

        // Select is lazy, so the conversion runs while the response is serialized.
        var boletosFormatados = boletos.Select(ConverterBoleto);
        return Ok(boletosFormatados);
    }

    [HttpGet("{id}")]
    public IActionResult ObterPorId([FromRoute] int id)
    {
        var cobranca = _servicoDeBoletoDeCobranca.ObterPor(id);

        // A null lookup result becomes a 404 with the id in the message.
        if (cobranca is null)
            return NotFound($"Cobrança com ID {id} não encontrada.");

        return Ok(ConverterBoleto(cobranca));
    }

    [HttpGet("{id}/pdf")]
    public IActionResult ObterPdf([FromRoute] int id)
    {
        var cobranca = _servicoDeBoletoDeCobranca.ObterPor(id);

        // The single slip is wrapped in a one-element list so it can share the multi-slip PDF
        // path.
        return cobranca is null
            ? NotFound($"Cobrança com ID {id} não encontrada.")
            : GerarPdfDeBoletos([cobranca]);
    }

    [HttpPatch("{id}/cancelar")]
    public IActionResult Cancelar([FromRoute] int id)
    {
        var motivo = string.Empty;
        // The flag is set on the injected service before the call, so it is already in place when
        // CancelaBoletoPelaApi runs.
        _servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
        // motivo is passed by ref as an empty string; the action returns 200 with no body whatever
        // it holds afterwards.
        _servicoDeBoletoDeCobranca.CancelaBoletoPelaApi(id, ref motivo);

        return Ok();
    }

    [HttpPatch("{id}/atualizar")]
    public IActionResult Atualizar([FromRoute] int id, [FromBody] BoletoAtualizarDto dadosAtualizar)
    {
        // Throws when the body is null or the id is unknown, before any field is changed.
        var cobrancaParaAtualizar = ValidarEObterCobrancaAtualizar(id, dadosAtualizar);
        // Only the fields sent with a value are copied onto the loaded slip; the changes are then
        // persisted by AtualizarBoletoPelaApi.
        AtualizarDadosDoBoleto(dadosAtualizar, cobrancaParaAtualizar);

        var motivo = "Solicitação de atualização de informações do boleto pela API";
        _servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
        _servicoDeBoletoDeCobranca.AtualizarBoletoPelaApi(cobrancaParaAtualizar, ref motivo);

        return Ok();
    }

    [HttpPost("avulso")]
    public IActionResult ProcessarAvulso([FromBody] BoletoAvulsoDto boletoAvulsoDto)
    {
        try
        {
            // The null-conditional check covers both a missing body and a body without
            // BoletoAvulso.
            if (boletoAvulsoDto?.BoletoAvulso == null)
                return BadRequest("Nenhum boleto avulso enviado na requisição");

            // Called only for its exception on an unknown company; the returned company is
            // discarded, and the catch below turns that exception into a 400.
            ValidarEObterEmpresa(boletoAvulsoDto.BoletoAvulso.EmpresaId);
            var boletoAvulso = _servicoDeBoletoAvulso.SalvarEProcessarIndividual(boletoAvulsoDto.BoletoAvulso);

            // GerarPdf chooses between a 201 with the saved slip and its NossoNumero in the
            // location text, or the PDF file.
            return !boletoAvulsoDto.GerarPdf
                ? Created($"Boleto de Nosso numero [{boletoAvulso.NossoNumero}] gerado com sucesso", boletoAvulso)
                : GerarPdfDeBoletos([boletoAvulso]);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpPost("{codigoDaEmpresa}/agrupado")]
    public IActionResult ProcessarAgrupados([FromRoute] int codigoDaEmpresa,
        [FromBody] List<GerarBoletoRequest> boletosRequest)
    {
        // Request validation comes before the company lookup, so an empty list or a disallowed
        // type fails first.
        ValidarBoletoRequestAgrupado(boletosRequest);
        var empresa = ValidarEObterEmpresa(codigoDaEmpresa);
        var boletos = GerarBoletosAgrupados(boletosRequest, empresa);
        var boletosParaImpressao = _servicoDeBoletoDeCobranca.SalvarBoletoAgrupado(boletos);

        // Only the first request item's GerarPdf decides the response format for the whole group.
        return boletosRequest.First().GerarPdf
            ? GerarPdfDeBoletos(boletosParaImpressao)
            : Ok(boletosParaImpressao.Select(ConverterBoletoParaDto));
    }

    private FiltroBoletoCobranca ConfigurarFiltro(FiltroBoletoCobranca? filtro)
    {
        filtro ??= new FiltroBoletoCobranca();
        filtro.BancoDeDadosEmpresa = _empresaDoSapConectada.CompanyDb;

        return filtro;
    }

    /// <summary>
    /// Returns the company or throws a 400-style exception naming the code that was not found.
    /// </summary>
    private EmpresaLocal ValidarEObterEmpresa(int codigoDaEmpresa)
    {
        var empresa = _servicoDeEmpresaLocal.ObterPor(codigoDaEmpresa);
        return empresa ?? throw new BadHttpRequestException(
            $"Nenhuma empresa encontrada com o código [{codigoDaEmpresa}]");
    }

    private void ValidarBoletoRequestAgrupado(List<GerarBoletoRequest> boletosRequest)
    {
        // Null and empty lists are both rejected.
        if (boletosRequest is null || !boletosRequest.Any())
            throw new BadHttpRequestException("Nenhum documento enviado na requisição");

        ValidarTiposDeDocumento(boletosRequest);
    }

    private void ValidarTiposDeDocumento(List<GerarBoletoRequest> boletosRequest)
    {
        // Items are tested on TipoDeObjeto against the allowed set, and the distinct
        // TipoDeDocumento values of the rejected items are collected for the error message.
        var tiposNaoPermitidos = boletosRequest
                                 .Where(b => !TiposDeDocumentoPermitidos.Contains(b.TipoDeObjeto))
                                 .Select(b => b.TipoDeDocumento)
                                 .Distinct()
                                 .ToList();

        if (tiposNaoPermitidos.Any())
            throw new BadHttpRequestException(
                $"Geração de boleto não implementada para os tipos [{string.Join(",", tiposNaoPermitidos)}]");
    }

    private List<BoletoDeCobranca> GerarBoletosAgrupados(List<GerarBoletoRequest> boletosRequest,
        EmpresaLocal empresa)
    {
        var documentos = ObterDocumentosParaAgrupamento(empresa, boletosRequest);
        // The service returns slips and notes together; any note aborts the whole group with the
        // notes' text as the error.
        var (boletos, notas) = _servicoDeBoletoDeCobranca.GerarBoletoAgrupado(documentos, empresa, agrupado: true);

        if (notas.Any())
            throw new BadHttpRequestException(notas.ToString());

        // Slips that ended up with no installments are dropped before saving.
        return boletos.Where(b => b.Parcelas.Any()).ToList();
    }

    private List<DocumentoOuParcela> ObterDocumentosParaAgrupamento(EmpresaLocal empresa,
        List<GerarBoletoRequest> boletos)
    {
        // The filter is broad: every allowed type crossed with every requested invoice number,
        // with installments shown.
        var filtro = CriarFiltroDocumento(empresa, boletos);
        var documentos = _servicoDeDocumentoImpressao.ObterPor(empresa, filtro);

        // This narrows the broad result to exact matches. Example: requests (type T, invoice 100,
        // installment 1) and (T, 200, 2) fetch every installment of 100 and 200, but only 100/1
        // and 200/2 are kept.
        var documentosFiltrados = documentos
            .Where(d => ExisteNaRequisicao(d, boletos))
            .ToList();

        return _servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresa, documentosFiltrados, true);
    }

    /// <summary>
    /// documento is dynamic, so DocumentoTipo, DocumentoId and ParcelaId are bound at run time; an
    /// object without them throws a binder exception, and each comparison is resolved at run time
    /// too.
    /// </summary>
    private static bool ExisteNaRequisicao(dynamic documento, List<GerarBoletoRequest> boletos) =>
        boletos.Exists(b =>
            b.TipoDeObjeto == documento.DocumentoTipo &&
            b.NumeroDaNota == documento.DocumentoId &&
            b.NumeroDaParcela == documento.ParcelaId);

    private static FiltroDocumentoImpressao CriarFiltroDocumento(EmpresaLocal empresa,
        IEnumerable<GerarBoletoRequest> boletos)
    {
        // Disallowed types are already rejected by ValidarTiposDeDocumento, so this filter only
        // repeats that rule here.
        var boletosFiltrados = boletos
            .Where(b => TiposDeDocumentoPermitidos.Contains(b.TipoDeObjeto))
            .ToList();

        return new FiltroDocumentoImpressao
        {
            EmpresaLocal = empresa,
            ExibirParcelas = true,
            Tipos = boletosFiltrados.Select(b => b.TipoDeObjeto).Distinct().ToList(),
            DocumentoIds = boletosFiltrados.Select(b => b.NumeroDaNota).Distinct().ToList()
        };
    }

    /// <summary>
    /// Typed output for the grouped endpoint; it renames fields to DTO names and turns the enums
    /// into description text.
    /// </summary>
    private static BoletoDto ConverterBoletoParaDto(BoletoDeCobranca boleto) =>
        new()
        {
            Id = boleto.Codigo,
            DataDoVencimento = boleto.DataVencimento,
            CodigoDoParceiro = boleto.ParceiroCodigo,
            NomeDoParceiro = boleto.ParceiroNome,
            NossoNumero = boleto.NossoNumero,
            NotaFiscal = boleto.DocumentoId,
            NumeroDaParcela = boleto.ParcelaId,
            TipoDeDocumento = ConverteTipoDeDocumento.ObterTipoDeDocumento(boleto.TipoDeDocumentoEnum),
            ValorDoBoleto = boleto.ValorDocumento,
            ValorDoDesconto = boleto.Desconto,
            ValorDeAbatimento = boleto.ValorDeAbatimento,
            ValorDeJuros = boleto.JurosPorAtraso,
            ValorDeMulta = boleto.MultaPorAtraso,
            LinhaDigitavel = boleto.LinhaDigitavel,
            SituacaoId = boleto.Situacao,
            StatusId = boleto.Status,
            StatusDescricao = boleto.StatusEnum.GetDescription(),
            LinkUrl = boleto.LinkUrlPix,
            QrCodePix = boleto.QrCodePix,
            TipoCobranca = boleto.TipoCobrancaEnum.GetDescription(),
            SerialDaNf = boleto.SerialDaNf,
            DataDoDocumento = boleto.DataDocumento,
            DataDoPagamento = boleto.DataDoPagamento,
            InformacaoCobranca = boleto.InformacaoCobranca,
            ObservacoesCobranca = boleto.Observacoes
        };

    /// <summary>
    /// Anonymous projection used by the query endpoints. Property names are taken straight from
    /// BoletoDeCobranca, and it also carries InscricaoParceiro, which the DTO lacks.
    /// </summary>
    private static object ConverterBoleto(BoletoDeCobranca boleto) =>
        new
        {
            boleto.Codigo,
            boleto.DataVencimento,
            boleto.ParceiroCodigo,
            boleto.ParceiroNome,
            boleto.NossoNumero,
            boleto.DocumentoId,
            boleto.ParcelaId,
            TipoDeDocumento = ConverteTipoDeDocumento.ObterTipoDeDocumento(boleto.TipoDeDocumentoEnum),
            boleto.ValorDocumento,
            boleto.Desconto,
            boleto.ValorDeAbatimento,
            boleto.JurosPorAtraso,
            boleto.MultaPorAtraso,
            boleto.LinhaDigitavel,
            boleto.Situacao,
            boleto.Status,
            StatusDescricao = boleto.StatusEnum.GetDescription(),
            boleto.LinkUrlPix,
            boleto.QrCodePix,
            TipoCobranca = boleto.TipoCobrancaEnum.GetDescription(),
            boleto.DataDocumento,
            boleto.SerialDaNf,
            boleto.DataDoPagamento,
            boleto.InscricaoParceiro,
            boleto.InformacaoCobranca,
            boleto.Observacoes
        };

    private IActionResult GerarPdfDeBoletos(List<BoletoDeCobranca> boletos)
    {
        // The same list instance goes to both the render call and the export call, so anything the
        // service adds to it reaches the export.
        var relatoriosModeloFatura = new List<RelatorioModeloFatura>();
        var pdfBoleto = _servicoDeBoletoDeCobranca.ObterBoletosParaImpressao(boletos, relatoriosModeloFatura);

        // Throws when rendering produced no streams, which also guarantees First() below has an
        // element.
        ValidarGeracaoDePdf(pdfBoleto);

        // The company comes from the first rendered slip, so a mixed-company list is exported
        // under that one company.
        var empresaLocal = ConfigurarEmpresaParaGeracaoDePdf(pdfBoleto.First().Key.EmpresaId);
        var nomeDoArquivo = GerarArquivoPdf(pdfBoleto, empresaLocal, relatoriosModeloFatura);

        // The file is served from disk as application/pdf, with its own file name as the download
        // name.
        return PhysicalFile(nomeDoArquivo, "application/pdf", Path.GetFileName(nomeDoArquivo));
    }

    private static void ValidarGeracaoDePdf(Dictionary<BoletoDeCobranca, MemoryStream> pdfBoleto)
    {
        // Any rendered stream is enough to pass; the error lists the Codigo of every key.
        if (pdfBoleto.Values.Any()) return;

        var ids = string.Join(",", pdfBoleto.Keys.Select(x => x.Codigo));
        throw new InvalidOperationException($"Não foi possível gerar o PDF para o(s) boleto(s) de Id(s) [{ids}]");
    }

    private EmpresaLocal ConfigurarEmpresaParaGeracaoDePdf(int empresaId)
    {
        var empresa = _servicoDeEmpresaLocal.ObterPor(empresaId);
        // SalvarBoleto is switched off and the directory and PDF name are blanked on the loaded
        // company before it is passed to the export.
        empresa.SalvarBoleto = false;
        empresa.DiretorioParaBoleto = string.Empty;
        empresa.NomeDoPdfDoBoleto = string.Empty;

        return empresa;
    }

    private string GerarArquivoPdf(
        Dictionary<BoletoDeCobranca, MemoryStream> pdfBoleto,
        EmpresaLocal empresaLocal,
        List<RelatorioModeloFatura> relatoriosModeloFatura) =>
        _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(
            pdfBoleto.ToList(), empresaLocal,
            relatoriosModelosFaturas: relatoriosModeloFatura);

    private void AtualizarDadosDoBoleto(BoletoAtualizarDto dadosAtualizar, BoletoDeCobranca cobrancaParaAtualizar)
    {
        // Each nullable DTO field overwrites its slip property only when it has a value. Example:
        // ValorDoDesconto null keeps the stored Desconto, while 10.5 sets it to 10.5.
        AtribuirSeTemValor<DateTime>(valor => cobrancaParaAtualizar.DataVencimento = valor,
            dadosAtualizar.DataDoVencimento);
        AtribuirSeTemValor<decimal>(valor => cobrancaParaAtualizar.Desconto = valor, dadosAtualizar.ValorDoDesconto);
        AtribuirSeTemValor<decimal>(valor => cobrancaParaAtualizar.ValorDeAbatimento = valor,
            dadosAtualizar.ValorDeAbatimento);
        AtribuirSeTemValor<decimal>(valor => cobrancaParaAtualizar.JurosPorAtraso = valor, dadosAtualizar.ValorDeJuros);
        AtribuirSeTemValor<decimal>(valor => cobrancaParaAtualizar.MultaPorAtraso = valor, dadosAtualizar.ValorDeMulta);
        AtribuirSeTemValor<StatusDeBoletoEnum>(valor => cobrancaParaAtualizar.StatusEnum = valor,
            dadosAtualizar.Status);
        // The DTO's ToString text is always stored, even when no field carried a value.
        cobrancaParaAtualizar.JsonEnviadoNaApi = dadosAtualizar.ToString();
    }

    private static void AtribuirSeTemValor<T>(Action<T> setDestino, T? origem) where T : struct
    {
        // A null origin leaves the destination untouched; the struct constraint lets T? be
        // Nullable<T>.
        if (origem.HasValue)
            setDestino(origem.Value);
    }

    private BoletoDeCobranca ValidarEObterCobrancaAtualizar(int id, BoletoAtualizarDto dadosAtualizar)
    {
        // A null body is rejected before the slip is loaded.
        if (dadosAtualizar is null)
            throw new BadHttpRequestException("Não foi enviado nenhum dado para atualizar!");

        var cobrancaParaAtualizar = _servicoDeBoletoDeCobranca.ObterPor(id);
        return cobrancaParaAtualizar ??
               throw new BadHttpRequestException($"Cobrança com ID {id} não encontrada.");
    }

    /// <summary>
    /// Allowed TipoDeObjeto values for grouped generation, compared as the enum's int value.
    /// </summary>
    private static readonly HashSet<int> TiposDeDocumentoPermitidos =
    [
        (int) TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
        (int) TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida
    ];
}
