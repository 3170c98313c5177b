using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30.Retornos
{
    /// <summary>
    /// Error reply of the API: status and detail, and one entry per rejected field.
    /// </summary>
    public class RetornoErroBancoInterPixV30
    {
        public string title { get; set; }
        public string detail { get; set; }
        public string status { get; set; }
        public List<ViolacaoBancoInterPixV30> violacoes { get; set; }

        /// <summary>
        /// Not part of the reply; set when the status shows that the token must be renewed.
        /// </summary>
        public bool ErroToken { get; set; }
    }

    public class ViolacaoBancoInterPixV30
    {
        public string razao { get; set; }
        public string propriedade { get; set; }
        public string valor { get; set; }
    }
}
