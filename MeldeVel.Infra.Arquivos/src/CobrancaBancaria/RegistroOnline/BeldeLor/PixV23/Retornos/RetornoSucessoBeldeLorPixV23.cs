/*
 * Models for deserializing a successful charge reply. The registration class reads the status, the
 * calendar, the amount and the received-Pix list from these types to derive status and settlement
 * data.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23.Retornos
{
    /// <summary>
    /// Charge reply: status, calendar, amount, the Pix received and the copy-and-paste code.
    /// </summary>
    public class RetornoSucessoBeldeLorPixV23
    {
        public string txid { get; set; }
        public string status { get; set; }
        public CalendarioBeldeLorPixV23 calendario { get; set; }
        public ValorBeldeLorPixV23 valor { get; set; }
        public string pixCopiaECola { get; set; }
        /// <summary>
        /// Only the first entry's horario is read, as the occurrence date of a settled charge.
        /// </summary>
        public List<PixRecebidoBeldeLorPixV23> pix { get; set; }
    }

    public class ValorBeldeLorPixV23
    {
        public decimal original { get; set; }
    }

    public class PixRecebidoBeldeLorPixV23
    {
        public DateTime horario { get; set; }
    }

    public class CalendarioBeldeLorPixV23
    {
        /// <summary>
        /// Used as the credit date when a charge is reported as completed.
        /// </summary>
        public DateTime criacao { get; set; }
        public string dataDeVencimento { get; set; }
        public int validadeAposVencimento { get; set; }
    }

    public class ComponentesValor
    {
        public Original original { get; set; }
    }

    public class Original
    {
        public string valor { get; set; }
    }
}
