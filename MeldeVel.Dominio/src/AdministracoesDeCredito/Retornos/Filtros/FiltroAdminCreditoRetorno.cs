using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using System;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// What a screen asks of the retornos; the service turns each field into a repository filter.
    /// </summary>
    public class FiltroAdminCreditoRetorno
    {
        public int ConvenioId { get; set; }
        public AdminCreditoRetornoStatusEnum StatusEnum { get; set; }
        public DateTime? DataArquivoDe { get; set; }
        public DateTime? DataArquivoAte { get; set; }
        public VinculoRemessa VinculadoRemessa { get; set; }
        public EnumTipoDeMovimentoGenerico TipoMovimento { get; set; }
    }
}
