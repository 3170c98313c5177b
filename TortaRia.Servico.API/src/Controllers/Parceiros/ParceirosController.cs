/*
 * Serves client business partners, their contacts and their type-13 documents, forcing the partner
 * type to `Cliente` on each filtered query. Contact actions load the contacts, fetch the distinct
 * partners they reference with one `ObterPorCodigos` call, and pair each contact with its partner
 * under the keys "BusinessPartners" and "BusinessPartners/ContactEmployees". Document actions map
 * each document to an object with a nested DocumentLines array. Results are wrapped as { "value":
 * [...] }, and an empty result keeps that wrapper with an empty array. Null strings become empty
 * strings in every output object.
 */
using TortaRia.Servico.API.Auxiliares;
using TortaRia.Servico.API.Controllers.Apps;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json.Nodes;

namespace TortaRia.Servico.API.Controllers.Parceiros;

[ApiController]
[Authorize]
public class ParceirosController : AppController
{
    private readonly IServicoDeParceiro _servicoDeParceiro;
    private readonly IServicoDocumentoSap _servicoDocumentoSap;

    public ParceirosController(IServicoDeParceiro servicoDeParceiro, IServicoDocumentoSap servicoDocumentoSap)
    {
        _servicoDeParceiro = servicoDeParceiro;
        _servicoDocumentoSap = servicoDocumentoSap;
    }

    [HttpGet]
    public IActionResult ObterPor([FromQuery] FiltroParceiro filtro)
    {
        if (filtro is null)
            filtro = new FiltroParceiro();

        // Overwrites any type the caller sent, so only clients are returned.
        filtro.Tipo = TipoDeParceiro.Cliente;

        var logs = _servicoDeParceiro.ObterPor(filtro);

        return Ok(logs);
    }

    [HttpGet("contatos")]
    public IActionResult ObterPor([FromQuery] FIltroParceiroContato filtro)
    {
        if (filtro is null)
            filtro = new FIltroParceiroContato();

        filtro.TipoDeParceiro = TipoDeParceiro.Cliente;

        // A null from the service is treated as an empty list.
        var contatos = _servicoDeParceiro.ObterContatosPor(filtro)
                       ?? new List<ParceiroContato>();

        // Returning early skips the partner lookup when there are no codes, while keeping the same
        // { value: [] } shape.
        if (!contatos.Any())
            return Ok(new { value = contatos.ToArray() });

        var parceiros = ObterParceirosRelacionados(contatos);

        var jsonArray = MontarRetornoJson(contatos, parceiros);

        var jsonObject = new JsonObject
        {
            ["value"] = jsonArray
        };

        return Ok(jsonObject);
    }

    [HttpGet]
    [Route("contatos/{id}")]
    public IActionResult ObterPor([FromRoute] int id)
    {
        // The single contact goes through the same pairing as the list; if its partner is not
        // found, "value" is an empty array.
        var contato = _servicoDeParceiro.ObterContatoPor(id);
        var parceiros = ObterParceirosRelacionados(new List<ParceiroContato> { contato });
        var jsonArray = MontarRetornoJson(new List<ParceiroContato> { contato }, parceiros);

        var jsonObject = new JsonObject
        {
            ["value"] = jsonArray
        };

        return Ok(jsonObject);
    }


    [HttpGet]
    [Route("{parceiroCodigo}/notas")]
    public IActionResult ObterPor([FromRoute] string parceiroCodigo, [FromQuery] FiltroDocumentoSap filtro)
    {
        if (filtro is null)
            filtro = new FiltroDocumentoSap();

        // The route code replaces any `ParceiroCodigo` in the query string.
        filtro.ParceiroCodigo = parceiroCodigo;
        // Document types are forced to the single value 13, whatever the caller sent.
        filtro.Tipos = new List<int> { 13 };
        // Items are requested because `CriarJsonLinhas` enumerates `Linhas` for every document.
        filtro.ComItems = true;

        var documentos = _servicoDocumentoSap.ObterPor(filtro)
                         ?? new List<DocumentoDoSap>();

        if (!documentos.Any())
        {
            return Ok(new { value = documentos.ToArray() });
        }

        var jsonArray = MontarRetornoJson(documentos);

        var jsonObject = new JsonObject
        {
            ["value"] = jsonArray
        };

        return Ok(jsonObject);
    }

    /// <summary>
    /// Collects the partner codes to fetch in one call. For example, contacts with codes "C1",
    /// "C1", " ", "C2" give ["C1", "C2"], because blank codes are dropped and duplicates are
    /// removed.
    /// </summary>
    private List<Parceiro> ObterParceirosRelacionados(List<ParceiroContato> contatos)
    {
        var codigos = contatos
            .Select(x => x.ParceiroCodigo)
            .Where(c => !string.IsNullOrWhiteSpace(c))
            .Distinct()
            .ToList();

        return _servicoDeParceiro.ObterPorCodigos(codigos);
    }

