using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoAsa.Cnab240.Registros;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bocom.Cnab240.Registros
{
    /// <summary>
    /// Registro do extrato CNAB 240 do Bocom: o banco segue o extrato padrão posição a posição, então o
    /// registro tem os campos de ExtratoCnab240BancoAsaSegmentoE.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab240BocomSegmentoE : ExtratoCnab240BancoAsaSegmentoE
    {
    }
}
