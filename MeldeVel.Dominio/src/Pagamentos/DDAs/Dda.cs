/*
 * Holds one DDA title record as a plain data class with no logic. It carries the paying company's
 * bank account, the title's identity, amounts and dates, the payee (cedente), the collection bank,
 * up to three discounts, protest, fine, interest, the guarantor, the source file's metadata, note
 * data used to update the payment, linking state and display-only descriptions. The constructor is
 * the only code. It makes both lists start empty rather than null.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public class Dda
    {
        /// <summary>
        /// Empty lists are created here so callers can add parcels and occurrences straight away
        /// without a null check. The public setters can still replace either list, null included.
        /// </summary>
        public Dda()
        {
            ListaDeParcelas = new List<Parcela>();
            ListaDeOcorrenciasDDA = new List<OcorrenciasDDA>();
        }

        public int Codigo { get; set; }

        /// <summary>
        /// Do Status
        /// </summary>
        public int StatusId { get; set; }

        

        public int CodigoDoContrato { get; set; }

        public string EmpresaInscricao { get; set; }

        public string EmpresaCodigoBanco { get; set; }

        public string EmpresaCodigoConvenio { get; set; }

        public string EmpresaAgencia { get; set; }

        public string? EmpresaAgenciaDigito { get; set; }

        public string EmpresaContaNumero { get; set; }

        public string? EmpresaContaDigito { get; set; }

        /// <summary>
        /// The barcode is nullable, but the typeable line below is not marked nullable.
        /// </summary>
        public string? CodigoDeBarras { get; set; }

        public string LinhaDigitavel { get; set; }

        public string NumeroTituloCobranca { get; set; }

        /// <summary>
        /// Issue and due dates of the title are nullable. The note's own dates, further down, are
        /// plain DateTime values.
        /// </summary>
        public DateTime? EmissaoTitulo { get; set; }

        public DateTime? VencimentoTitulo { get; set; }

        /// <summary>
        /// The title's face value is a double, while ValorDoPagamento is a decimal. Comparing or
        /// subtracting the two needs an explicit conversion.
        /// </summary>
        public double ValorNominalTitulo { get; set; }

        public int CedenteTipoInscricao { get; set; }

        public string CedenteNumeroInscricao { get; set; }

        public string CedenteNome { get; set; }

        public short CobrancaCodigoMoeda { get; set; }

        public string CobrancaBancoCodigo { get; set; }

        public string? CobrancaAgencia { get; set; }

        public string? CobrancaAgenciaDigito { get; set; }

        public string? CobrancaConta { get; set; }

        public string? CobrancaContaDigito { get; set; }

        public string? CobrancaPraca { get; set; }

        public string? CobrancaCodigoCarteira { get; set; }

        public string EspecieTitulo { get; set; }

        /// <summary>
        /// There are three discount slots, numbered 1 to 3, and each has a code, a date, a
        /// percentage and a value. Each date is kept as a nullable string rather than a DateTime,
        /// so any parsing is up to the code that reads it.
        /// </summary>
        public short Codigo1Desconto { get; set; }

        public string? Data1Desconto { get; set; }

        public double Percentual1Desconto { get; set; }

        public double Valor1Desconto { get; set; }

        public short Codigo2Desconto { get; set; }

        public string? Data2Desconto { get; set; }

        public double Percentual2Desconto { get; set; }

        public double Valor2Desconto { get; set; }

        public short Codigo3Desconto { get; set; }

        public string? Data3Desconto { get; set; }

        public double Percentual3Desconto { get; set; }

        public double Valor3Desconto { get; set; }

        /// <summary>
        /// Protest has a code and a day count, and the limit payment date is again kept as text.
        /// </summary>
        public short CodigoDeProtesto { get; set; }

        public int DiasProtesto { get; set; }

        public string? DataLimitePagamento { get; set; }

        /// <summary>
        /// The fine has a code, a text date, a percentage and a value. Interest has a code, a
        /// percentage and an amount, with no date of its own.
        /// </summary>
        public short CodigoMulta { get; set; }

        public string? DataMulta { get; set; }

        public double PercentualMulta { get; set; }

        public double ValorDaMulta { get; set; }

        public short CodigoJurosMora { get; set; }

        public double PercentualJuroMora { get; set; }

        public double JurosMora { get; set; }

        public double ValorAbatimento { get; set; }

        /// <summary>
        /// Guarantor (sacador avalista) data uses the same pattern of inscription type plus number
        /// as the cedente.
        /// </summary>
        public string SacadorAvalistaNome { get; set; }

        public int SacadorAvalistaTipoInscricao { get; set; }

        public string SacadorAvalistaNumeroInscricao { get; set; }

        public string? Instrucao1 { get; set; }

        public string? Instrucao2 { get; set; }

        public string? CodigoParceiro { get; set; }

        

        public int ChaveBoleto { get; set; }

        /// <summary>
        /// Do Contas a Pagar
        /// </summary>
        public int CodigoDoContasAPagar { get; set; }        

        /// <summary>
        /// Records which imported file and which process run produced the record, and who ran it.
        /// </summary>
        public string NomeDoArquivo { get; set; }

        public DateTime DataDoArquivo { get; set; }

        public string UsuarioDoProcesso { get; set; }

        public DateTime DataDoProcesso { get; set; }

        public int CompanyId { get; set; }

        /*Campos adicionais para atualizar o pagamento*/
        public string NumeroNota { get; set; }

        public int DocumentoId { get; set; }

        public int TipoDocumento { get; set; }

        public DateTime EmissaoNota { get; set; }

        public DateTime VencimentoNota { get; set; }

        public double ValorNota { get; set; }

        /// <summary>
        /// Each OcorrenciasDDA carries its own CodigoDda and CodigoDoContrato fields, alongside the
        /// message and the file name.
        /// </summary>
        public List<Parcela> ListaDeParcelas { get; set; }

        public List<OcorrenciasDDA> ListaDeOcorrenciasDDA { get; set; }

        public string MensagemDaUltimaOcorrencia { get; set; }

        public string MotivoDeCancelamento { get; set; }

        public bool DescontoPorInstrucao { get; set; }

        public DateTime? DataPagamento { get; set; }

        public int CodFilial { get; set; }

        public string? ErroVinculo { get; set; }

        /// <summary>
        /// This is decimal, unlike the double-typed title and note values above.
        /// </summary>
        public decimal ValorDoPagamento { get; set; }

        public bool VinculoAutomaticoServico { get; set; }

        /// <summary>
        /// Log da tentativa de vinculo automatico
        /// </summary>
        public string LogVinculo { get; set; }

        #region Campos para visualização

        public bool ErroVinculoAutomatico { get; set; }
        #endregion

        public int ContratoVinculo { get; set; }

        public bool PermitirPagaBoletoMultaJuros { get; set; }

        public int NumeroBoleto { get; set; }

        /// <summary>
        /// Stores a hash of the source file as text. Nothing in this class computes or checks it.
        /// </summary>
        public string HashDoArquivo { get; set; }

        /// <summary>
        /// This property and the ones after it are nullable text companions to the status, branch,
        /// contract and code fields they are named after. Nothing in this class fills them.
        /// </summary>
        public string? StatusDescricao { get; set; }

        public string? FilialDescricao { get; set; }

        public string? ContratoDescricao { get; set; }

        public string? ContratoVinculoDescricao { get; set; }

        public string? CodigoDeProtestoDescricao { get; set; }

        public string? Codigo1DescontoDescricao { get; set; }

        public string? Codigo2DescontoDescricao { get; set; }

        public string? Codigo3DescontoDescricao { get; set; }

        public string? CodigoMultaDescricao { get; set; }

        public string? CodigoJurosMoraDescricao { get; set; }

        public int ItemDeFormulario { get; set; }
    }
}
