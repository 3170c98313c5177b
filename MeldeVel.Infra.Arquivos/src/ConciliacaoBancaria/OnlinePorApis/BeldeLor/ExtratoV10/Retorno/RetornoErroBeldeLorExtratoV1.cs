using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV10.Retorno
{    
    /// <summary>
    /// Error payload. The constructor creates an empty list, but deserializing JSON with no "erros"
    /// field may leave it in whatever state the serializer chooses; callers check for null before
    /// use.
    /// </summary>
    public class RetornoErroBeldeLorExtratoV1
    {
        public RetornoErroBeldeLorExtratoV1()
        {
            erros = new List<Erro>();
        }
        public List<Erro> erros { get; set; }       
    }

    public class Erro
    {
        public string codigo { get; set; } //Código do erro
        public string versao { get; set; } //Versão do recurso
        public string mensagem { get; set; } //Descrição do erro
        public string ocorrencia { get; set; } //Informação adicional sobre o erro que, em alguns casos, pode não existir
    }

    /// <summary>
    /// One page of the statement. numeroPaginaProximo is 0 on the last page, and that 0 is what
    /// stops the paging loop.
    /// </summary>
    public class RetornoSucessoBeldeLorExtratoV1
    {
        public int numeroPaginaAtual { get; set; } //Número da página atual do conteúdo retornado.
        public int quantidadeRegistroPaginaAtual { get; set; } //Quantidade de registros retornados na página atual
        public int numeroPaginaAnterior { get; set; } //Número da página anterior, se houver. Se não houver, 0 (zero).
        /// <summary>
        /// Converted to text and stripped of leading zeros; 0 becomes empty and ends paging, while
        /// 12 stays "12".
        /// </summary>
        public int numeroPaginaProximo { get; set; } //Número da próxima página, se houver. Se não, 0 (zero).
        public int quantidadeTotalPagina { get; set; } //Número de páginas do compósito condições de busca / volume de registros retornados.
        public int quantidadeTotalRegistro { get; set; } //Número total de registros do compósito condições de busca.
        /// <summary>
        /// Assumed non-null on success; a missing list makes the iteration over entries fail.
        /// </summary>
        public List<ListaLancamento> listaLancamento { get; set; } //Lista de lançamentos que atendem as condições de consulta.

    }

    /// <summary>
    /// One statement entry. Only some fields are mapped into transactions; the counterpart and
    /// payment-system fields are deserialized but not read here.
    /// </summary>
    public class ListaLancamento
    {
        /// <summary>
        /// "2" marks a reversal, and reversals are classified as not informed.
        /// </summary>
        public string indicadorTipoLancamento { get; set; } //Indica se o lançamento se refere a um estorno. Domínio:
        /// <summary>
        /// Numeric ddMMyyyy text whose leading zero may be missing; it is left-padded to 8
        /// characters before parsing.
        /// </summary>
        public string dataLancamento { get; set; } //Data do lançamento
        public string dataMovimento { get; set; } //Data do movimento (formato aaaa-mm-dd).
        public int codigoAgenciaOrigem { get; set; } //Número da AG origem
        public int numeroLote { get; set; } //Número do Lote.
        public string numeroDocumento { get; set; } //Número do documento.
        /// <summary>
        /// "0" and "999" force the not-informed type; the value is also stored as the occurrence
        /// type.
        /// </summary>
        public string codigoHistorico { get; set; } //Código histórico
        public string textoDescricaoHistorico { get; set; } //Descrição do histórico.
        public decimal valorLancamento { get; set; } //Valor do lançamento
        /// <summary>
        /// "D" is debit, any other non-empty value is credit, and an empty value is not informed.
        /// </summary>
        public string indicadorSinalLancamento { get; set; } //Indica se o valor do lançamento foi um débito ou crédito.
        public string textoInformacaoComplementar { get; set; } //Informações complementares do lançamento.
        public string numeroCpfCnpjContrapartida { get; set; } //CPF ou CNPJ da contrapartida do lançamento.
        public string indicadorTipoPessoaContrapartida { get; set; } //Indica se a contrapartida é pessoa física ou jurídica. Domínio:
        public int codigoBancoContrapartida { get; set; } //Número do banco da contrapartida.
        public int codigoAgenciaContrapartida { get; set; } //Número da agência da contrapartida.
        public string numeroContaContrapartida { get; set; } //Número da conta da contrapartida.
        public string textoDvContaContrapartida { get; set; } //Dígito da conta da contrapartida.
        public string CodigoIdentificadorSistemaPagamento { get; set; } //O identificador do sistema que gerou a transação em caso de UMA operação (PIX ou
                                                           //TED).
                                                           //02: STR – Sistema do Transferências do Reservas
                                                           //03: PIX
                                                           //10: Compe – Nova arquitetura DOC/Cheque/Ficha/Guia/Outros
        public string TextoIdentificadorUnicoTransacao { get; set; } //Identificador único e exclusivo da transação que originou o lançamento em caso de UMA
                                                          //operação(PIX ou TED) ou operação realizada no RFB(Compe).
        public string CodigoConfederacaoNacionalBancos { get; set; } //Código de identificação da instituição participante processadora do lançamento em caso
                                                       //de UMA operação(PIX ou TED) ou operação realizada no RFB(Compe).
    }
}
