using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Sbo.Documentos;
using Swashbuckle.AspNetCore.Annotations;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    /// <summary>
    /// Filtro para pesquisa de eventos
    /// </summary>
    public class FiltroBoletoCobranca
    {
        /// <summary>
        /// Every list property is created empty here so the query code can test Count or iterate
        /// without null checks. An empty list means the criterion is not applied. If a caller
        /// assigns null after construction, that guarantee is lost.
        /// </summary>
        public FiltroBoletoCobranca()
        {
            // The list order doesn't matter. Any list added to this class should also be created
            // here, or it will stay null on a new filter.
            StatusIds = new List<int>();
            EmpresaIds = new List<int>();
            IdsDoDocumento = new List<IdDoDocumento>();
            NossosNumeros = new List<string>();
            NumerosDeControles = new List<string>();
            SituacaoIds = new List<int>();
            TiposCobranca = new List<int>();
            TxIdsPix = new List<string>();
            NumerosNfse = new List<string>();
            NumerosSerial = new List<string>();
            // DocumentosIds and ContratoIds also start empty. The single ContratoId property is
            // separate from ContratoIds, and setting one does not fill the other.
            DocumentosIds = new List<int>();
            ContratoIds = new List<int>();
        }

        /// <summary>
        /// Lista de empresas a serem aplicadas no filtro
        /// </summary>
        public List<int> EmpresaIds { get; set; }

        /// <summary>
        /// Lista de Ids dos documentos
        /// </summary>
        /// <example>"Docentry":"3", "ObjType":"2526"</example>
        [SwaggerIgnore]
        public List<IdDoDocumento> IdsDoDocumento { get; set; }

        /// <summary>
        /// Limitar a busca de registros
        /// </summary>
        public int LimitarLinha { get; set; }

        /// <summary>
        /// Pular a quantidade de registros para buscar o Boleto
        /// </summary>
        /// <example>0</example>
        public int PularLinhas { get; set; }

        /// <summary>
        /// Código do parceiro para remesar o boleto
        /// </summary>
        /// <example>0</example>
        public string ParceiroCodigo { get; set; }

        /// <summary>
        /// Id do contrato para remesar o boleto - deprecação
        /// </summary>
        /// <example>0</example>
        public int ContratoId { get; set; }

        /// <summary>
        /// Lista com os Ids dos contratos (cada Id representa um contrato escolhido para remesar os boletos)
        /// </summary>
        [SwaggerIgnore]
        public List<int> ContratoIds { get; set; }

        /// <summary>
        /// Id da parcela para remesar o boleto
        /// </summary>
        /// <example>0</example>
        public int ParcelaId { get; set; }

        /// <summary>
        /// Data inicial do vencimento do boleto para remesar
        /// </summary>
        /// <example>20/05/2021T00:00:000</example>
        public Nullable<DateTime> VencimentoInicio { get; set; }

        /// <summary>
        /// Data final do vencimento do boleto para remesar
        /// </summary>
        /// <example>30/05/2021T00:00:000</example>
        public Nullable<DateTime> VencimentoFinal { get; set; }

        /// <summary>
        /// Data inicial da emissão do boleto para remesar
        /// </summary>
        [SwaggerIgnore]
        public Nullable<DateTime> EmissaoInicio { get; set; }

        /// <summary>
        /// Data final da emissão do boleto para remesar
        /// </summary>
        [SwaggerIgnore]
        public Nullable<DateTime> EmissaoFinal { get; set; }

        /// <summary>
        /// Data inicial do lançamento do boleto para remesar
        /// </summary>
        [SwaggerIgnore]
        public Nullable<DateTime> LancamentoInicio { get; set; }

        /// <summary>
        /// Data final do lançamento do boleto para remesar
        /// </summary>
        [SwaggerIgnore]
        public Nullable<DateTime> LancamentoFinal { get; set; }

        /// <summary>
        /// Lista de status aplicados ao filtro
        /// </summary>
        /// <example>"[ 10, 14 ]"</example>
        public List<int> StatusIds { get; set; }

        /// <summary>
        /// Lista de situações aplicadas ao filtro
        /// </summary>
        [SwaggerIgnore]
        public List<int> SituacaoIds { get; set; }

        /// <summary>
        /// Número da nota fiscal para remesar os boletos
        /// </summary>
        /// <example>0</example>
        [SwaggerIgnore]
        public string SerialNota { get; set; }

        /// <summary>
        /// Lista de Números da NF Serial para remesar os boletos
        /// </summary>
        [SwaggerIgnore]
        public List<string> NumerosSerial { get; set; }

        /// <summary>
        /// Nome do projeto aplicado ao filtro
        /// </summary>
        [SwaggerIgnore]
        public string Projeto { get; set; }

        /// <summary>
        /// Processo aplicado no filtro
        /// </summary>
        [SwaggerIgnore]
        public ProcessoDoServicoEnum Processo { get; set; }

        /// <summary>
        /// Número(s) dos boletos aplicados no filtro
        /// </summary>
        [SwaggerIgnore]
        public List<string> NossosNumeros { get; set; }

        /// <summary>
        /// Número(s) dos documentos de boletos aplicados no filtro
        /// </summary>
        [SwaggerIgnore]
        public List<string> NumerosDeControles { get; set; }

        /// <summary>
        /// Número(s) do identificador(es) da transação Pix dos documentos dos boletos
        /// </summary>
        [SwaggerIgnore]
        public List<string> TxIdsPix { get; set; }

        /// <summary>
        /// Nome do banco de dados do sap da empresa do boleto para a locadora
        /// Compartilhamento de função do filtro - não aplicar filtro
        /// </summary>
        [SwaggerIgnore]
        public string BancoDeDadosEmpresa { get; set; }

        /// <summary>
        /// Aplicar o parâmetro para a pesquisa de boleto não trazer o registro boletos da renegociação
        /// </summary>
        /// <example>false</example>
        [SwaggerIgnore]
        public bool NaoImprimirBoletoRenegociacao { get; set; }

        /// <summary>
        /// Parâmetro que traz apenas o estado da localidade - default é vazio
        /// </summary>
        [SwaggerIgnore]
        public string UfCobranca { get; set; }

        /// <summary>
        /// Parâmetro que traz o código da localidade - default é zero
        /// </summary>
        [SwaggerIgnore]
        public string CodigoMunicipioCobranca { get; set; }

        /// <summary>
        /// Parâmetro que traz o(s) tipo(s) de cobrança
        /// </summary>
        /// <example>0 ou 1</example>
        [SwaggerIgnore]
        public List<int> TiposCobranca { get; set; }

        /// <summary>
        /// Parâmetro para caso o boleto ja tenha sido emitido e você queira trazer a informação presente no boleto - default é false
        /// </summary>
        [SwaggerIgnore]
        public bool PreencherCobos { get; set; }

        /// <summary>
        /// Data inicial do pagamento do boleto para remesar
        /// </summary>
        /// <example>20/05/2021T00:00:000</example>
        public Nullable<DateTime> DataDoPagamentoInicio { get; set; }

        /// <summary>
        /// Data final do pagamento do boleto para remesar
        /// </summary>
        /// <example>30/05/2021T00:00:000</example>
        public Nullable<DateTime> DataDoPagamentoFinal { get; set; }

        /// <summary>
        /// Parâmetro para a forma de pagamento do boleto
        /// </summary>
        [SwaggerIgnore]
        public string MeioDePagamento { get; set; }

        /// <summary>
        /// Lista de Números da NFse para remesar os boletos
        /// </summary>
        [SwaggerIgnore]
        public List<string> NumerosNfse { get; set; }

        /// <summary>
        /// Campo para ordenar a pesquisa
        /// </summary>
        public TipoOrdenacaoEnum TipoOrdenacao { get; set; }

        /// <summary>
        /// OperacaoId
        /// </summary>
        [SwaggerIgnore]
        public int OperacaoId { get; set; }

        /// <summary>
        /// Lista dos Ids dos boletos desejados na consulta
        /// </summary>
        public List<int> DocumentosIds { get; set; }

        /// <summary>
        /// Cpf ou Cnpj do Cliente - para encontrar o boleto de cobranca pelo cpf ou cnpj
        /// </summary>
        public string InscricaoParceiro { get; set; }
    }
}
