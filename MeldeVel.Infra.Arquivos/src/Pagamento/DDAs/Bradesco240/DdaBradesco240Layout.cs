using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240
{
    /// <summary>
    /// The Bradesco bill-presentment layout under bank code "237". Its movement codes are the
    /// standard DDA CNAB 240 ones, so the rest of the description is that layout's.
    /// </summary>
    public class DdaBradesco240Layout : DdaCnab240Layout, ILayoutDePagamento
    {
        /// <summary>
        /// Layout identifier; the reader factory keys on this exact string.
        /// </summary>
        public new string CodigoDoLayout => "DDA_BRADESCO240";
        public new string DescricaoDoLayout => "DDA Banco Bradesco CNAB 240";
        public new List<string> CodigosDeBanco => new List<string> { "237" };
    }
}
