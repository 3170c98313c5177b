using FileHelpers;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN.Registros
{
    /// <summary>
    /// Registro complementar ("5") do arquivo PEFIN da Serasa em 600 posições: e-mail e celular do devedor do
    /// detalhe anterior.
    /// </summary>
    [FixedLengthRecord]
    public class SerasaCob600DetalheComplementarPefin
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoRegistro = "5";
        [FieldFixedLength(100)][FieldAlign(AlignMode.Left, ' ')] public string EmailDevedor;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string NumeroCelular;
        [FieldFixedLength(419)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string CodigoErro;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public int SequencialDoArquivo;
    }
}
