/*
 * Request data for generating a boleto, with two values derived from the raw inputs.
 */
namespace MeldeVel.Service.Servicos.Api;

#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor. Consider declaring as nullable.

public class GerarBoletoRequest
{
    public int EmpresaId { get; set; }
    public string TipoDeDocumento { get; set; }
    /// <summary>
    /// This is recomputed on every read from TipoDeDocumento. An unrecognised code yields 0.
    /// </summary>
    public int TipoDeObjeto => ConverteTipoDeDocumento.ConverterEmTipoDeDocumentoDoSap(TipoDeDocumento);
    public int NumeroDaNota { get; set; }
    public int NumeroDoDocumento { get; set; }
    public int NumeroDaParcela { get; set; }
    public string RetornarPdf { get; set; }
    /// <summary>
    /// "s" and "S" give true. A null, "N" or any other text gives false.
    /// </summary>
    public bool GerarPdf => RetornarPdf?.ToUpper() == "S";
}
