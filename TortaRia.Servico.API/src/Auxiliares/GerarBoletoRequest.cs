/*
 * Request body naming the company, invoice number and installment to bill, plus a PDF flag.
 */
using Swashbuckle.AspNetCore.Annotations;

namespace TortaRia.Servico.API.Auxiliares
{
    public class GerarBoletoRequest
    {
        public int EmpresaId { get; set; }
        public string TipoDeDocumento { get; set; }

        /// <summary>
        /// Recomputed from TipoDeDocumento on every read and hidden from Swagger, so clients send
        /// only the text code.
        /// </summary>
        [SwaggerIgnore]
        public int TipoDeObjeto => ConverteTipoDeDocumento.ConverterEmTipoDeDocumentoDoSap(TipoDeDocumento);

        public int NumeroDaNota { get; set; }
        public int NumeroDaParcela { get; set; }

        public bool GerarPdf { get; set; }
    }
}
