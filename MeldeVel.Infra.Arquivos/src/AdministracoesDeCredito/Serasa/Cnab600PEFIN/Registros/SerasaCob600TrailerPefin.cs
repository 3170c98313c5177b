using FileHelpers;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN.Registros
{
    /// <summary>
    /// Trailer do arquivo PEFIN da Serasa em 600 posições, com o sequencial do último registro.
    /// </summary>
    [FixedLengthRecord]
    public class SerasaCob600TrailerPefin
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoRegistro = "9";
        [FieldFixedLength(532)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string CodigoErro;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public int SequencialDoArquivo;
    }
}
