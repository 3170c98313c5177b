/*
 * Groups the option lists for the receivables filter, each made of code and description pairs.
 * Eight of the nine lists are created empty in the constructor, so only one can be null on a new
 * instance.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ContasAReceber
{
    public class ContasAReceberAuxiliaresFiltroDto
    {
        public ContasAReceberAuxiliaresFiltroDto()
        {
            Filiais = new List<DadosParaCombo>();
            Modelos = new List<DadosParaCombo>();
            Ufs = new List<DadosParaCombo>();
            FormasPagamento = new List<DadosParaCombo>();
            Projetos = new List<DadosParaCombo>();
            EmpresasLocais = new List<DadosParaCombo>();
            Vendedores = new List<DadosParaCombo>();

            // TemplatesEmail is the last list the constructor creates.
            this.TemplatesEmail = new List<DadosParaCombo>();


        }

        public List<DadosParaCombo> Filiais { get; set; }
        public List<DadosParaCombo> Modelos { get; set; }

        public List<DadosParaCombo> Ufs { get; set; }
        public List<DadosParaCombo> FormasPagamento { get; set; }
        public List<DadosParaCombo> Projetos { get; set; }
        public List<DadosParaCombo> EmpresasLocais { get; set; }
        public List<DadosParaCombo> Vendedores { get; set; }

        public List<DadosParaCombo> TemplatesEmail { get; set; }
        /// <summary>
        /// StatusDeBoleto is the one list the constructor does not create, so it stays null until
        /// assigned; check for null before adding items.
        /// </summary>
        public List<DadosParaCombo> StatusDeBoleto { get; set; }
    }
}
