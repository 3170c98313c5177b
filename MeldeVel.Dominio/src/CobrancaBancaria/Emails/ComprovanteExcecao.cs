/*
 * Carries the data of one failed payment receipt for e-mail reporting: the receipt code and
 * number, partner, due date, amount, destination and requester addresses, a process log text, and
 * lists of related boleto and partner objects.
 */
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    public class ComprovanteExcecao
    {
        public int Codigo { get; set; }
        public int Numero { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public DateTime Vencimento { get; set; }
        public decimal ValorDocumento { get; set; }
        public string Email { get; set; }
        public string EmailSolicitante { get; set; }
        public string LogProcesso { get; set; }
        public List<Boleto> boleto { get; set; }
        public List<Parceiro> pareceiro { get; set; }
    }
}
