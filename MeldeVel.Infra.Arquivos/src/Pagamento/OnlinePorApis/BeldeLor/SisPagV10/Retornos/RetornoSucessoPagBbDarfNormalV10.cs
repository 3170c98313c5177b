/*
 * Models a successful normal DARF payment submission: request number and state, counts and amounts
 * for all and valid entries, and DARF entries with tax code, contributor, assessment date,
 * reference and amounts.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RetornoSucessoPagBbDarfNormalV10
    {
        public int numeroRequisicao { get; set; }
        public int estadoRequisicao { get; set; }
        public int quantidadeLancamentos { get; set; }
        public decimal valorLancamentos { get; set; }
        public int quantidadeLancamentosValidos { get; set; }
        public decimal valorLancamentosValidos { get; set; }
        /// <summary>
        /// lancamentos is not initialised and stays null when absent.
        /// </summary>
        public List<LancamentoDarfNormal> lancamentos { get; set; }
    }

    public class LancamentoDarfNormal
    {
        /// <summary>
        /// The constructor gives each entry an empty erros list, so reading it needs no null check
        /// unless the source sets it to null.
        /// </summary>
        public LancamentoDarfNormal()
        {
            erros = new List<string>();
        }

        public string codigoIdentificadorPagamento { get; set; }
        public string nomeConvenente { get; set; }
        public string dataPagamento { get; set; }
        public string valorPagamento { get; set; }
        public string numeroDocumentoDebito { get; set; }
        public string codigoSeuDocumento { get; set; }
        public string textoDescricaoPagamento { get; set; }
        public string codigoReceitaTributo { get; set; }
        public string codigoTipoContribuinte { get; set; }
        public string numeroIdentificacaoContribuinte { get; set; }
        public string codigoIdentificadorTributo { get; set; }
        public string dataApuracao { get; set; }
        public string numeroReferencia { get; set; }
        /// <summary>
        /// The principal, fine and interest amounts are strings here, so a total must be parsed by
        /// the caller.
        /// </summary>
        public string valorPrincipal { get; set; }
        public string valorMulta { get; set; }
        public string valorJuroEncargo { get; set; }
        public string dataVencimento { get; set; }
        public string indicadorMovimentoAceito { get; set; }
        public List<string> erros { get; set; }
    }
}
