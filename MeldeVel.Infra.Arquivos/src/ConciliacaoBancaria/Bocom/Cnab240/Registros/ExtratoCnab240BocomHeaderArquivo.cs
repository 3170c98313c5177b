using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Milevel.Cnab240.Registros;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bocom.Cnab240.Registros
{
    /// <summary>
    /// Registro do extrato CNAB 240 do Bocom: o banco segue o extrato padrão posição a posição, então o
    /// registro tem os campos de ExtratoCnab240MilevelHeaderArquivo.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab240BocomHeaderArquivo : ExtratoCnab240MilevelHeaderArquivo
    {
    }
}