    private static JsonArray MontarRetornoJson(IEnumerable<ParceiroContato> contatos, List<Parceiro> parceiros)
    {
        var json = new JsonArray();

        // Contacts whose partner is missing are skipped silently, so the output can be shorter
        // than the input list.
        foreach (var contato in contatos)
        {
            // A linear search runs for each contact, and the match requires exactly equal codes.
            var parceiro = parceiros.FirstOrDefault(x => x.Codigo == contato.ParceiroCodigo);
            if (parceiro is null) continue;

            var jsonObj = new JsonObject
            {
                ["BusinessPartners"] = CriarJsonParceiro(contato, parceiro),
                ["BusinessPartners/ContactEmployees"] = CriarJsonContato(contato)
            };

            json.Add(jsonObj);
        }

        return json;
    }

    private static JsonObject CriarJsonParceiro(ParceiroContato contato, Parceiro parceiro)
    {
        return new JsonObject
        {
            ["CardCode"] = contato.ParceiroCodigo ?? string.Empty,
            ["CardName"] = contato.ParceiroNome ?? string.Empty,
            ["CardFName"] = parceiro.NomeFantasia ?? string.Empty,
            ["Alias"] = parceiro.Apelido ?? string.Empty,
            ["CpfCnpj"] = parceiro.CpfCnpj ?? string.Empty
        };
    }

    private static JsonObject CriarJsonContato(ParceiroContato contato)
    {
        return new JsonObject
        {
            ["Code"] = contato.Codigo,
            ["Name"] = contato.NomeDoContato ?? string.Empty,
            ["MobilePhone"] = contato.Celular ?? string.Empty,
            ["E_Mail"] = contato.Email ?? string.Empty,      
            ["CardCode"] = contato.ParceiroCodigo ?? string.Empty,
            ["Phone1"] = contato.Telefone1 ?? string.Empty,
            ["Phone2"] = contato.Telefone2 ?? string.Empty
        };
    }


    /// <summary>
    /// Each document object gets its DocumentLines array appended after the header fields built by
    /// `CriarJsonDocumento`.
    /// </summary>
    private static JsonArray MontarRetornoJson(List<DocumentoDoSap> documentos)
    {
        var jsonArray = new JsonArray();

        foreach (var doc in documentos)
        {
            var jsonObj = CriarJsonDocumento(doc);
            jsonObj.Add("DocumentLines", CriarJsonLinhas(doc.Linhas));

            jsonArray.Add(jsonObj);
        }

        return jsonArray;
    }

    private static JsonObject CriarJsonDocumento(DocumentoDoSap doc)
    {
        return new JsonObject
        {
            ["DocEntry"] = doc.DocumentoId,
            ["ObjType"] = doc.DocumentoTipo,
            ["DocNum"] = doc.NumeroDocumento,
            ["DocDate"] = doc.DataDoLancamento,
            ["CardCode"] = doc.ParceiroCodigo ?? string.Empty,
            ["CardName"] = doc.ParceiroNome ?? string.Empty,
            ["DocTotal"] = doc.ValorTotal,
            ["SeriesStr"] = doc.Serie ?? string.Empty,
            ["Serial"] = doc.NumeroSerial,
            ["DocumentStatus"] = doc.Status ?? string.Empty,
            ["EDocStatus"] = doc.Status ?? string.Empty,
            ["Address"] = doc.Endereco ?? string.Empty,
            ["DocCurrency"] = doc.MoedaCodigo ?? string.Empty,
            ["DocTime"] = string.Empty
        };
    }

    private static JsonArray CriarJsonLinhas(List<LinhaDocumentoDoSap> linhas)
    {
        var jsonLinhas = new JsonArray();

        // `linhas` must be non-null; a null list would throw here.
        foreach (var linha in linhas)
        {
            // Quantity, Price and LineTotal stay as numbers, while the text fields default to
            // empty strings.
            jsonLinhas.Add(new JsonObject
            {
                ["ItemCode"] = linha.ItemCodigo ?? string.Empty,
                ["ItemDescription"] = linha.ItemNome ?? string.Empty,
                ["Currency"] = linha.SiglaMoeda ?? string.Empty,
                ["Quantity"] = linha.Quantidade,
                ["Price"] = linha.ValorUnitario,
                ["LineTotal"] = linha.ValorTotal
            });
        }

        return jsonLinhas;
    }

}
