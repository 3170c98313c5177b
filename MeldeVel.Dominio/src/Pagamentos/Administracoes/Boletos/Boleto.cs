/*
 * Maps one row of the OBOE table through LinqToDB attributes, and carries many more unstored
 * fields that describe a bank payment: barcode, payee, tax values, PIX data, contract and display
 * labels. Several properties convert between stored ints or letters and enums, including
 * BoeStatus, TipoTransf, TipoMeioPagamento, SituacaoDoBoleto, TipoConta and TipoChavePixId. Two
 * values are derived. SegmentoDoBoleto comes from an explicit value or from the barcode's second
 * character on arrecadação slips, and TipoDePagamentoBanco is forced to 4 for segments 1 and 5.
 * IncluirParcela and VinculeMeioDePagamento fill the slip from installments and a payment method.
 * Because the segment reads TipoMeioPagamentoEnum, TipoDePagamentoBanco can change after
 * VinculeMeioDePagamento runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.Bancos;


namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /*
     * Nomenclaturas: 
     * Boleto: Pagamento Cnab
     * ListaDeOcorrenciasDoPagamento: Ocorrência cnab
     * IMeioDePagamento: Pagamento legivel
     * BoletoStatus: Status do Cnab
     * BoletoSituacao: Situação do Cnab
     * TiposDeMeioPagamento: Tipo do Pagamento legivel
     */
    [Table(Name = "OBOE")]
    public class Boleto
    {
        /// <summary>
        /// Starts both collections empty so that IncluirParcela and the occurrence handling never
        /// meet a null list.
        /// </summary>
        public Boleto()
        {
            this.Parcelas = new List<Parcela>();
            ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>();
        }

        /// <summary>
        /// Primary key of the OBOE row; LinqToDB uses the key column to match the record on update
        /// and delete.
        /// </summary>
        [Column(Name = "BoeKey", IsPrimaryKey = true)]
        public int BoeKey { get; set; }
        /// <summary>
        /// ClassificacaoBoleto of the forecast while its receipt is sent; not stored.
        /// </summary>
        [NotColumn]
        public int ClassificacaoId { get; set; }
        [Column(Name = "BoeNum")]
        public int BoeNum { get; set; }

        /// <summary>
        /// Assigning this string directly skips the check in BoeStatusEnum's setter, so any text
        /// can be stored; reading it back through the enum turns anything other than P or C into
        /// Gerado.
        /// </summary>
        [Column(Name = "BoeStatus")]
        public string BoeStatus { get; set; }

        /// <summary>
        /// Maps the one-letter status stored in the database to the enum. Any unknown or null code
        /// reads as Gerado, so a corrupt value looks like a generated slip.
        /// </summary>
        [NotColumn]
        public BoletoStatus BoeStatusEnum
        {
            get
            {
                // The match is exact and case-sensitive: a stored "P" returns Pago, while "p"
                // falls to the default and reads as Gerado.
                switch (BoeStatus)
                {
                    case "G":
                        return BoletoStatus.Gerado;

                    case "P":
                        return BoletoStatus.Pago;

                    case "C":
                        return BoletoStatus.Cancelado;

                    default:
                        return BoletoStatus.Gerado;
                }
            }

            set
            {
                switch (value)
                {
                    case BoletoStatus.Gerado:
                        BoeStatus = "G";
                        break;

                    case BoletoStatus.Pago:
                        BoeStatus = "P";
                        break;

                    case BoletoStatus.Cancelado:
                        BoeStatus = "C";
                        break;

                    // Only the three known states can be written back. Any other enum value
                    // throws, so the database only ever receives G, P or C.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        [Column(Name = "BoeType")]
        public string BoeType { get; set; }

        [Column(Name = "DueDate")]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// VinculeMeioDePagamento treats DateTime.MinValue here as "no payment date" and only
        /// copies this value into the payment method when it differs from MinValue.
        /// </summary>
        [Column(Name = "PmntDate")]
        public DateTime PmntDate { get; set; }

        [NotColumn]
        public DateTime DataLancamento { get; set; }

        [Column(Name = "PmntNum")]
        public int PmntNum { get; set; }

        [Column(Name = "BoeSum")]
        public decimal BoeSum { get; set; }

        [NotColumn]
        public decimal TotalDesconto { get; set; }

        [Column(Name = "BoeSumSC")]
        public decimal BoeSumSC { get; set; }

        /// <summary>
        /// IncluirParcela writes the first installment's supplier code here only while this is null
        /// or empty, so a value set earlier is kept.
        /// </summary>
        [Column(Name = "CardCode")]
        public string CardCode { get; set; }

        [Column(Name = "CardName")]
        public string CardName { get; set; }

        [Column(Name = "BoeAcct")]
        public string BoeAcct { get; set; }

        [Column(Name = "TotalWords")]
        public string TotalWords { get; set; }

        [Column(Name = "Signature")]
        public string Signature { get; set; }

        [Column(Name = "Address")]
        public string Address { get; set; }

        [Column(Name = "CreateDate")]
        public DateTime CreateDate { get; set; }

        [Column(Name = "TaxDate")]
        public DateTime TaxDate { get; set; }

        [Column(Name = "DataSource")]
        public string DataSource { get; set; }

        [Column(Name = "BPBankCod")]
        public string BPBankCod { get; set; }

        [Column(Name = "BPBankNam")]
        public string BPBankNam { get; set; }

        [Column(Name = "BPBankBrnc")]
        public string BPBankBrnc { get; set; }

        [Column(Name = "BPBankAct")]
        public string BPBankAct { get; set; }

        [Column(Name = "BPBankCtr")]
        public string BPBankCtr { get; set; }

        [Column(Name = "Comments")]
        public string Comments { get; set; }

        [Column(Name = "PayMethCod")]
        public string PayMethCod { get; set; }

        [Column(Name = "PymMethNam")]
        public string PymMethNam { get; set; }

        [NotColumn]
        public int TipoTransf { get; set; }

        /// <summary>
        /// The cast does no range check, so an int with no matching member still converts and reads
        /// back unchanged.
        /// </summary>
        [NotColumn]
        public TiposDeTransferenciaEnum TipoTransfEnum
        {
            get => (TiposDeTransferenciaEnum)TipoTransf;
            set => TipoTransf = (int)value;
        }

        /* Campos NAO mapeados */
        public string CodigoBanco { get; set; }
        [NotColumn]
        public string TipoBoleto { get; set; }        
        /// <summary>
        /// For BoletoDeArrecadacao slips, SegmentoDoBoleto reads the character at index 1; for a
        /// barcode beginning "85", the segment is 5, and TipoDePagamentoBanco then reads 4.
        /// </summary>
        [NotColumn]
        public string CodigoBarras { get; set; }
        [NotColumn]
        public string LinhaDigitavel { get; set; }
        [NotColumn]
        public string NumeroDoDocumento { get; set; }
        [NotColumn]
        public string Observacao { get; set; }
        [NotColumn]
        public decimal VlDescAntecip1 { get; set; }
        [NotColumn]
        public decimal PrcDescAntecip1 { get; set; }
        [NotColumn]
        public decimal VlDescAntecip2 { get; set; }
        [NotColumn]
        public decimal PrcDescAntecip2 { get; set; }
        [NotColumn]
        public int CodigoContaDoForn { get; set; }
        [NotColumn]
        public string NumeroDaConta { get; set; }
        [NotColumn]
        public string NumeroDaAgencia { get; set; }
        [NotColumn]
        public int CodigoDoContrato { get; set; }
        [NotColumn]
        public string Finalidade { get; set; }
        [NotColumn]
        public DateTime DataVencimento { get; set; }
        /// <summary>
        /// Int backing for TipoMeioPagamentoEnum. VinculeMeioDePagamento overwrites it with the
        /// linked method's type, which can change SegmentoDoBoleto and TipoDePagamentoBanco.
        /// </summary>
        [NotColumn]
        public int TipoMeioPagamento { get; set; }

        /// <summary>
        /// An explicitly set positive segment wins. Otherwise, for an arrecadação slip with a
        /// barcode, the segment is parsed again on every read and not cached. In all other cases
        /// the backing value is returned.
        /// </summary>
        [NotColumn]

        public int SegmentoDoBoleto
        {
            get
            {
                if (_segmentoDoBoleto > 0)
                    return _segmentoDoBoleto;


                // A one-character barcode makes Substring throw ArgumentOutOfRangeException, and a
                // non-digit at index 1 makes Convert.ToInt32 throw FormatException.
                if (!string.IsNullOrEmpty(CodigoBarras) && TipoMeioPagamentoEnum == TiposDeMeioPagamento.BoletoDeArrecadacao)
                    return Convert.ToInt32(CodigoBarras?.Substring(1, 1));

                // Reached with a backing value of 0 or less, so a slip with no segment and no
                // usable barcode returns 0, or the negative number that was assigned.
                return _segmentoDoBoleto;
            }
            set => _segmentoDoBoleto = value;
        }
        /// <summary>
        /// A negative value fails the getter's positive test, so it does not block the barcode
        /// parse; when no barcode applies, it is still returned as is.
        /// </summary>
        [NotColumn]
        private int _segmentoDoBoleto;

        [NotColumn]
        public int FormaDePagamentoBanco { get; set; }
        [NotColumn]
        public TiposDeMeioPagamento TipoMeioPagamentoEnum
        {
            get => (TiposDeMeioPagamento)TipoMeioPagamento;
            set => TipoMeioPagamento = (int)value;
        }

        /// <summary>
        /// Int backing for BoletoSituacaoEnum; that enum's getter and setter cast it with no check.
        /// </summary>
        [NotColumn]
        public int SituacaoDoBoleto { get; set; }

        [NotColumn]
        public List<Parcela> Parcelas { get; set; }

        /// <summary>
        /// Set by VinculeMeioDePagamento, which can also write PmntDate into this object's
        /// DataDePagamento.
        /// </summary>
        [NotColumn]
        public IMeioDePagamento MeioDePagamento { get; set; }

        [NotColumn]
        public string FavorecidoBanco { get; set; }
        [NotColumn]
        public string FavorecidoAgencia { get; set; }
        [NotColumn]
        public string FavorecidoConta { get; set; }
        [NotColumn]
        public string NossoNumeroBanco { get; set; }
        [NotColumn]
        public List<OcorrenciasDoPagamento> ListaDeOcorrenciasDoPagamento { get; set; }
        public string AutenticacaoPagamento { get; set; }

        [NotColumn]
        public string CodigoDaReceita { get; set; }
        [NotColumn]
        public string IdentificadorFgts { get; set; }
        [NotColumn]
        public int FavorecidoTipoInscricao { get; set; }
        [NotColumn]
        public string FavorecidoInscricao { get; set; }
        /// <summary>
        /// IncluirParcela replaces this whenever the first installment passed has a non-empty
        /// CPF/CNPJ, so a later call overrides an earlier value.
        /// </summary>
        [NotColumn]
        public string CpfCnpj { get; set; }

        [NotColumn]
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoLogradouro { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoComplemento { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoNumero { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoBairro { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoCep { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoMunicipio { get; set; }
        [NotColumn]
        public string FavorecidoEnderecoUf { get; set; }

        /// <summary>
        /// The result is 4 whenever the segment is 1 or 5, whatever was assigned. Otherwise it is
        /// the stored value, or 1 if none. Example: with a stored 3 the getter returns 3 at segment
        /// 0 and 4 at segment 5.
        /// </summary>
        [NotColumn]
        public int TipoDePagamentoBanco
        {
            get { 
                // Reading this calls SegmentoDoBoleto, which may parse the barcode.
                var ehDarf = SegmentoDoBoleto == 5 || SegmentoDoBoleto == 1;
                // Because this check comes first, setting TipoDePagamentoBancoEnum and reading it
                // back on a segment-1 or segment-5 slip does not return the assigned value.
                if (ehDarf)
                    return 4;

                // The setter never stores 0, but the backing starts at 0 before any assignment,
                // and this line turns that into 1.
                return _tipoDePagamentoBanco > 0 ? _tipoDePagamentoBanco : 1;
            }
            // The clamp means that assigning 0 or a negative value stores 1.
            set { _tipoDePagamentoBanco = value > 0 ? value : 1; }
        }
        /// <summary>
        /// Goes through the int property in both directions, so the clamp to 1 and the segment
        /// override apply to the enum as well.
        /// </summary>
        [NotColumn]
        public TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum
        {
            get => (TipoDePagamentoBancoEnum)TipoDePagamentoBanco;
            set => TipoDePagamentoBanco = (int)value;
        }

        /// <summary>
        /// Starts at 0; it only takes values of 1 or more through the TipoDePagamentoBanco setter.
        /// </summary>
        private int _tipoDePagamentoBanco;

        [NotColumn]
        public int CodigoDaFilial { get; set; }
        /// <summary>
        /// Read-only alias of CodigoDaFilial; it changes whenever that property is set.
        /// </summary>
        [NotColumn]
        public int Filial => CodigoDaFilial;
        [NotColumn]
        public decimal ValorPrincipal { get; set; }

        [NotColumn]
        public decimal ValorDeMulta { get; set; }

        [NotColumn]
        public decimal ValorOutraEntidade { get; set; }

        [NotColumn]
        public decimal ValorDeJuros { get; set; }

        [NotColumn]
        public DateTime DataReferencia { get; set; }
        [NotColumn]
        public int TipoDeDocumento { get; set; }
        [NotColumn]
        public int DocumentoId { get; set; }
        [NotColumn]
        public int ItemDeFormulario { get; set; }
        [NotColumn]
        public bool DescontoPorInstrucao { get; set; }
        [NotColumn]
        public bool BoletoEhValido { get; set; }
        [NotColumn]
        public string LogValidacao { get; set; }
        [NotColumn]
        public int BeneficiarioDePagamento { get; set; }
        [NotColumn]
        public int TipoInscricaoTerceiro { get; set; }
        [NotColumn]
        public string InscricaoTerceiro { get; set; }
        [NotColumn]
        public string NomeDoTerceiro { get; set; }
        [NotColumn]
        public int QuantidadeAssinaturas { get; set; }
        [NotColumn]        
        public string CnpjContribuinte { get; set; }
        [NotColumn]
        public string Projeto { get; set; }
        [NotColumn]
        public int TipoIdentificacaoContribuite { get; set; }
        [NotColumn]
        public int DividaAtivaEtiqueta { get; set; }
        [NotColumn]
        public string NumeroParcelaNotificacao { get; set; }
        /// <summary>
        /// Expects a non-empty array: First() throws on an empty one, after AddRange has already
        /// run. The CPF/CNPJ comes from the first installment whenever it has one. The supplier
        /// code is used only if CardCode is still empty.
        /// </summary>
        public void IncluirParcela(params Parcela[] parcela)
        {
            // A null array makes AddRange throw ArgumentNullException before any field changes; a
            // null first element passes AddRange and then throws NullReferenceException on the
            // next line.
            Parcelas.AddRange(parcela);

            // Only the first installment is checked: if it has no CPF/CNPJ, values on later
            // installments are ignored and the current CpfCnpj stays.
            if (!string.IsNullOrEmpty(parcela.First().CpfCnpj))
                CpfCnpj = parcela.First().CpfCnpj;

            // A second call with installments from another supplier leaves CardCode at the first
            // supplier's code.
            if (string.IsNullOrEmpty(CardCode))
                CardCode = parcela.First().CodigoFornecedor;
        }

        /// <summary>
        /// Attaches the payment method and copies its type. If the method has no payment date, it
        /// takes this slip's PmntDate, which changes the passed-in object itself.
        /// </summary>
        public void VinculeMeioDePagamento(IMeioDePagamento meioDePagamentoDoBancoDeDados)
        {
            MeioDePagamento = meioDePagamentoDoBancoDeDados;
            // Copying the type here keeps TipoMeioPagamentoEnum, and through it SegmentoDoBoleto
            // and TipoDePagamentoBanco, in step with the linked method.
            TipoMeioPagamentoEnum = meioDePagamentoDoBancoDeDados.TipoDePagamento;
            // DateTime.MinValue counts as unset on both sides: a method date that is already set
            // is never overwritten, and when both dates are unset nothing is copied.
            if (meioDePagamentoDoBancoDeDados.DataDePagamento == DateTime.MinValue && PmntDate != DateTime.MinValue)
            {
                MeioDePagamento.DataDePagamento = PmntDate;
            }
        }
        /// <summary>
        /// Cast from SituacaoDoBoleto with no range check, so any stored int converts to the enum.
        /// </summary>
        [NotColumn]
        public BoletoSituacao BoletoSituacaoEnum
        {
            get => (BoletoSituacao)SituacaoDoBoleto;
            set => SituacaoDoBoleto = (int)value;
        }
        [NotColumn]
        public bool PermitirPagaBoletoMultaJuros { get; set; }
        [NotColumn]
        public int TipoConta { get; set; }
        /// <summary>
        /// A stored 0 reads as account type 1, so an unset account type gets a default value.
        /// </summary>
        [NotColumn]
        public TipoContaBancariaEnum TipoContaFornecedor { get => (TipoContaBancariaEnum)(TipoConta == 0 ? 1 : TipoConta); set => TipoConta = (int)value; }

        /// <summary>
        /// Stored as an int and cast as is: unlike TipoContaFornecedor, no default replaces 0.
        /// </summary>
        [NotColumn]
        public int TipoChavePixId { get; set; }
        [NotColumn]
        public TipoChavePixEnum TipoChavePix { get => (TipoChavePixEnum)TipoChavePixId; set => TipoChavePixId = (int)value; }
        [NotColumn]
        public string ChavePix { get; set; }
        [NotColumn]
        public string QrCodePix { get; set; }
        [NotColumn]
        public string TxIdPix { get; set; }
        [NotColumn]
        public string LinkUrlPix { get; set; }
        /// <summary>
        /// Nullable, unlike PmntDate; VinculeMeioDePagamento reads only PmntDate, not this value.
        /// </summary>
        [NotColumn]
        public DateTime? DataPagamento { get; set; }
        [NotColumn]
        public ContratoBancarioDePagamento Contrato { get; set; }
        [NotColumn]
        public ConfiguracaoDeBanco ConfiguracaoDeBanco { get; set; }
        [NotColumn]
        public string ProtocoloPagamentoOnline { get; set; }
        [NotColumn]
        public string CentrosDeCusto { get; set; }
        [NotColumn]
        public string IdentificacaoJudicial { get; set; }
        [NotColumn]
        public bool ParceiroTemCredito { get; set; }
        [NotColumn]
        public string ParceiroTemCreditoMensagem { get; set; }
        [NotColumn]
        public bool NaoValidarCredito { get; set; }
        [NotColumn]
        public string EmailSolicitante { get; set; }
        [NotColumn]
        public int DonoTitular { get; set; }
        [NotColumn]
        public string DonoTitularNome { get; set; }
        [NotColumn]
        public bool PermitirRiscoSacado { get; set; }
        [NotColumn]
        public decimal TaxaAntecipacao { get; set; }
        [NotColumn]
        public DateTime? DataCriacaoPagamento { get; set; }
        [NotColumn]
        public string NumeroDaNota { get; set; }
        [NotColumn]
        public string SerieStr { get; set; }
        [NotColumn]
        public DateTime? DataReferenciaNota { get; set; }
        [NotColumn]
        public int ContaPagarId { get; set; }
        [NotColumn]
        public int LancamentoAgrupadoId { get; set; }
        [NotColumn]
        public string Usuario { get; set; }
        [NotColumn]
        public string Moeda { get; set; }
        [NotColumn]
        public decimal TotalMoedaEstrangeira { get; set; }

        #region Propriedades
        /// <summary>
        /// Text labels held next to the numeric and enum fields; no code in this class derives them
        /// from those values, so each must be filled on its own.
        /// </summary>
        [NotColumn]
        public string StatusCombo { get; set; }
        [NotColumn]
        public string SituacaoCombo { get; set; }
        [NotColumn]
        public string TipoContaFornecedorCombo { get; set; }
        [NotColumn]
        public string TipoDePagamentoBancoCombo { get; set; }
        [NotColumn]
        public string TipoMeioPagamentoCombo { get; set; }
        [NotColumn]
        public string TipoTransfCombo { get; set; }
        [NotColumn]
        public string ContratoPagamentoCombo { get; set; }
        [NotColumn]
        public string FilialCombo { get; set; }
        [NotColumn]
        public string TipoChavePixCombo { get; set; }
        [NotColumn]
        public string SegmentosDeBoletoCombo { get; set; }
        [NotColumn]
        public string FormaDePagamentoBancoCombo { get; set; }
        [NotColumn]
        public string ContaFornecedorCombo { get; set; }
        [NotColumn]
        public string TipoIdentificacaoContribuiteCombo { get; set; }
        [NotColumn]
        public string TipoBoletoCombo { get; set; }
        /// <summary>
        /// Counts as validated only when the valid flag is set and no validation log was written.
        /// </summary>
        [NotColumn]
        public bool EhValidado => string.IsNullOrEmpty(LogValidacao) && BoletoEhValido;
        [NotColumn]
        public string BancoCombo { get; set; }

        [NotColumn]
        public int GrupoParceiro { get; set; }

        /// <summary>
        /// The setter is internal, so only code in this assembly fills this label.
        /// </summary>
        [NotColumn]
        public string ItemDeFormularioCombo { get; internal set; }
        [NotColumn]
        public string IdentificadorTedJudicial { get; set; }
        [NotColumn]
        public string Ocorrencia { get; set; }
        [NotColumn]
        public string Operacao { get; set; }
        [NotColumn]
        public string NumeroDaFatura { get; set; }
        /// <summary>
        /// Like the other NotColumn fields, this lives on the object only, and LinqToDB leaves it
        /// out of OBOE reads and writes.
        /// </summary>
        [NotColumn]
        public string IBAN { get; set; }
        [NotColumn]
        public string CodigoSwiftContaParceiro { get; set; }
        [NotColumn]
        public string CodigoSwiftContaEmpresa { get; set; }
        [NotColumn]
        public string LinkComprovante { get; set; }
        #endregion
    }
}
