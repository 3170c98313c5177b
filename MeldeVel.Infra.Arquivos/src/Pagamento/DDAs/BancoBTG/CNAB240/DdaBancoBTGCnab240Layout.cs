using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoBTG.CNAB240
{
    /// <summary>
    /// The BTG bill-presentment layout under bank code "208". Its movement codes are the standard
    /// DDA CNAB 240 ones, so the rest of the description is that layout's.
    /// </summary>
    public class DdaBancoBTGCnab240Layout : DdaCnab240Layout, ILayoutDePagamento
    {
        /// <summary>
        /// Layout identifier; the reader factory keys on this exact string.
        /// </summary>
        public new string CodigoDoLayout => "DDA_BTG240";
        public new string DescricaoDoLayout => "DDA Banco BTG CNAB 240";
        public new List<string> CodigosDeBanco => new List<string> { "208" };
    }
}
