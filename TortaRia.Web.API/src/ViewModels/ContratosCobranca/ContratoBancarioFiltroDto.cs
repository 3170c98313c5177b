/*
 * Bundles option lists of DadosParaCombo entries for many contract settings, together with five
 * SboDimensao objects for the centros de custo. The constructor gives every list property an empty
 * list, so the instance can be sent or filled with nothing added and still yield empty lists
 * instead of null. The five SboDimensao properties are not created and stay null until set. Many
 * list names repeat a property of ContratoBancarioDto, such as LayoutDeRemessa or TipoChavePix,
 * but nothing in this class links a chosen option back to that DTO.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using System.Collections.Generic;

namespace TortaRia.Web.API.ViewModels.ContratosCobranca
{
    public class ContratoBancarioFiltroDto
    {
        /// <summary>
        /// All 33 list properties are created here, in the same order as their declarations. A new
        /// list property added to the class needs a matching line here, or it starts as null.
        /// </summary>
        public ContratoBancarioFiltroDto()
        {
            this.Bancos = new List<DadosParaCombo>();
            Modalidades = new List<DadosParaCombo>();
            Filiais = new List<DadosParaCombo>();
            TipoChavePix = new List<DadosParaCombo>();
            BoletoIdentificadoPor = new List<DadosParaCombo>();
            CodigoDeBaixaERetorno = new List<DadosParaCombo>();
            TipoProtestoNegativacao = new List<DadosParaCombo>();
            OrigemNrDocumento = new List<DadosParaCombo>();
            EspecieDeDocumento = new List<DadosParaCombo>();
            ModalidadeDesconto = new List<DadosParaCombo>();
            OrigemDeJurosEMultas = new List<DadosParaCombo>();
            ModoOrigemVencimento = new List<DadosParaCombo>();
            DescontoAvancado1 = new List<DadosParaCombo>();
            DescontoAvancado2 = new List<DadosParaCombo>();
            DescontoAvancado3 = new List<DadosParaCombo>();
            LayoutDeRemessa = new List<DadosParaCombo>();
            LayoutDeRetorno = new List<DadosParaCombo>();
            LayoutDoBoleto = new List<DadosParaCombo>();
            ComportamentoDaParcelaFechada = new List<DadosParaCombo>();
            ConfigTelefoneNoParceiro = new List<DadosParaCombo>();
            VanApiCodigo = new List<DadosParaCombo>();
            VersaoApi = new List<DadosParaCombo>();
            TipoAmbienteApi = new List<DadosParaCombo>();
            VersaoWebHook = new List<DadosParaCombo>();
            CertificadoApi = new List<DadosParaCombo>();
            TipoDataBaixaRetorno = new List<DadosParaCombo>();
            ItemDeFormulario = new List<DadosParaCombo>();
            CentrosDeCusto1ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto2ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto3ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto4ParaCombo = new List<DadosParaCombo>();
            CentrosDeCusto5ParaCombo = new List<DadosParaCombo>();
            TipoIdentificadorDebito = new List<DadosParaCombo>();

        }

        public List<DadosParaCombo> Bancos { get; set; }
        public List<DadosParaCombo> Modalidades { get; set; }
        public List<DadosParaCombo> Filiais { get; set; }
        public List<DadosParaCombo> TipoChavePix { get; set; }
        public List<DadosParaCombo> BoletoIdentificadoPor { get; set; }
        public List<DadosParaCombo> CodigoDeBaixaERetorno { get; set; }
        public List<DadosParaCombo> TipoProtestoNegativacao { get; set; }
        public List<DadosParaCombo> OrigemNrDocumento { get; set; }
        public List<DadosParaCombo> EspecieDeDocumento { get; set; }
        public List<DadosParaCombo> ModalidadeDesconto { get; set; }
        public List<DadosParaCombo> OrigemDeJurosEMultas { get; set; }
        public List<DadosParaCombo> ModoOrigemVencimento { get; set; }
        /// <summary>
        /// DescontoAvancado1 to DescontoAvancado3 are three separate lists. Even when they offer
        /// the same choices, each needs its own entries because none is filled here.
        /// </summary>
        public List<DadosParaCombo> DescontoAvancado1 { get; set; }
        public List<DadosParaCombo> DescontoAvancado2 { get; set; }
        public List<DadosParaCombo> DescontoAvancado3 { get; set; }
        public List<DadosParaCombo> LayoutDeRemessa { get; set; }
        public List<DadosParaCombo> LayoutDeRetorno { get; set; }
        public List<DadosParaCombo> LayoutDoBoleto { get; set; }
        public List<DadosParaCombo> ComportamentoDaParcelaFechada { get; set; }
        public List<DadosParaCombo> ConfigTelefoneNoParceiro { get; set; }
        public List<DadosParaCombo> VanApiCodigo { get; set; }
        public List<DadosParaCombo> VersaoApi { get; set; }
        public List<DadosParaCombo> TipoAmbienteApi { get; set; }
        public List<DadosParaCombo> VersaoWebHook { get; set; }
        public List<DadosParaCombo> CertificadoApi { get; set; }
        public List<DadosParaCombo> TipoDataBaixaRetorno { get; set; }
        public List<DadosParaCombo> ItemDeFormulario { get; set; }
        /// <summary>
        /// Each centro de custo level from 1 to 5 comes as a pair: CentrosDeCustoNParaCombo holds
        /// the options and CentrosDeCustoN holds an SboDimensao. The two halves of a pair are
        /// assigned separately, and the constructor creates only the list half.
        /// </summary>
        public List<DadosParaCombo> CentrosDeCusto1ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto1 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto2ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto2 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto3ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto3 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto4ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto4 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto5ParaCombo { get; set; }
        public SboDimensao CentrosDeCusto5 { get; set; }
        public List<DadosParaCombo> TipoIdentificadorDebito { get; set; }

    }
}
