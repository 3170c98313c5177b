/*
 * Holds one fiscal document's data: access key, optional issue date, note value, number, series
 * and note status.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.DadosFiscais
{
    public class DadosFiscaisDocumento
    {
        public string ChaveAcesso { get; set; }
        public DateTime? DataEmissao { get; set; }
        public decimal ValorNota { get; set; }
        public string Numero { get; set; }
        public string Serie { get; set; }
        public string StatusNota { get; set; }
    }
}
