/*
 * Column layout for the rejected-transaction lines, those starting "8;", registered with the
 * engine so these lines parse instead of raising the layout error. FileHelpers fills the fields in
 * declaration order from semicolon-separated columns, so the order must follow the file's columns.
 * Every value is read as text and keeps any double quotes.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    [DelimitedRecord(";")]
    public class SoftwareExpressSiTefDetalhesRejeitadoV43
    {
        /// <summary>
        /// Holds the "8" type code that made the selector choose this class.
        /// </summary>
        public String TipoDeRegistro;                  //NUMERO
        public String IdentificadorTransacao;
        public String CodigoEstabelecimento;           //CARACTER
        public String DataVenda;                       //DATA
        public String NumeroResumo;                    //NUMERO
        public String NumeroComprovante;               //NUMERO 
        public String NsuSiTef;                        //NUMERO
        public String NumeroCartao;                    //CARACTER
        public String ValorBruto;                      //NUMERO
        public String TotalParcelas;                   //NUMERO
        public String TipoProduto;                     //CARACTER
        public String Captura;                         //CARACTER
        public String CodigoIdentRede;                 //CARACTER
        public String CodLojaSiTef;                    //NUMERO
        public String CodigoAutorizacao;               //NUMERO
        public String CupomFiscal;                     //NUMERO
        public String CodigoBandeira;                  //NUMERO
        public String DataVendaSiTef;                  //DATA
        public String HoraVendaSiTef;                  //NUMERO
        public String Pdv;                             //CARACTER
        public String NumeroResumoUnico;               //CARACTER
        public String IndicaArquivoRecuperacao;        //NUMERO
        public String HoraVenda;                       //NUMERO
        public String MeioCaptura;                     //CARACTER
        /// <summary>
        /// The rejection code and its description come after the capture fields and before the
        /// final sequence column.
        /// </summary>
        public String CodigoRejeicao;                  //NUMERO
        public String DescricaoRejeicao;               //CARACTER
        public String SequencialRegistroArquivo;

    }


}
