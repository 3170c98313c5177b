/*
 * Carries a contract code, a protest code, partner protest instructions, and the selected partners
 * and instructions; with no constructor, all three lists start null.
 */
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Web.API.ViewModels.InstrucaoProtestoCliente
{
    public class InstrucaoProtestoClienteDto
    {
        public int CodigoContrato { get; set; }
        public int CodigoProtesto { get; set; }
        public List<InstrucaoDeProtestoDoParceiro> InstrucaoDeProtestoDoParceiros { get; set; }
        public List<Parceiro> ParceirosSelecionados { get; set; }
        public List<InstrucaoDeProtestoDoParceiro> InstrucoesSelecionadas { get; set; }
    }
}
