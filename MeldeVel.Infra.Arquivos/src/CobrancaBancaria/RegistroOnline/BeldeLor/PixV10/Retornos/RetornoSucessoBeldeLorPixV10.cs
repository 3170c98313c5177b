/*
 * Holds a Pix charge reply as RestSharp's deserializer fills it, with each received payment kept
 * in its own object under Pix.
 */
using System;
using System.Collections.Generic;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10.Retornos
{
    /// <summary>
    /// Charge reply: its status, the QR code text and location, and the payments received.
    /// </summary>
    public class RetornoSucessoBeldeLorPixV10
    {
        public string Txid { get; set; }
        public string Status { get; set; }
        public string Location { get; set; }
        public string TextoImagemQRcode { get; set; }
        /// <summary>
        /// Starts as an empty list on each new instance, so a reply read with no payments holds an
        /// empty list here.
        /// </summary>
        public List<PixRecebidoBeldeLorPixV10> Pix { get; set; } = new List<PixRecebidoBeldeLorPixV10>();
    }

    public class PixRecebidoBeldeLorPixV10
    {
        public string EndToEndId { get; set; }
        public decimal Valor { get; set; }
        /// <summary>
        /// Maps the reply's horario field onto DataPagamento; without this attribute the
        /// deserializer would look for a field by the property's own name.
        /// </summary>
        [DeserializeAs(Name = "horario")]
        public DateTime DataPagamento { get; set; }
    }
}
