using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Trailer da remessa de pagamentos a fornecedores do Safra em 400 posições: totais pago, de abatimento, de
    /// juros e mora e autorizado, e o sequencial do registro.
    /// </summary>
    [FixedLengthRecord]
    public class SafraPagamentosRemessaTraillerCnab400
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "9";
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorTotal;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalJurosMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalValorAutorizado;
        [FieldFixedLength(333)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumSequencial;
    }
}
