/*
 * Models the webhook body for received Pix payments as a list of entries. Each entry has an
 * end-to-end id, txid, decimal amount, timestamp, payer message and an untyped list of refunds.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Bradesco.Pix
{
    public class Pix
    {
        public string endToEndId { get; set; }
        public string txid { get; set; }
        public decimal valor { get; set; }
        public DateTime horario { get; set; }
        public string infoPagador { get; set; }
        public List<object> devolucoes { get; set; }
    }

    public class RetornoBradescoWebHookPix
    {
        public List<Pix> pix { get; set; }
    }
}
