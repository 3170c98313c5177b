/*
 * Holds one recorded signature: who signed, when, the signature value and the document code it
 * belongs to.
 */
using System;

namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public class AssinaturasAprovacao
    {
        public int Codigo { get; set; }
        public string NomeUsuario { get; set; }
        public DateTime DataAssinatura { get; set; }
        public string CodigoDocumento { get; set; }
        public string Assinatura { get; set; }
    }
}
