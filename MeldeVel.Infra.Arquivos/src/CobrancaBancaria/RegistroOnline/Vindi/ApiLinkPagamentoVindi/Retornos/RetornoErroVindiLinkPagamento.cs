using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi.Retornos
{
    /// <summary>
    /// Error reply: one entry per error.
    /// </summary>
    public class RetornoErroVindiLinkPagamento
    {
        public List<ErroVindiLinkPagamento> errors { get; set; }
    }
}
