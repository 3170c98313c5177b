/*
 * Holds the values a boleto update request can carry; every field is nullable, so a request may
 * leave any of them unset.
 */
using System;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace TortaRia.Servico.API.Auxiliares
{
    public class BoletoAtualizarDto
    {
        public DateTime? DataDoVencimento { get; set; }

        public decimal? ValorDoDesconto { get; set; }

        public decimal? ValorDeAbatimento { get; set; }

        public decimal? ValorDeJuros { get; set; }

        public decimal? ValorDeMulta { get; set; }

        public StatusDeBoletoEnum? Status { get; set; }
    }
}
