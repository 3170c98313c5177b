/*
 * Shape of an error reply from the link API: a list of code-and-description pairs, plus the raw
 * JSON that the remessa class stores with it.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoAsa.ApiLinkDePagamentoV3.Retornos
{
    public class RetornoErroAsaLinkPagamento
    {
        public List<Erros> errors { get; set; }
        public string JsonRetorno { get; set; }
    }

    public class Erros
    {
        public string code { get; set; }
        public String description { get; set; }
    }
}
